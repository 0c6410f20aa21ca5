/*
 * Events on the tree list come in here and are turned into changes on the tree list. GetHitTest
 * sorts a point into a HitInfoType with its node and column, and every mouse, drag and key path
 * starts from that result. A press stores downPoint and marks what it started: a sized column, a
 * sized row, a pressed header or a pressed node. Later moves and the release read and clear those
 * same fields. A HideException thrown during a mouse or key step is caught and ends that step
 * quietly. TreeListHitTest carries the result, and TreeListHitInfo gives read-only access to it.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Handler {
	/// <summary>
	/// Turns mouse and keyboard input into tree list actions and keeps the control's state: it
	/// tells what lies under a point, expands and focuses on clicks, sorts on a header click, sizes
	/// columns and rows by their edges, moves columns by dragging their headers (to and from the
	/// customization form), shows the editor and the menus, and moves the focus by the keys.
	/// </summary>
	public class TreeListHandler : IDisposable {
		/// <summary>
		/// EdgeWidth is the number of pixels at a header's right side, or at a row indicator's
		/// bottom, that count as its sizing edge. DragDistance is how far the mouse must move on
		/// either axis before a pressed header counts as dragged.
		/// </summary>
		const int EdgeWidth = 4, DragDistance = 4;
		TreeList treeList;
		TreeListState state = TreeListState.Regular;
		/// <summary>
		/// downPoint is stored on each mouse down, before any early return. dragPoint is the last
		/// mouse position while a header is held, and it is where the header drops on release.
		/// </summary>
		Point downPoint, dragPoint;
		/// <summary>
		/// Holds the column's VisibleWidth or the row height at the press. Mouse moves add the
		/// offset from downPoint to this value.
		/// </summary>
		int sizingStart;
		bool sizingRow, columnDragging, showEditorOnMouseUp;
		/// <summary>
		/// pressedNode waits for a drag to begin. dragNode is set for the whole of DoDragDrop and
		/// is cleared only by a completed drop. dropNode is the row the drag arrow marks.
		/// </summary>
		TreeListNode pressedNode, dragNode, dropNode;
		/// <summary>
		/// dropStart is the tick count when the drag reached the current dropNode. An index of -1
		/// means no drag image.
		/// </summary>
		int dropStart, dragImageIndex = -1;
		public TreeListHandler(TreeList treeList) { this.treeList = treeList; }
		public TreeListState State { get { return state; } }
		public virtual void SetControlState(TreeListState value) {
			// Setting the same state again does not raise StateChanged.
			if(state == value) return;
			state = value;
			treeList.RaiseStateChanged();
		}
		/// <summary>
		/// The rows show which nodes are selected, so they are drawn again.
		/// </summary>
		public virtual void OnSelectionChanged() { treeList.InvalidateNodes(); }
		TreeListViewInfo ViewInfo {
			get {
				// The view info is recalculated on demand, so hit tests and sizes never read stale
				// bounds.
				if(!treeList.ViewInfo.IsValid) treeList.ViewInfo.CalcViewInfo();
				return treeList.ViewInfo;
			}
		}
		#region Hit test
		/// <summary>
		/// The checks run in order and the first match wins. A point on a visible scroll bar inside
		/// the client area is reported as a scroll bar, not as a row or header.
		/// </summary>
		public virtual TreeListHitTest GetHitTest(Point pt) {
			TreeListHitTest ht = new TreeListHitTest();
			ht.MousePoint = pt;
			TreeListViewInfo vi = ViewInfo;
			TreeListCustomizationForm form = treeList.CustomizationForm;
			ScrollInfo scrollInfo = treeList.ScrollInfo;
			// The point is converted from the tree list's client area to the screen and then to
			// the form's client area. The check is skipped while the tree list has no handle.
			if(form != null && form.Visible && treeList.IsHandleCreated && form.ListBoxContains(form.PointToClient(treeList.PointToScreen(pt))))
				ht.HitInfoType = HitInfoType.CustomizationForm;
			else if(scrollInfo.VScrollVisible && scrollInfo.VScroll.Bounds.Contains(pt)) ht.HitInfoType = HitInfoType.VScrollBar;
			else if(scrollInfo.HScrollVisible && scrollInfo.HScroll.Bounds.Contains(pt)) ht.HitInfoType = HitInfoType.HScrollBar;
			else if(!vi.ViewRects.Client.Contains(pt)) ht.HitInfoType = HitInfoType.None;
			else if(vi.ViewRects.ColumnPanel.Contains(pt)) CalcColumnPanelHit(ht, vi);
			else if(vi.ViewRects.Footer.Contains(pt)) {
				ht.HitInfoType = HitInfoType.SummaryFooter;
				// Returns null when x falls outside every column's header.
				ht.Column = GetColumnByX(vi, pt.X);
			}
			else if(vi.ViewRects.Rows.Contains(pt)) CalcRowsHit(ht, vi);
			else ht.HitInfoType = HitInfoType.Empty;
			return ht;
		}
		void CalcColumnPanelHit(TreeListHitTest ht, TreeListViewInfo vi) {
			Point pt = ht.MousePoint;
			// This default stays for the part of the panel to the right of the last header.
			ht.HitInfoType = HitInfoType.BehindColumn;
			// The strip over the row indicators, at the panel's left, is the column button.
			if(pt.X < vi.ViewRects.Client.Left + vi.ViewRects.IndicatorWidth) {
				ht.HitInfoType = HitInfoType.ColumnButton;
				return;
			}
			foreach(ColumnInfo ci in vi.ColumnsInfo.Columns) {
				if(pt.X < ci.Bounds.Left || pt.X >= ci.Bounds.Right) continue;
				ht.Column = ci.Column;
				// With bounds 100 to 200, x from 196 to 199 is the edge if the column can be
				// resized, and x from 100 to 195 is the header.
				ht.HitInfoType = pt.X >= ci.Bounds.Right - EdgeWidth && CanResize(ci.Column) ? HitInfoType.ColumnEdge : HitInfoType.Column;
			}
		}
		/// <summary>
		/// In AutoWidth the columns fill the width, so the last one has no edge to drag.
		/// </summary>
		bool CanResize(TreeListColumn column) {
			// Example: with four visible columns and AutoWidth on, the column at VisibleIndex 3
			// cannot be resized, nor can any FixedWidth column.
			return !column.OptionsColumn.FixedWidth && !(treeList.OptionsView.AutoWidth && column.VisibleIndex == treeList.VisibleColumnCount - 1);
		}
		TreeListColumn GetColumnByX(TreeListViewInfo vi, int x) {
			foreach(ColumnInfo ci in vi.ColumnsInfo.Columns)
				if(x >= ci.Bounds.Left && x < ci.Bounds.Right) return ci.Column;
			return null;
		}
		void CalcRowsHit(TreeListHitTest ht, TreeListViewInfo vi) {
			Point pt = ht.MousePoint;
			ht.HitInfoType = HitInfoType.Empty;
			// Every row is scanned and later matches overwrite earlier ones. A row footer hit
			// counts even when the point is outside the row's own bounds.
			foreach(RowInfo ri in vi.RowsInfo.Rows) {
				foreach(RowFooterInfo footer in ri.RowFooters)
					if(footer.Bounds.Contains(pt)) {
						ht.Node = ri.Node;
						ht.Column = GetColumnByX(vi, pt.X);
						ht.HitInfoType = HitInfoType.RowFooter;
					}
				if(pt.Y < ri.Bounds.Top || pt.Y >= ri.Bounds.Bottom) continue;
				ht.Node = ri.Node;
				if(pt.X < ri.IndicatorInfo.Bounds.Right)
					ht.HitInfoType = pt.Y >= ri.Bounds.Bottom - EdgeWidth && treeList.OptionsBehavior.ResizeNodes ? HitInfoType.RowIndicatorEdge : HitInfoType.RowIndicator;
				else if(ri.ButtonBounds.Contains(pt)) ht.HitInfoType = HitInfoType.Button;
				else if(ri.SelectImageBounds.Contains(pt)) ht.HitInfoType = HitInfoType.SelectImage;
				else if(ri.StateImageBounds.Contains(pt)) ht.HitInfoType = HitInfoType.StateImage;
				else if(ri.IndentBounds.Contains(pt)) ht.HitInfoType = HitInfoType.RowIndent;
				else if(ri.PreviewBounds.Contains(pt)) ht.HitInfoType = HitInfoType.RowPreview;
				else {
					// The point is in the row but on no glyph or indent. It stays Row unless a
					// cell holds the point.
					ht.HitInfoType = HitInfoType.Row;
					foreach(CellInfo cell in ri.Cells)
						if(cell.Bounds.Contains(pt)) {
							ht.Column = cell.ColumnInfo.Column;
							ht.HitInfoType = HitInfoType.Cell;
						}
				}
			}
		}
		/// <summary>
		/// These hits mean the point is on a node's row. Clicks on them select, and drags treat
		/// them as drop targets. The expand button and the row footer are left out.
		/// </summary>
		static bool IsRowHit(HitInfoType hit) {
			return hit == HitInfoType.Row || hit == HitInfoType.Cell || hit == HitInfoType.RowIndent || hit == HitInfoType.RowPreview ||
				hit == HitInfoType.RowIndicator || hit == HitInfoType.StateImage || hit == HitInfoType.SelectImage;
		}
		#endregion
		#region Mouse
		public virtual void OnMouseDown(MouseEventArgs e) {
			try {
				DoMouseDown(e);
			}
			catch(HideException) { }
		}
		void DoMouseDown(MouseEventArgs e) {
			TreeListHitTest ht = GetHitTest(e.Location);
			downPoint = e.Location;
			// Scroll bars and the customization form handle their own input, so the editor stays
			// open for them.
			if(ht.HitInfoType == HitInfoType.VScrollBar || ht.HitInfoType == HitInfoType.HScrollBar || ht.HitInfoType == HitInfoType.CustomizationForm) return;
			// The open editor is posted before focus or sizing changes, so its value goes to the
			// node it was opened on.
			treeList.CloseEditor();
			if(treeList.CanFocus && !treeList.Focused) treeList.Focus();
			if(e.Button == MouseButtons.Left) {
				switch(ht.HitInfoType) {
					case HitInfoType.ColumnEdge:
						treeList.SizedColumn = ht.Column;
						// The width at the press is the base that OnMouseMove adds the mouse
						// offset to.
						sizingStart = ht.Column.VisibleWidth;
						return;
					case HitInfoType.Column:
						treeList.PressedColumn = ht.Column;
						return;
					case HitInfoType.RowIndicatorEdge:
						sizingRow = true;
						sizingStart = ViewInfo.RowHeight;
						return;
					case HitInfoType.Button:
						// The expand button toggles the node without focusing or selecting it.
						ht.Node.Expanded = !ht.Node.Expanded;
						return;
					case HitInfoType.ColumnButton:
						treeList.RaiseColumnButtonClick();
						return;
				}
			}
			// A right press also focuses and selects the node, but it stops once the focus is set.
			if(!IsRowHit(ht.HitInfoType) || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)) return;
			// This is read before SelectNode moves the focus. A press on the cell that was already
			// focused is what opens the editor.
			bool focusedCell = ht.Node == treeList.FocusedNode && ht.Column != null && ht.Column == treeList.FocusedColumn;
			// A right click ignores Ctrl and Shift and selects as a plain click would.
			SelectNode(ht.Node, e.Button == MouseButtons.Left ? Control.ModifierKeys : Keys.None);
			// Stops when the focus did not reach the node.
			if(treeList.FocusedNode != ht.Node) return;
			if(ht.Column != null && ht.Column.OptionsColumn.AllowFocus) treeList.FocusedCellIndex = ht.Column.VisibleIndex;
			if(e.Button != MouseButtons.Left) return;
			if(treeList.OptionsBehavior.DragNodes) pressedNode = ht.Node;
			if(ht.HitInfoType == HitInfoType.StateImage) treeList.RaiseStateImageClick(new NodeClickEventArgs(ht.Node, e.Location));
			if(ht.HitInfoType == HitInfoType.SelectImage) treeList.RaiseSelectImageClick(new NodeClickEventArgs(ht.Node, e.Location));
			// A double click on a node with children toggles it and does not open the editor.
			if(e.Clicks > 1 && treeList.OptionsBehavior.AllowExpandOnDblClick && ht.Node.HasChildren) {
				ht.Node.Expanded = !ht.Node.Expanded;
				return;
			}
			if(ht.HitInfoType != HitInfoType.Cell) return;
			SetControlState(TreeListState.NodePressed);
			// The editor opens on a press on the already focused cell, or on any cell press with
			// ImmediateEditor. With ShowEditorOnMouseUp it waits for the release.
			if(!focusedCell && !treeList.OptionsBehavior.ImmediateEditor) return;
			if(treeList.OptionsBehavior.ShowEditorOnMouseUp) showEditorOnMouseUp = true;
			else treeList.ShowEditor();
		}
		/// <summary>
		/// With MultiSelect, Ctrl adds or takes away the node, Shift selects the rows from the
		/// focused one, and a click on a selected node keeps the selection with KeepSelectedOnClick.
		/// </summary>
		void SelectNode(TreeListNode node, Keys modifiers) {
			// Whether the node was selected is read before the focus moves.
			bool multiSelect = treeList.OptionsSelection.MultiSelect, selected = treeList.Selection.Contains(node);
			// The node focused before the click is the anchor for a Shift range.
			TreeListNode from = treeList.FocusedNode;
			treeList.FocusedNode = node;
			if(!multiSelect || treeList.FocusedNode != node) return;
			if((modifiers & Keys.Control) != 0) {
				if(selected) treeList.Selection.Remove(node);
				else treeList.Selection.Add(node);
			}
			else if((modifiers & Keys.Shift) != 0 && from != null) {
				// Both nodes are turned into visible indices. With the anchor at 2 and the clicked
				// node at 5, the loop adds rows 2 to 5. With the anchor at 5 and the clicked node
				// at 2, it adds the same rows.
				int first = treeList.GetVisibleIndexByNode(from), last = treeList.GetVisibleIndexByNode(node);
				treeList.Selection.Set(null);
				for(int n = Math.Min(first, last); n <= Math.Max(first, last); n++) treeList.Selection.Add(treeList.GetNodeByVisibleIndex(n));
			}
			else if(!selected || !treeList.OptionsBehavior.KeepSelectedOnClick) treeList.Selection.Set(node);
		}
		public virtual void OnMouseMove(MouseEventArgs e) {
			TreeListColumn sizedColumn = treeList.SizedColumn;
			if(sizedColumn != null) {
				int right = 0;
				// right is the total width of the visible columns after the sized one.
				for(int n = sizedColumn.VisibleIndex + 1; n < treeList.VisibleColumnCount; n++) right += treeList.GetColumnByVisibleIndex(n).VisibleWidth;
				// The third argument is the change in width. Example: 100 wide at the press, moved
				// 30 to the right, now 110 wide, gives 100 + 30 - 110 = 20 more.
				treeList.ResizeColumn(sizedColumn.VisibleIndex, sizingStart + e.X - downPoint.X - sizedColumn.VisibleWidth, right);
				return;
			}
			if(sizingRow) {
				// The row height follows the mouse and never goes below 1.
				treeList.RowHeight = Math.Max(1, sizingStart + e.Y - downPoint.Y);
				return;
			}
			if(DragColumn != null && (e.Button & MouseButtons.Left) != 0) {
				// The held header becomes dragged once the mouse moves past DragDistance, and it
				// stays dragged until the release.
				if(Math.Abs(e.X - downPoint.X) > DragDistance || Math.Abs(e.Y - downPoint.Y) > DragDistance) columnDragging = true;
				if(columnDragging) treeList.Cursor = Cursors.Hand;
				dragPoint = e.Location;
				return;
			}
			// The node drag starts after half of the system drag size, measured on either axis.
			if(pressedNode != null && (e.Button & MouseButtons.Left) != 0 && (Math.Abs(e.X - downPoint.X) > SystemInformation.DragSize.Width / 2 || Math.Abs(e.Y - downPoint.Y) > SystemInformation.DragSize.Height / 2))
				DragNode();
			TreeListHitTest ht = GetHitTest(e.Location);
			// With nothing pressed, the cursor shows whether a column edge or a row edge is under
			// the mouse.
			treeList.Cursor = ht.HitInfoType == HitInfoType.ColumnEdge ? Cursors.VSplit : ht.HitInfoType == HitInfoType.RowIndicatorEdge ? Cursors.HSplit : Cursors.Default;
			SetMouseOverColumn(ht.HitInfoType == HitInfoType.Column || ht.HitInfoType == HitInfoType.ColumnEdge ? ht.Column : null);
		}
		/// <summary>
		/// The header under the mouse is drawn hot; with SmartMouseHover only while the mouse is
		/// over the tree list.
		/// </summary>
		internal void SetMouseOverColumn(TreeListColumn column) {
			TreeListViewInfo vi = treeList.ViewInfo;
			// With SmartMouseHover on and the mouse outside the tree list, no header is hot.
			if(treeList.OptionsBehavior.SmartMouseHover && !treeList.MouseIn) column = null;
			if(vi.MouseOverColumn == column) return;
			TreeListColumn old = vi.MouseOverColumn;
			vi.MouseOverColumn = column;
			// Only the old and the new hot headers are redrawn.
			foreach(ColumnInfo ci in vi.ColumnsInfo.Columns) ci.MouseOver = ci.Column == column;
			if(old != null) treeList.InvalidateColumnHeader(old);
			if(column != null) treeList.InvalidateColumnHeader(column);
		}
		/// <summary>
		/// The header pressed in the tree list or in the customization form.
		/// </summary>
		TreeListColumn DragColumn {
			get {
				if(treeList.PressedColumn != null) return treeList.PressedColumn;
				return treeList.CustomizationForm != null ? treeList.CustomizationForm.PressedColumn : null;
			}
		}
		public virtual void OnMouseUp(MouseEventArgs e) {
			try {
				DoMouseUp(e);
			}
			catch(HideException) { }
			finally {
				treeList.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// A dragged header drops where the mouse last moved to.
		/// </summary>
		void DoMouseUp(MouseEventArgs e) {
			// The drag flag is read and cleared first, so it is reset even when the method returns
			// early.
			bool dragging = columnDragging;
			columnDragging = false;
			pressedNode = null;
			TreeListHitTest ht = GetHitTest(dragging ? dragPoint : e.Location);
			// The release that ends a column or row sizing does nothing else.
			if(treeList.SizedColumn != null || sizingRow) {
				treeList.SizedColumn = null;
				sizingRow = false;
				return;
			}
			TreeListColumn column = DragColumn;
			if(column != null) {
				treeList.PressedColumn = null;
				// These three hit types all count as a drop onto the header panel.
				bool inColumnPanel = ht.HitInfoType == HitInfoType.Column || ht.HitInfoType == HitInfoType.ColumnEdge || ht.HitInfoType == HitInfoType.BehindColumn;
				// A hidden header dragged from the form, or a header that was dragged, is placed
				// or hidden. A plain left click released on the same header sorts by it.
				if(column.VisibleIndex < 0 || dragging) {
					if(inColumnPanel) column.VisibleIndex = GetDropIndex(column, ht.MousePoint.X);
					else if(ht.HitInfoType == HitInfoType.CustomizationForm && column.OptionsColumn.ShowInCustomizationForm) column.VisibleIndex = -1;
				}
				else if(ht.Column == column && e.Button == MouseButtons.Left) SortColumn(column, Control.ModifierKeys);
				return;
			}
			if(e.Button == MouseButtons.Right) {
				// The column menu opens for a right click on a header, and the footer menu for a
				// right click on the summary footer.
				if(ht.Column != null && (ht.HitInfoType == HitInfoType.Column || ht.HitInfoType == HitInfoType.ColumnEdge)) treeList.ShowColumnMenu(ht.Column, e.Location);
				else if(ht.HitInfoType == HitInfoType.SummaryFooter && ht.Column != null) treeList.ShowFooterMenu(ht.Column, e.Location);
			}
			// The NodePressed state set by the cell press ends with this release.
			if(state == TreeListState.NodePressed) SetControlState(TreeListState.Regular);
			if(showEditorOnMouseUp) {
				showEditorOnMouseUp = false;
				treeList.ShowEditor();
			}
		}
		/// <summary>
		/// The visible index a header dropped at x takes: one past each other header whose middle
		/// lies left of x.
		/// </summary>
		int GetDropIndex(TreeListColumn column, int x) {
			// Example: headers A from 0 to 100, B from 100 to 200, C from 200 to 300. A dropped at
			// x 170 passes B's middle at 150 but not C's middle at 250, so it takes index 1.
			int index = 0;
			foreach(ColumnInfo ci in ViewInfo.ColumnsInfo.Columns)
				if(ci.Column != column && x > ci.Bounds.Left + ci.Bounds.Width / 2) index++;
			return index;
		}
		/// <summary>
		/// A click sorts by the column alone, ascending and then descending; with Shift the other
		/// sorted columns stay and a column not sorted yet sorts after them, and Ctrl takes the
		/// column's sorting away.
		/// </summary>
		internal void SortColumn(TreeListColumn column, Keys modifiers) {
			// Ctrl gives None. Ascending becomes Descending, and any other order, including
			// Descending, becomes Ascending.
			SortOrder order = (modifiers & Keys.Control) != 0 ? SortOrder.None : column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			if((modifiers & Keys.Shift) != 0) {
				column.SortOrder = order;
				return;
			}
			// The other columns are cleared inside BeginSort and EndSort, and finally makes sure
			// EndSort always runs.
			treeList.BeginSort();
			try {
				foreach(TreeListColumn col in treeList.Columns)
					if(col != column) col.SortOrder = SortOrder.None;
				column.SortOrder = order;
			}
			finally {
				treeList.EndSort();
			}
		}
		#endregion
		#region Node dragging
		internal TreeListNode DropNode { get { return dropNode; } }
		internal int DragImageIndex { get { return dragImageIndex; } }
		/// <summary>
		/// The pressed node is dragged unless BeforeDragNode refuses it; the drag loop eats the mouse
		/// up of a drop, and a drag that ends without a drop raises DragCancelNode.
		/// </summary>
		void DragNode() {
			TreeListNode node = pressedNode;
			// Cleared first, so one press starts at most one drag.
			pressedNode = null;
			if(!treeList.InternalGetCanDragNode(node)) return;
			treeList.HideEditor();
			showEditorOnMouseUp = false;
			SetControlState(TreeListState.Regular);
			dragNode = node;
			// DoDragDrop returns only when the drag ends. OnDragDrop clears dragNode when a drop
			// succeeds.
			treeList.DoDragDrop(node, DragDropEffects.Move | DragDropEffects.Copy);
			SetDragArrow(null, -1);
			treeList.Invalidate();
			if(dragNode != null) treeList.RaiseDragCancelNode();
			dragNode = null;
		}
		TreeListNode GetDropNode(Point pt) {
			TreeListHitTest ht = GetHitTest(pt);
			return IsRowHit(ht.HitInfoType) ? ht.Node : null;
		}
		/// <summary>
		/// A node moves under the row, or with CanCloneNodesOnDrop and Ctrl is copied there; never
		/// into itself or its own children, nor from another tree list.
		/// </summary>
		DragDropEffects GetDropEffect(DragEventArgs e, TreeListNode target) {
			TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
			// A node dropped on itself, on one of its own children, or outside any row is refused.
			if(node == null || node.TreeList != treeList || target == null || target == node || target.HasAsParent(node)) return DragDropEffects.None;
			return treeList.OptionsBehavior.CanCloneNodesOnDrop && (Control.ModifierKeys & Keys.Control) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
		}
		/// <summary>
		/// The arrow marks the row under the mouse; with ExpandNodeOnDrag a collapsed row held there
		/// for DragExpandDelay milliseconds expands.
		/// </summary>
		public virtual void OnDragOver(DragEventArgs e) {
			Point pt = treeList.PointToClient(new Point(e.X, e.Y));
			TreeListNode target = GetDropNode(pt);
			e.Effect = GetDropEffect(e, target);
			// Moving onto a different row restarts the timer. Staying on the same collapsed row
			// for DragExpandDelay milliseconds expands it.
			if(target != dropNode) dropStart = Environment.TickCount;
			else if(target != null && target.HasChildren && !target.Expanded && treeList.OptionsBehavior.ExpandNodeOnDrag && Environment.TickCount - dropStart >= treeList.DragExpandDelay) target.Expanded = true;
			// The default image index is -1 for no drop, 1 for a copy and 0 for a move. The
			// CalcNodeDragImageIndex handler may change it, but only while the mouse is over a
			// row.
			CalcNodeDragImageIndexEventArgs args = new CalcNodeDragImageIndexEventArgs(target, pt, e.Effect == DragDropEffects.None ? -1 : e.Effect == DragDropEffects.Copy ? 1 : 0);
			if(target != null) treeList.RaiseCalcNodeDragImageIndex(args);
			SetDragArrow(target, args.ImageIndex);
		}
		public virtual void OnDragDrop(DragEventArgs e) {
			TreeListNode target = GetDropNode(treeList.PointToClient(new Point(e.X, e.Y))), node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
			DragDropEffects effect = GetDropEffect(e, target);
			SetDragArrow(null, -1);
			// A copy gives the new node. A refused or failed move gives null, and then no
			// AfterDragNode is raised.
			if(effect == DragDropEffects.Copy) node = treeList.CopyNode(node, target, true, true);
			else if(effect != DragDropEffects.Move || !treeList.MoveNode(node, target, true)) node = null;
			if(node == null) return;
			// Clearing dragNode keeps DragNode from raising DragCancelNode after a drop that
			// succeeded.
			dragNode = null;
			treeList.RaiseAfterDragNode(node);
		}
		public virtual void OnDragLeave(EventArgs e) {
			SetDragArrow(null, -1);
		}
		void SetDragArrow(TreeListNode node, int imageIndex) {
			// The arrow is redrawn only when its row or image changes.
			if(node == dropNode && imageIndex == dragImageIndex) return;
			dropNode = node;
			dragImageIndex = imageIndex;
			treeList.InvalidateDragArrow();
		}
		#endregion
		#region Keyboard
		public virtual void OnKeyDown(KeyEventArgs e) {
			try {
				e.Handled = DoKeyDown(e);
			}
			catch(HideException) {
				// An editor that refused to close still counts as a handled key.
				e.Handled = true;
			}
		}
		/// <summary>
		/// Arrows, PageUp/PageDown and Ctrl+Home/End move the focused row, Left/Right, Home/End and
		/// Tab (with UseTabKey) the focused column; +, - and * expand, collapse and fully expand
		/// the focused node; Enter and F2 show the editor, Enter moving on with
		/// EnterMovesNextColumn while editing; Ctrl+Space selects with MultiSelect.
		/// </summary>
		bool DoKeyDown(KeyEventArgs e) {
			TreeListNode node = treeList.FocusedNode;
			// Example: with 10 visible rows a page moves 9 rows. It is never less than 1.
			int page = Math.Max(1, ViewInfo.VisibleRowCount - 1);
			// Any key but Escape puts the focus on the first column when no cell is focused.
			if(treeList.FocusedCellIndex < 0 && treeList.VisibleColumnCount > 0 && e.KeyCode != Keys.Escape) treeList.FocusedCellIndex = 0;
			switch(e.KeyCode) {
				case Keys.Up: treeList.MoveFocusedRow(-1); return true;
				case Keys.Down: treeList.MoveFocusedRow(1); return true;
				case Keys.PageUp: treeList.MoveFocusedRow(-page); return true;
				case Keys.PageDown: treeList.MoveFocusedRow(page); return true;
				case Keys.Home:
					if(e.Control) treeList.MoveFirst();
					else treeList.FocusedCellIndex = 0;
					return true;
				case Keys.End:
					if(e.Control) treeList.MoveLastVisible();
					else treeList.FocusedCellIndex = treeList.VisibleColumnCount - 1;
					return true;
				case Keys.Left: MoveFocusedCell(-1); return true;
				case Keys.Right: MoveFocusedCell(1); return true;
				case Keys.Tab:
					if(!treeList.OptionsBehavior.UseTabKey) return false;
					MoveFocusedCell(e.Shift ? -1 : 1);
					return true;
				case Keys.Add:
				case Keys.Oemplus:
				case Keys.Subtract:
				case Keys.OemMinus:
					// Add and Oemplus expand the node, and the minus keys collapse it. The key
					// counts as handled only when a node is focused.
					if(node != null) node.Expanded = e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus;
					return node != null;
				case Keys.Multiply:
					if(node != null) node.ExpandAll();
					return node != null;
				case Keys.Enter:
				case Keys.F2:
					treeList.ShowEditor();
					return true;
				case Keys.Space:
					if(!e.Control || !treeList.OptionsSelection.MultiSelect || node == null) return false;
					if(treeList.Selection.Contains(node)) treeList.Selection.Remove(node);
					else treeList.Selection.Add(node);
					return true;
				case Keys.Escape:
					// Escape cancels a held or dragged header, and it is left unhandled when no
					// header is held.
					if(DragColumn == null) return false;
					treeList.PressedColumn = null;
					columnDragging = false;
					return true;
			}
			return false;
		}
		void MoveFocusedCell(int delta) {
			// Moving left from the first column is dropped unless AutoMoveRowFocus is on. Moves to
			// the right are passed on unchecked.
			if(treeList.FocusedCellIndex + delta < 0 && !treeList.OptionsBehavior.AutoMoveRowFocus) return;
			treeList.FocusedCellIndex += delta;
		}
		/// <summary>
		/// The keys an editor passes on: Enter posts it (and moves to the next column with
		/// EnterMovesNextColumn), Escape drops it, Up/Down and Tab post it and move.
		/// </summary>
		public virtual bool ProcessChildControlKey(KeyEventArgs e) {
			try {
				switch(e.KeyCode) {
					case Keys.Enter:
						treeList.CloseEditor();
						if(treeList.OptionsBehavior.EnterMovesNextColumn) MoveFocusedCell(1);
						return true;
					case Keys.Escape:
						treeList.HideEditor();
						return true;
					case Keys.Up:
					case Keys.Down:
						// The editor is closed before the focus moves, so its value goes to the
						// row it belongs to.
						treeList.CloseEditor();
						treeList.MoveFocusedRow(e.KeyCode == Keys.Up ? -1 : 1);
						return true;
					case Keys.Tab:
						if(!treeList.OptionsBehavior.UseTabKey) return false;
						treeList.CloseEditor();
						MoveFocusedCell(e.Shift ? -1 : 1);
						return true;
				}
			}
			catch(HideException) {
				return true;
			}
			return false;
		}
		#endregion
		/// <summary>
		/// At design time a column is selected in the designer's selection.
		/// </summary>
		public virtual bool IsComponentSelected(object component) {
			// Without a site, as at run time, no component counts as selected.
			ISelectionService service = treeList.Site == null ? null : treeList.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			return service != null && service.GetComponentSelected(component);
		}
		public virtual void Dispose() { }
	}

	/// <summary>
	/// GetHitTest fills this result. Node and Column stay null where the hit has none.
	/// </summary>
	public class TreeListHitTest {
		HitInfoType hitInfoType;
		public HitInfoType HitInfoType { get { return hitInfoType; } set { hitInfoType = value; } }
		TreeListNode node;
		public TreeListNode Node { get { return node; } set { node = value; } }
		TreeListColumn column;
		public TreeListColumn Column { get { return column; } set { column = value; } }
		Point mousePoint;
		public Point MousePoint { get { return mousePoint; } set { mousePoint = value; } }
	}
}

namespace DevExpress.XtraTreeList {
	using DevExpress.XtraTreeList.Handler;

	public class TreeListHitInfo {
		TreeListHitTest hitTest;
		/// <summary>
		/// Reads through to the wrapped hit test, so it reflects any later change to it.
		/// </summary>
		public TreeListHitInfo(TreeListHitTest hitTest) { this.hitTest = hitTest; }
		public HitInfoType HitInfoType { get { return hitTest.HitInfoType; } }
		public TreeListNode Node { get { return hitTest.Node; } }
		public TreeListColumn Column { get { return hitTest.Column; } }
		public Point MousePoint { get { return hitTest.MousePoint; } }
	}
}
