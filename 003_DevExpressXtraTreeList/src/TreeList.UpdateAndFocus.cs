/*
 * Handles a tree list's update locking, layout and scroll-bar recalculation, focus movement,
 * sorting, expand/collapse bookkeeping and targeted repainting. Nested counters (lockUpdate,
 * lockSort, lockRefresh, lockScrollUpdate, lockUnbound) defer work. While updates are locked
 * LayoutChanged does nothing, and EndUpdate runs it once the last lock is released. LayoutChanged
 * rebuilds view info and scroll bars through UpdateLayout and UpdateScrollBars, which call
 * LayoutChanged again when a bar's visibility flips. Focus changes go through
 * InternalSetFocusedRowIndex: it asks CanFocusNode, updates selection, scrolls the row into view,
 * raises events, and re-sorts if the previously focused node's data was modified. Expanding or
 * collapsing a node shifts the focused and top row indices by the number of rows that appeared or
 * vanished.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Dragging;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Popup;
using DevExpress.XtraTreeList.Scrolling;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Serializing.Helpers;
using DevExpress.Utils.Menu;
using DevExpress.Services;
using DevExpress.Services.Implementation;

#endregion
namespace DevExpress.XtraTreeList {
	#region TreeList

	public partial class TreeList : DevExpress.XtraEditors.Container.EditorContainer, IPrintable, IXtraSerializable, INavigatableControl, IToolTipControlClient, IAppearanceOwner, ISupportLookAndFeel, IDXManagerPopupMenu
	{

		/// <summary>
		/// Depth-first walk over rows reachable through expanded nodes; count is shared by
		/// reference across recursion, so it holds the visible position reached. Example: roots A
		/// (expanded, children A1, A2) and B, count 0, index 2: A sits at 0, A1 at 1, A2 matches at
		/// 2 and is returned.
		/// </summary>
		private TreeListNode LocateNode(TreeListNodes nodes, ref int count, int index) {
			TreeListNode res = null;
			// A call starting beyond the target cannot match; a negative index returns null at
			// once.
			if (count > index) return res;
			for (int i = 0; i < nodes.Count; i++) {
				TreeListNode cnode = nodes[i];
				if (count == index) { res = cnode; break; }
				count ++;
				if (cnode.HasChildren && cnode.Expanded) {
					res = LocateNode(cnode.Nodes, ref count, index);
					if (res != null) break;
				}
			}
			return res;
		}

		/// <summary>
		/// Nonzero while expand/collapse is locked; GetNodeVisibleIndexOnExpand then reports -1
		/// instead of looking the node up.
		/// </summary>
		bool IsLockExpandCollapse { get { return lockExpandCollapse != 0; } }

		internal int GetNodeVisibleIndexOnExpand(TreeListNode node) {
			if(IsLockExpandCollapse) return -1;
			return GetVisibleIndexByNode(node);
		}
		#region Interface: IDXManagerPopupMenu
		public void InvokeMenuItemClick(TreeListMenuItemClickEventArgs e) {
			RaiseTreeListMenuItemClick(e);
		}
		/// <summary>
		/// Handlers of ShowTreeListMenu may replace e.Menu or clear Allow to cancel;
		/// contextMenuPoint holds the menu point only while the menu is open, and the finally
		/// resets it even if Show throws.
		/// </summary>
		internal void DoShowTreeListMenu(TreeListMenu menu, Point p) {
			TreeListMenuEventArgs e = new TreeListMenuEventArgs(menu, p, true);
			RaiseShowTreeListMenu(e);
			if (e.Menu == null || !e.Allow) return;
			contextMenuPoint = p;
			try {
				e.Menu.Show(p);
			}
			finally {
				contextMenuPoint = DragWindow.InvisiblePoint;
			}
		}
		/// <summary>
		/// While a context menu is open, mouse-up arguments are rewritten to carry the menu point
		/// instead of the real cursor position.
		/// </summary>
		MouseEventArgs GetMouseUpEventArgs(MouseEventArgs e) {
			if (contextMenuPoint != DragWindow.InvisiblePoint)
				e = new MouseEventArgs(e.Button, e.Clicks, contextMenuPoint.X, contextMenuPoint.Y, e.Delta);
			return e;
		}
		#endregion
		/// <summary>
		/// The base class sees editor key-downs first; only unhandled ones go to the handler's
		/// child-control key processing.
		/// </summary>
		protected override void RaiseEditorKeyDown(KeyEventArgs e) {
			base.RaiseEditorKeyDown(e);
			if(e.Handled) return;
			e.Handled = Handler.ProcessChildControlKey(e);
		}
		/// <summary>
		/// Arrow keys always count as input so the control gets them for navigation; Tab counts as
		/// input only when CanUseTab allows it.
		/// </summary>
		protected override bool IsInputKey(Keys key) {
			bool res = base.IsInputKey(key);
			switch (key) {
				case Keys.Tab: { if (!CanUseTab) res = false; break; }
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					res = true;
					break;
			}
			return res;
		}
		protected override bool IsInputChar(char charCode) {
			return true;
		}
		/// <summary>
		/// Masking with KeyCode strips modifiers, so Shift+Tab is treated as Tab. Returning false
		/// keeps arrows, usable Tab, and Enter/Escape while editing out of dialog processing so
		/// they reach the control's own key handling.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData) {
			Keys k = keyData & Keys.KeyCode;
			if(k == Keys.Down || k == Keys.Up || k == Keys.Left || k == Keys.Right) return false;
			if(k == Keys.Tab && CanUseTab) return false;
			if (k == Keys.Enter || k == Keys.Escape) {
				if (State == DevExpress.XtraTreeList.TreeListState.Editing) {
					return false;
				}
			}
			return base.ProcessDialogKey (keyData);
		}
		
		#region SetDefault
		
		
		/// <summary>
		/// Assign copies defaults from a fresh options object into the existing one, so the
		/// OptionsView instance itself stays the same.
		/// </summary>
		public void SetDefaultOptionsView() {
			OptionsView.Assign(CreateOptionsView());
		}
		
		public void SetDefaultBehaviorOptions() {
			OptionsBehavior.Assign(CreateOptionsBehavior());
		}
		
		public void SetDefaultPrintOptions() {
			OptionsPrint.Assign(CreateOptionsPrint());
		}
		
		public void SetDefaultSelectionOptions() {
			OptionsSelection.Assign(CreateOptionsSelection());
		}

		#endregion

		#region Lock/Unlock methods
		
		/// <summary>
		/// lockUpdate counts nested update blocks; every BeginUpdate needs a matching EndUpdate or
		/// CancelUpdate.
		/// </summary>
		public virtual void BeginUpdate() {
			lockUpdate ++;
		}
		
		/// <summary>
		/// Only the call that brings the counter to zero recalculates layout: Begin, Begin, End (1,
		/// nothing), End (0, LayoutChanged).
		/// </summary>
		public virtual void EndUpdate() {
			if (( -- lockUpdate) == 0) LayoutChanged();
		}
		
		/// <summary>
		/// Releases one level without recalculating layout, even when the counter reaches zero.
		/// </summary>
		public virtual void CancelUpdate() {
			this.lockUpdate --;
		}
		
		public virtual void BeginSort() {
			BeginUpdate();
			this.lockSort ++;
		}
		
		/// <summary>
		/// EndUpdate runs before lockSort drops, so layout may be recalculated before the deferred
		/// sort; the sort itself takes its own update lock through OnStartSorting and OnEndSorting.
		/// </summary>
		public virtual void EndSort() {
			EndUpdate();
			if ((-- this.lockSort) == 0) this.DoSort(this.Nodes);
		}

		void BeginLockRefresh() {
			this.lockRefresh ++;
		}
		void CancelLockRefresh() {
			this.lockRefresh --;
		}
		
		/// <summary>
		/// View info is invalidated even while refresh is locked, so the next layout or paint still
		/// rebuilds it.
		/// </summary>
		public override void Refresh() {
			this.ViewInfo.IsValid = false;
			if(this.lockRefresh == 0) base.Refresh();
		}
		
		protected bool IsLockUpdate { get { return lockUpdate != 0; } }
		
		
		/// <summary>
		/// The editor is hidden on every call, including calls that return early because of locks,
		/// initialization, disposal or deserialization.
		/// </summary>
		public virtual void LayoutChanged() {
			HideEditor();
			if(IsLockUpdate || IsIniting || TreeListDisposing || IsDeserializing) return;
			NormalizeVisibleColumnIndices();
			this.ViewInfo.IsValid = false;
			UpdateLayout();
			base.Invalidate();
		}
		
		/// <summary>
		/// Order matters: column widths are fitted before view info is calculated, and scroll bars
		/// read the rectangles view info produced. LayoutChanged clears IsValid first, so from
		/// there this always proceeds.
		/// </summary>
		protected virtual void UpdateLayout() {
			if(ViewInfo.IsValid || IsLockUpdate) return;
			FitColumns();
			ViewInfo.CalcViewInfo();
			UpdateScrollBars();
			navigationHelper.UpdateButtons();
			RaiseLayoutUpdated();
		}

		/// <summary>
		/// lockScrollUpdate blocks re-entry: the LayoutChanged call below leads back here through
		/// UpdateLayout, and the guard stops that recursion.
		/// </summary>
		void UpdateScrollBars() {
			if(IsLockUpdate || lockScrollUpdate != 0) return;
			lockScrollUpdate ++;
			try {
				bool hScrollVisible = scrollInfo.HScrollVisible,
					vScrollVisible = scrollInfo.VScrollVisible;			
				UpdateHScrollBar();
				UpdateVScrollBar();
				// The pair runs again in the same order so each bar's update sees the visibility
				// the other settled on in the first pass.
				UpdateHScrollBar();	// we need to recalc them one more time
				UpdateVScrollBar(); // we need to recalc them one more time
				// A change in either bar's visibility changes the area left for rows and footer,
				// so footer rectangles and the whole layout are recalculated.
				if(hScrollVisible != scrollInfo.HScrollVisible || vScrollVisible != scrollInfo.VScrollVisible) {
					ViewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
					LayoutChanged();
					this.scrollInfo.ClientRect = Rectangle.Empty;
				}
				this.scrollInfo.ClientRect = ViewInfo.CalcScrollRect(viewInfo.ViewRects.Window);
				ViewInfo.CalcBeyondScrollSquare();
			}
			finally {
				lockScrollUpdate --;
			}
		}

		/// <summary>
		/// Range is the total column width, a page is the client width clamped at zero, and a step
		/// is HorzScrollStep; when no bar is needed LeftCoord is reset so content is not left
		/// scrolled.
		/// </summary>
		void UpdateHScrollBar() {
			scrollInfo.HScrollVisible = IsNeededHScrollBar;
			if (scrollInfo.HScrollVisible) {
				scrollInfo.HScrollRange = viewInfo.ViewRects.ColumnTotalWidth;
				scrollInfo.HScroll.SmallChange = HorzScrollStep;
				scrollInfo.HScroll.LargeChange = viewInfo.ViewRects.Client.Width > 0 ? viewInfo.ViewRects.Client.Width: 0;
				scrollInfo.HScrollPos = LeftCoord;
				scrollInfo.CheckHScroll();
			}
			else LeftCoord = 0;
		}

		void UpdateVScrollBar() {
			scrollInfo.VScrollVisible = IsNeededVScrollBar;
			if(scrollInfo.VScrollVisible) {
				// Range is in rows: last row index plus footer lines hidden below the last row;
				// Math.Max turns an empty tree's -1 into 0.
				scrollInfo.VScrollRange = Math.Max(0, RowCount - 1 + LowestRowFooterLines);
				scrollInfo.VScrollPos = TopVisibleNodeIndex;
				int newLargeChange = viewInfo.VisibleRowCount;
				// A page is the number of visible rows, kept at least 1.
				if (newLargeChange < 1) newLargeChange = 1;
				scrollInfo.VScroll.LargeChange = newLargeChange;	
			}
		}
		
		/// <summary>
		/// Nonzero only when row footer summaries are shown and the last row on screen is the
		/// tree's last row. Hidden footer lines are converted to row units: 2 lines with footer
		/// height 30 and row height 20 give 2 * Convert.ToInt32(1.5) = 2 * 2 = 4.
		/// </summary>
		int LowestRowFooterLines {
			get {
				if(!OptionsView.ShowRowFooterSummary) return 0;
				RowsInfo rowsInfo = ViewInfo.RowsInfo;
				int count = rowsInfo.Rows.Count;
				if(count > 0 && ((RowInfo)rowsInfo.Rows[count - 1]).VisibleIndex == RowCount - 1) {
					int linesCount = rowsInfo.GetInvisibleRowFooterLinesCount((RowInfo)rowsInfo.Rows[count - 1], ViewInfo.ViewRects.Rows.Bottom);
					return linesCount * Convert.ToInt32(((float)ViewInfo.RC.GroupFooterHeight / (float)ViewInfo.RowHeight));
				}
				return 0;
			}
		}

		void InternalSetTopVisibleNodeIndex(int newTopVisibleNodeIndex) {
			// Pulls the window back so the last page stays full: with 50 rows, no footer lines and
			// 20 visible rows, a request for 45 becomes 30; the zero clamp then covers trees
			// shorter than the window.
			if (newTopVisibleNodeIndex + ViewInfo.VisibleRowCount >= RowCount + LowestRowFooterLines) 
				newTopVisibleNodeIndex = RowCount + LowestRowFooterLines - ViewInfo.VisibleRowCount;
			if (newTopVisibleNodeIndex < 0) newTopVisibleNodeIndex = 0;
			if (newTopVisibleNodeIndex == TopVisibleNodeIndex) return;
			// rowAsFooterCount is added only here; InternalSetFocusedRowIndex sets it around its
			// scroll adjustment and resets it afterwards.
			SetTopVisibleNodeIndexCore(newTopVisibleNodeIndex + rowAsFooterCount);
			DoTopVisibleNodeIndexChanged();
		}

		/// <summary>
		/// The top node is cached and resolved lazily from TopVisibleNodeIndex when the cache is
		/// empty.
		/// </summary>
		protected internal virtual TreeListNode TopVisibleNode {
			get {
				if(topVisibleNode == null) 
					SetTopVisibleNode(GetNodeByVisibleIndex(TopVisibleNodeIndex));
				return topVisibleNode;
			}
		}

		void SetTopVisibleNode(TreeListNode value) {
			topVisibleNode = value;
		}
		
		void NullTopVisibleNode() {
			SetTopVisibleNode(null);
		}
		
		/// <summary>
		/// delta is computed before the index is stored. A one-row scroll moves the cached node to
		/// its next or previous visible neighbour; any other jump, or a call before initialization,
		/// empties the cache so TopVisibleNode looks it up again.
		/// </summary>
		void SetTopVisibleNodeIndexCore(int value) {
			int delta = value - TopVisibleNodeIndex;
			topVisibleNodeIndex = value;
			TreeListNode newTopVisibleNode = null;
			if(IsInitialized && topVisibleNode != null) {
				if(delta == 1) newTopVisibleNode = TreeListNodesIterator.GetNextVisible(topVisibleNode);
				if(delta == -1) newTopVisibleNode = TreeListNodesIterator.GetPrevVisible(topVisibleNode);
			}
			SetTopVisibleNode(newTopVisibleNode);
		}

		void SetFocusedRowIndexCore(int value) {
			focusedRowIndex = value;
		}

		void SetCurrentSetFocusCore(TreeListNode value) {
			currentSetFocus = value;
		}
		
		/// <summary>
		/// -1 marks the count for recomputation; OnChangeNodeState reads RowCount right after this
		/// reset to get the new count.
		/// </summary>
		void ResetRowCount() {
			rowCount = -1;
		}
		
		void ResetNodesCounters() {
			ResetRowCount();
			allNodesCount = -1;
		}
		
		void DoTopVisibleNodeIndexChanged() {
			CloseEditor();
			// The editor is closed even during initialization; only the repaint and event are
			// skipped.
			if (IsIniting) return;
			ViewInfo.IsValid = false;
			Invalidate();
			RaiseTopVisibleNodeIndexChanged();
		}
		
		/// <summary>
		/// With single select, selection is forced to the focused node alone. With multi-select,
		/// the focused node is added only when nothing is selected, inside BeginUpdate/CancelUpdate
		/// so no layout recalculation follows.
		/// </summary>
		void CheckFocusedNodeSelected() {
			if (!OptionsSelection.MultiSelect) {
				Selection.InternalSet(FocusedNode);
				return;
			}
			if (Selection.Count == 0) {
				BeginUpdate();
				try {
					Selection.Set(FocusedNode);
				}
				finally {
					CancelUpdate();
				}
			}
		}
		void InternalSetFocusedRowIndex(int newFocusedRowIndex) {
			// A non-null currentSetFocus means a focus change is under way; nested calls, for
			// example from event handlers, are ignored.
			if(this.currentSetFocus != null) return;
			SetCurrentSetFocusCore(GetNewFocusedNodeByVisibleIndex(newFocusedRowIndex));
			CloseEditor();
			bool dataModified = IsFocusedNodeDataModified;
			bool res = false;
			try {
				// CanFocusNode may refuse the move; the finally clears currentSetFocus even if it
				// throws, so later focus changes are not blocked.
				res = CanFocusNode(FocusedNode, currentSetFocus);
			}
			finally {
				if(!res) SetCurrentSetFocusCore(null);
			}
			if(!res) return;
			int prevFocusedRowIndex = focusedRowIndex;
			TreeListNode oldFocusedNode = this.FocusedNode;
			
			SetFocusedRowIndexCore(newFocusedRowIndex);
			int prevTopVisibleNodeIndex = TopVisibleNodeIndex;
			int selectedCount = Selection.Count;
			
			this.SetFocusedNodeCore(currentSetFocus);
			this.SetCurrentSetFocusCore(null);
			CheckFocusedNodeSelected();
			
			rowAsFooterCount = GetRowsAsFootersCount(prevFocusedRowIndex, newFocusedRowIndex);		
			int visibleNodeCount = ViewInfo.CalcVisibleNodeCount(TopVisibleNode);
			// Scrolls the focused row to the bottom edge when below the window or to the top when
			// above it. Example: top 10, 15 visible rows, focus 30: 10 + 15 <= 30, so top becomes
			// 16 and rows 16 to 30 show.
			if (TopVisibleNodeIndex + visibleNodeCount <= FocusedRowIndex) TopVisibleNodeIndex = FocusedRowIndex - visibleNodeCount + 1;
			if (FocusedRowIndex < TopVisibleNodeIndex) TopVisibleNodeIndex = FocusedRowIndex;
			rowAsFooterCount = 0;
			// Passes the previous focus, top index and selection count so only changed rows are
			// repainted.
			UpdateFocusedRowInfo(prevFocusedRowIndex, prevTopVisibleNodeIndex, selectedCount);
			
			// Position follows the focused node's Id, or 0 when nothing is focused.
			Position = FocusedNode != null ? FocusedNode.Id : 0;
			navigationHelper.UpdateButtons();
			
			RaiseAfterFocusNode(FocusedNode);
			RaiseFocusedNodeChanged(oldFocusedNode, FocusedNode);
			
			// A sort postponed while the node was being edited runs only after focus has left it.
			if (dataModified) DoSort(this.Nodes);
		}
		
		void UpdateFocusedNode() {
			Rectangle updateRect = ViewInfo.SetFocusedRowActive(FocusedRowIndex, HasFocus);
			Invalidate(updateRect);
		}

		/// <summary>
		/// Incremental repaint is done only when the view did not scroll and view info is still
		/// valid. Row indices are turned into on-screen positions: top 10 and old focus 12 give row
		/// 2; an old row off screen falls back to UpdateFocusedNode.
		/// </summary>
		void UpdateFocusedRowInfo(int oldFocusedRowIndex, int oldTopVisibleNodeIndex, int selectedCount) {
			if (IsLockUpdate) return;
			if (oldTopVisibleNodeIndex != TopVisibleNodeIndex || !ViewInfo.IsValid) return;
			int prevIndex = oldFocusedRowIndex - TopVisibleNodeIndex;
			if (prevIndex < ViewInfo.RowsInfo.Rows.Count && prevIndex > -1) {
				RowInfo prevRowInfo = (RowInfo)ViewInfo.RowsInfo.Rows[prevIndex];
				if (FocusedRowIndex - TopVisibleNodeIndex > -1) {
					RowInfo newFocusedRow = (RowInfo)ViewInfo.RowsInfo.Rows[FocusedRowIndex - TopVisibleNodeIndex];
					ViewInfo.ChangeFocusedRow(newFocusedRow, prevRowInfo);
					Invalidate(newFocusedRow.Bounds);
				}
				Invalidate(prevRowInfo.Bounds);
			}
			else UpdateFocusedNode();
			// With more than one node selected before the move, all rows are rebuilt, since rows
			// other than the two focus rows may need repainting.
			if (selectedCount > 1) RefreshRowsInfo();
		}
		
		/// <summary>
		/// Returns false without sorting while sorting is locked or no column is sorted. After
		/// sorting, the focused node's visible index is recomputed because its position can move,
		/// and the node is scrolled into view.
		/// </summary>
		bool DoSort(TreeListNodes nodes) {
			if(lockSort != 0) return false;
			if(SortedColumns.Count == 0) return false;
			 OnStartSorting();
			try {
				SortNodes(nodes);
				SetFocusedRowIndexCore(GetVisibleIndexByNode(focusedNode));
				MakeNodeVisible(FocusedNode);
			}
			finally {
				OnEndSorting();
			}
			return true;
		}
		
		/// <summary>
		/// The cached top node is dropped because sorting reorders rows; the update lock taken here
		/// is released in OnEndSorting, which then recalculates layout.
		/// </summary>
		protected virtual void OnStartSorting() {
			NullTopVisibleNode();
			BeginUpdate();
			RaiseStartSorting();
		}
		protected virtual void OnEndSorting() {
			EndUpdate();
			RaiseEndSorting();
		}
		/// <summary>
		/// Children are sorted before their own level, and every node with children is visited,
		/// collapsed ones included.
		/// </summary>
		private void SortNodes(TreeListNodes nodes) {
			foreach(TreeListNode node in nodes) {
				if(node.HasChildren) SortNodes(node.Nodes);
			}
			nodes.SortNodes(nodesComparer);
		}
		
		/// <summary>
		/// Rebuilds only row info and repaints the rows area; does nothing while updates are
		/// locked.
		/// </summary>
		protected internal void RefreshRowsInfo() {
			if (IsLockUpdate) return;
			ViewInfo.RowsInfo.Clear();
			ViewInfo.BriefCalcRowsInfo();
			Invalidate(ViewInfo.ViewRects.Rows);
		}

		protected internal void RefreshColumnsInfo() {
			if (IsLockUpdate) return;
			ViewInfo.ColumnsInfo.Columns.Clear();
			ViewInfo.CalcColumnsInfo();
			Invalidate(ViewInfo.ViewRects.ColumnPanel);
		}

		/// <summary>
		/// The requested index is first moved to the nearest focusable column. If revealing that
		/// column scrolled, or view info is invalid, rows are rebuilt; otherwise only the focused
		/// cell and focused row are repainted. The event fires only when the index changed.
		/// </summary>
		private void InternalSetFocusedCellIndex(int newFocusedCellIndex) {
			CloseEditor();
			int prevFocusedCellIndex = focusedCellIndex;
			newFocusedCellIndex = GetNearestCanFocusedColumnIndex(newFocusedCellIndex);
			focusedCellIndex = newFocusedCellIndex;
			if (prevFocusedCellIndex != newFocusedCellIndex) {
				ColumnInfo ci = ViewInfo.ColumnsInfo[VisibleColumns[newFocusedCellIndex]];
				if (ci != null) {
					bool columnSetVisible = MakeColumnVisible(ci) || !ViewInfo.IsValid;
					if (columnSetVisible) RefreshRowsInfo();
					else {
						ViewInfo.ChangeFocusedCell(FocusedRow, newFocusedCellIndex, prevFocusedCellIndex);
						InvalidateFocusedRowCells();
					}
				}
				RaiseFocusedColumnChanged(newFocusedCellIndex, prevFocusedCellIndex);
			}
		}

		/// <summary>
		/// Returns true when LeftCoord moved. Example: client 0 to 500, indicator 20, column at 450
		/// with width 100: LeftCoord grows by 450 + Math.Min(480, 100) - 500 = 50. The Math.Min
		/// keeps a wide column's left edge in view.
		/// </summary>
		bool MakeColumnVisible(ColumnInfo ci) {
			Rectangle ciBounds = ci.Bounds;
			if (ciBounds.Left < ViewInfo.ViewRects.Client.Left + ViewInfo.ViewRects.IndicatorWidth) {				
				LeftCoord -= ViewInfo.ViewRects.Client.Left + ViewInfo.ViewRects.IndicatorWidth - ci.Bounds.Left;
				return true;
			}
			if (ciBounds.Left + ci.Column.VisibleWidth > ViewInfo.ViewRects.Client.Right) {
				LeftCoord += ci.Bounds.Left + Math.Min(ViewInfo.ViewRects.Client.Width - ViewInfo.ViewRects.IndicatorWidth, ci.Column.VisibleWidth) - ViewInfo.ViewRects.Client.Right;
				return true;
			}
			return false;
		}
		
		
		/// <summary>
		/// For single steps the candidate is found by walking from the focused node, and
		/// GetNewFocusedNodeByVisibleIndex uses it instead of an index lookup; other deltas use the
		/// lookup. The target index is clamped at zero and the candidate is cleared in the finally.
		/// </summary>
		internal void MoveFocusedRow(int delta) {
			if(delta == 1) focusedNodeCandidate = TreeListNodesIterator.GetNextVisible(FocusedNode);
			else if (delta == -1) focusedNodeCandidate = TreeListNodesIterator.GetPrevVisible(FocusedNode);
			try {
				FocusedRowIndex = Math.Max(0, FocusedRowIndex + delta);
			}
			finally {
				focusedNodeCandidate = null;
			}
		}
		TreeListNode GetNewFocusedNodeByVisibleIndex(int newFocusedRowIndex) {
			if (focusedNodeCandidate != null) return focusedNodeCandidate;
			return GetNodeByVisibleIndex(newFocusedRowIndex);
		}
		
		void ClearInternalSettings() {
			ClearInternalSettings(true);
		}
		
		/// <summary>
		/// With resetFocusCoords false, the top and focused row indices stay as they are;
		/// everything else, including selection, focused node and cached auto heights, is reset and
		/// the editor deactivated.
		/// </summary>
		void ClearInternalSettings(bool resetFocusCoords) {
			leftCoord = 0; focusedCellIndex = -1;
			ResetNodesCounters();
			rowAsFooterCount = 0;
			if(resetFocusCoords) {
				SetTopVisibleNodeIndexCore(0);
				SetFocusedRowIndexCore(-1);
			}
			Selection.Clear();
			ViewInfo.SummaryFooterInfo.NeedsRecalcAll = true;
			ViewInfo.IsValid = false;
			isFocusedNodeDataModified = false;
			SetFocusedNodeCore(null);
			ClearAutoHeights();
			ContainerHelper.DeactivateEditor(false);
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Clearing the list leaves no sorted column, so DoSort returns without sorting; the update
		/// lock gives a single layout pass.
		/// </summary>
		public void ClearSorting() {
			if(this.SortedColumnCount == 0) return;
			BeginUpdate();
			try {
				RecalcSortColumns(null, true);
			}
			finally {
				EndUpdate();
			}
		}

		/// <summary>
		/// Rebuilds the sorted list from the columns' SortOrder, in column collection order.
		/// </summary>
		internal void RefreshSortColumns() {
			this.SortedColumns.Clear();
			foreach(TreeListColumn column in this.Columns)
				if(column.SortOrder != SortOrder.None) this.SortedColumns.Add(column);
		}

		/// <summary>
		/// A column whose SortOrder became set is appended; one set to None is removed. Afterwards
		/// any column missing from the list has its sortOrder field cleared directly, so columns
		/// and list agree before sorting.
		/// </summary>
		internal void RecalcSortColumns(TreeListColumn column, bool clearSortedColumns) {
			if(clearSortedColumns) SortedColumns.Clear();
			if(column != null) {
				int index = SortedColumns.IndexOf(column);
				if(index < 0) {
					if(column.SortOrder != SortOrder.None) SortedColumns.Add(column);
				} 
				else if(column.SortOrder == SortOrder.None) SortedColumns.RemoveAt(index);
			}
			foreach(TreeListColumn columnItem in this.Columns) {
				if(SortedColumns.IndexOf(columnItem) < 0) columnItem.sortOrder = SortOrder.None;
			}
			DoSort(this.Nodes);
		}

		[EditorBrowsable(EditorBrowsableState.Never), Obsolete("You should use the 'CalcHitInfo' method instead of 'GetHitInfo'")]
		public TreeListHitInfo GetHitInfo(Point pt) {
			return CalcHitInfo(pt);
		}

		public TreeListHitInfo CalcHitInfo(Point pt) {
			TreeListHitTest ht = Handler.GetHitTest(pt);
			return new TreeListHitInfo(ht);
		}
		#endregion
		internal bool IsComponentSelected(object component) {
			return Handler.IsComponentSelected(component);
		}

		#region Auto Height management
		
		void ClearAutoHeights() {
			ClearAutoHeights(false);
		}
		
		/// <summary>
		/// With checkOddEven true, cached auto heights are cleared only when even or odd row
		/// appearance is enabled; without it they are always cleared.
		/// </summary>
		void ClearAutoHeights(bool checkOddEven) {
			bool enableClear = checkOddEven ? OptionsView.EnableAppearanceEvenRow || OptionsView.EnableAppearanceOddRow : true;
			if (enableClear) autoHeights.Clear();
		}
		#endregion

		#region Invalidate methods
		/// <summary>
		/// Repaints a strip right of the indicator, one drag image wide, over the full height of
		/// the rows area.
		/// </summary>
		internal void InvalidateDragArrow() {
			Invalidate(new Rectangle(viewInfo.ViewRects.Rows.Left + viewInfo.ViewRects.IndicatorWidth, viewInfo.ViewRects.Rows.Top, Painter.NodeDragImages.ImageSize.Width, viewInfo.ViewRects.Rows.Height));
		}

		protected void InvalidateFocusedRowCells() {
			if (FocusedRow != null) Invalidate(FocusedRow.DataBounds);
		}

		public virtual void InvalidateColumnPanel() {
			if (OptionsView.ShowColumns)
				Invalidate(ViewInfo.ViewRects.ColumnPanel);
		}
		
		public virtual void InvalidateColumnHeader(TreeListColumn column) {
			ColumnInfo ci = ViewInfo.ColumnsInfo[column];
			if(ci != null) Invalidate(ci.Bounds);
		}
		
		public virtual void InvalidateNodes() {
			Invalidate(ViewInfo.ViewRects.Rows);
		}
		
		public virtual void InvalidateNode(TreeListNode node) {
			RowInfo ri = ViewInfo.RowsInfo[node];
			if(ri != null) Invalidate(ri.Bounds);
		}

		/// <summary>
		/// The focused cell with an active editor is refreshed through the editor; nodes or cells
		/// without on-screen info are skipped.
		/// </summary>
		public virtual void InvalidateCell(TreeListNode node, TreeListColumn column) {
			if(node == FocusedNode && column == FocusedColumn && ActiveEditor != null) {  				
				ActiveEditor.Refresh();
				return;
			}
			RowInfo ri = ViewInfo.RowsInfo[node];
			if (ri == null) return;
			CellInfo ci = ri[column];
			if (ci != null)	Invalidate(ci.Bounds);
		}

		public virtual void InvalidateSummaryFooterPanel() {
			if (OptionsView.ShowSummaryFooter)
				Invalidate(ViewInfo.ViewRects.Footer);
		}
		#endregion

		
		/// <summary>
		/// BeginSort also takes an update lock. EndUnboundLoad releases everything in reverse order
		/// with EndSort last, so layout and sorting run once after the load.
		/// </summary>
		public virtual void BeginUnboundLoad() {
			BeginSort();
			LockReloadNodes();
			lockUnbound ++;
		}
		
		public virtual void EndUnboundLoad() {
			lockUnbound --;
			CorrectIndentWidth();
			UnlockReloadNodes();
			EndSort();
		}
		#region Handlers
		void OnHScroll(object sender, EventArgs e) {
			LeftCoord = scrollInfo.HScrollPos;
		}

		void OnVScroll(object sender, EventArgs e) {
			TopVisibleNodeIndex = scrollInfo.VScrollPos;
		}

		/// <summary>
		/// A horizontal shift moves summary cells, so footer rectangles are recalculated before the
		/// refresh; nothing beyond closing the editor happens while updates are locked.
		/// </summary>
		protected void DoLeftCoordChanged() {
			CloseEditor();
			if(IsLockUpdate) return;
			ViewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
			Refresh();
			RaiseLeftCoordChanged();
		}

		#region OnChangeExpanded
		
		/// <summary>
		/// Before-expand and before-collapse handlers cancel the change by setting the passed flag
		/// to false.
		/// </summary>
		protected internal virtual bool OnBeforeChangeExpanded(TreeListNode node, bool newVal) {
			bool res = true;
			if(newVal) RaiseBeforeExpand(node, ref res);
			else RaiseBeforeCollapse(node, ref res);
			return res;
		}
		/// <summary>
		/// After a collapse that hides the focused node, focus moves to the collapsed node when
		/// CanFocusNode allows it; otherwise focus, focused row and selection are cleared.
		/// HasChildren is recomputed after AfterExpand so it reflects the child count at that
		/// point.
		/// </summary>
		protected internal virtual void OnAfterChangeExpanded(TreeListNode node, int prevIndex) {
			TreeListNode oldNode = FocusedNode;
			bool focusedNodeChanged = OnChangeNodeState(prevIndex, node.Expanded);
			if(node.Expanded) {
				RaiseAfterExpand(node);
				node.HasChildren = node.Nodes.Count > 0;
			}
			else {
				RaiseAfterCollapse(node);
				if(oldNode == null) return;
				if (oldNode.HasAsParent(node)) {
					if (CanFocusNode(oldNode, node)) {
						Position = node.Id;
						FocusedNode = node;
						if(oldNode != FocusedNode) {
							Selection.InternalRemove(oldNode);
							Selection.Add(FocusedNode);
						}
					}
					else {
						SetFocusedNodeCore(null);
						SetFocusedRowIndexCore(-1);
						Selection.InternalClear();
						RefreshRowsInfo();
						focusedNodeChanged = true;
					}
					if(focusedNodeChanged) RaiseFocusedNodeChanged(oldNode, focusedNode);
				}
			}
		}
		
		/// <summary>
		/// An index of -1 only resets the row count. visibleCount is old rows minus new rows:
		/// negative when expanding, positive when collapsing. Expand: 20 to 25 rows gives -5, so
		/// focus 12 below node 5 becomes 17. Collapse: 25 to 20 gives 5, and focus 12 becomes
		/// Math.Max(5, 7) = 7.
		/// </summary>
		bool OnChangeNodeState(int absoluteIndex, bool expand) {
			if (absoluteIndex == -1) {
				ResetRowCount();
				return false;
			}
			int oldRowCount = RowCount;
			ResetRowCount();
			bool focusedNodeChanged = false;
			int visibleCount = oldRowCount - RowCount;
			BeginUpdate();
			try {
				CloseEditor();
				if (expand == true) {
					if (FocusedRowIndex > absoluteIndex)
						SetFocusedRowIndexCore(focusedRowIndex - visibleCount);
				}
				else {
					// Focus on the collapsed node itself needs no shift; the finally still
					// releases the update lock.
					if (FocusedRowIndex == absoluteIndex) return focusedNodeChanged;
					if (FocusedRowIndex > absoluteIndex) {
						SetFocusedRowIndexCore(Math.Max(absoluteIndex, FocusedRowIndex - visibleCount));
						SetFocusedNodeCore(GetNodeByVisibleIndex(focusedRowIndex));
						TopVisibleNodeIndex -= visibleCount;
						focusedNodeChanged = true;
						if(!OptionsSelection.MultiSelect) Selection.InternalSet(focusedNode);
					}
					else if (TopVisibleNodeIndex > 0) {
						visibleCount = RowCount - ViewInfo.CalcVisibleNodeCount(TopVisibleNode);
						if (visibleCount <= TopVisibleNodeIndex) TopVisibleNodeIndex -= visibleCount;
					}
				}
			}
			finally {
				EndUpdate();				
			}
			return focusedNodeChanged;
		} 
		#endregion

		protected virtual void OnOptionsViewChanged(object sender, DevExpress.Utils.Controls.BaseOptionChangedEventArgs e) {
			if (e.Name == "ShowIndicator") ViewInfo.CalcIndicatorWidth();
			ViewInfo.RC.NeedsRestore = true;
			// This assignment also sets the flag to false for every other option name.
			ViewInfo.SummaryFooterInfo.NeedsRecalcRects = e.Name == "ShowSummaryFooter" || e.Name == "AutoWidth" || e.Name == "ShowIndicator";
			if(e.Name == "EnableAppearanceEvenRow" || e.Name == "EnableAppearanceOddRow") ClearAutoHeights();
			LayoutChanged();
		}

		protected virtual void OnOptionsBehaviorChanged(object sender, DevExpress.Utils.Controls.BaseOptionChangedEventArgs e) {
			if (e.Name == "DragNodes")
				this.AllowDrop = OptionsBehavior.DragNodes;
			if (e.Name == "AutoNodeHeight")
				LayoutChanged();
			// mouseIn is recomputed from the cursor position only when the window handle exists.
			if (e.Name == "SmartMouseHover" && IsHandleCreated) 
				mouseIn = RectangleToScreen(ClientRectangle).Contains(Cursor.Position);
		}
		
		protected virtual void OnOptionsPrintChanged(object sender, DevExpress.Utils.Controls.BaseOptionChangedEventArgs e) {
			if(e.Name == "UsePrintStyles")
				printer.PrintLayoutChanged();
			if(e.Name == "AutoRowHeight")
				printer.PrintLayoutChanged();
		}

		protected virtual void OnOptionsSelectionChanged(object sender, DevExpress.Utils.Controls.BaseOptionChangedEventArgs e) {
			// Switching MultiSelect resets the selection to the focused node.
			if (e.Name == "MultiSelect")
				Selection.Set(FocusedNode);
			LayoutChanged();
		}

		/// <summary>
		/// A null node stands for the whole collection, and each of its nodes is passed on after
		/// layout has been flagged.
		/// </summary>
		internal void NodeCollectionChanged(TreeListNodes nodes, TreeListNode node, NodeChangeTypeEnum changeType) {
			LayoutChanged();
			if(node == null) foreach(TreeListNode cnode in nodes) InternalNodeChanged(cnode, changeType);
			else InternalNodeChanged(node, changeType);
		}
		#endregion
	}
	#endregion
}
