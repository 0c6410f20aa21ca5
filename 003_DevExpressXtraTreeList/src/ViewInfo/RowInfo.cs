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
	/// The layout of one visible row: its bounds, the part that holds the cells, its indicator
	/// and its cells.
	/// </summary>
	public class RowInfo {
		TreeListNode node;
		ArrayList cells = new ArrayList();
		IndicatorInfo indicatorInfo = new IndicatorInfo();
		public RowInfo(TreeListNode node, int visibleIndex) {
			this.node = node;
			VisibleIndex = visibleIndex;
		}
		public TreeListNode Node { get { return node; } }
		public int VisibleIndex { get; private set; }
		public Rectangle Bounds { get; set; }
		public Rectangle DataBounds { get; set; }
		public IndicatorInfo IndicatorInfo { get { return indicatorInfo; } }
		public ArrayList Cells { get { return cells; } }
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
		public void CalcViewInfo(Graphics g, Point mousePosition, Rectangle bounds) { throw new NotImplementedException(); }
	}
}
