/*
 * Declares the handler signature taking a sender and GetCustomNodeCellEditEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
}
