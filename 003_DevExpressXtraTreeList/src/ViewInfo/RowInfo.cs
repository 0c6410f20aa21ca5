using System;
using System.Collections;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo {
	public class ColumnInfo {
		TreeListColumn column;
		public ColumnInfo(TreeListColumn column) { this.column = column; }
		public TreeListColumn Column { get { return column; } }
		public Rectangle Bounds { get; set; }
		public bool MouseOver { get; set; }
		public bool Pressed { get; set; }
	}

	public class IndicatorInfo {
		public Rectangle Bounds { get; set; }
		public int ImageIndex { get; set; }
	}

	/// <summary>
	/// One summary cell: the column, the kind of summary and its place; the value is taken when
	/// the cell is drawn.
	/// </summary>
	public class FooterCellInfo {
		public FooterCellInfo(TreeListColumn column, SummaryItemType itemType, Rectangle bounds) {
			Column = column;
			ItemType = itemType;
			Bounds = bounds;
		}
		public TreeListColumn Column { get; private set; }
		public SummaryItemType ItemType { get; private set; }
		public Rectangle Bounds { get; private set; }
	}

	/// <summary>
	/// The footer drawn under the last row of a group: the summaries of the children of Node.
	/// </summary>
	public class RowFooterInfo {
		ArrayList cells = new ArrayList();
		public RowFooterInfo(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; private set; }
		public Rectangle Bounds { get; set; }
		public ArrayList Cells { get { return cells; } }
	}

	/// <summary>
	/// The layout of one visible row: its bounds, the part that holds the cells, its indicator,
	/// tree indents and button, images, cells, preview and the group footers under it.
	/// </summary>
	public class RowInfo {
		TreeListNode node;
		ArrayList cells = new ArrayList(), indents = new ArrayList(), rowFooters = new ArrayList();
		IndicatorInfo indicatorInfo = new IndicatorInfo();
		public RowInfo(TreeListNode node, int visibleIndex) {
			this.node = node;
			VisibleIndex = visibleIndex;
			SelectImageIndex = StateImageIndex = -1;
		}
		public TreeListNode Node { get { return node; } }
		public int VisibleIndex { get; private set; }
		public Rectangle Bounds { get; set; }
		public Rectangle DataBounds { get; set; }
		public IndicatorInfo IndicatorInfo { get { return indicatorInfo; } }
		public ArrayList Cells { get { return cells; } }
		/// <summary>
		/// A RowIndentItem for each indent cell, from the left.
		/// </summary>
		public ArrayList Indents { get { return indents; } }
		public Rectangle IndentBounds { get; set; }
		public Rectangle ButtonBounds { get; set; }
		public Rectangle SelectImageBounds { get; set; }
		public Rectangle StateImageBounds { get; set; }
		public int SelectImageIndex { get; set; }
		public int StateImageIndex { get; set; }
		public Rectangle PreviewBounds { get; set; }
		public string PreviewText { get; set; }
		public ArrayList RowFooters { get { return rowFooters; } }
		public bool Focused { get; set; }
		public bool Selected { get; set; }
		public AppearanceObject PaintAppearance { get; set; }
		/// <summary>
		/// The row with its group footers.
		/// </summary>
		public int TotalHeight {
			get {
				int height = Bounds.Height;
				foreach(RowFooterInfo footer in rowFooters) height += footer.Bounds.Height;
				return height;
			}
		}
		public CellInfo this[TreeListColumn column] {
			get {
				foreach(CellInfo cell in cells)
					if(cell.ColumnInfo.Column == column) return cell;
				return null;
			}
		}
	}

	public class CellInfo {
		public static int CellTextIndent = 2;
		RowInfo rowInfo;
		ColumnInfo columnInfo;
		BaseEditViewInfo editorViewInfo = new BaseEditViewInfo();
		public CellInfo(ColumnInfo columnInfo, RowInfo rowInfo) {
			this.columnInfo = columnInfo;
			this.rowInfo = rowInfo;
		}
		public RowInfo RowInfo { get { return rowInfo; } }
		public ColumnInfo ColumnInfo { get { return columnInfo; } }
		public Rectangle Bounds { get; set; }
		public Rectangle CellValueRect { get; set; }
		public RepositoryItem Item { get; set; }
		public AppearanceObject PaintAppearance { get; set; }
		public BaseEditViewInfo EditorViewInfo { get { return editorViewInfo; } }
		/// <summary>
		/// The editor's view info gets the node's value as the GetNodeDisplayValue handlers give
		/// it and the item's text for it.
		/// </summary>
		public void CalcViewInfo(Graphics g, Point mousePosition, Rectangle bounds) {
			TreeList treeList = columnInfo.Column.TreeList;
			if(treeList != null && rowInfo.Node != null) editorViewInfo.EditValue = treeList.InternalGetNodeDisplayValue(rowInfo.Node, columnInfo.Column);
			editorViewInfo.DisplayText = Item != null ? Item.GetDisplayText(editorViewInfo.EditValue) : Convert.ToString(editorViewInfo.EditValue);
		}
	}
}
