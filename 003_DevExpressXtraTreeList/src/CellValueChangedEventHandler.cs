/*
 * Declares the handler signature taking a sender and CellValueChangedEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
