/*
 * Holds the pixel heights a printed tree list uses for its column panel, rows, preview, group
 * footers and summary footer, filled either from the on-screen view info or by measuring text in
 * the print appearances. The print appearance collection is rebuilt lazily: marking it dirty,
 * directly, through NeedsRecalc = true or at the start of InitFromPrintSettings, makes the next
 * PrintAppearance read combine the printer's appearances with the defaults again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Printing {
	public class TreeListPrintInfo {
		public int ColumnPanelHeight;
		public int RowHeight;
		public int PreviewHeight;
		public int RowFooterHeight;
		public int FooterHeight;

		TreeListPrinter printer;
		TreeListPrintAppearanceCollection printAppearance;
		bool printAppearanceDirty, needsRecalc;

		internal TreeListPrintInfo(TreeListPrinter printer) {
			this.printer = printer;
			this.printAppearanceDirty = this.needsRecalc = true;
			this.ColumnPanelHeight = this.RowHeight = this.PreviewHeight = this.RowFooterHeight = 
				this.FooterHeight = 0;
			this.NeedsRecalc = true;
			this.printAppearance = new TreeListPrintAppearanceCollection(this.TreeList);
		}

		/// <summary>
		/// With AutoRowHeight on, the minimum row and panel heights are kept; with it off, the
		/// heights the control shows on screen are copied instead.
		/// </summary>
		internal void InitFromViewInfo() {
			TreeListViewInfo vi = TreeList.ViewInfo;
			this.ColumnPanelHeight = vi.GetMinColumnPanelHeight();
			this.RowHeight = vi.RC.MinRowHeight;
			if(!TreeList.OptionsPrint.AutoRowHeight) {
				this.RowHeight = vi.RowHeight;
				this.ColumnPanelHeight = vi.ColumnPanelHeight;
			}
			this.PreviewHeight = vi.RC.PreviewRowHeight;
			this.RowFooterHeight = vi.GetFooterPanelHeight(vi.RC.GroupFooterCellHeight);
			this.FooterHeight = vi.GetFooterPanelHeight(vi.SummaryFooterInfo.CellHeight);
		}

		internal void InitFromPrintSettings() {
			// Marked dirty first so every PrintAppearance read below uses freshly combined
			// appearances.
			this.SetPrintAppearanceDirty();
			using(Graphics g = this.TreeList.CreateGraphics()) {
				// Each height is one measured text line plus fixed padding; if "Wg" measures 13,
				// the panel is 19, the footer 21 and, with 3 preview lines, the preview 43.
				this.ColumnPanelHeight = GetMinHeight(g, PrintAppearance.HeaderPanel) + 6;
				this.RowHeight = GetMinHeight(g, PrintAppearance.Row) + 4 + ViewInfo.CellInfo.CellTextIndent;
				if(!TreeList.OptionsPrint.AutoRowHeight) {
					// Without auto height, printed rows and header are never shorter than on
					// screen.
					this.RowHeight = Math.Max(this.RowHeight, TreeList.ViewInfo.RowHeight);
					this.ColumnPanelHeight = Math.Max(this.ColumnPanelHeight, TreeList.ViewInfo.ColumnPanelHeight);
				}
				this.PreviewHeight = TreeList.PreviewLineCount * GetMinHeight(g, PrintAppearance.Preview) + 4;
				this.RowFooterHeight = GetMinHeight(g, PrintAppearance.GroupFooter) + 6;
				this.FooterHeight = GetMinHeight(g, PrintAppearance.FooterPanel) + 8;
			}
		}

		/// <summary>
		/// A null appearance yields 0, leaving only the caller's padding.
		/// </summary>
		int GetMinHeight(Graphics g, AppearanceObject appearance) {
			if(appearance == null) return 0;
			return Convert.ToInt32(appearance.CalcTextSize(g, "Wg", 0).Height);
		}

		public void SetPrintAppearanceDirty() {
			this.printAppearanceDirty = true;
		}
		
		protected virtual void UpdatePrintAppearance() {
			if(!this.printAppearanceDirty) return;
			// The even and odd row appearances are combined after the collection so they can use
			// its already combined Row appearance.
			this.printAppearance.Combine(printer.Appearance, TreeListPrinter.GetPrintAppearanceDefaults());
			AppearanceHelper.Combine(this.printAppearance.EvenRow, printer.Appearance.EvenRow, this.printAppearance.Row);
			AppearanceHelper.Combine(this.printAppearance.OddRow, printer.Appearance.OddRow, this.printAppearance.Row);
			this.printAppearanceDirty = false;
		}

		TreeList TreeList { get { return printer.TreeList; } }
		public TreeListPrintAppearanceCollection PrintAppearance {
			get {
				UpdatePrintAppearance();
				return printAppearance;
			}
		}

		public bool NeedsRecalc {
			get { return needsRecalc; }
			set {
				needsRecalc = value;
				if(NeedsRecalc) SetPrintAppearanceDirty();
			}
		}
	}
}
