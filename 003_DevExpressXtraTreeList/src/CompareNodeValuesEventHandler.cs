/*
 * Declares the handler signature taking a sender and CompareNodeValuesEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
}
