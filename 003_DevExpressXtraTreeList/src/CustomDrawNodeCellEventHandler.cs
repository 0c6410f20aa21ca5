/*
 * Declares the handler signature taking a sender and CustomDrawNodeCellEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
}
