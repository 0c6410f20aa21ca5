/*
 * Declares the handler signature taking a sender and GetCustomSummaryValueEventArgs, returning
 * nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void GetCustomSummaryValueEventHandler(object sender, GetCustomSummaryValueEventArgs e);
}
