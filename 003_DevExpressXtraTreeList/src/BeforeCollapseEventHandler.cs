/*
 * Declares the handler signature taking a sender and BeforeCollapseEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
}
