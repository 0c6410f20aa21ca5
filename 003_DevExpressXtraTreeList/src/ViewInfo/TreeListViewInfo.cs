/*
 * Works out where each part of a tree list goes and how it looks. CalcViewInfo cuts the client
 * rectangle into the column panel, the rows and the summary footer, after taking off the border
 * and the scroll bars. It then lays out the column headers, measures every expanded row, fills
 * RowsInfo with the rows from the top visible node down, and last builds the summary footer cells.
 * The rows and the footers read the header bounds, so the headers must be laid out first. Heights
 * that come from fonts, the combined paint appearances and the tree-line brush are each kept until
 * a flag tells them to be worked out again. Every measuring pass wraps its work in
 * GInfo.AddGraphics and ReleaseGraphics.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Internal;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.ViewInfo {
	/// <summary>
	/// Rectangles and totals of the layout. CalcViewInfo fills the rectangles. BeyondScrollSquare
	/// and MaxIndents change only when CalcBeyondScrollSquare or CalcMaxIndents is called.
	/// </summary>
	public class ViewRects {
		public Rectangle Window, Client, ColumnPanel, Rows, Footer, BeyondScrollSquare;
		/// <summary>
		/// ColumnTotalWidth includes IndicatorWidth. MaxIndents times TreeLevelWidth gives
		/// FirstColumnIndent.
		/// </summary>
		public int ColumnTotalWidth, IndicatorWidth, MaxIndents, RowsTotalHeight;
	}

	/// <summary>
	/// Heights taken from the fonts of the paint appearances; worked out again on the first read
	/// after NeedsRestore is set.
	/// </summary>
	public class ResourceInfo {
		TreeListViewInfo viewInfo;
		/// <summary>
		/// It starts true, so the first read of any height computes all four.
		/// </summary>
		bool needsRestore = true;
		int minRowHeight, columnPanelHeight, groupFooterCellHeight, previewRowHeight;
		public ResourceInfo(TreeListViewInfo viewInfo) { this.viewInfo = viewInfo; }
		public bool NeedsRestore { get { return needsRestore; } set { needsRestore = value; } }
		/// <summary>
		/// Each cached height getter calls this first. One restore fills all four values at once.
		/// </summary>
		void CheckRestore() {
			if(!needsRestore) return;
			needsRestore = false;
			TreeListAppearanceCollection appearance = viewInfo.PaintAppearance;
			TreeList treeList = viewInfo.TreeList;
			// The row must fit its font plus 4 and the taller of the two image lists. With font
			// height 13 and 16-pixel state images the result is max(17, 16) = 17; with 20-pixel
			// images it is 20.
			minRowHeight = Math.Max(appearance.Row.GetFont().Height + 4, Math.Max(ImageHeight(treeList.StateImageList), ImageHeight(treeList.SelectImageList)));
			// The header needs its font plus 6 pixels, or the height of a column image if that is
			// taller.
			columnPanelHeight = Math.Max(appearance.HeaderPanel.GetFont().Height + 6, ImageHeight(treeList.ColumnsImageList));
			groupFooterCellHeight = appearance.GroupFooter.GetFont().Height + 4;
			// Example: font height 13 with PreviewLineCount 2 gives 13 * 2 + 4 = 30.
			previewRowHeight = appearance.Preview.GetFont().Height * treeList.PreviewLineCount + 4;
		}
		/// <summary>
		/// A missing image list takes no height.
		/// </summary>
		static int ImageHeight(System.Windows.Forms.ImageList images) { return images == null ? 0 : images.ImageSize.Height; }
		public int MinRowHeight { get { CheckRestore(); return minRowHeight; } }
		public int ColumnPanelHeight { get { CheckRestore(); return columnPanelHeight; } }
		public int GroupFooterCellHeight { get { CheckRestore(); return groupFooterCellHeight; } }
		/// <summary>
		/// This value is not cached. It adds the footer panel's 4 pixels to the cached cell height,
		/// so font height 13 gives 17 + 4 = 21.
		/// </summary>
		public int GroupFooterHeight { get { return viewInfo.GetFooterPanelHeight(GroupFooterCellHeight); } }
		public int PreviewRowHeight { get { CheckRestore(); return previewRowHeight; } }
	}

	/// <summary>
	/// The summary footer's cells: one a visible column with a SummaryFooter summary.
	/// </summary>
	public class SummaryFooterInfo {
		TreeListViewInfo viewInfo;
		ArrayList cells = new ArrayList();
		public SummaryFooterInfo(TreeListViewInfo viewInfo) { this.viewInfo = viewInfo; }
		/// <summary>
		/// Calc clears both flags. They are set elsewhere.
		/// </summary>
		bool needsRecalcAll;
		public bool NeedsRecalcAll { get { return needsRecalcAll; } set { needsRecalcAll = value; } }
		bool needsRecalcRects;
		public bool NeedsRecalcRects { get { return needsRecalcRects; } set { needsRecalcRects = value; } }
		/// <summary>
		/// This is read from the font on every call rather than kept with the ResourceInfo heights.
		/// </summary>
		public int CellHeight { get { return viewInfo.PaintAppearance.FooterPanel.GetFont().Height + 4; } }
		public ArrayList Cells { get { return cells; } }
		/// <summary>
		/// Needs ViewRects.Footer and ColumnsInfo to be current, which is why CalcViewInfo calls it
		/// last.
		/// </summary>
		public void Calc() {
			cells.Clear();
			NeedsRecalcAll = NeedsRecalcRects = false;
			Rectangle footer = viewInfo.ViewRects.Footer;
			// When ShowSummaryFooter is off, FooterPanelHeight is 0, so the list stays empty.
			if(footer.Height <= 0) return;
			// Cells are added in header order and take no tree indent.
			foreach(ColumnInfo ci in viewInfo.ColumnsInfo.Columns)
				if(ci.Column.SummaryFooter != SummaryItemType.None)
					cells.Add(new FooterCellInfo(ci.Column, ci.Column.SummaryFooter, viewInfo.CalcFooterCellBounds(ci, footer, 0)));
		}
	}

	/// <summary>
	/// The column headers in visible order. The indexer searches the list in order and returns null
	/// for a column that has no header here.
	/// </summary>
	public class ColumnsInfo {
		ArrayList columns = new ArrayList();
		public ArrayList Columns { get { return columns; } }
		public ColumnInfo this[TreeListColumn column] {
			get {
				foreach(ColumnInfo info in columns)
					if(info.Column == column) return info;
				return null;
			}
		}
	}

	/// <summary>
	/// The rows currently on screen. The indexer returns null for a node that is scrolled out of
	/// view.
	/// </summary>
	public class RowsInfo {
		ArrayList rows = new ArrayList();
		public ArrayList Rows { get { return rows; } }
		int increaseVisibleRows;
		/// <summary>
		/// Set by BriefCalcRowsInfo when the last node ends above the bottom of the rows rectangle.
		/// </summary>
		public int IncreaseVisibleRows { get { return increaseVisibleRows; } set { increaseVisibleRows = value; } }
		public RowInfo this[TreeListNode node] {
			get {
				foreach(RowInfo info in rows)
					if(info.Node == node) return info;
				return null;
			}
		}
		public void Clear() { rows.Clear(); }
		/// <summary>
		/// The group footers of the row that reach below bottom.
		/// </summary>
		public int GetInvisibleRowFooterLinesCount(RowInfo rowInfo, int bottom) {
			// Example: with bottom 200 and footers spanning 180-201 and 201-222, the count is 2.
			int count = 0;
			foreach(RowFooterInfo footer in rowInfo.RowFooters)
				if(footer.Bounds.Bottom > bottom) count++;
			return count;
		}
	}

	/// <summary>
	/// The layout of a tree list: the rectangles of its parts and the heights they are made from,
	/// the column headers, the visible rows from the top visible node down with their cells,
	/// indents, images, preview and group footers, and the summary footer.
	/// </summary>
	public class TreeListViewInfo : IDisposable {
		/// <summary>
		/// The expand button is a 9-pixel square centred in the last indent cell.
		/// </summary>
		public const int ButtonSize = 9;
		TreeList treeList;
		/// <summary>
		/// CalcViewInfo sets it to true. TreeList.OnPaint lays out again while it is false.
		/// </summary>
		bool isValid;
		ViewRects viewRects = new ViewRects();
		ResourceInfo rc;
		SummaryFooterInfo summaryFooterInfo;
		ColumnsInfo columnsInfo = new ColumnsInfo();
		RowsInfo rowsInfo = new RowsInfo();
		/// <summary>
		/// Holds the Graphics used for text measuring. Every AddGraphics here is paired with
		/// ReleaseGraphics in a finally, and the pairs in BriefCalcRowsInfo nest inside the one in
		/// CalcViewInfo.
		/// </summary>
		GraphicsInfo gInfo = new GraphicsInfo();
		TreeListAppearanceCollection paintAppearance;
		/// <summary>
		/// Both flags start stale, so the first reads combine the appearances and build the brush.
		/// </summary>
		bool paintAppearanceDirty = true, lineBrushValid;
		Brush lineBrush;
		public TreeListViewInfo(TreeList treeList) {
			this.treeList = treeList;
			rc = new ResourceInfo(this);
			summaryFooterInfo = new SummaryFooterInfo(this);
			paintAppearance = new TreeListAppearanceCollection(treeList);
		}
		public TreeList TreeList { get { return treeList; } }
		public bool IsValid { get { return isValid; } set { isValid = value; } }
		public ViewRects ViewRects { get { return viewRects; } }
		public ResourceInfo RC { get { return rc; } }
		public SummaryFooterInfo SummaryFooterInfo { get { return summaryFooterInfo; } }
		public ColumnsInfo ColumnsInfo { get { return columnsInfo; } }
		public RowsInfo RowsInfo { get { return rowsInfo; } }
		public GraphicsInfo GInfo { get { return gInfo; } }
		/// <summary>
		/// The column the mouse is over, drawn hot.
		/// </summary>
		TreeListColumn mouseOverColumn;
		public TreeListColumn MouseOverColumn { get { return mouseOverColumn; } set { mouseOverColumn = value; } }
		/// <summary>
		/// The brush is built on the first read after SetAppearanceDirty. It is null for
		/// LineStyle.None, so callers must allow for a null brush.
		/// </summary>
		public Brush LineBrush {
			get {
				if(!lineBrushValid) LineBrushChanged(treeList.TreeLineStyle, PaintAppearance.TreeLine);
				return lineBrush;
			}
		}
		/// <summary>
		/// The tree list's appearances over the defaults.
		/// </summary>
		public TreeListAppearanceCollection PaintAppearance {
			get {
				// The flag is cleared before Combine runs.
				if(paintAppearanceDirty) {
					paintAppearanceDirty = false;
					paintAppearance.Combine(treeList.Appearance, AppearanceName.DefaultAppearances);
				}
				return paintAppearance;
			}
		}
		/// <summary>
		/// The brush color comes from the TreeLine appearance, so the brush goes stale together
		/// with the appearances.
		/// </summary>
		public void SetAppearanceDirty() {
			paintAppearanceDirty = true;
			lineBrushValid = false;
		}
		/// <summary>
		/// LineStyle values are hatch styles; Solid draws a plain line and None none.
		/// </summary>
		public void LineBrushChanged(LineStyle lineStyle, AppearanceObject appearance) {
			// The old brush is freed before it is replaced. Dispose frees the last one.
			if(lineBrush != null) lineBrush.Dispose();
			lineBrush = null;
			lineBrushValid = true;
			if(lineStyle == LineStyle.None) return;
			// A TreeLine appearance with no back color draws in GrayText.
			Color color = appearance.BackColor.IsEmpty ? SystemColors.GrayText : appearance.BackColor;
			if(lineStyle == LineStyle.Solid) lineBrush = new SolidBrush(color);
			else lineBrush = new HatchBrush((HatchStyle)lineStyle, color, Color.Transparent);
		}
		public Size BorderSize {
			get {
				// The width per side is 0 with no border, 2 for Style3D and 1 otherwise. The Size
				// holds both sides, and CalcScrollRect halves it again, so Style3D gives Size(4,
				// 4) and an inset of 2.
				int border = treeList.BorderStyle == BorderStyles.NoBorder ? 0 : treeList.BorderStyle == BorderStyles.Style3D ? 2 : 1;
				return new Size(border * 2, border * 2);
			}
		}
		/// <summary>
		/// A RowHeight of -1 means the font-based minimum.
		/// </summary>
		public int RowHeight { get { return treeList.RowHeight == -1 ? RC.MinRowHeight : treeList.RowHeight; } }
		/// <summary>
		/// The rows of the last page: from the last row up, each as tall as it is drawn, and rows
		/// of RowHeight in the room left above the first.
		/// </summary>
		public int VisibleRowCount { get { return CalcFittingRowCount(treeList.GetNodeByVisibleIndex(treeList.RowCount - 1), viewRects.Rows.Height, true); } }
		public int GetMinColumnPanelHeight() { return RC.ColumnPanelHeight; }
		public int GetColumnPanelHeight() { return treeList.ColumnPanelRowHeight == -1 ? GetMinColumnPanelHeight() : treeList.ColumnPanelRowHeight; }
		/// <summary>
		/// With the headers hidden the panel takes no height.
		/// </summary>
		public int ColumnPanelHeight { get { return treeList.OptionsView.ShowColumns ? GetColumnPanelHeight() : 0; } }
		public int GetFooterPanelHeight(int cellHeight) { return cellHeight + 4; }
		public int FooterPanelHeight { get { return treeList.OptionsView.ShowSummaryFooter ? GetFooterPanelHeight(SummaryFooterInfo.CellHeight) : 0; } }
		/// <summary>
		/// MaxIndents is filled only by CalcMaxIndents, not by CalcViewInfo, so this can be out of
		/// date until that is called.
		/// </summary>
		public int FirstColumnIndent { get { return viewRects.MaxIndents * treeList.TreeLevelWidth; } }
		public virtual void CalcViewInfo() {
			viewRects.Window = treeList.ClientRectangle;
			// The client rectangle is the window inside the border, with the scroll bars then
			// taken off the right and bottom edges.
			viewRects.Client = CalcScrollRect(viewRects.Window);
			if(treeList.ScrollInfo.VScrollVisible) viewRects.Client.Width -= treeList.ScrollInfo.ScrollSize;
			if(treeList.ScrollInfo.HScrollVisible) viewRects.Client.Height -= treeList.ScrollInfo.ScrollSize;
			CalcIndicatorWidth();
			CalcColumnTotalWidth();
			Rectangle client = viewRects.Client;
			viewRects.ColumnPanel = new Rectangle(client.Left, client.Top, client.Width, ColumnPanelHeight);
			viewRects.Footer = new Rectangle(client.Left, client.Bottom - FooterPanelHeight, client.Width, FooterPanelHeight);
			// Math.Max keeps the height from going negative when the header and footer overlap.
			// Example: client height 30, panel 20 and footer 17 put the footer top at 13, so the
			// rows rectangle ends at 20 with height 0.
			viewRects.Rows = Rectangle.FromLTRB(client.Left, viewRects.ColumnPanel.Bottom, client.Right, Math.Max(viewRects.ColumnPanel.Bottom, viewRects.Footer.Top));
			isValid = true;
			// One Graphics serves all measuring below and is released even if a step throws.
			gInfo.AddGraphics(null);
			try {
				// Headers come first because CalcRowInfo, CalcAutoHeight and the footers read
				// their bounds.
				CalcColumnsInfo();
				// Sums every expanded row from the root down, not just the rows on screen.
				viewRects.RowsTotalHeight = CalcRowsTotalHeight(treeList.Nodes);
				BriefCalcRowsInfo();
				summaryFooterInfo.Calc();
			}
			finally {
				gInfo.ReleaseGraphics();
			}
		}
		/// <summary>
		/// The rows from the top visible node down to the bottom of the rows' rectangle. When the
		/// last node leaves room below, IncreaseVisibleRows tells how many rows above the top would
		/// fill it.
		/// </summary>
		public virtual void BriefCalcRowsInfo() {
			// The rows are rebuilt from scratch, and a gap left over from the last pass does not
			// carry over.
			rowsInfo.Clear();
			rowsInfo.IncreaseVisibleRows = 0;
			Rectangle rows = viewRects.Rows;
			// The index is the visible index of each row, and its parity picks the even or odd row
			// appearance.
			int top = rows.Top, index = treeList.TopVisibleNodeIndex;
			TreeListNode node = treeList.TopVisibleNode;
			gInfo.AddGraphics(null);
			try {
				// The loop stops at the last visible node or once a row reaches the bottom, so the
				// last row may be partly cut off.
				for(; node != null && top < rows.Bottom; node = TreeListNodesIterator.GetNextVisible(node), index++) {
					RowInfo ri = new RowInfo(node, index);
					CalcRowInfo(ri, top);
					rowsInfo.Rows.Add(ri);
					top += ri.TotalHeight;
				}
			}
			finally {
				gInfo.ReleaseGraphics();
			}
			// Example: bottom 200, last row ending at 140, RowHeight 20 and TopVisibleNodeIndex 5
			// give min(5, 60 / 20) = 3. The cap holds because only that many rows lie above.
			if(node == null && top < rows.Bottom)
				rowsInfo.IncreaseVisibleRows = Math.Min(treeList.TopVisibleNodeIndex, (rows.Bottom - top) / RowHeight);
		}
		public virtual void CalcColumnsInfo() {
			columnsInfo.Columns.Clear();
			// The headers start after the indicator and shift left by the horizontal scroll
			// offset.
			int left = viewRects.Client.Left + viewRects.IndicatorWidth - treeList.LeftCoord;
			foreach(TreeListColumn column in treeList.VisibleColumns) {
				ColumnInfo ci = new ColumnInfo(column);
				CalcColumnInfo(ci, ref left);
				ci.Pressed = column == treeList.PressedColumn;
				ci.MouseOver = column == MouseOverColumn;
				columnsInfo.Columns.Add(ci);
			}
		}
		/// <summary>
		/// A header with no bounds yet takes its place in the column panel from left; one given
		/// bounds (a row of the customization form) keeps them. left moves past the header.
		/// </summary>
		public virtual void CalcColumnInfo(ColumnInfo ci, ref int left) {
			if(ci.Bounds.IsEmpty) ci.Bounds = new Rectangle(left, viewRects.ColumnPanel.Top, ci.Column.VisibleWidth, viewRects.ColumnPanel.Height);
			left = ci.Bounds.Right;
		}
		public void CalcColumnTotalWidth() {
			int width = viewRects.IndicatorWidth;
			// Example: indicator 12 with columns of 100 and 80 gives 192.
			foreach(TreeListColumn column in treeList.VisibleColumns) width += column.VisibleWidth;
			viewRects.ColumnTotalWidth = width;
		}
		public void CalcIndicatorWidth() {
			// -1 means the default of 12 pixels; with the indicator hidden it is 0.
			viewRects.IndicatorWidth = !treeList.OptionsView.ShowIndicator ? 0 : treeList.IndicatorWidth == -1 ? 12 : treeList.IndicatorWidth;
		}
		public void CalcMaxIndents() {
			viewRects.MaxIndents = 0;
			// With ShowRoot the roots start at level 1, so they get an indent cell for their
			// buttons and lines.
			CalcMaxIndents(treeList.Nodes, treeList.OptionsView.ShowRoot ? 1 : 0);
		}
		void CalcMaxIndents(TreeListNodes nodes, int level) {
			// An empty collection adds no level. Roots with children that have none give 2 with
			// ShowRoot.
			if(nodes.Count == 0) return;
			viewRects.MaxIndents = Math.Max(viewRects.MaxIndents, level);
			foreach(TreeListNode node in nodes) CalcMaxIndents(node.Nodes, level + 1);
		}
		public Rectangle CalcScrollRect(Rectangle window) {
			Size border = BorderSize;
			// Negative inflation shrinks each side by half the border size.
			return Rectangle.Inflate(window, -border.Width / 2, -border.Height / 2);
		}
		public void CalcBeyondScrollSquare() {
			bool both = treeList.ScrollInfo.VScrollVisible && treeList.ScrollInfo.HScrollVisible;
			int size = treeList.ScrollInfo.ScrollSize;
			// This is the corner square where both scroll bars meet, empty unless both show.
			viewRects.BeyondScrollSquare = both ? new Rectangle(viewRects.Client.Right, viewRects.Client.Bottom, size, size) : Rectangle.Empty;
		}
		public int CalcVisibleNodeCount(TreeListNode topNode) { return CalcVisibleNodeCount(topNode, viewRects.Rows.Height); }
		/// <summary>
		/// The rows that fit into height from topNode down, each as tall as its node with its
		/// preview and group footers, and rows of RowHeight below the last node; at least one.
		/// </summary>
		public int CalcVisibleNodeCount(TreeListNode topNode, int height) { return Math.Max(1, CalcFittingRowCount(topNode, height, false)); }
		/// <summary>
		/// The rows that fit into height from node down, or up, each as tall as it is drawn with its
		/// preview and group footers, and rows of RowHeight in the room left past the last node.
		/// </summary>
		int CalcFittingRowCount(TreeListNode node, int height, bool up) {
			int count = 0;
			gInfo.AddGraphics(null);
			try {
				// up walks toward earlier visible nodes, used for the last page. Otherwise the
				// walk goes toward later nodes.
				for(; node != null; node = up ? TreeListNodesIterator.GetPrevVisible(node) : TreeListNodesIterator.GetNextVisible(node)) {
					height -= CalcRowTotalHeight(node);
					// A row that exactly uses up the height still counts; only a row that overruns
					// it stops the walk.
					if(height < 0) break;
					count++;
				}
			}
			finally {
				gInfo.ReleaseGraphics();
			}
			// Only when the nodes ran out does the leftover room count as rows. Example: height 50
			// with two 20-pixel nodes gives 2 + 10 / 20 = 2.
			if(node == null) count += Math.Max(0, height) / RowHeight;
			return count;
		}
		int CalcRowTotalHeight(TreeListNode node) {
			// Passing Rectangle.Empty makes the preview count at its fixed line height, or 0 when
			// hidden, rather than measuring its text. The group footers this row would end add
			// their heights too.
			return CalcNodeHeight(node) + CalcPreviewHeight(node, Rectangle.Empty) + GetRowFooterNodes(node).Count * RC.GroupFooterHeight;
		}
		int CalcRowsTotalHeight(TreeListNodes nodes) {
			int height = 0;
			foreach(TreeListNode node in nodes) {
				height += CalcRowTotalHeight(node);
				// Children of collapsed nodes take no room.
				if(node.HasChildren && node.Expanded) height += CalcRowsTotalHeight(node.Nodes);
			}
			return height;
		}
		/// <summary>
		/// The row height, or for AutoNodeHeight the height word-wrapped cell texts need, as the
		/// CalcNodeHeight handlers leave it.
		/// </summary>
		protected virtual int CalcNodeHeight(TreeListNode node) {
			int height = RowHeight;
			// Auto height applies only when RowHeight is -1. It is measured once per node through
			// TreeList.GetAutoHeight and never goes below RowHeight.
			if(treeList.OptionsBehavior.AutoNodeHeight && treeList.RowHeight == -1) height = Math.Max(height, treeList.GetAutoHeight(node, CalcAutoHeight));
			CalcNodeHeightEventArgs e = new CalcNodeHeightEventArgs(node, height);
			treeList.RaiseCalcNodeHeight(e);
			// Whatever a handler sets, a row is at least 1 pixel tall.
			return Math.Max(1, e.NodeHeight);
		}
		int CalcAutoHeight(TreeListNode node) {
			int height = 0;
			// This reads the header bounds, so CalcColumnsInfo must have run.
			foreach(ColumnInfo ci in columnsInfo.Columns) {
				AppearanceObject appearance = new AppearanceObject();
				AppearanceHelper.Combine(appearance, ci.Column.AppearanceCell, PaintAppearance.Row);
				// Columns whose text does not wrap add nothing. If no column wraps the result is 0
				// and CalcNodeHeight keeps RowHeight.
				if(!appearance.TextOptions.WordWrap) continue;
				string text = treeList.InternalGetNodeDisplayText(node, ci.Column);
				// The room is the header width less the text indent on both sides, and in the
				// first visible column less the tree indents. Two indents of 18 take 36 more
				// pixels off.
				int width = ci.Bounds.Width - CellInfo.CellTextIndent * 2 - (ci.Column.VisibleIndex == 0 ? GetIndentCount(node) * treeList.TreeLevelWidth : 0);
				// Math.Max(1, width) keeps the wrap width positive for narrow headers. 4 pixels
				// are added as padding.
				height = Math.Max(height, (int)Math.Ceiling(appearance.CalcTextSize(GInfo.Graphics, text, Math.Max(1, width)).Height) + 4);
			}
			return height;
		}
		int CalcPreviewHeight(TreeListNode node, Rectangle bounds) {
			if(!treeList.OptionsView.ShowPreview) return 0;
			// With auto line count off, or no width to wrap in, the fixed PreviewLineCount height
			// is used.
			if(!treeList.OptionsView.AutoCalcPreviewLineCount || bounds.Width <= 0) return RC.PreviewRowHeight;
			string text = treeList.InternalGetPreviewText(node);
			// A node with no preview text gets no preview area.
			if(text.Length == 0) return 0;
			return (int)Math.Ceiling(PaintAppearance.Preview.CalcTextSize(GInfo.Graphics, text, bounds.Width).Height) + 4;
		}
		/// <summary>
		/// With ShowRoot a node gets one indent more than its Level: Level 2 gives 3, or 2 without
		/// ShowRoot.
		/// </summary>
		internal int GetIndentCount(TreeListNode node) { return node.Level + (treeList.OptionsView.ShowRoot ? 1 : 0); }
		protected virtual void CalcRowInfo(RowInfo ri, int top) {
			TreeListNode node = ri.Node;
			Rectangle client = viewRects.Client;
			int left = client.Left + viewRects.IndicatorWidth - treeList.LeftCoord, levelWidth = treeList.TreeLevelWidth;
			int rowHeight = CalcNodeHeight(node), indentCount = GetIndentCount(node);
			// The content starts after the indents. right is the right edge of the last header,
			// which is left plus the column widths without the indicator.
			int contentLeft = left + indentCount * levelWidth, right = left + viewRects.ColumnTotalWidth - viewRects.IndicatorWidth;
			ri.Focused = node == treeList.FocusedNode;
			ri.Selected = treeList.Selection.Contains(node);
			CalcIndents(ri.Indents, node, indentCount);
			if(indentCount > 0 && node.HasChildren && treeList.OptionsView.ShowButtons)
				ri.ButtonBounds = new Rectangle(contentLeft - levelWidth + (levelWidth - ButtonSize) / 2, top + (rowHeight - ButtonSize) / 2, ButtonSize, ButtonSize);
			if(treeList.SelectImageList != null) {
				// The focused node uses SelectImageIndex when that is 0 or more, and ImageIndex
				// otherwise. Handlers may still change it.
				GetSelectImageEventArgs e = new GetSelectImageEventArgs(node, ri.Focused && node.SelectImageIndex >= 0 ? node.SelectImageIndex : node.ImageIndex, ri.Focused);
				treeList.RaiseGetSelectImage(e);
				ri.SelectImageIndex = e.NodeImageIndex;
				// Each image takes its width plus 2 at full row height. The state image follows
				// the select image.
				ri.SelectImageBounds = new Rectangle(contentLeft, top, treeList.SelectImageList.ImageSize.Width + 2, rowHeight);
				contentLeft = ri.SelectImageBounds.Right;
			}
			if(treeList.StateImageList != null) {
				GetStateImageEventArgs e = new GetStateImageEventArgs(node, node.StateImageIndex);
				treeList.RaiseGetStateImage(e);
				ri.StateImageIndex = e.NodeImageIndex;
				ri.StateImageBounds = new Rectangle(contentLeft, top, treeList.StateImageList.ImageSize.Width + 2, rowHeight);
				contentLeft = ri.StateImageBounds.Right;
			}
			// Math.Min stops the data area's left edge from passing its right edge when the
			// indents run past the columns.
			ri.DataBounds = Rectangle.FromLTRB(Math.Min(contentLeft, right), top, right, top + rowHeight);
			// A zero-height strip under the data area. Its width lets CalcPreviewHeight wrap the
			// text.
			Rectangle preview = Rectangle.FromLTRB(ri.DataBounds.Left, top + rowHeight, right, top + rowHeight);
			preview.Height = CalcPreviewHeight(node, preview);
			if(preview.Height > 0) {
				ri.PreviewBounds = preview;
				ri.PreviewText = treeList.InternalGetPreviewText(node);
			}
			// Bounds covers the row and its preview. The group footers are placed below it.
			ri.Bounds = new Rectangle(client.Left, top, client.Width, rowHeight + preview.Height);
			ri.IndentBounds = new Rectangle(left, top, indentCount * levelWidth, ri.Bounds.Height);
			ri.IndicatorInfo.Bounds = new Rectangle(client.Left, top, viewRects.IndicatorWidth, ri.Bounds.Height);
			ri.IndicatorInfo.ImageIndex = GetRowIndicatorImageIndex(ri);
			CalcRowAppearance(ri);
			foreach(ColumnInfo ci in columnsInfo.Columns) {
				CellInfo cell = new CellInfo(ci, ri);
				// The first visible column's cell starts after the indents and images but not past
				// its header's right edge. Other cells line up with their headers.
				cell.Bounds = Rectangle.FromLTRB(ci.Column.VisibleIndex == 0 ? Math.Min(ri.DataBounds.Left, ci.Bounds.Right) : ci.Bounds.Left, top, ci.Bounds.Right, top + rowHeight);
				// One pixel is kept free on the right and bottom for each grid line shown.
				cell.CellValueRect = Rectangle.FromLTRB(cell.Bounds.Left, top, cell.Bounds.Right - (treeList.OptionsView.ShowVertLines ? 1 : 0), top + rowHeight - (treeList.OptionsView.ShowHorzLines ? 1 : 0));
				cell.Item = treeList.InternalGetCustomNodeCellEdit(ci.Column, node);
				// The appearance must be set before the editor view info is worked out on the next
				// line.
				UpdateRowCellPaintAppearance(cell);
				cell.CalcViewInfo(GInfo.Graphics, Point.Empty, cell.CellValueRect);
				ri.Cells.Add(cell);
			}
			CalcRowFooters(ri, ri.Bounds.Bottom);
		}
		/// <summary>
		/// An ancestor's cell carries its line down while the ancestor has siblings below; the
		/// node's own cell joins it to its siblings.
		/// </summary>
		internal static void CalcIndents(IList indents, TreeListNode rowNode, int indentCount) {
			// The loop climbs from the row's node through its ancestors. It inserts at the front,
			// so the list runs from the outermost indent to the innermost, with indentCount items.
			// Without ShowRoot the root ancestor is not visited.
			TreeListNode node = rowNode;
			for(int n = indentCount - 1; n >= 0; n--, node = node.ParentNode) {
				bool hasNext = node.owner.LastNode != node;
				if(node != rowNode) indents.Insert(0, hasNext ? RowIndentItem.Root : RowIndentItem.None);
				else if(node.ParentNode == null && node.owner.FirstNode == node) indents.Insert(0, hasNext ? RowIndentItem.FirstRoot : RowIndentItem.LastRoot);
				else indents.Insert(0, hasNext ? RowIndentItem.NextChild : RowIndentItem.LastChild);
			}
		}
		/// <summary>
		/// The last row of a group gets the group's footer, and the footers of the groups it ends
		/// with, the innermost first.
		/// </summary>
		ArrayList GetRowFooterNodes(TreeListNode node) {
			ArrayList nodes = new ArrayList();
			// An expanded node with children gets no footers, since its children come below it.
			// Example: a last child of P, where P is the last child of root G, gets footers for P
			// and then G.
			if(!treeList.OptionsView.ShowRowFooterSummary || (node.Expanded && node.Nodes.Count > 0)) return nodes;
			for(; node.ParentNode != null && node.owner.LastNode == node; node = node.ParentNode) nodes.Add(node.ParentNode);
			return nodes;
		}
		void CalcRowFooters(RowInfo ri, int top) {
			int height = RC.GroupFooterHeight;
			foreach(TreeListNode parent in GetRowFooterNodes(ri.Node)) {
				RowFooterInfo footer = new RowFooterInfo(parent);
				// The footers span the client width after the indicator and stack downward.
				footer.Bounds = new Rectangle(viewRects.Client.Left + viewRects.IndicatorWidth, top, viewRects.Client.Width - viewRects.IndicatorWidth, height);
				// The footer's first column is indented one level deeper than its group node.
				int indent = (GetIndentCount(parent) + 1) * treeList.TreeLevelWidth;
				foreach(ColumnInfo ci in columnsInfo.Columns)
					if(ci.Column.RowFooterSummary != SummaryItemType.None)
						footer.Cells.Add(new FooterCellInfo(ci.Column, ci.Column.RowFooterSummary, CalcFooterCellBounds(ci, footer.Bounds, ci.Column.VisibleIndex == 0 ? indent : 0)));
				ri.RowFooters.Add(footer);
				top += height;
			}
		}
		public Rectangle CalcFooterCellBounds(ColumnInfo ci, Rectangle footer, int indent) {
			// Example: a header from 100 to 220 with indent 36 and a footer at 300 with height 21
			// gives (136, 300)-(220, 321), then (138, 302) with size 80 by 17 after the 2-pixel
			// inset.
			Rectangle bounds = Rectangle.FromLTRB(Math.Min(ci.Bounds.Left + indent, ci.Bounds.Right), footer.Top, ci.Bounds.Right, footer.Bottom);
			return Rectangle.Inflate(bounds, -2, -2);
		}
		/// <summary>
		/// The focused row shows FocusedRow while the tree list has the focus and SelectedRow
		/// otherwise, as other selected rows do; even and odd rows get their appearances when
		/// enabled.
		/// </summary>
		void CalcRowAppearance(RowInfo ri) {
			ri.PaintAppearance = new AppearanceObject();
			AppearanceHelper.Combine(ri.PaintAppearance, GetRowAppearances(ri, null));
		}
		AppearanceObject[] GetRowAppearances(RowInfo ri, TreeListColumn column) {
			ArrayList list = new ArrayList();
			// Only the focused row's cell in the focused column adds FocusedCell.
			if(column != null && ri.Focused && column == treeList.FocusedColumn) list.Add(PaintAppearance.FocusedCell);
			if(ri.Focused) list.Add(treeList.HasFocus ? PaintAppearance.GetAppearance(AppearanceName.FocusedRow) : PaintAppearance.GetAppearance(AppearanceName.SelectedRow));
			else if(ri.Selected) list.Add(PaintAppearance.GetAppearance(AppearanceName.SelectedRow));
			if(column != null) list.Add(column.AppearanceCell);
			// VisibleIndex counts from 0, so the first row is even.
			if(ri.VisibleIndex % 2 == 0 && treeList.OptionsView.EnableAppearanceEvenRow) list.Add(PaintAppearance.GetAppearance(AppearanceName.EvenRow));
			if(ri.VisibleIndex % 2 == 1 && treeList.OptionsView.EnableAppearanceOddRow) list.Add(PaintAppearance.GetAppearance(AppearanceName.OddRow));
			// The list runs from the most specific appearance down to the plain Row appearance.
			list.Add(PaintAppearance.Row);
			return (AppearanceObject[])list.ToArray(typeof(AppearanceObject));
		}
		/// <summary>
		/// The row with that visible index gets its appearance rebuilt, and its bounds are returned
		/// for repainting. The result is Rectangle.Empty when that row is not on screen.
		/// </summary>
		public Rectangle SetFocusedRowActive(int rowIndex, bool active) {
			foreach(RowInfo ri in rowsInfo.Rows)
				if(ri.VisibleIndex == rowIndex) {
					UpdateRowPaintAppearance(ri);
					return ri.Bounds;
				}
			return Rectangle.Empty;
		}
		public void ChangeFocusedRow(RowInfo newFocusedRow, RowInfo oldFocusedRow) {
			if(oldFocusedRow != null) UpdateRowPaintAppearance(oldFocusedRow);
			if(newFocusedRow != null) UpdateRowPaintAppearance(newFocusedRow);
		}
		public void ChangeFocusedCell(RowInfo rowInfo, int newFocusedCellIndex, int oldFocusedCellIndex) {
			if(rowInfo != null) UpdateRowPaintAppearance(rowInfo);
		}
		void UpdateRowPaintAppearance(RowInfo ri) {
			// Focus and selection are read again from the tree list, so callers need only name the
			// rows that changed.
			ri.Focused = ri.Node == treeList.FocusedNode;
			ri.Selected = treeList.Selection.Contains(ri.Node);
			ri.IndicatorInfo.ImageIndex = GetRowIndicatorImageIndex(ri);
			CalcRowAppearance(ri);
			foreach(CellInfo cell in ri.Cells) UpdateRowCellPaintAppearance(cell);
		}
		/// <summary>
		/// The focused cell's, the row state's, the column's and the row's appearances, as the
		/// GetCustomNodeCellStyle handlers change them.
		/// </summary>
		public void UpdateRowCellPaintAppearance(CellInfo cell) {
			AppearanceObject appearance = new AppearanceObject();
			AppearanceHelper.Combine(appearance, GetRowAppearances(cell.RowInfo, cell.ColumnInfo.Column));
			// The handler's result becomes the cell's appearance, and the editor view info shares
			// the same object.
			cell.PaintAppearance = treeList.InternalGetCustomNodeCellStyle(cell.ColumnInfo.Column, cell.RowInfo.Node, appearance);
			cell.EditorViewInfo.PaintAppearance = cell.PaintAppearance;
		}
		/// <summary>
		/// The focused row shows an arrow (0), or a pencil (1) while an editor is open or its data
		/// has changed; other rows show none (-1).
		/// </summary>
		public int GetRowIndicatorImageIndex(RowInfo rowInfo) {
			if(rowInfo.Node != treeList.FocusedNode) return -1;
			// The focused row shows the pencil while an editor is open or its data has changed.
			return treeList.ActiveEditor != null || treeList.IsFocusedNodeDataModified ? 1 : 0;
		}
		public virtual void Dispose() {
			// The line brush is the only resource freed here.
			if(lineBrush != null) lineBrush.Dispose();
			lineBrush = null;
		}
	}
}
