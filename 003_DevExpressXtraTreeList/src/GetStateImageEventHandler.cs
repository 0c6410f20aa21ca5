/*
 * Declares the handler signature taking a sender and GetStateImageEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
}
