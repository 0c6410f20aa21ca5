/*
 * Declares the handler signature taking a sender and GetPreviewTextEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void GetPreviewTextEventHandler(object sender, GetPreviewTextEventArgs e);
}
