/*
 * Implements IPrintable by passing both calls straight to the printer field, which does all the
 * printing work.
 */
using DevExpress.XtraPrinting;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		#region IPrintable
		void IPrintable.Initialize(PrintingSystem ps) { printer.Initialize(ps); }
		void IPrintable.CreateArea(string areaName, IBrickGraphics graph) { printer.CreateArea(areaName, graph); }
		#endregion
	}
}
