/*
 * Declares the handler signature taking a sender and BeforeExpandEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
}
