/*
 * Shows, in a tool window, the tree list's hidden columns that are allowed in the customization
 * form, and passes mouse and key input on that list to the tree list's handler. The form owns the
 * list box and the pressed-column state, and the list box reads and writes that state through the
 * form. Mouse points are translated from list box coordinates to tree list client coordinates
 * before the handler or tooltip logic sees them. Items are drawn by the tree list's own column
 * painter, so each row looks like a column header. Form bounds are read from and written back to
 * the tree list's CustomizationFormBounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Paint;
using DevExpress.XtraTreeList.Painter;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraTreeList.Columns {
  [ToolboxItem(false)]
	public class TreeListCustomizationForm : XtraForm {
		private TreeList treeList;
		private TreeListCustomizationListBox listBox;
		private TreeListColumn pressedColumn;
		private TreeListHandler handler;
		/// <summary>
		/// The list box is created before UpdateStyle, FillListBox and UpdateSize, because all
		/// three use it. The bounds handlers are attached last, and OnBoundsChanged only stores
		/// bounds while the form is visible.
		/// </summary>
		public TreeListCustomizationForm(TreeList treeList, TreeListHandler handler) {
			Visible = false;
			Text = TreeListLocalizer.Active.GetLocalizedString(TreeListStringId.ColumnCustomizationText);
			this.treeList = treeList;
			this.handler = handler;
			this.pressedColumn = null;
			this.listBox = new TreeListCustomizationListBox(this);
      this.listBox.Dock = DockStyle.Fill;
			// Each row is as tall as the tree list's column panel, so a listed column is drawn at
			// header height.
			this.listBox.ItemHeight = treeList.ViewInfo.GetColumnPanelHeight();
      Controls.Add(this.listBox);
			UpdateStyle();
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.MinimumSize = MinFormSize;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.Manual;
			FillListBox();
			UpdateSize();
			LocationChanged += new EventHandler(OnBoundsChanged);
			SizeChanged += new EventHandler(OnBoundsChanged);
		}
		internal void FillListBox() {
			listBox.Items.BeginUpdate();
			try {
				listBox.Items.Clear();
				foreach(TreeListColumn column in this.treeList.Columns) {
					// Only columns that are hidden (negative VisibleIndex) and allowed in the form
					// are listed. EndUpdate sits in finally, so updating always ends even if
					// enumeration throws.
					if(column.VisibleIndex < 0 && column.OptionsColumn.ShowInCustomizationForm)
						listBox.Items.Add(column);
        }
      }
      finally {
        listBox.Items.EndUpdate();
      }
    }
		protected internal static Rectangle CheckCustomizationFormBounds(Rectangle value) {
			// An empty rectangle means no stored bounds and is returned unchanged. Otherwise the
			// size is raised to at least 200x100, so 150x300 becomes 200x300, and the location is
			// passed through CalcLocation with that size.
			if(value == Rectangle.Empty) return value;
			Size size = MinFormSize;
			value.Width = Math.Max(size.Width, value.Width);
			value.Height = Math.Max(MinFormSize.Height, value.Height);
			value.Location = ControlUtils.CalcLocation(value.Location, value.Location, value.Size);
			return value;
		}
		protected static Size MinFormSize { get { return new Size(200, 100);} }
		/// <summary>
		/// This location tells ShowCustomization to choose the position itself rather than use the
		/// given point.
		/// </summary>
		protected internal static Point DefaultFormLocation { get { return new Point(int.MinValue, int.MinValue); } }
		
		public void UpdateSize() {
			Rectangle rect = TreeList.CustomizationFormBounds;
			if(rect.IsEmpty) {
				// With no stored bounds, the client area is 200 wide and fits
				// CustomizationRowCount rows plus 4 pixels. For example, 5 rows of height 20 give
				// a client height of 104.
				ClientSize = new Size(MinFormSize.Width, listBox.ItemHeight * treeList.CustomizationRowCount + 4);
				return;
			}
			Size = TreeList.CustomizationFormBounds.Size;
		}
		protected internal void UpdateStyle() {
			LookAndFeel.Assign(this.treeList.ElementsLookAndFeel);
			this.listBox.LookAndFeel.Assign(this.treeList.ElementsLookAndFeel);
		}
		internal void ShowCustomization(Point location) {
			if(location == DefaultFormLocation) {
				Rectangle rectangle = TreeList.CustomizationFormBounds;
				if(rectangle.IsEmpty) {
					// The bottom-right corner of the parent's client area is taken in screen
					// coordinates. The offset then places the form's own bottom-right corner
					// there.
					location = treeList.Parent.PointToScreen(new Point(treeList.Parent.ClientRectangle.Right, treeList.Parent.ClientRectangle.Bottom));
					location.Offset(-this.Size.Width, -this.Size.Height);					
				}
				else
					location = TreeList.CustomizationFormBounds.Location;
				location = DevExpress.Utils.ControlUtils.CalcLocation(location, location, this.Size);
			}
			Location = location;
			Visible = true;
			// Focus goes back to the tree list after the form appears.
			TreeList.Focus();
		}
		internal bool ListBoxContains(Point pt) {
			// The point is converted from form client coordinates to list box client coordinates
			// by way of screen coordinates.
			pt = listBox.PointToClient(PointToScreen(pt));
			return listBox.ContainsPoint(pt);
		}
		internal ColumnInfo GetColumnInfoByPoint(Point pt) {
			pt = listBox.PointToClient(PointToScreen(pt));
			return this.listBox.GetColumnInfoByPoint(pt);
		}
		internal TreeList TreeList { get { return this.treeList; } }
		 internal TreeListHandler Handler { get { return this.handler; } }
		/// <summary>
		/// Where the shown form is moved or sized to is kept in the tree list's
		/// CustomizationFormBounds, so it opens there again and a saved layout holds it.
		/// </summary>
		void OnBoundsChanged(object sender, EventArgs e) {
			if(Visible) TreeList.CustomizationFormBounds = Bounds;
		}
		public TreeListColumn PressedColumn {
			get { return pressedColumn; }
			set {
				// The old item and the new item are both invalidated, so each redraws with its
				// pressed state. InvalidateItem ignores null.
				if(PressedColumn == value) return;
				this.listBox.InvalidateItem(pressedColumn);
				pressedColumn = value;
				this.listBox.InvalidateItem(pressedColumn);
			}
		}
	}

	[ToolboxItem(false)]
	public class TreeListCustomizationListBox : ListBoxControl, IToolTipControlClient {
		private TreeListCustomizationForm form;
		public TreeListCustomizationListBox(TreeListCustomizationForm form) {
			this.form = form;
			// Registering here is paired with the removal in Dispose.
			this.TreeList.GetToolTipController().AddClientControl(this);
		}
		protected override void Dispose(bool disposing) {
			if(disposing) this.TreeList.GetToolTipController().RemoveClientControl(this);
			base.Dispose(disposing);
		}
		protected override BaseControlPainter CreatePainter() {
			return new TreeListCustomizationListBoxPainter(this);
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			this.TreeList.CloseEditor();
			// If a non-left button goes down while a column is pressed, the event is forwarded
			// without changing the pressed column. Otherwise a column is pressed and forwarded
			// only when the point hits an item.
			if((e.Button & MouseButtons.Left) == 0 && PressedColumn != null) {
				this.TreeHandler.OnMouseDown(GetTreeListMouseArgs(e));
				return;
			}
			ColumnInfo ci = GetColumnInfoByPoint(new Point(e.X, e.Y));
			if(ci != null) {
				PressedColumn = ci.Column;
				this.TreeHandler.OnMouseDown(GetTreeListMouseArgs(e));
			}
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			this.TreeHandler.OnMouseMove(GetTreeListMouseArgs(e));
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			this.TreeHandler.OnMouseUp(GetTreeListMouseArgs(e));
			// The pressed column is cleared only after the handler has seen the mouse up.
			PressedColumn = null;
		}
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if(e.KeyData == Keys.Escape) {
				this.TreeHandler.OnKeyDown(e);
				this.TreeList.CloseEditor();
			}
		}
		public ColumnInfo GetColumnInfo(int index) {
			TreeListColumn col = this.Items[index] as TreeListColumn;
			ColumnInfo ci = new ColumnInfo(col);
			// VisibleItems is indexed relative to TopIndex. With TopIndex 5, item 7 reads visible
			// entry 2, so the index must lie in the visible range.
			ci.Bounds = ((BaseListBoxViewInfo.ItemInfo)ViewInfo.VisibleItems[index - TopIndex]).Bounds;
			ci.MouseOver = SelectedIndex == index; 
			// The item's left edge is the starting right bound passed to CalcColumnInfo.
			int rightBounds = ci.Bounds.Left;
			TreeList.ViewInfo.CalcColumnInfo(ci, ref rightBounds);
			ci.Pressed = col == PressedColumn;
			return ci;
    }
		public ColumnInfo GetColumnInfoByPoint(Point pt) {
			int index = this.IndexFromPoint(pt);
			if(index == -1) return null;
			return GetColumnInfo(index);
		}
    internal void InvalidateItem(TreeListColumn col) {
      if(col == null) return;
      int visibleIndex = GetColumnVisibleIndex(col);
      if(visibleIndex == -1) return;
      Rectangle rect;
      Rectangle contentRect = ViewInfo.ContentRect;
      // The rectangle covers one full-width row. Visible row 2 with item height 20 starts 40
      // pixels below the content top.
      rect = new Rectangle(contentRect.Left, ViewInfo.ContentRect.Top + visibleIndex * ItemHeight, ViewInfo.ContentRect.Width, ItemHeight);
      Invalidate(rect);
    }
		private int GetColumnVisibleIndex(TreeListColumn col) {
			if(Items.Count > 0) {
				for(int i = TopIndex; i < Items.Count; i++) {
					// The scan stops after CustomizationRowCount rows from TopIndex. A column past
					// that returns -1 and is not invalidated.
					if(i - TopIndex >= this.TreeList.CustomizationRowCount) break;
          // The cast relies on every item being a TreeListColumn, as FillListBox adds them.
          TreeListColumn item = (TreeListColumn)Items[i];
          if(item == col) return i - TopIndex;
				}
			}
			return -1;
		}
    private Point ToTreeListPoint(Point pt) {
      return this.TreeList.PointToClient(this.PointToScreen(pt));
    }
    private MouseEventArgs GetTreeListMouseArgs(MouseEventArgs e) {
      Point pt = ToTreeListPoint(new Point(e.X, e.Y));
      // The new arguments keep the button, clicks and delta but carry the point in tree list
      // client coordinates.
      return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
    }
    bool IToolTipControlClient.ShowToolTips {
      get { return ((IToolTipControlClient)this.TreeList).ShowToolTips; }
    }
    ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point point) {
      // Tooltip lookup is left to the tree list, using the translated point.
      return ((IToolTipControlClient)this.TreeList).GetObjectInfo(this.ToTreeListPoint(point));
    }
    public bool ContainsPoint(Point p) {
			return ViewInfo.ContentRect.Contains(p);
		}
		private TreeList TreeList { get { return this.form.TreeList; } }
		private TreeListHandler TreeHandler { get { return this.form.Handler; }  }
		public TreeListPainter TreePainter { get { return this.TreeList.Painter; } }
		private TreeListColumn PressedColumn { get { return this.form.PressedColumn; } set { form.PressedColumn = value; } }
  }
  public class TreeListCustomizationListBoxPainter : BasePainterListBox {
		TreeListCustomizationListBox owner;
		public TreeListCustomizationListBoxPainter(TreeListCustomizationListBox owner) {
			this.owner = owner;
		}
		protected override void DrawItemCore(ControlGraphicsInfoArgs info, BaseListBoxViewInfo.ItemInfo itemInfo, ListBoxDrawItemEventArgs e) {
			// A negative index has no column, so nothing is drawn.
			if(e.Index < 0) return;
			ColumnInfo ci = owner.GetColumnInfo(e.Index);
			DrawColumn(e.Graphics, ci);
		}
		public void DrawColumn(Graphics g, ColumnInfo ci) {
      XPaint.Graphics.BeginPaint(g);
			GraphicsCache cache = new GraphicsCache(g);
			try {
				this.owner.TreePainter.DrawColumn(cache, ci);
			} finally {
        // EndPaint and cache disposal run in finally, so they happen even if the column painter
        // throws.
        XPaint.Graphics.EndPaint(g);
				cache.Dispose();
			}
		}
	}
}
