/*
 * Declares the handler signature taking a sender and CalcNodeDragImageIndexEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);
}
