/*
 * Declares the handler signature taking a sender and CalcNodeHeightEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CalcNodeHeightEventHandler(object sender, CalcNodeHeightEventArgs e);
}
