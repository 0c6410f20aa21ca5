/*
 * Manages the tree list's columns and nodes: it looks up columns by handle, visible index and sort
 * position, supplies the hooks that serialization uses to clear, create and find columns, lays out
 * column widths, and appends, moves, copies, deletes and reorders nodes. Each visible column has
 * two widths: the stored width and the displayed VisibleWidth. RestoreColumnsVisibleWidths copies
 * stored to displayed, and RestoreColumnWidths copies displayed back to stored. Auto-width
 * resizing copies the widths into a ColumnWidthInfo list, spreads a pixel delta over that list and
 * then writes it back. Node edits run inside BeginUpdate with EndUpdate or CancelUpdate, and
 * data-source calls also run inside BeginLockListChanged. Focus, selection and collection-change
 * notifications are raised once those blocks have closed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList;

using System.Collections;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraPrinting;
using DevExpress.Utils.Controls;

using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

using DevExpress.XtraTreeList.Columns;

using DevExpress.Accessibility;
using DevExpress.Skins;
using DevExpress.Utils.Venus;


namespace DevExpress.XtraTreeList {
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Internal;
	public partial class TreeList : DevExpress.XtraEditors.Container.EditorContainer, IPrintable, IXtraSerializable, 
        INavigatableControl, IToolTipControlClient, ISupportLookAndFeel, IAppearanceOwner, IDXManagerPopupMenu {
		/// <summary>
		/// Scans Columns in order and returns the first column whose ColumnHandle matches, or null
		/// when none does.
		/// </summary>
		public DevExpress.XtraTreeList.Columns.TreeListColumn GetColumnByColumnHandle(int columnHandle) {
			foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.Columns) {
				if(col.ColumnHandle == columnHandle) 
					return col;
			}
			return null;
		}
		public DevExpress.XtraTreeList.Columns.TreeListColumn GetColumnByVisibleIndex(int visibleIndex) {
			// No range check is made here, so the index goes straight to the VisibleColumns
			// indexer.
			return VisibleColumns[visibleIndex];
		}

		public DevExpress.XtraTreeList.Columns.TreeListColumn GetSortColumn(int sortIndex) {
			// When sorting is not locked, the SortedColumns list answers directly. While lockSort
			// is nonzero, the position is counted over Columns in collection order instead.
			if(lockSort == 0)
				return SortedColumns[sortIndex];

			// i counts only the columns that have a sort order. For example, if the second and
			// fourth columns are sorted, sortIndex 1 returns the fourth column. A sortIndex past
			// the last sorted column returns null.
			int i = 0;
			foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.Columns) {
				if(col.SortOrder != SortOrder.None) {
					if(sortIndex == i) return col;
					i++;
				}
			}
			return null;
		}
		#region XtraSerializeCore
		protected virtual void XtraClearColumns(XtraItemEventArgs e) {
			// The collection is cleared only when the serialized item carries no child properties.
			if(e.Item.ChildProperties == null || e.Item.ChildProperties.Count == 0) this.Columns.Clear();
		}

		protected virtual object XtraCreateColumnsItem(XtraItemEventArgs e) {
			// Each serialized column item that has no match gets a new column added to the
			// collection.
			return this.Columns.Add();
		}

		protected virtual object XtraFindColumnsItem(XtraItemEventArgs e) {
			// Matching is by Name first. FieldName is used only when Name is missing or empty.
			if(e.Item.ChildProperties == null) return null;
			string name = null;
			DevExpress.Utils.Serializing.Helpers.XtraPropertyInfo pi = e.Item.ChildProperties["Name"];
			if(pi != null && pi.Value != null) name = pi.Value.ToString();
			if(name != null && name != string.Empty) return this.Columns.ColumnByName(name);

			pi = e.Item.ChildProperties["FieldName"];
			if(pi != null && pi.Value != null) return this.Columns[pi.Value.ToString()];
			return null;
		}

		#endregion
		internal void SetColumnHandle(DevExpress.XtraTreeList.Columns.TreeListColumn column) {
			// The handle comes from the data layer's lookup for the column's FieldName, so it has
			// to be refreshed whenever FieldName changes.
			column.SetColumnHandle(Data.GetColumnHandleByFieldName(column.FieldName));
		}
		private void RefreshCustomizationForm() {
			if(CustomizationForm != null) CustomizationForm.FillListBox();
		}
		#region CalcColumnBestWidth
		protected internal virtual int CalcColumnBestWidth(DevExpress.XtraTreeList.Columns.TreeListColumn column) {
			// A graphics context is acquired for measuring, and the finally block releases it even
			// if the operation throws.
			this.ViewInfo.GInfo.AddGraphics(null);
			DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationColumnBestWidth op = new DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationColumnBestWidth(this, column);
			try {
				// The operation visits every node through nodesIterator, and the width it reports
				// is read once the walk has finished.
				nodesIterator.DoOperation(op);
			}
			finally {
				this.ViewInfo.GInfo.ReleaseGraphics();
			}
			return op.BestWidth;
		}
		#endregion CalcColumnBestWidth
		#region Indents
		protected internal virtual int GetColumnIndent(DevExpress.XtraTreeList.Columns.TreeListColumn column) {
			int res = 0;
			// Only the column at visible index 0 carries the first-column indent. Every other
			// column returns 0.
			if(column.VisibleIndex == 0)
				res += viewInfo.FirstColumnIndent;
			return res;
		}
		#endregion Indents
		#region Column Indexes
		internal int GetColumnAbsoluteIndex(DevExpress.XtraTreeList.Columns.TreeListColumn column) {
			return Columns.IndexOf(column);
		}

		protected internal bool IsValidColumnHandle(int columnHandle) {
			return Data.IsValidColumnHandle(columnHandle);
		}
		internal void ColumnMoved(int visibleIndexTo, int visibleIndexFrom, DevExpress.XtraTreeList.Columns.TreeListColumn focusCol) {
			// dif is the first-column indent. Whichever column ends up first gains dif so that its
			// content area stays the same, and the column that gave up first place loses dif.
			int dif = viewInfo.FirstColumnIndent;
			this.BeginUpdate();
			// Suppose the indent is 20 and a column is dropped at index 0: the column now at index
			// 0 grows by 20 and the column now at index 1 shrinks by 20. RestoreColumnWidths then
			// saves these displayed widths as the stored widths.
			if(visibleIndexTo == 0) {
				if(VisibleColumns.Count > 0) {
					DevExpress.XtraTreeList.Columns.TreeListColumn fcol = VisibleColumns[0];
					fcol.SetVisibleWidth(fcol.VisibleWidth + dif);
				
					if(VisibleColumns.Count > 1) {
						DevExpress.XtraTreeList.Columns.TreeListColumn lcol = VisibleColumns[1];
						lcol.SetVisibleWidth(lcol.VisibleWidth - dif);
					}
				}
				RestoreColumnWidths();
			} else {
				if(visibleIndexFrom == 0) {
					// When the first column moves away, the column at its new index gives back the
					// indent and the new first column takes it on.
					if(visibleIndexTo > -1 && visibleIndexTo < VisibleColumns.Count) {
						DevExpress.XtraTreeList.Columns.TreeListColumn fcol = VisibleColumns[visibleIndexTo];
						fcol.SetVisibleWidth(fcol.VisibleWidth - dif);
					}
					if(VisibleColumns.Count > 0) {
						DevExpress.XtraTreeList.Columns.TreeListColumn col = VisibleColumns[0];
						col.SetVisibleWidth(col.VisibleWidth + dif);
					}
					RestoreColumnWidths();
				}
			}
			// An index of -1 on either side means the column joined or left the visible set, so
			// the whole layout is refitted.
			if(visibleIndexTo == -1 || visibleIndexFrom == -1) {
				FitColumns();
			}
			this.CancelUpdate();
			// prevFocusedIndex is read from FocusedColumn before focusedCellIndex is overwritten
			// on the next line.
			int focusedIndex = VisibleColumns.IndexOf(focusCol);
			int prevFocusedIndex = VisibleColumns.IndexOf(FocusedColumn);
			focusedCellIndex = focusedIndex;
			RaiseFocusedColumnChanged(focusedIndex, prevFocusedIndex);
		}
		internal void RefreshVisibleColumnsIndexes() {
			DevExpress.XtraTreeList.Columns.TreeListColumn col;
			// Every column is first reset to -1. Positions are then given only to columns that are
			// in VisibleColumns, so hidden columns always read -1.
			for(int i = 0; i < this.Columns.Count; i++) {
				col = this.Columns[i];
				col.visibleIndex = -1;
			}
			for(int i = 0; i < VisibleColumns.Count; i++) {
				col = VisibleColumns[i];
				col.visibleIndex = i;
			}
		}
		protected internal virtual void NormalizeVisibleColumnIndices() {
			// VisibleColumns is rebuilt from every column with a non-negative index. Any negative
			// index is normalized to -1.
			VisibleColumns.Clear();
			foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.Columns) {
				if(col.VisibleIndex < 0) col.visibleIndex = -1;
				else VisibleColumns.Add(col);
			}
			// After sorting with VisibleColumnIndexComparer, the columns are renumbered 0..n-1 so
			// that gaps disappear. For example, if the sort leaves indices 2, 5 and 9 in that
			// order, they become 0, 1 and 2.
			VisibleColumns.Sort(new VisibleColumnIndexComparer());
			for(int i = 0; i < VisibleColumnCount; i++)
				VisibleColumns[i].visibleIndex = i;
		}
		#endregion Column Indexes
		#region These methods control column sizes
		internal ArrayList CreateColumnWidthsList(int indexFrom) {
			// Returns null, not an empty list, when indexFrom is past the last visible column.
			// Callers test for that null.
			if(indexFrom >= VisibleColumns.Count) return null;
			ArrayList al = new ArrayList();
			for(int i = indexFrom; i < VisibleColumns.Count; i++) {
				al.Add(new ColumnWidthInfo(VisibleColumns[i]));
			}
			return al;
		}
		protected virtual void FitColumns() {
			this.BeginUpdate();
			// lockScrollUpdate is raised for the duration of the fit. The finally block lowers it
			// and calls CancelUpdate even on the early returns below.
			lockScrollUpdate++;
			try {
				// Displayed widths are first reset from the stored widths. Outside auto-width mode
				// that reset is the whole fit.
				RestoreColumnsVisibleWidths();
				if(!IsAutoWidth) return;

				if(CheckMinColumnWidths()) 
					return;
				this.ViewInfo.CalcColumnTotalWidth();
				// delta is the space left over (positive) or the overflow (negative). It is spread
				// over all visible columns starting at index 0.
				int delta = this.ClientWidth - this.ViewInfo.ViewRects.ColumnTotalWidth;
				ResizeColumns(0, delta);
			}
			finally {
				viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
				lockScrollUpdate--;
				this.CancelUpdate();
			}
		}
		private bool CheckMinColumnWidths() {
			bool res = false;
			// Fixed-width columns count at their current width and the other columns at their
			// MinWidth.
			int minRight = this.GetMinColumnsWidthRight(0, false);
			int newClientWidth = this.ClientWidth - minRight - viewInfo.ViewRects.IndicatorWidth;
			// For example, with ClientWidth 300, minRight 280 and an indicator width of 30, the
			// result is -10. The horizontal scrollbar is then shown over a range of 280, and every
			// non-fixed column drops to its MinWidth.
			if(newClientWidth < 0) {
				scrollInfo.HScroll.Visible = true;
				scrollInfo.HScrollRange = minRight;
				scrollInfo.HScroll.LargeChange = this.ClientWidth;
				MinimizeVisibleWidths();
				res = true;
			}
			return res;
		}

		internal void ResizeColumnOnBestFit(int index, int byUnits) {
			// The cap passed on is the requested growth plus the minimum widths of the columns to
			// the right.
			this.ResizeColumn(index, byUnits, byUnits + this.GetMinColumnsWidthRight(index + 1, false));
		}

		protected internal virtual void ResizeColumn(int index, int byUnits, int maxPossibleWidth) {
			if(byUnits == 0) return;
			// In auto-width mode the last visible column cannot be resized directly, because there
			// has to be a column to its right to absorb the change.
			if(index < 0 || index > VisibleColumnCount - (IsAutoWidth ? 2 : 1)) return;
			DevExpress.XtraTreeList.Columns.TreeListColumn colNow = VisibleColumns[index];
			if(IsAutoWidth && scrollInfo.HScrollVisible) return;
			this.BeginUpdate();
			try {
				// A shrink is clamped so the column does not go below its MinWidth. For example,
				// with width 60, MinWidth 50 and byUnits -25, byUnits becomes -10.
				if(colNow.VisibleWidth + byUnits < colNow.MinWidth)
					byUnits = colNow.MinWidth - colNow.VisibleWidth;
				int nearestCorrectColIndex = index + 1;
				if(IsAutoWidth && byUnits > 0) {
					// When every column to the right is fixed-width, their MinWidth is counted
					// instead of their current width, because ResizeColumns will then change those
					// fixed columns as well.
					int minRight = GetMinColumnsWidthRight(nearestCorrectColIndex, GetFixedColumnsCountRight(nearestCorrectColIndex) == VisibleColumns.Count - nearestCorrectColIndex);
					// For example, with maxPossibleWidth 100 and minRight 70, growth is capped at
					// 30.
					byUnits = Math.Min(byUnits, maxPossibleWidth - minRight);
				}
				colNow.SetVisibleWidth(colNow.VisibleWidth + byUnits);
				// The columns to the right receive the opposite change so that the total width
				// stays the same.
				if(IsAutoWidth) ResizeColumns(nearestCorrectColIndex, -byUnits);
				RestoreColumnWidths();
			}
			finally {
				viewInfo.SummaryFooterInfo.NeedsRecalcRects = true;
				this.EndUpdate();
			}
		}
		protected void ResizeColumns(int fromIndex, int byUnits) {
			// Widths are changed in the snapshot first and then written back to the columns in one
			// pass.
			ArrayList al = CreateColumnWidthsList(fromIndex);
			if(al == null) return;
			ResizeColumns(fromIndex, byUnits, al);
			RestoreColumnsVisibleWidths(fromIndex, al);
		}
		internal void ResizeColumns(int fromIndex, int byUnits, ArrayList widthInfo) {
			if(byUnits == 0) return;
			if(fromIndex < 0 || fromIndex > VisibleColumns.Count - 1) return;
			int fixedColumns = GetFixedColumnsCountRight(fromIndex);
			// Only non-fixed columns share the change. If every column from fromIndex on is fixed,
			// the fixed columns take it instead.
			int incrementCount = Math.Max(0, VisibleColumns.Count - fromIndex - fixedColumns);
			bool ignoreFixed = incrementCount == 0;
			if(ignoreFixed) incrementCount = fixedColumns;
			if(incrementCount == 0) return;
			// The division truncates toward zero and increasable keeps the remainder. For example,
			// 10 spread over 3 columns gives 3 each, with 1 left over.
			int incrementBy = byUnits / incrementCount;
			int increasable = byUnits - incrementBy * incrementCount;
			if(incrementBy == 0) {
				SlightResize(increasable, widthInfo);
				return;
			}
			DevExpress.XtraTreeList.Columns.TreeListColumn col;
			foreach (ColumnWidthInfo ci in widthInfo) {
				col = ci.Column;
				if(!col.OptionsColumn.FixedWidth || ignoreFixed) {
					// A column that would fall below MinWidth is clamped, and the amount it could
					// not take goes back into increasable. For example, with width 55, MinWidth 50
					// and incrementBy -10, the width becomes 50 and -5 is carried over.
					if(ci.Width + incrementBy < col.MinWidth) {
						increasable += incrementBy + ci.Width - col.MinWidth;
						ci.Width = col.MinWidth;
					}
					else ci.Width += incrementBy;
				}
			}
			if(increasable != 0) {
				// A leftover larger than the number of columns is spread again by division. A
				// smaller one is handed out one unit per column.
				if(Math.Abs(increasable) > VisibleColumns.Count - fromIndex) {
					ResizeColumns(fromIndex, increasable, widthInfo);
					return;
				}
				SlightResize(increasable, widthInfo);
			}
		}
		private void SlightResize(int byUnits, ArrayList widthInfo) {
			DevExpress.XtraTreeList.Columns.TreeListColumn col;
			int rest = byUnits;
			// The step is +1 or -1, following the sign of byUnits, so byUnits must be nonzero.
			int incrementBy = byUnits / Math.Abs(byUnits);
			foreach (ColumnWidthInfo ci in widthInfo) {
				if(rest == 0) break;
				col = ci.Column;
				// Fixed-width columns are skipped here, and so is any column that would drop below
				// MinWidth.
				if(ci.Width + incrementBy >= col.MinWidth && !col.OptionsColumn.FixedWidth) {
					ci.Width += incrementBy;
					rest -= incrementBy;
				}
			}
			// Another pass runs only if this pass moved at least one unit. When no column can
			// change, the recursion stops and the leftover is dropped.
			if(rest != 0 && rest != byUnits) SlightResize(rest, widthInfo);
		}
		protected bool IsUnboundLoad { get { return lockUnbound != 0; } }
		private void CorrectIndentWidth() {
			if(IsUnboundLoad || IsIniting) return;
			int curMaxIndents = viewInfo.ViewRects.MaxIndents;
			// The column layout is refitted only when the maximum indent depth has grown.
			viewInfo.CalcMaxIndents();
			if(viewInfo.ViewRects.MaxIndents > curMaxIndents) FitColumns();
		}
		private bool InServiceColumns(string serviceName) {
			return serviceName == KeyFieldName || 
				serviceName == ParentFieldName || serviceName == ImageIndexFieldName;
		}
		private int GetMinColumnsWidthRight(int fromIndex, bool ignoreFixedWidth) {
			int res = 0;
			for(int i = fromIndex; i < VisibleColumns.Count; i++) {
				DevExpress.XtraTreeList.Columns.TreeListColumn col = VisibleColumns[i];
				// Fixed-width columns contribute their current VisibleWidth unless
				// ignoreFixedWidth is set. In that case they contribute MinWidth like the others.
				if(col.OptionsColumn.FixedWidth && !ignoreFixedWidth) res += col.VisibleWidth;
				else res += VisibleColumns[i].MinWidth;
			}
			return res;
		}
		private int GetFixedColumnsCountRight(int fromIndex) {
			int res = 0;
			for(int i = fromIndex; i < VisibleColumns.Count; i++)
				if(VisibleColumns[i].OptionsColumn.FixedWidth)
					res++;
			return res;
		}
		private void MinimizeVisibleWidths() {
			for(int i = 0; i < VisibleColumns.Count; i++) {
				DevExpress.XtraTreeList.Columns.TreeListColumn col = VisibleColumns[i];
				if(col.OptionsColumn.FixedWidth)  continue;
				col.SetVisibleWidth(col.MinWidth);
			}
		}
		int GetNearestCanFocusedColumnIndex(int supposedIndex) {
			if(VisibleColumns.Count == 0 || TreeListDisposing) return -1;
			// When the suggested column can take focus it is returned unchanged. Otherwise the
			// search moves away from the current FocusedCellIndex, to the right when current is
			// greater and to the left otherwise.
			DevExpress.XtraTreeList.Columns.TreeListColumn col = VisibleColumns[supposedIndex];
			int current = Math.Max(0, supposedIndex);
			int incBy = 1;
			if(col != null && col.OptionsColumn.AllowFocus) return supposedIndex;
			incBy = current > FocusedCellIndex ? 1 : -1;
			supposedIndex = current + incBy;
			// The walk returns the first focusable column it meets, and it is clamped at either
			// end of VisibleColumns.
			while(true) {
				if(supposedIndex >= VisibleColumns.Count) {
					supposedIndex = VisibleColumns.Count - 1;
					break;
				}
				if(supposedIndex < 0) {
					supposedIndex = 0;
					break;
				}
				if(supposedIndex == current) break;
				col = VisibleColumns[supposedIndex];
				if(col == null) break;
				supposedIndex += incBy;
				if(!col.OptionsColumn.AllowFocus) {
					if(supposedIndex == current) break;
				}
				else return col.VisibleIndex;
			}
			// For example, take five columns, FocusedCellIndex 1 and a suggestion of 3, where
			// columns 3 and 4 cannot take focus. The walk clamps to 4, finds it unfocusable, and
			// falls back to column 1 if that column can take focus, or returns -1 if it cannot.
			col = VisibleColumns[supposedIndex];
			if(col == null) return FocusedCellIndex;
			if(col.OptionsColumn.AllowFocus) return supposedIndex;
			col = VisibleColumns[FocusedCellIndex];
			if(col == null) return -1;
			if(col.OptionsColumn.AllowFocus) return FocusedCellIndex;
			return -1;
		}

		private void RestoreColumnsVisibleWidths(int indexFrom, ArrayList al) {
			// Snapshot entries are written back in order, starting at indexFrom. Cached auto row
			// heights are then discarded, as happens after every width change here.
			foreach (ColumnWidthInfo ci in al)
				VisibleColumns[indexFrom++].SetVisibleWidth(ci.Width);
			ClearAutoHeights();
		}
		private void RestoreColumnsVisibleWidths() {
			for(int i = 0; i < VisibleColumns.Count; i++) {
				DevExpress.XtraTreeList.Columns.TreeListColumn col = VisibleColumns[i];
				// The stored width is copied to the displayed width. RestoreColumnWidths copies in
				// the opposite direction.
				col.SetVisibleWidth(col.Width);
			}
			ClearAutoHeights();
		}
		protected virtual void RestoreColumnWidths() {
			for(int i = 0; i < VisibleColumns.Count; i++) {
				DevExpress.XtraTreeList.Columns.TreeListColumn col = VisibleColumns[i];
				// The displayed width is saved into the stored width field, so that the current
				// layout persists.
				col.width = col.VisibleWidth;
			}
			ClearAutoHeights();
		}
		#endregion These methods control column sizes
		
		private void ServiceColumnChanged(ServiceColumnEnum servColumn, string columnName) {
			// An empty name, or a call made during loading, is ignored.
			if(columnName == string.Empty || IsLoading) return;
			this.BeginUpdate();
			try {
				// Unless service columns are to be populated, the column bound to that field is
				// disposed.
				if(! OptionsBehavior.PopulateServiceColumns) {
					DevExpress.XtraTreeList.Columns.TreeListColumn col = Columns[columnName];
					if(col != null) col.Dispose();
				}
				if(! IsUnboundMode) {
					// In bound mode, a change to the key or parent field changes the hierarchy, so
					// the nodes are reloaded.
					if(servColumn == ServiceColumnEnum.KeyFieldName || servColumn == ServiceColumnEnum.ParentFieldName)
						LoadNodes();
				}
			}	
			finally	{	this.EndUpdate();   }		
		}

		internal TreeListNode InternalCreateNode(int nodeID, TreeListNode parentNode) {
			TreeListNode res;
			if(parentNode == null) {
				res = Nodes.add(nodeID);
				res.HasChildren = false;
				return res;
			}
			parentNode.HasChildren = true;
			
			TreeListNode newChild = parentNode.Nodes.add(nodeID);
			newChild.HasChildren = false;
			
			// For example, a child at Level 2 with ShowRoot on needs an indent depth of 3. If
			// MaxIndents is 2, it is raised to 3 and the layout is recalculated.
			int level = newChild.Level + (OptionsView.ShowRoot ? 1 : 0);
			if (viewInfo.ViewRects.MaxIndents < level) {
				viewInfo.ViewRects.MaxIndents = level;
				LayoutChanged();
			}
			return newChild;
		}
		public virtual TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex) {
			TreeListNode res = AppendNode(nodeData, parentNodeId);
			// A null result from the basic append is returned as is, and no image indices are set.
			if(res != null) {
				BeginUpdate();
				try {
					res.ImageIndex = imageIndex;
					res.SelectImageIndex = selectImageIndex;
					res.StateImageIndex = stateImageIndex;
				}
				finally {
					EndUpdate();
				}
			}
			return res;
		}
		public virtual TreeListNode AppendNode(object nodeData, int parentNodeId) {
			// The parent is looked up by id, and whatever FindNodeByID returns is passed on as the
			// parent.
			TreeListNode parentNodeRecord = FindNodeByID(parentNodeId);
			return AppendNode(nodeData, parentNodeRecord);
		}
		bool HasFocusedColumn {
			get {
				foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.Columns) {
					// Returns true when at least one visible column allows focus. It decides
					// whether the first node's focused cell is 0 or -1.
					if(col.VisibleIndex >= 0 && col.OptionsColumn.AllowFocus) return true;
				}
				return false;
			}
		}
		public virtual TreeListNode AppendNode(object nodeData, TreeListNode parentNode) {
			TreeListNode newNode = null;
			BeginUpdate();
			// List-change handling is locked while the data layer appends. The same lock makes
			// InternalDeleteNode return early.
			BeginLockListChanged();
			try {
				newNode = Data.Append(parentNode, nodeData);
				// A failed append returns null from inside the try. The finally block still
				// releases both locks, and no events are raised.
				if(newNode == null) return null;
				if(parentNode != null) parentNode.HasChildren = true;
				ResetNodesCounters();
				ClearAutoHeights(true);
				DoSort(newNode.owner);
				viewInfo.SummaryFooterInfo.NeedsRecalcAll = true;
				// The first root node is focused and selected directly, and its cell index is set
				// by hand.
				if(parentNode == null && Nodes.Count == 1) {
					ClearInternalSettings();
					SetFocusedNodeCore(newNode);
					SetFocusedRowIndexCore(0);
					focusedCellIndex = HasFocusedColumn ? 0 : -1;
					Selection.Set(newNode);
				}
				else {
					if(OptionsBehavior.AutoFocusNewNode) FocusedNode = newNode;
				}
			}
			finally {
				CancelLockListChanged();
				EndUpdate();
			}
			// The focus events are raised only after the update block has closed, so handlers see
			// the finished state.
			if(parentNode == null && Nodes.Count == 1) {
				RaiseFocusedNodeChanged(null, FocusedNode);
				RaiseFocusedColumnChanged(0, -1);
			}
			NodeCollectionChanged(newNode.owner, newNode, NodeChangeTypeEnum.Add);
			return newNode;
		}
		public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode) {
			return MoveNode(sourceNode, destinationNode, false);
		}

		public bool MoveNode(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource) {
			bool res = MoveNodeCore(sourceNode, destinationNode, modifySource);
			if(res) {
				ClearAutoHeights(true);
				// The collection that holds destinationNode, or the root collection, is re-sorted.
				// When DoSort returns false, the layout is refreshed instead.
				TreeListNodes nodes = destinationNode == null ? Nodes : destinationNode.owner;
				if(!DoSort(nodes)) LayoutChanged();
			}
			return res;
		}
		protected internal virtual bool MoveNodeCore(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource) {
			if(!CanMove(sourceNode, destinationNode)) return false;
			TreeListNodes destinationNodes = destinationNode == null ? this.Nodes : destinationNode.Nodes;
			BeginUpdate();
			try {
				// The node is detached from its old collection and added to the new one, but owner
				// is not reassigned yet.
				sourceNode.owner.remove(sourceNode);
				destinationNodes._add(sourceNode);
				ResetRowCount();
				// owner still points at the old collection here, so the old parent's HasChildren
				// is recomputed from the count that remains there.
				if(sourceNode.ParentNode != null) sourceNode.ParentNode.HasChildren = sourceNode.owner.Count > 0;
				if(destinationNode != null) destinationNode.HasChildren = true;
				sourceNode.owner = destinationNodes; // new owner
			}
			finally {
				CancelUpdate();
			}
			CorrectIndentWidth();
			if(lockUpdate == 0)
				CheckFocusedNode(sourceNode);
			if(modifySource) {
				// With modifySource set, the new parent relation is also written to the data
				// layer.
				Data.SetParentRelation(sourceNode, sourceNode.ParentNode);
			}
			return true;
		}
		public TreeListNode CopyNode(TreeListNode sourceNode, TreeListNode destinationNode, bool cloneChildren) {
			return CopyNode(sourceNode, destinationNode, cloneChildren, false);
		}
		public TreeListNode CopyNode(TreeListNode sourceNode, TreeListNode destinationNode, bool cloneChildren, bool modifySource) {
			TreeListNode newnode = CopyNodeCore(sourceNode, destinationNode, modifySource, cloneChildren);
			if(newnode != null) {
				TreeListNodes nodes = destinationNode == null ? this.Nodes : destinationNode.owner;
				if(!DoSort(nodes)) LayoutChanged();
			}
			return newnode;
		}
		protected virtual TreeListNode CopyNodeCore(TreeListNode sourceNode, TreeListNode destinationNode, bool modifySource, bool cloneChildren) {
			if(sourceNode == null) return null;
			if(sourceNode.TreeList != this) return null;
			TreeListNodes destinationNodes = destinationNode == null ? this.Nodes : destinationNode.Nodes;
			ResetNodesCounters();
			// The parent key is taken before cloning. It is RootValue for a root-level copy, or
			// the destination's key field value otherwise.
			object destinationNodeId = destinationNode == null ? RootValue : destinationNode[KeyFieldName];

			TreeListNode newnode = (TreeListNode)sourceNode.Clone();
			destinationNodes._add(newnode);
			newnode.owner = destinationNodes;
			if(destinationNode != null) destinationNode.HasChildren = true;
			if(cloneChildren) CopyChildren(sourceNode, destinationNode, newnode);
			if(lockUpdate == 0)
				CheckFocusedNode(sourceNode);
			if(modifySource) {
				// With modifySource set, the clone's parent field is pointed at the destination
				// key.
				newnode[ParentFieldName] = destinationNodeId;
			}
			CorrectIndentWidth();
			return newnode;
		}
		
		protected virtual bool CanMove(TreeListNode sourceNode, TreeListNode destinationNode) {
            if(sourceNode == null) return false;
			// A move is refused when the source is null, is the destination itself, belongs to
			// another tree list, already sits in the destination collection, or when
			// destinationNode.HasAsParent(sourceNode) is true.
			if(sourceNode == destinationNode) return false;
			TreeListNodes destinationNodes = destinationNode == null ? this.Nodes : destinationNode.Nodes;
			if(sourceNode.TreeList != destinationNodes.TreeList) return false;
			if(sourceNode.owner == destinationNodes) return false;
			if(destinationNode != null && destinationNode.HasAsParent(sourceNode)) return false;
			return true;
		}

		protected virtual bool CanCloneChildren(TreeListNode sourceNode, TreeListNode destinationNode) {
			// The rules match CanMove, except that staying in the same collection is allowed and
			// the source must belong to this tree list.
			if(sourceNode == destinationNode) return false;
			TreeListNodes destinationNodes = destinationNode == null ? this.Nodes : destinationNode.Nodes;
			if(sourceNode.TreeList != this) return false;
			if(sourceNode.TreeList != destinationNodes.TreeList) return false;
			if(destinationNode != null && destinationNode.HasAsParent(sourceNode)) return false;
			return true;
		}

		void CopyChildren(TreeListNode sourceNode, TreeListNode destinationNode, TreeListNode clonedNode) {
			if(CanCloneChildren(sourceNode, destinationNode)) {
				TreeListOperation op = new TreeListOperationCloneChildren(clonedNode.Nodes, sourceNode.Nodes);
				NodesIterator.DoLocalOperation(op, sourceNode.Nodes);
			}
			// HasChildren is recalculated from the clone's own child count, whether or not cloning
			// ran.
			clonedNode.HasChildren = clonedNode.Nodes.Count > 0;
		}
		public void DeleteNode(TreeListNode node) {
			InternalDeleteNode(node, true);
		}      
		protected internal virtual void InternalDeleteNode(TreeListNode node, bool modifySource) {
			if(node == null) return;            
			ResetNodesCounters();
			// Node counters are reset even when the deletion itself is skipped because list
			// changes are locked.
			if(lockListChanged != 0) return;
			DeleteNode(node.Id, modifySource ? node : null, true);
		}
		private void DeleteNode(int nodeId, TreeListNode dataSourceNode, bool deleteChildren) {
			// deletingNodeID holds the id of the node being deleted until the finally block resets
			// it to -1.
			deletingNodeID = nodeId;
			int selectionCount = Selection.Count;
			ClearAutoHeights(true);
			BeginUpdate();
			try {
				DeleteNodesGroup(deletingNodeID, dataSourceNode, deleteChildren);
			}
			finally {
				deletingNodeID = -1;
				EndUpdate();
			}
			// SelectionChanged is raised once, and only if the deletion changed the selection
			// count.
			if(selectionCount != Selection.Count)
				RaiseSelectionChanged();
		}
		private void RemoveNodeDataRecord(TreeListNode node) {
			BeginUpdate();
			BeginLockListChanged();
			try {
				Data.Remove(node);
			}
			finally {
				CancelLockListChanged();
				CancelUpdate();
			}
		}
		protected virtual void DeleteNodeCore(TreeListNode node, bool deleteChildren) {
			ResetRowCount();
			// The next focused node is chosen before anything is removed, while the node is still
			// in the tree.
			TreeListNode newFocusedNode = GetNewFocusedNodeOnRemove(node);
			lockDelete ++;
			try {
				BeginLockListChanged();
				BeginUpdate();
				try {
					RemoveNodeChildren(node, deleteChildren);

					// remove selection
					if(Selection.Contains(node))
						Selection.InternalRemove(node);
					RemoveNodeHeight(node);
					node.owner.remove(node);		
					// owner is still set here, so the parent's HasChildren reflects the siblings
					// that remain.
					if(node.ParentNode != null)
						node.ParentNode.HasChildren = node.owner.Count > 0;
					viewInfo.CalcMaxIndents();
				}
				finally {
					CancelLockListChanged();
					viewInfo.SummaryFooterInfo.NeedsRecalcAll = true;
					EndUpdate();
				}				
				CheckCachedNodeRemoved(node, newFocusedNode);				
				// The notification receives node.owner before it is cleared on the next line.
				NodeCollectionChanged(node.owner, node, NodeChangeTypeEnum.Remove);
				node.owner = null;
			}
			finally {
				lockDelete --;
			}
		}
		protected internal void RemoveNodeHeight(TreeListNode node) {
			if(node == null) return;
			if(autoHeights.ContainsKey(node))
				autoHeights.Remove(node);
		}
		protected virtual void RemoveNodeChildren(TreeListNode deletedNode, bool deleteChildren) {
			TreeListOperation op = null;
			if(deleteChildren) {
				op = new TreeListOperationDeleteNodes(this);
				// Deleting children subtracts whatever CalcNodesCountWithParent returns. Moving
				// them to the root subtracts only the node itself.
				allNodesCount -= CalcNodesCountWithParent(deletedNode); // removed with children
			} else {
				op = new TreeListOperationMoveChildNodesToRoot(deletedNode);
				allNodesCount --;
			}
			NodesIterator.DoLocalOperation(op, deletedNode.Nodes);
		}
		public int GetNodeIndex(TreeListNode node) {
			if(node == null) return -1;
			if(node.owner == null) return -1;
			return node.owner.IndexOf(node);
		}
		public void SetNodeIndex(TreeListNode node, int index) {
			if(node == null) return;
			if(node.owner == null) return;
			int current = node.owner.IndexOf(node);
			// The index is clamped to the range 0..Count-1. For example, with 4 nodes, 10 becomes
			// 3 and -2 becomes 0.
			index= Math.Min(node.owner.Count - 1, Math.Max(index, 0));
			if(current == -1 || index == current) return;
			node.owner.remove(node);
			// After removal the count is one lower. For example, moving the node at 1 to 3 among 4
			// nodes leaves a Count of 3, so the node is appended at the end.
			if(index == node.owner.Count)
				node.owner._add(node);
			else node.owner._insert(index, node);
			CheckFocusedNode();
			if(!DoSort(node.owner)) LayoutChanged();
		}
		public virtual void SetDefaultRowHeight() { RowHeight = -1; }

		public static bool IsNodeVisible(TreeListNode node) {
			if(node == null) return false;
			TreeListNode parent = node.ParentNode;
			// Only the ancestors' Expanded flags are checked. A root-level node always returns
			// true, and the node's own Expanded state plays no part.
			while(parent != null) {
				if(!parent.Expanded) return false;
				parent = parent.ParentNode;
			}
			return true;
		}
	}
}
