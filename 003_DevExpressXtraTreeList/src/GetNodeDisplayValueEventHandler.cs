/*
 * Declares the handler signature taking a sender and GetNodeDisplayValueEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
}
