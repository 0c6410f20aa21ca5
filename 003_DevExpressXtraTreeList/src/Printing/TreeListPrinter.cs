/*
 * Turns a tree list into printing-system bricks: column headers, the rows of the visible nodes,
 * and the summary footer. TreeListPrinter owns a print appearance collection. Any change to it
 * marks the print layout stale and notifies the tree list. Initialize must run before CreateArea,
 * because it sets the heights held in the print info and the tree painter's button style.
 * CreateArea draws one named area at a time, and its header and footer go through DrawBand. Every
 * appearance comes from GetAppearance, which picks the print styles or the screen's paint
 * appearances, and every pixel size passes through Doc before it becomes a brick rectangle.
 */
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Printing {
	/// <summary>
	/// Registers all seven print appearances when constructed, and each property below fetches one
	/// back from the base collection by the name it was created under.
	/// </summary>
	public class TreeListPrintAppearanceCollection : TreeListBaseAppearanceCollection {
		public TreeListPrintAppearanceCollection(TreeList treeList) : base(treeList) {
			// EvenRow and OddRow are created here too, although GetPrintAppearanceDefaults lists
			// default colors only for the other five names.
			foreach(string name in new string[] { AppearanceName.Row, AppearanceName.EvenRow, AppearanceName.OddRow, AppearanceName.HeaderPanel,
				AppearanceName.FooterPanel, AppearanceName.GroupFooter, AppearanceName.Preview }) CreateAppearance(name);
		}
		public AppearanceObject Row { get { return GetAppearance(AppearanceName.Row); } }
		public AppearanceObject EvenRow { get { return GetAppearance(AppearanceName.EvenRow); } }
		public AppearanceObject OddRow { get { return GetAppearance(AppearanceName.OddRow); } }
		public AppearanceObject HeaderPanel { get { return GetAppearance(AppearanceName.HeaderPanel); } }
		public AppearanceObject FooterPanel { get { return GetAppearance(AppearanceName.FooterPanel); } }
		public AppearanceObject GroupFooter { get { return GetAppearance(AppearanceName.GroupFooter); } }
		public AppearanceObject Preview { get { return GetAppearance(AppearanceName.Preview); } }
	}

	/// <summary>
	/// Prints a tree list for the printing system: the column headers, the rows of the visible
	/// nodes with their previews and row footers, and the summary footer, with the print
	/// appearances when OptionsPrint.UsePrintStyles is on and the tree list's own otherwise.
	/// </summary>
	public class TreeListPrinter : IDisposable {
		TreeList treeList;
		TreeListPrintAppearanceCollection appearance;
		ViewStyleHashtable styles = new ViewStyleHashtable();
		/// <summary>
		/// Holds the measured band heights and the print appearances, and its NeedsRecalc flag
		/// tells Initialize whether the print-style heights must be measured again.
		/// </summary>
		TreeListPrintInfo printInfo;
		/// <summary>
		/// Its ButtonStyle is reassigned from the row appearance on every Initialize, so it follows
		/// whichever appearance source is active.
		/// </summary>
		TreePainter treePainter = new TreePainter();
		internal bool isPrinting;
		public TreeListPrinter(TreeList treeList) {
			this.treeList = treeList;
			appearance = new TreeListPrintAppearanceCollection(treeList);
			// The subscription lives as long as this printer, so every edit to a print appearance
			// reaches OnAppearanceChanged.
			appearance.Changed += new EventHandler(OnAppearanceChanged);
			printInfo = new TreeListPrintInfo(this);
		}
		/// <summary>
		/// The layout is flagged stale first, so anything the tree list does in response to the
		/// notification already sees NeedsRecalc set.
		/// </summary>
		void OnAppearanceChanged(object sender, EventArgs e) {
			PrintLayoutChanged();
			treeList.OnAppearancePrintChanged();
		}
		public TreeList TreeList { get { return treeList; } }
		public TreeListPrintAppearanceCollection Appearance { get { return appearance; } }
		public ViewStyleHashtable Styles { get { return styles; } }
		internal TreeListPrintInfo PrintInfo { get { return printInfo; } }
		internal TreePainter TreePainter { get { return treePainter; } }
		/// <summary>
		/// Only sets the flag; the actual measuring happens later, in the next Initialize that runs
		/// with print styles on.
		/// </summary>
		public void PrintLayoutChanged() { printInfo.NeedsRecalc = true; }
		/// <summary>
		/// Gives default colors for five of the seven print appearance names; EvenRow and OddRow
		/// have no entry.
		/// </summary>
		public static AppearanceDefaultInfo[] GetPrintAppearanceDefaults() {
			return new AppearanceDefaultInfo[] {
				AppearanceName.CreateDefaultAppearance(AppearanceName.Row, Color.White, Color.Black),
				AppearanceName.CreateDefaultAppearance(AppearanceName.HeaderPanel, Color.LightGray, Color.Black),
				AppearanceName.CreateDefaultAppearance(AppearanceName.FooterPanel, Color.LightGray, Color.Black),
				AppearanceName.CreateDefaultAppearance(AppearanceName.GroupFooter, Color.Gainsboro, Color.Black),
				AppearanceName.CreateDefaultAppearance(AppearanceName.Preview, Color.White, Color.Blue)
			};
		}
		/// <summary>
		/// The heights follow the screen unless the print styles are used; those are measured again
		/// only after the print layout changed.
		/// </summary>
		public virtual void Initialize(PrintingSystem ps) {
			if(!treeList.OptionsPrint.UsePrintStyles) printInfo.InitFromViewInfo();
			else if(printInfo.NeedsRecalc) printInfo.InitFromPrintSettings();
			// Cleared on both paths, so after printing with screen heights, a later switch to
			// print styles measures again only if PrintLayoutChanged is called in between.
			printInfo.NeedsRecalc = false;
			// Reassigned on every call because GetAppearance answers from print styles or screen
			// appearances depending on UsePrintStyles, which can change between print jobs.
			treePainter.ButtonStyle = GetAppearance(AppearanceName.Row);
		}
		/// <summary>
		/// Each call draws at most one area. Header and footer are drawn only when their view
		/// option is on, and any other area name draws nothing.
		/// </summary>
		public virtual void CreateArea(string areaName, IBrickGraphics graph) {
			TreeListOptionsView view = treeList.OptionsView;
			if(areaName == PrintingSystem.DetailHeader && view.ShowColumns)
				DrawBand(graph, 0, printInfo.ColumnPanelHeight, GetAppearance(AppearanceName.HeaderPanel), 0, null, false);
			if(areaName == PrintingSystem.Detail) {
				// The two flags tell the operation whether tree lines are on and whether either
				// the select or the state image list is set.
				TreeListOperationPrintEachNode operation = new TreeListOperationPrintVisibleNode(treeList, this, treeList.ViewInfo,
					treeList.TreeLineStyle != LineStyle.None, treeList.SelectImageList != null || treeList.StateImageList != null);
				operation.Graph = graph;
				// The operation draws onto the graphics assigned just above, so Graph must be set
				// before DoOperation starts the walk.
				treeList.NodesIterator.DoOperation(operation);
			}
			if(areaName == PrintingSystem.DetailFooter && view.ShowSummaryFooter)
				DrawBand(graph, 0, printInfo.FooterHeight, GetAppearance(AppearanceName.FooterPanel), 0, treeList.Nodes, false);
		}
		/// <summary>
		/// One bordered text a visible column; the first column starts after the indent. The texts
		/// are the captions without nodes, else the summaries of the nodes: the row footer's or the
		/// summary footer's.
		/// </summary>
		internal void DrawBand(IBrickGraphics graph, float top, int height, AppearanceObject appearance, int indent, TreeListNodes nodes, bool rowFooter) {
			// x is the current cell's left edge, and right is the running sum of column widths
			// starting from 0, not from the indent. So the first cell is narrower by the indent:
			// with indent 20 and a first column of 100 pixels, it spans Doc(20) to Doc(100). With
			// no visible columns nothing is drawn.
			float x = Doc(indent), right = 0;
			for(int i = 0; i < treeList.VisibleColumnCount; i++) {
				TreeListColumn column = treeList.GetColumnByVisibleIndex(i);
				right += Doc(column.VisibleWidth);
				// Each cell's width is right minus x, and x then takes right, so neighbouring
				// cells share an edge with no gap or overlap.
				graph.DrawBrick(new BorderTextBrick(appearance, GetBandText(column, nodes, rowFooter), Brushes.Black), new RectangleF(x, top, right - x, Doc(height)));
				x = right;
			}
		}
		/// <summary>
		/// Example: null nodes give the caption. rowFooter true gives the RowFooterSummary text
		/// computed over the given nodes only. Otherwise it gives the SummaryFooter text, with
		/// AllNodesSummary passed to the value lookup.
		/// </summary>
		string GetBandText(TreeListColumn column, TreeListNodes nodes, bool rowFooter) {
			if(nodes == null) return column.Caption;
			if(rowFooter) return TreeList.GetSummaryText(column.RowFooterSummary, treeList.GetPrintSummaryValue(nodes, column, column.RowFooterSummary, false));
			return TreeList.GetSummaryText(column.SummaryFooter, treeList.GetPrintSummaryValue(nodes, column, column.SummaryFooter, column.AllNodesSummary));
		}
		/// <summary>
		/// A name resolves to exactly one source, chosen on every call; the print and screen
		/// appearances are never merged.
		/// </summary>
		internal AppearanceObject GetAppearance(string name) {
			if(treeList.OptionsPrint.UsePrintStyles) return printInfo.PrintAppearance.GetAppearance(name);
			return treeList.ViewInfo.PaintAppearance.GetAppearance(name);
		}
		/// <summary>
		/// Row 0 counts as even. Example: row 3 with odd rows disabled falls through to Row. A
		/// negative index leaves a negative remainder in C#, matches neither test, and also gets
		/// Row.
		/// </summary>
		internal AppearanceObject GetRowAppearance(int rowIndex) {
			if(rowIndex % 2 == 0 && treeList.OptionsView.EnableAppearanceEvenRow) return GetAppearance(AppearanceName.EvenRow);
			if(rowIndex % 2 == 1 && treeList.OptionsView.EnableAppearanceOddRow) return GetAppearance(AppearanceName.OddRow);
			return GetAppearance(AppearanceName.Row);
		}
		/// <summary>
		/// Screen pixels in document units.
		/// </summary>
		internal static float Doc(int pixels) { return GraphicsUnitConverter.Convert(pixels, GraphicsDpi.Pixel, GraphicsDpi.Document); }
		/// <summary>
		/// Empty, and virtual so a derived printer can override it.
		/// </summary>
		public virtual void Dispose() { }
	}
}
