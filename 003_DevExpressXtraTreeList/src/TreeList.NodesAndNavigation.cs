/*
 * Finds nodes by id or cell value, clears node collections, loads nodes from the data layer,
 * computes summaries and footer space, and moves the focus through the visible rows. Most lookups
 * and totals build an operation object and hand it to nodesIterator, either over the whole tree
 * (DoOperation) or over one collection (DoLocalOperation), and then read the result back from that
 * object. Changes to the tree's structure run between BeginUpdate and EndUpdate or CancelUpdate
 * inside try/finally, so the lock is released even on failure. Counters such as
 * focusedNodeChangedCounter, lockReloadNodes and lockExpandCollapse hold back events or reloads
 * until each lock has been released. Visible row indexes come from counting the preceding siblings
 * with their expanded subtrees and then walking up through the parents.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils.Serializing;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Localization;
using DevExpress.XtraTreeList.Data;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		#region FindNodeBy
		/// <summary>
		/// Runs a find operation over the whole tree and returns whatever node it recorded.
		/// </summary>
		public TreeListNode FindNodeByID(int nodeID) { 
			TreeListOperationFindNodeByID op = new TreeListOperationFindNodeByID(nodeID);
			nodesIterator.DoOperation(op);
			return op.Node; 
		}

		/// <summary>
		/// Goes through the shared helper, so a key that TreeListData.IsNull treats as null returns
		/// null without walking the tree.
		/// </summary>
		public TreeListNode FindNodeByKeyID(object keyID) { 
			return FindNodeByServiceTreeFieldValue(KeyFieldName, keyID);
		}
		protected internal TreeListNode FindNodeByParentID(object parentID) { 
			return FindNodeByServiceTreeFieldValue(ParentFieldName, parentID);
		}
		/// <summary>
		/// Nodes whose key or parent cell is null-like can never be matched here, because the
		/// lookup stops before traversal.
		/// </summary>
		private TreeListNode FindNodeByServiceTreeFieldValue(string fieldName, object cellValue) { 
			if(TreeListData.IsNull(cellValue)) return null;
			return FindNodeByFieldValue(fieldName, cellValue);
		}

		/// <summary>
		/// A column name the data layer does not accept returns null at once instead of running a
		/// traversal that could match nothing.
		/// </summary>
		public virtual TreeListNode FindNodeByFieldValue(string fieldName, object cellValue) { 
			if(!Data.IsValidColumnName(fieldName)) return null;
			TreeListOperationFindNodeByFieldValue op = new TreeListOperationFindNodeByFieldValue(cellValue, fieldName);
			nodesIterator.DoOperation(op);
			return op.Node;
		}
		#endregion
		#region Clear
		public void ClearNodes() { this.Nodes.Clear(); }

		/// <summary>
		/// Clone info is told about every clear, but the nodes are removed here only in unbound
		/// mode. When the root collection is cleared, the focused-node event is held back so it
		/// fires once at the end, measured from the node focused before the clear.
		/// </summary>
		protected internal virtual void OnClearNodes(TreeListNodes nodes) {  
			CloneInfoList.OnClearNodes(nodes);
			if(!IsUnboundMode) return;
			TreeListNode oldNode = FocusedNode;
			bool isTopParent = (nodes == Nodes); 
			if(isTopParent) LockFocusedNodeChanged();
			BeginUpdate();
			BeginLockRefresh();
			try {
				// Removes from last to first, so each removal leaves the indexes of the nodes
				// still to be visited unchanged.
				for(int n = nodes.Count - 1; n > -1; n --) {
					// Removes the entry directly from the collection when data source updates are
					// locked or the root is being cleared. Otherwise each node goes through
					// DeleteNode.
					if(lockUpdateDataSource != 0 || isTopParent) nodes.removeAt(n);
					else DeleteNode(nodes[n]);
				}	
			}
			finally {
				// Both locks are released even if a removal throws. Only a root clear also empties
				// Data and raises the one held-back focus event.
				CancelLockRefresh();
				CancelUpdate();
				if(isTopParent) {
					Data.Clear();
					UnlockFocusedNodeChanged(oldNode);
				}
			}
		}

		/// <summary>
		/// A counter rather than a flag, so nested locks stay in force until every one has been
		/// released.
		/// </summary>
		protected bool IsFocusedNodeChangedLocked { get { return focusedNodeChangedCounter != 0; } }
		private void LockFocusedNodeChanged() { focusedNodeChangedCounter ++;  }
		/// <summary>
		/// After the decrement, raises the focus event from the node captured before the lock to
		/// whatever is focused now.
		/// </summary>
		private void UnlockFocusedNodeChanged(TreeListNode oldNode) {
			focusedNodeChangedCounter --;
			RaiseFocusedNodeChanged(oldNode, FocusedNode);
		}

		/// <summary>
		/// A root clear empties the whole selection. A nested clear removes from the selection only
		/// the nodes in the cleared branch, using a local operation.
		/// </summary>
		protected internal virtual void OnClearNodesComplete(TreeListNodes nodes) { 
			if(nodes == Nodes) Selection.Clear();
			else {
				TreeListOperation op = new TreeListOperationDeleteNodeFromSelection(Selection);
				BeginUpdate();
				try { NodesIterator.DoLocalOperation(op, nodes);  }
				finally { CancelUpdate(); }
			}
			ResetNodesCounters();
			ClearAutoHeights();
			NullTopVisibleNode();
			// If the focus sat inside the cleared branch, it is dropped completely: row -1, no
			// node, column -1. Both change events are then raised with the old values.
			if(FocusedNode != null && FocusedNode.HasAsParent(nodes.ParentNode)) {
				TreeListNode oldNode = FocusedNode;
				SetFocusedRowIndexCore(-1);
				SetFocusedNodeCore(null);
				int oldColumn = focusedCellIndex;
				focusedCellIndex = -1;
				RaiseFocusedNodeChanged(oldNode, null);
				RaiseFocusedColumnChanged(-1, oldColumn);
			}
			// The footer summaries are marked for recalculation before the layout pass, so the
			// totals no longer include the removed nodes.
			viewInfo.SummaryFooterInfo.NeedsRecalcAll = true;
			LayoutChanged();
		}
		#endregion
		#region bound functions
		/// <summary>
		/// Returns true at once when nothing was edited or no node has the focus. A failed
		/// ValidateNode result becomes a WarningException, so it goes through the same handling as
		/// an exception from EndCurrentEdit.
		/// </summary>
		protected virtual bool CheckValidateFocusNode() { 
			if(!IsFocusedNodeDataModified || FocusedNode == null) return true;
			try {
				ValidateNodeEventArgs ev = new ValidateNodeEventArgs(FocusedNode);
				RaiseValidateNode(ev);
				if(!ev.Valid) throw new WarningException(ev.ErrorText);
				EndCurrentEdit();
			}
			catch(Exception exc) {
				try {
					// The text passed to the handler is the exception message followed by a
					// localized suffix.
					InvalidNodeExceptionEventArgs ex = new InvalidNodeExceptionEventArgs(exc, exc.Message + TreeListLocalizer.Active.GetLocalizedString(TreeListStringId.InvalidNodeExceptionText), FocusedNode);
					RaiseInvalidNodeException(ex);
					// The handler decides the result: Ignore lets the focus leave (true); any
					// other mode keeps it (false). A HideException also gives false, and the rows
					// are refreshed on every failure path.
					if(ex.ExceptionMode == ExceptionMode.Ignore) return true;
					return false;
				}
				catch(HideException) { return false; }
				finally { RefreshRowsInfo(); }
			}
			return true;
		}

		/// <summary>
		/// Builds the nodes through Data.CreateNodes and always reports success.
		/// </summary>
		private bool LoadAll() { 
			Data.CreateNodes(null);
			return true;
		}
 		private bool LoadRoot() { return true;}
		private bool LoadChildren(TreeListNode node) { return true;}

		/// <summary>
		/// Does nothing while reloads are locked. After the nodes are created inside an update
		/// block, the indents are recalculated, the root is sorted and NodesReloaded is raised, in
		/// that order.
		/// </summary>
		private void LoadNodes() { 
			if(lockReloadNodes != 0) return;
			BeginUpdate();
			try { LoadAll(); }
			finally { EndUpdate(); }
			this.ViewInfo.CalcMaxIndents();
			DoSort(this.Nodes);
			RaiseNodesReloaded();
		}
		public virtual void LockReloadNodes() { lockReloadNodes ++; }
		/// <summary>
		/// Reloads only when the last unlock brings the counter to zero and the tree is bound. For
		/// example, Lock, Lock, Unlock (counter 1, no reload), Unlock (counter 0, reload).
		/// </summary>
		public virtual void UnlockReloadNodes() { 
			lockReloadNodes --;
			if(lockReloadNodes == 0 && !IsUnboundMode) LoadNodes();
		}
		private void NodeImageChanged(TreeListNode node) { 
			RefreshRowsInfo();
		}
		/// <summary>
		/// Only value-type cell values are converted; a null or a reference-type value such as a
		/// string gives -1. Convert.ToInt32 rounds, so a double of 2.6 gives 3.
		/// </summary>
		protected virtual int GetImageIndexFromDataSource(TreeListNode node) { 
			if(node == null) return -1;
			object val = node[ImageIndexFieldName];
			int res = -1;
			if(val != null && val.GetType().IsValueType) res = Convert.ToInt32(val);
			return res;
		}
		/// <summary>
		/// Starts from the preview field's display text and lets GetPreviewText handlers replace it
		/// by ref. The print variant below starts from the same text but raises its own event.
		/// </summary>
		internal string InternalGetPreviewText(TreeListNode node) { 
			if(node == null) return string.Empty;
			string res = GetNativePreviewText(node);
			RaiseGetPreviewText(node, ref res);
			return res;
		}
		internal string InternalGetPrintPreviewText(TreeListNode node) { 
			if(node == null) return string.Empty;
			string res = GetNativePreviewText(node);
			RaiseGetPrintPreviewText(node, ref res);
			return res;
		}
		/// <summary>
		/// Without a PreviewFieldName the text stays empty and no cell is read.
		/// </summary>
		private string GetNativePreviewText(TreeListNode node) { 
			string res = string.Empty;
			if(this.PreviewFieldName != null && this.PreviewFieldName != string.Empty) {
				res = node.GetDisplayText(PreviewFieldName);
			}
			return res;
		}
		/// <summary>
		/// Dragging is allowed unless a BeforeDragNode handler sets the ref flag to false.
		/// </summary>
		internal bool InternalGetCanDragNode(TreeListNode node) { 
			bool res = true;
			RaiseBeforeDragNode(node, ref res);
			return res;
		}
		#endregion
		#region Summary
		/// <summary>
		/// Custom summaries for printing come from a print-specific event; every other type uses
		/// the shared calculation.
		/// </summary>
		internal object GetPrintSummaryValue(TreeListNodes nodes, DevExpress.XtraTreeList.Columns.TreeListColumn col, SummaryItemType item, bool recursively) { 
			if(nodes == null || col == null) return null;
			if(item == SummaryItemType.Custom) {
				object val = null;
				RaiseGetPrintCustomSummaryValue(nodes, col, ref val);
				return val;
			}
			return GetSummaryValueCore(nodes, col, item, recursively);
		}
		/// <summary>
		/// The column's AllNodesSummary flag decides whether the footer value covers nested nodes
		/// too.
		/// </summary>
		public object GetSummaryValue(DevExpress.XtraTreeList.Columns.TreeListColumn column) {
			if(column == null) return null;
			return GetSummaryValue(column, column.AllNodesSummary); 
		}
		public object GetSummaryValue(DevExpress.XtraTreeList.Columns.TreeListColumn column, bool allNodes) {
			if(column == null) return null;
			return GetSummaryValueCore(Nodes, column, column.SummaryFooter, allNodes); 
		}

		/// <summary>
		/// Row-footer summaries default to the root collection and never recurse.
		/// </summary>
		public object GetGroupSummaryValue(DevExpress.XtraTreeList.Columns.TreeListColumn column, TreeListNodes nodes) { 
			if(column == null) return null;
			if(nodes == null) nodes = this.Nodes;
			return GetSummaryValueCore(nodes, column, column.RowFooterSummary, false); 
		}
		/// <summary>
		/// Count needs no traversal. When recursive, it returns AllNodesCount for the whole tree
		/// whatever collection was passed; otherwise it returns the immediate count. Sum, Min/Max
		/// and Average run an operation over the given collection only, Custom is raised as an
		/// event, and any other type gives null.
		/// </summary>
		protected internal virtual object GetSummaryValueCore(TreeListNodes nodes, DevExpress.XtraTreeList.Columns.TreeListColumn col, SummaryItemType item, bool recursively) { 
			if(nodes == null || col == null) return null;
			TreeListOperationCalcSummary op = null;
			switch(item) {
				case SummaryItemType.Count:
					if(recursively) return this.AllNodesCount;
					return nodes.Count;
				case SummaryItemType.Sum:
					op = new TreeListOperationCalcSummarySum(col, item, recursively);
					break;
				case SummaryItemType.Min:
				case SummaryItemType.Max:
					op = new TreeListOperationCalcSummaryMinMax(col, item, recursively);
					break;
				case SummaryItemType.Average:
					op = new TreeListOperationCalcSummaryAverage(col, item, recursively);
					break;
				case SummaryItemType.Custom:
					object val = null;
					RaiseGetCustomSummaryValue(nodes, col, ref val);
					return val;
			}
			if(op != null) { 
				nodesIterator.DoLocalOperation(op, nodes);
				return op.Result;
			}
			return null;
		}
		#endregion
		#region Footers
		/// <summary>
		/// Turns the group footers between two visible rows into an equivalent number of rows. It
		/// returns 0 when row footers are off, the range is empty or reversed, or the start is -1.
		/// Example: footer height 30 and row height 20 give 1.5, which Convert.ToInt32 rounds to
		/// even as 2, so 3 footers count as 6 rows.
		/// </summary>
		protected int GetRowsAsFootersCount(int indexFrom, int indexTo) { 
			int res = 0;
			if(!this.OptionsView.ShowRowFooterSummary || indexFrom >= indexTo || indexFrom == -1)
				return res;
			TreeListNode from = GetNodeByVisibleIndex(indexFrom);
			TreeListNode to = GetNodeByVisibleIndex(indexTo);
			int count = GetVisibleParentNodesCount(from, to);
			res = count * Convert.ToInt32((float)this.viewInfo.RC.GroupFooterHeight / (float)viewInfo.RowHeight);
			return res;
		}

		/// <summary>
		/// Works on the root ancestors of both ends and returns 0 when from's root comes after to's
		/// or is not at root level. The roots are walked from last to first. A root strictly
		/// between the two adds the group count of its expanded children plus one for itself; the
		/// two end roots are handled separately below.
		/// </summary>
		protected int GetVisibleParentNodesCount(TreeListNode from, TreeListNode to) {
			TreeListNode rootFirst = from.RootNode;
			TreeListNode rootLast = to.RootNode;
			int firstIndex = this.Nodes.IndexOf(rootFirst);
			int lastIndex = this.Nodes.IndexOf(rootLast);
			if(firstIndex > lastIndex || firstIndex == -1) return 0;
			TreeListOperationGroupNodesCount op	 = new TreeListOperationGroupNodesCount();
			for(int currentindex = lastIndex; currentindex >= firstIndex; currentindex--) {
				TreeListNode current = this.Nodes[currentindex];
				if(current == rootFirst || current == rootLast) {
					// When both ends share one root, the counts before each end are taken inside
					// that root and their difference is returned.
					if(rootFirst == rootLast) {
						TreeListOperationGroupNodesCount rootOp = new TreeListOperationGroupNodesCount();
						GetTopParents(rootFirst, from, rootOp);
						int countBeforeFrom = rootOp.Count;
						rootOp.Count = 0;
						GetTopParents(rootLast, to, rootOp);
						return rootOp.Count - countBeforeFrom;
					}
					else if(current == rootFirst) {
						TreeListOperationGroupNodesCount rootOp = new TreeListOperationGroupNodesCount();
						GetTopParents(current, from, rootOp);
						int countBeforeFrom = rootOp.Count;
						// Starts at 1 when the root is expanded, so the root itself is counted
						// with its whole subtree. Subtracting the count before from leaves only
						// the part from from onward.
						rootOp.Count = current.Expanded ? 1: 0;
						nodesIterator.DoLocalOperation(rootOp, current.Nodes);
						op.Count += rootOp.Count - countBeforeFrom;
					}
					if(current == rootLast) GetTopParents(current, to, op);
					continue;
				}
				if(current.HasChildren && current.Expanded) {
					nodesIterator.DoLocalOperation(op, current.Nodes);
					op.Count++;
				}
			}
			return op.Count;
		}
		/// <summary>
		/// For from and then each of its ancestors, adds the group count of the expanded siblings
		/// that precede it. It stops at rootNode or at null, so the recursion depth equals the
		/// node's depth below that root.
		/// </summary>
		private void GetTopParents(TreeListNode rootNode, TreeListNode from, TreeListOperationGroupNodesCount op) { 
			if(rootNode == from || from == null) return;
			int fromIndex = from.owner.IndexOf(from);
			for(int i = 0; i < fromIndex; i++) {
				TreeListNode current = from.owner[i];
				if(current.HasChildren && current.Expanded) {
					nodesIterator.DoLocalOperation(op, current.Nodes);
					op.Count++;
				}
			}
			from = from.ParentNode;
			GetTopParents(rootNode, from, op);
		}
		#endregion
		#region Create method
		/// <summary>
		/// A CreateCustomNode handler may supply its own node; otherwise a plain TreeListNode with
		/// the given id and owner is created.
		/// </summary>
		protected internal virtual TreeListNode CreateNode(int nodeID, TreeListNodes owner) { 
			CreateCustomNodeEventArgs ev = new CreateCustomNodeEventArgs(nodeID, owner);
			RaiseCreateCustomNode(ev);
			if(ev.Node != null) return ev.Node;
			return new TreeListNode(nodeID, owner);
		}

		protected virtual TreeListNodesIterator CreateNodesIterator() { 
			return new TreeListNodesIterator(this, true);
		}

		/// <summary>
		/// The paint link is attached after CreatePainter, so overrides of CreatePainter do not
		/// need to set it.
		/// </summary>
		private DevExpress.XtraTreeList.Painter.TreeListPainter CreatePainterCore() { 
			DevExpress.XtraTreeList.Painter.TreeListPainter res = CreatePainter();
			res.PaintLink = CreatePaintLink();
			return res;
		}

		protected virtual DevExpress.XtraTreeList.Painter.PaintLink CreatePaintLink() { 
			return new  DevExpress.XtraTreeList.Painter.PaintLink(this);
		}

		protected virtual DevExpress.XtraTreeList.Painter.TreeListPainter CreatePainter() { 
			return new DevExpress.XtraTreeList.Painter.TreeListPainter();
		}

		protected virtual DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo CreateViewInfo() { 
			return new DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo(this);
		}

		protected virtual DevExpress.XtraTreeList.Handler.TreeListHandler CreateHandler() { 
			return new DevExpress.XtraTreeList.Handler.TreeListHandler(this);
		}

		protected virtual DevExpress.XtraTreeList.Columns.TreeListColumnCollection CreateColumns() { 
			return new DevExpress.XtraTreeList.Columns.TreeListColumnCollection(this);
		}

		protected override DevExpress.XtraEditors.Container.EditorContainerHelper CreateHelper() {
			return new TreeListContainerHelper(this);
		}
		
		protected virtual DevExpress.XtraTreeList.Printing.TreeListPrinter CreatePrinter() { 
			return new DevExpress.XtraTreeList.Printing.TreeListPrinter(this);
		}

		protected virtual TreeListOptionsView CreateOptionsView() { return new TreeListOptionsView(); }
		protected virtual TreeListOptionsBehavior CreateOptionsBehavior() { return new TreeListOptionsBehavior(); }
		protected virtual TreeListOptionsPrint CreateOptionsPrint() { return new TreeListOptionsPrint(); }
		protected virtual TreeListOptionsSelection CreateOptionsSelection() { return new TreeListOptionsSelection(); }
		protected virtual TreeListOptionsMenu CreateOptionsMenu() { return new TreeListOptionsMenu(); }
		#endregion
		#region internal methods
		protected internal virtual void OnSelectionChanged() { 
			Handler.OnSelectionChanged();
		}

		/// <summary>
		/// Drops the cached top visible node if it is the removed node or lies under it. If the
		/// focus is being removed too, the row index is reset to -1 (while nodes remain) and the
		/// focus moves to node.
		/// </summary>
		private void CheckCachedNodeRemoved(TreeListNode nodeRemoved, TreeListNode node) {
			if(topVisibleNode != null && (topVisibleNode == nodeRemoved || topVisibleNode.HasAsParent(nodeRemoved))) NullTopVisibleNode();
			if(this.FocusedNode == null) return;
			if(IsDeletingFocusedNode(nodeRemoved)) {
				if(AllNodesCount > 0) SetFocusedRowIndexCore(-1);
				this.FocusedNode = node;
			}
		}

		/// <summary>
		/// Prefers the next sibling, then the previous one, then the parent. Example: removing C
		/// from A, B, C (index 2, count 3) gives B; a lone root gives its null parent.
		/// </summary>
		private TreeListNode GetNewFocusedNodeOnRemove(TreeListNode nodeToRemove) { 
			int index = nodeToRemove.owner.IndexOf(nodeToRemove);
			int count = nodeToRemove.owner.Count;
			if(index < count - 1) return nodeToRemove.owner[index + 1];
			if(index > 0) return nodeToRemove.owner[index - 1];
			return nodeToRemove.ParentNode;
		}

		private bool IsDeletingFocusedNode(TreeListNode nodeToRemove) {
			return FocusedNode != null && (FocusedNode == nodeToRemove || FocusedNode.HasAsParent(nodeToRemove));
		}

		/// <summary>
		/// When the focused node goes, the position follows its replacement, but only when the
		/// replacement's Id is below the last data index; no replacement gives -1. Otherwise a
		/// position on the last record steps back by one: count 5 with position 4 becomes 3, and
		/// count 1 with position 0 becomes -1.
		/// </summary>
		internal void CheckCurrencyManagerPosition(bool focused, int nodeID) {
			if(focused) {
				TreeListNode newFocusedNode = GetNewFocusedNodeOnRemove(FocusedNode);
				if(newFocusedNode == null) Position = -1;
				else if(newFocusedNode.Id < Data.DataList.Count - 1) Position = newFocusedNode.Id;
			} 
			else if(Position == Data.DataList.Count - 1) Position = Math.Max(-1, Data.DataList.Count - 2);
		}

		private void CheckFocusedNode() { 
			CheckFocusedNode(FocusedNode);
		}
		/// <summary>
		/// The top visible cache is always cleared. Only when node is the focused one are its
		/// ancestors expanded and its row index recomputed.
		/// </summary>
		private void CheckFocusedNode(TreeListNode node) { 
			NullTopVisibleNode();
			if(this.FocusedNode == node) {
				ExpandToRoot(node);
				SetFocusedRowIndexCore(GetVisibleIndexByNode(node));
			}
		}
		/// <summary>
		/// Adjusts node ids across the tree using the given start and step, then applies the same
		/// operation to the clone info so both stay in step.
		/// </summary>
		internal void SynchronizeNodesID(int indexFrom, int step) {
			TreeListOperationSynchronizeNodesID op = new TreeListOperationSynchronizeNodesID(indexFrom, step);
			nodesIterator.DoOperation(op);
			CloneInfoList.SynchronizeID(op);
		}

		/// <summary>
		/// An empty root gives null, and RestoreNodesData ignores null, so saving and restoring an
		/// empty tree changes nothing.
		/// </summary>
		protected virtual Hashtable  SaveNodesData() { 
			if(Nodes.Count == 0) return null;	
			TreeListOperationSaveNodesData op = new TreeListOperationSaveNodesData();
			nodesIterator.DoOperation(op);
			return op.NodesData;
		}
		protected virtual void RestoreNodesData(Hashtable nodesData) { 
			if(nodesData == null) return;
			TreeListOperationRestoreNodesData op = new TreeListOperationRestoreNodesData(nodesData);
			nodesIterator.DoOperation(op);	
		}

		private int CalcRowCount() { 
			TreeListOperationCount op = new TreeListOperationCount(Nodes);
			nodesIterator.DoOperation(op);
			return op.Count;
		}
		private int CalcAllNodesCount() { 
			TreeListOperationCount op = new TreeListOperationFullCount(Nodes);
			nodesIterator.DoOperation(op);
			return op.Count;
		}
		/// <summary>
		/// Traverses only the parent's child collection, not the whole tree.
		/// </summary>
		private int CalcNodesCountWithParent(TreeListNode parent) { 
			TreeListOperationCountWithParent op = new TreeListOperationCountWithParent(parent.Nodes);
			nodesIterator.DoLocalOperation(op, parent.Nodes);
			return op.Count;
		}

		protected internal bool IsFocusedNodeDataModified { get { return isFocusedNodeDataModified; } }

		#endregion
		#region Nodes
		public virtual TreeListNode MoveFirst() { 
			if(RowCount > 0) { 
				FocusedRowIndex = 0;
				return FocusedNode;
			}
			return null;
		}

		/// <summary>
		/// Steps up one visible row. If focus did not move, or moved to the parent, it stops there.
		/// If it landed on a previous sibling, that sibling's last branch is expanded and the index
		/// is shifted by the rows that appeared. Example: collapsed A with two leaf children adds 2
		/// rows, so the focus ends on A's last child.
		/// </summary>
		public virtual TreeListNode MovePrev() { 
			TreeListNode res, prevNode = null;
			if(FocusedNode != null) {
				prevNode = FocusedNode;
				res = MovePrevVisible();
				// Focus did not move because it was already on the first row, or it moved up to the
				// parent, whose branch is open already.
				if(prevNode == res || prevNode.ParentNode == res) return res;
				int rowCount = RowCount;
				prevNode = ExpandToLast(res.Nodes);
				FocusedRowIndex += RowCount - rowCount;
			}
			return FocusedNode;
		}

		/// <summary>
		/// Clamped at row 0, so on the first row the focus stays put.
		/// </summary>
		public virtual TreeListNode MovePrevVisible() { 
			if(RowCount > 0) {
				FocusedRowIndex = Math.Max(0, FocusedRowIndex - 1);
				return FocusedNode;
			}
			return null;
		}
		
		/// <summary>
		/// Expands a collapsed parent and sets RowCount to -1 before stepping, so the focus moves
		/// into its first child rather than to the next sibling.
		/// </summary>
		public virtual TreeListNode MoveNext() { 
			TreeListNode newNode = null;
			if(FocusedNode != null) {
				newNode = FocusedNode;
				if(newNode.HasChildren && !newNode.Expanded) {
					newNode.Expanded = true;
					RowCount = -1;
				}
				newNode = MoveNextVisible();
			}
			return newNode;
		}

		public virtual TreeListNode MoveNextVisible() { 
			if(RowCount > 0) {
				FocusedRowIndex ++;
				return FocusedNode;
			}
			return null;
		}

		/// <summary>
		/// Expands the chain of last children from the root level down, so the final row is the
		/// deepest last descendant, which is also the node returned.
		/// </summary>
		public virtual TreeListNode MoveLast() { 
			TreeListNode res = ExpandToLast(Nodes);
			FocusedRowIndex = RowCount - 1;
			return res;
		}

		public virtual TreeListNode MoveLastVisible() { 
			if(RowCount > 0) {
				FocusedRowIndex = RowCount - 1;
				return FocusedNode;
			}
			return null;
		}

		/// <summary>
		/// Expands the collection's parent, then keeps following the last child and expanding it
		/// while it has children. Returns the deepest node reached, or null for an empty
		/// collection. The row count is reset inside the update block.
		/// </summary>
		protected internal TreeListNode ExpandToLast(TreeListNodes nodes) { 
			TreeListNode res = null;
			BeginUpdate();
			try {
				if(nodes.ParentNode != null) nodes.ParentNode.Expanded = true; 
				if(nodes.Count > 0) { 
					res = nodes[nodes.Count - 1];
					TreeListNode parentNode = res;
					while(parentNode != null) {
						if(parentNode.HasChildren) {
							parentNode.Expanded = true;
							res = parentNode.Nodes.LastNode;
							parentNode = res;
						}
						else parentNode = null;
					}
				}
				ResetRowCount();
			}
			finally {
				EndUpdate();
			}
			return res;
		}

		[Obsolete("You must use the ExpandAll method instead")][EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void FullExpand() { ExpandAll(); }
		/// <summary>
		/// May force the data source to load before expanding, and does nothing when there are no
		/// roots. Expanding inserts rows above the focus, so the focused row index is recomputed.
		/// The view info is recalculated after EndUpdate if it is still invalid.
		/// </summary>
		public virtual void ExpandAll() { 
			if(CanForceLoadNodes)
				UpdateDataSource(true);
			if(this.Nodes.Count <= 0) return;
			TreeListOperationCollapseExpand op = new TreeListOperationCollapseExpand(true);
			BeginUpdate();
			lockExpandCollapse ++;
			try {
				ResetRowCount();
				nodesIterator.DoOperation(op);
				SetFocusedRowIndexCore(GetVisibleIndexByNode(FocusedNode));
				ViewInfo.IsValid = false;
			}
			finally { 
				lockExpandCollapse --;
				EndUpdate();
				if(!ViewInfo.IsValid)
					ViewInfo.CalcViewInfo();
			}
		}

		[Browsable(false), Obsolete("You must use the CollapseAll method instead"), EditorBrowsable(EditorBrowsableState.Never)]
		public void FullCollapse() { CollapseAll(); }
		/// <summary>
		/// The focus moves to the root ancestor of the focused node. After the collapse only roots
		/// are visible, so that root's index in Nodes is also its row index.
		/// </summary>
		public virtual void CollapseAll() { 
			if(this.Nodes.Count <= 0) return;
			TreeListNode oldNode = FocusedNode;
			TreeListNode newNode = oldNode == null? null: oldNode.RootNode;
			TreeListOperationCollapseExpand op = new TreeListOperationCollapseExpand(false);
			BeginUpdate();
			lockExpandCollapse ++;
			try {
				ResetRowCount();
				nodesIterator.DoOperation(op);
				FocusedRowIndex = this.Nodes.IndexOf(newNode);
			}
			finally { 
				lockExpandCollapse --;
				EndUpdate();
			}
		}

		[Browsable(false), Obsolete("You must use the node.ExpandAll method instead"), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void FullExpandNode(TreeListNode node) { 
			node.ExpandAll();
		}

		/// <summary>
		/// Null expands the whole tree and a leaf is left alone. Otherwise the node and every
		/// descendant are expanded, and the focused row index is recomputed.
		/// </summary>
		protected internal virtual void InternalFullExpandNode(TreeListNode node) { 
			if(node == null) { ExpandAll(); return; }
			if(!node.HasChildren) return;
			TreeListOperationCollapseExpand op = new TreeListOperationCollapseExpand(true);
			BeginUpdate();
			lockExpandCollapse ++;
			try {
				ResetRowCount();
				node.Expanded = true;
				nodesIterator.DoLocalOperation(op, node.Nodes);
				SetFocusedRowIndexCore(GetVisibleIndexByNode(FocusedNode));
			}
			finally { 
				lockExpandCollapse --;
				EndUpdate();
			}
		}
		
		/// <summary>
		/// Returns the current row unchanged when the node is already focused or belongs to another
		/// tree. Otherwise the node is scrolled into view and focused; null gives -1.
		/// </summary>
		public virtual int SetFocusedNode(TreeListNode node) { 
			if(node == focusedNode) return FocusedRowIndex;
			if(node != null && node.TreeList != this) return FocusedRowIndex;
			int res = MakeNodeVisible(node);
			FocusedRowIndex = res;
			return res;
		}
		
		/// <summary>
		/// Sets the field directly, with no scrolling, events or row-index update. Nodes from
		/// another tree are ignored.
		/// </summary>
		internal void PresetFocusedNode(TreeListNode precomputedNode) 
		{
			if(precomputedNode != null && precomputedNode.TreeList != this) return;
			SetFocusedNodeCore(precomputedNode);
		}

		private void SetFocusedNodeCore( TreeListNode value) {
			this.focusedNode = value;
		}

		/// <summary>
		/// Expands the ancestors and finds the row. A row above the top becomes the new top. For a
		/// row below, the footer rows are set temporarily so they reduce the number of rows that
		/// fit. Example: top 10, 8 rows fit, row 20: since 10+8 &lt;= 20, top becomes 13 and rows
		/// 13..20 are shown.
		/// </summary>
		public virtual int MakeNodeVisible(TreeListNode node) { 
			if(node == null) return -1;
			ExpandToRoot(node);
			int focusedIndex = GetVisibleIndexByNode(node);
			if(focusedIndex < 0) return focusedIndex;
			if(focusedIndex < TopVisibleNodeIndex) TopVisibleNodeIndex = focusedIndex;
			else {
				rowAsFooterCount = GetRowsAsFootersCount(TopVisibleNodeIndex, focusedIndex);
				int count = this.ViewInfo.CalcVisibleNodeCount(TopVisibleNode);
				if(TopVisibleNodeIndex + count <= focusedIndex) TopVisibleNodeIndex = focusedIndex - count + 1;
				rowAsFooterCount = 0;
			}
			CheckIncreaseVisibleRows();
			return focusedIndex;
		}

		/// <summary>
		/// Moves the top index up by the extra rows that the rows info reports, so those rows are
		/// used instead of being left empty.
		/// </summary>
		protected internal virtual void CheckIncreaseVisibleRows() {
			if(this.ViewInfo.RowsInfo.IncreaseVisibleRows > 0) TopVisibleNodeIndex -= ViewInfo.RowsInfo.IncreaseVisibleRows;
		}

		/// <summary>
		/// Expands only the ancestors; the node's own expanded state is left as it is.
		/// </summary>
		protected void ExpandToRoot(TreeListNode node) { 
			if(node == null) return;
			BeginUpdate();
			try {
				for(TreeListNode child = node.ParentNode; child != null; child = child.ParentNode) child.Expanded = true;
			}
			finally {
				EndUpdate();
			}
		}

		/// <summary>
		/// Adds one for the node and recurses only into expanded children, so collapsed branches
		/// count as a single row.
		/// </summary>
		private void GetVisibleNodesCount(TreeListNode node, ref int count) { 
			count ++;
			if(node.HasChildren && node.Expanded) {
				foreach(TreeListNode child in node.Nodes)
					GetVisibleNodesCount(child, ref count);
			}
		}

		/// <summary>
		/// Not-visible nodes give -1. It counts the rows of the preceding siblings with their
		/// expanded subtrees, then adds one for the parent row plus the parent's own index.
		/// Example: root A expanded with A1 and A2, then root B: A2 gets 1+1+0 = 2, and B gets 3.
		/// </summary>
		public int GetVisibleIndexByNode(TreeListNode node) { 
			if(!IsNodeVisible(node)) return -1;
			int res = 0;
			TreeListNodes nodes = node.owner;
			int nodeIndex = nodes.IndexOf(node);
			for(int i = nodeIndex - 1; i >= 0; i --) GetVisibleNodesCount(nodes[i], ref res);
			node = nodes.ParentNode;
			if(node == null) return res;
			res ++;
			res += GetVisibleIndexByNode(node);
			return res;
		}

		/// <summary>
		/// The counter starts at 0 and LocateNode advances it through the visible rows until it
		/// reaches index.
		/// </summary>
		public TreeListNode GetNodeByVisibleIndex(int index) { 
			int i = 0;
			return LocateNode(Nodes, ref i, index);
		}
		#endregion

	}
}
