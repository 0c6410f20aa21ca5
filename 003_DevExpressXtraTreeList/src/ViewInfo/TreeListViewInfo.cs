using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo {
	public class ViewRects {
		public Rectangle Window, Client, ColumnPanel, Rows, Footer, BeyondScrollSquare;
		public int ColumnTotalWidth, IndicatorWidth, MaxIndents, RowsTotalHeight;
	}

	/// <summary>
	/// Heights taken from the fonts of the paint appearances; worked out again on the first read
	/// after NeedsRestore is set.
	/// </summary>
	public class ResourceInfo {
		TreeListViewInfo viewInfo;
		bool needsRestore = true;
		int minRowHeight, columnPanelHeight, groupFooterCellHeight, previewRowHeight;
		public ResourceInfo(TreeListViewInfo viewInfo) { this.viewInfo = viewInfo; }
		public bool NeedsRestore { get { return needsRestore; } set { needsRestore = value; } }
		void CheckRestore() {
			if(!needsRestore) return;
			needsRestore = false;
			TreeListAppearanceCollection appearance = viewInfo.PaintAppearance;
			TreeList treeList = viewInfo.TreeList;
			minRowHeight = Math.Max(appearance.Row.GetFont().Height + 4, Math.Max(ImageHeight(treeList.StateImageList), ImageHeight(treeList.SelectImageList)));
			columnPanelHeight = Math.Max(appearance.HeaderPanel.GetFont().Height + 6, ImageHeight(treeList.ColumnsImageList));
			groupFooterCellHeight = appearance.GroupFooter.GetFont().Height + 4;
			previewRowHeight = appearance.Preview.GetFont().Height * treeList.PreviewLineCount + 4;
		}
		static int ImageHeight(System.Windows.Forms.ImageList images) { return images == null ? 0 : images.ImageSize.Height; }
		public int MinRowHeight { get { CheckRestore(); return minRowHeight; } }
		public int ColumnPanelHeight { get { CheckRestore(); return columnPanelHeight; } }
		public int GroupFooterCellHeight { get { CheckRestore(); return groupFooterCellHeight; } }
		public int GroupFooterHeight { get { return viewInfo.GetFooterPanelHeight(GroupFooterCellHeight); } }
		public int PreviewRowHeight { get { CheckRestore(); return previewRowHeight; } }
	}

	public class SummaryFooterInfo {
		TreeListViewInfo viewInfo;
		public SummaryFooterInfo(TreeListViewInfo viewInfo) { this.viewInfo = viewInfo; }
		public bool NeedsRecalcAll { get; set; }
		public bool NeedsRecalcRects { get; set; }
		public int CellHeight { get { return viewInfo.PaintAppearance.FooterPanel.GetFont().Height + 4; } }
	}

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

	public class RowsInfo {
		ArrayList rows = new ArrayList();
		public ArrayList Rows { get { return rows; } }
		public int IncreaseVisibleRows { get; set; }
		public RowInfo this[TreeListNode node] {
			get {
				foreach(RowInfo info in rows)
					if(info.Node == node) return info;
				return null;
			}
		}
		public void Clear() { rows.Clear(); }
		public int GetUnvisibleRowFooterLinesCount(RowInfo rowInfo, int bottom) { throw new NotImplementedException(); }
	}

	/// <summary>
	/// The layout of a tree list: the rectangles of its parts and the heights they are made from.
	/// The infos of the rows, cells and column headers are not laid out yet, so RowsInfo and
	/// ColumnsInfo stay empty and drawing is left to the painter's work.
	/// </summary>
	public class TreeListViewInfo : IDisposable {
		TreeList treeList;
		bool isValid;
		ViewRects viewRects = new ViewRects();
		ResourceInfo rc;
		SummaryFooterInfo summaryFooterInfo;
		ColumnsInfo columnsInfo = new ColumnsInfo();
		RowsInfo rowsInfo = new RowsInfo();
		GraphicsInfo gInfo = new GraphicsInfo();
		TreeListAppearanceCollection paintAppearance;
		bool paintAppearanceDirty = true;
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
		public Brush LineBrush { get { return lineBrush; } }
		/// <summary>
		/// The tree list's appearances over the defaults.
		/// </summary>
		public TreeListAppearanceCollection PaintAppearance {
			get {
				if(paintAppearanceDirty) {
					paintAppearanceDirty = false;
					paintAppearance.Combine(treeList.Appearance, AppearanceName.DefaultAppearances);
				}
				return paintAppearance;
			}
		}
		public void SetAppearanceDirty() { paintAppearanceDirty = true; }
		/// <summary>
		/// LineStyle values are hatch styles; Solid draws a plain line and None none.
		/// </summary>
		public void LineBrushChanged(LineStyle lineStyle, AppearanceObject appearance) {
			if(lineBrush != null) lineBrush.Dispose();
			lineBrush = null;
			if(lineStyle == LineStyle.None) return;
			Color color = appearance.BackColor.IsEmpty ? SystemColors.GrayText : appearance.BackColor;
			if(lineStyle == LineStyle.Solid) lineBrush = new SolidBrush(color);
			else lineBrush = new HatchBrush((HatchStyle)lineStyle, color, Color.Transparent);
		}
		public Size BorderSize {
			get {
				int border = treeList.BorderStyle == BorderStyles.NoBorder ? 0 : treeList.BorderStyle == BorderStyles.Style3D ? 2 : 1;
				return new Size(border * 2, border * 2);
			}
		}
		public int RowHeight { get { return treeList.RowHeight == -1 ? RC.MinRowHeight : treeList.RowHeight; } }
		public int VisibleRowCount { get { return viewRects.Rows.Height / RowHeight; } }
		public int GetMinColumnPanelHeight() { return RC.ColumnPanelHeight; }
		public int GetColumnPanelHeight() { return treeList.ColumnPanelRowHeight == -1 ? GetMinColumnPanelHeight() : treeList.ColumnPanelRowHeight; }
		public int ColumnPanelHeight { get { return treeList.OptionsView.ShowColumns ? GetColumnPanelHeight() : 0; } }
		public int GetFooterPanelHeight(int cellHeight) { return cellHeight + 4; }
		public int FooterPanelHeight { get { return treeList.OptionsView.ShowSummaryFooter ? GetFooterPanelHeight(SummaryFooterInfo.CellHeight) : 0; } }
		public int FirstColumnIndent { get { return viewRects.MaxIndents * treeList.TreeLevelWidth; } }
		public virtual void CalcViewInfo() {
			viewRects.Window = treeList.ClientRectangle;
			viewRects.Client = CalcScrollRect(viewRects.Window);
			if(treeList.ScrollInfo.VScrollVisible) viewRects.Client.Width -= treeList.ScrollInfo.ScrollSize;
			if(treeList.ScrollInfo.HScrollVisible) viewRects.Client.Height -= treeList.ScrollInfo.ScrollSize;
			CalcIndicatorWidth();
			CalcColumnTotalWidth();
			Rectangle client = viewRects.Client;
			viewRects.ColumnPanel = new Rectangle(client.Left, client.Top, client.Width, ColumnPanelHeight);
			viewRects.Footer = new Rectangle(client.Left, client.Bottom - FooterPanelHeight, client.Width, FooterPanelHeight);
			viewRects.Rows = Rectangle.FromLTRB(client.Left, viewRects.ColumnPanel.Bottom, client.Right, Math.Max(viewRects.ColumnPanel.Bottom, viewRects.Footer.Top));
			viewRects.RowsTotalHeight = treeList.VisibleNodesCount * RowHeight;
			rowsInfo.Clear();
			columnsInfo.Columns.Clear();
			isValid = true;
		}
		public virtual void BriefCalcRowsInfo() { }
		public virtual void CalcColumnsInfo() { }
		public virtual void CalcColumnInfo(ColumnInfo ci, ref int left) { throw new NotImplementedException(); }
		public void CalcColumnTotalWidth() {
			int width = viewRects.IndicatorWidth;
			foreach(TreeListColumn column in treeList.VisibleColumns) width += column.VisibleWidth;
			viewRects.ColumnTotalWidth = width;
		}
		public void CalcIndicatorWidth() {
			viewRects.IndicatorWidth = !treeList.OptionsView.ShowIndicator ? 0 : treeList.IndicatorWidth == -1 ? 12 : treeList.IndicatorWidth;
		}
		public void CalcMaxIndents() {
			viewRects.MaxIndents = 0;
			CalcMaxIndents(treeList.Nodes, treeList.OptionsView.ShowRoot ? 1 : 0);
		}
		void CalcMaxIndents(TreeListNodes nodes, int level) {
			if(nodes.Count == 0) return;
			viewRects.MaxIndents = Math.Max(viewRects.MaxIndents, level);
			foreach(TreeListNode node in nodes) CalcMaxIndents(node.Nodes, level + 1);
		}
		public Rectangle CalcScrollRect(Rectangle window) {
			Size border = BorderSize;
			return Rectangle.Inflate(window, -border.Width / 2, -border.Height / 2);
		}
		public void CalcBeyondScrollSquare() {
			bool both = treeList.ScrollInfo.VScrollVisible && treeList.ScrollInfo.HScrollVisible;
			int size = treeList.ScrollInfo.ScrollSize;
			viewRects.BeyondScrollSquare = both ? new Rectangle(viewRects.Client.Right, viewRects.Client.Bottom, size, size) : Rectangle.Empty;
		}
		public int CalcVisibleNodeCount(TreeListNode topNode) { return CalcVisibleNodeCount(topNode, viewRects.Rows.Height); }
		/// <summary>
		/// The rows that fit into height below topNode; at least one.
		/// </summary>
		public int CalcVisibleNodeCount(TreeListNode topNode, int height) { return Math.Max(1, height / RowHeight); }
		public Rectangle SetFocusedRowActive(int rowIndex, bool active) {
			foreach(RowInfo ri in rowsInfo.Rows)
				if(ri.VisibleIndex == rowIndex) return ri.Bounds;
			return Rectangle.Empty;
		}
		public void ChangeFocusedRow(RowInfo newFocusedRow, RowInfo oldFocusedRow) { throw new NotImplementedException(); }
		public void ChangeFocusedCell(RowInfo rowInfo, int newFocusedCellIndex, int oldFocusedCellIndex) { throw new NotImplementedException(); }
		public void UpdateRowCellPaintAppearance(CellInfo cell) { throw new NotImplementedException(); }
		public int GetRowIndicatorImageIndex(RowInfo rowInfo) { throw new NotImplementedException(); }
		public virtual void Dispose() {
			if(lineBrush != null) lineBrush.Dispose();
			lineBrush = null;
		}
	}
}
