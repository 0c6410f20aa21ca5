/*
 * Declares two handler signatures, one taking CustomDrawFooterCellEventArgs and the other plain
 * CustomDrawEventArgs.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CustomDrawFooterCellEventHandler(object sender, CustomDrawFooterCellEventArgs e);
	public delegate void CustomDrawFooterEventHandler(object sender, CustomDrawEventArgs e);
}
