/*
 * Declares the handler signature taking a sender and BeforeDragNodeEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
}
