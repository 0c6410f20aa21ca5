/*
 * Declares the handler signature taking a sender and ColumnChangedEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
}
