/*
 * Declares the handler signature taking a sender and GetSelectImageEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
}
