/*
 * Holds the layout of the visible part of a tree list: column headers, rows with their cells,
 * indents, images, preview and group footers, and footer summary cells. A RowInfo owns lists of
 * CellInfo, and each CellInfo points back to its RowInfo and to a ColumnInfo; the row indexer
 * finds a cell through that ColumnInfo. Almost all members are plain fields that the layout code
 * sets. Only TotalHeight and CalcViewInfo derive anything, and CalcViewInfo reaches the TreeList
 * through the cell's column.
 */
using System;
using System.Collections;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo {
	/// <summary>
	/// Header state of one column: the column is fixed when the object is made, while bounds,
	/// MouseOver and Pressed can be set at any time.
	/// </summary>
	public class ColumnInfo {
		TreeListColumn column;
		public ColumnInfo(TreeListColumn column) { this.column = column; }
		public TreeListColumn Column { get { return column; } }
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } set { bounds = value; } }
		bool mouseOver;
		public bool MouseOver { get { return mouseOver; } set { mouseOver = value; } }
		bool pressed;
		public bool Pressed { get { return pressed; } set { pressed = value; } }
	}

	/// <summary>
	/// ImageIndex starts at the int default 0, unlike the row's image indexes, which start at -1.
	/// </summary>
	public class IndicatorInfo {
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } set { bounds = value; } }
		int imageIndex;
		public int ImageIndex { get { return imageIndex; } set { imageIndex = value; } }
	}

	/// <summary>
	/// One summary cell: the column, the kind of summary and its place; the value is taken when
	/// the cell is drawn.
	/// </summary>
	public class FooterCellInfo {
		/// <summary>
		/// All three values are fixed here and have no setters, so a new place or summary kind
		/// needs a new instance.
		/// </summary>
		public FooterCellInfo(TreeListColumn column, SummaryItemType itemType, Rectangle bounds) {
			this.column = column;
			this.itemType = itemType;
			this.bounds = bounds;
		}
		TreeListColumn column;
		public TreeListColumn Column { get { return column; } }
		SummaryItemType itemType;
		public SummaryItemType ItemType { get { return itemType; } }
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } }
	}

	/// <summary>
	/// The footer drawn under the last row of a group: the summaries of the children of Node.
	/// </summary>
	public class RowFooterInfo {
		/// <summary>
		/// Cells hands out this list itself, so callers fill it in place; nothing here checks what
		/// is added.
		/// </summary>
		ArrayList cells = new ArrayList();
		public RowFooterInfo(TreeListNode node) { this.node = node; }
		TreeListNode node;
		public TreeListNode Node { get { return node; } }
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } set { bounds = value; } }
		public ArrayList Cells { get { return cells; } }
	}

	/// <summary>
	/// The layout of one visible row: its bounds, the part that holds the cells, its indicator,
	/// tree indents and button, images, cells, preview and the group footers under it.
	/// </summary>
	public class RowInfo {
		TreeListNode node;
		/// <summary>
		/// Each row gets its own lists, exposed as they are through getters without setters, so the
		/// layout adds to them directly.
		/// </summary>
		ArrayList cells = new ArrayList(), indents = new ArrayList(), rowFooters = new ArrayList();
		IndicatorInfo indicatorInfo = new IndicatorInfo();
		public RowInfo(TreeListNode node, int visibleIndex) {
			this.node = node;
			this.visibleIndex = visibleIndex;
			// Both image indexes start at -1, not the int default 0 that IndicatorInfo keeps.
			SelectImageIndex = StateImageIndex = -1;
		}
		public TreeListNode Node { get { return node; } }
		int visibleIndex;
		public int VisibleIndex { get { return visibleIndex; } }
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } set { bounds = value; } }
		Rectangle dataBounds;
		public Rectangle DataBounds { get { return dataBounds; } set { dataBounds = value; } }
		public IndicatorInfo IndicatorInfo { get { return indicatorInfo; } }
		public ArrayList Cells { get { return cells; } }
		/// <summary>
		/// A RowIndentItem for each indent cell, from the left.
		/// </summary>
		public ArrayList Indents { get { return indents; } }
		Rectangle indentBounds;
		public Rectangle IndentBounds { get { return indentBounds; } set { indentBounds = value; } }
		Rectangle buttonBounds;
		public Rectangle ButtonBounds { get { return buttonBounds; } set { buttonBounds = value; } }
		Rectangle selectImageBounds;
		public Rectangle SelectImageBounds { get { return selectImageBounds; } set { selectImageBounds = value; } }
		Rectangle stateImageBounds;
		public Rectangle StateImageBounds { get { return stateImageBounds; } set { stateImageBounds = value; } }
		int selectImageIndex;
		public int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; } }
		int stateImageIndex;
		public int StateImageIndex { get { return stateImageIndex; } set { stateImageIndex = value; } }
		Rectangle previewBounds;
		public Rectangle PreviewBounds { get { return previewBounds; } set { previewBounds = value; } }
		string previewText;
		public string PreviewText { get { return previewText; } set { previewText = value; } }
		public ArrayList RowFooters { get { return rowFooters; } }
		bool focused;
		public bool Focused { get { return focused; } set { focused = value; } }
		bool selected;
		public bool Selected { get { return selected; } set { selected = value; } }
		AppearanceObject paintAppearance;
		public AppearanceObject PaintAppearance { get { return paintAppearance; } set { paintAppearance = value; } }
		/// <summary>
		/// The row with its group footers.
		/// </summary>
		public int TotalHeight {
			// Example: a row 18 high with two footers 20 high gives 18 + 20 + 20 = 58. The foreach
			// casts each entry to RowFooterInfo, so any other object in RowFooters throws
			// InvalidCastException here.
			get {
				int height = Bounds.Height;
				foreach(RowFooterInfo footer in rowFooters) height += footer.Bounds.Height;
				return height;
			}
		}
		/// <summary>
		/// Scans the cells in order and returns the first whose ColumnInfo.Column equals the given
		/// column, or null when none does. Each entry is cast to CellInfo.
		/// </summary>
		public CellInfo this[TreeListColumn column] {
			get {
				foreach(CellInfo cell in cells)
					if(cell.ColumnInfo.Column == column) return cell;
				return null;
			}
		}
	}

	public class CellInfo {
		/// <summary>
		/// Static and writable, so a change applies to every cell of every tree list at once.
		/// </summary>
		public static int CellTextIndent = 2;
		RowInfo rowInfo;
		ColumnInfo columnInfo;
		/// <summary>
		/// Each cell keeps one editor view info for its lifetime, and CalcViewInfo overwrites its
		/// EditValue and DisplayText on each call.
		/// </summary>
		BaseEditViewInfo editorViewInfo = new BaseEditViewInfo();
		public CellInfo(ColumnInfo columnInfo, RowInfo rowInfo) {
			this.columnInfo = columnInfo;
			this.rowInfo = rowInfo;
		}
		public RowInfo RowInfo { get { return rowInfo; } }
		public ColumnInfo ColumnInfo { get { return columnInfo; } }
		Rectangle bounds;
		public Rectangle Bounds { get { return bounds; } set { bounds = value; } }
		Rectangle cellValueRect;
		public Rectangle CellValueRect { get { return cellValueRect; } set { cellValueRect = value; } }
		RepositoryItem item;
		public RepositoryItem Item { get { return item; } set { item = value; } }
		AppearanceObject paintAppearance;
		public AppearanceObject PaintAppearance { get { return paintAppearance; } set { paintAppearance = value; } }
		public BaseEditViewInfo EditorViewInfo { get { return editorViewInfo; } }
		/// <summary>
		/// The editor's view info gets the node's value as the GetNodeDisplayValue handlers give
		/// it and the item's text for it.
		/// </summary>
		public void CalcViewInfo(Graphics g, Point mousePosition, Rectangle bounds) {
			// The tree list is taken from the cell's column, which can have none.
			TreeList treeList = columnInfo.Column.TreeList;
			// When the column has no tree list or the row has no node, EditValue is left
			// unchanged, and the text below is still built from the old value.
			if(treeList != null && rowInfo.Node != null) editorViewInfo.EditValue = treeList.InternalGetNodeDisplayValue(rowInfo.Node, columnInfo.Column);
			// Without an item, Convert.ToString turns null into an empty string. Example: with no
			// item, a decimal 120000 gives "120000" in the current culture.
			editorViewInfo.DisplayText = Item != null ? Item.GetDisplayText(editorViewInfo.EditValue) : Convert.ToString(editorViewInfo.EditValue);
		}
	}
}
