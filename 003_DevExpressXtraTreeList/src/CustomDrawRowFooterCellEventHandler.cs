/*
 * Declares two handler signatures, taking CustomDrawRowFooterCellEventArgs and
 * CustomDrawRowFooterEventArgs respectively, both returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CustomDrawRowFooterCellEventHandler(object sender, CustomDrawRowFooterCellEventArgs e);
	public delegate void CustomDrawRowFooterEventHandler(object sender, CustomDrawRowFooterEventArgs e);
}
