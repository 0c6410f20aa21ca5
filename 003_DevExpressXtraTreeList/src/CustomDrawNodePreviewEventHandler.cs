/*
 * Declares the handler signature taking a sender and CustomDrawNodePreviewEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CustomDrawNodePreviewEventHandler(object sender, CustomDrawNodePreviewEventArgs e);
}
