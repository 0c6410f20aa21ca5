using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		protected virtual TreeListData CreateDataCore() { return new TreeListData(this, CurrencyManager); }
		/// <summary>
		/// The nodes of the old source go; the control binds to the new source through the currency
		/// manager of its binding context, or turns unbound without one, and loads the nodes. While
		/// the control is loading this waits for EndInit, when the source and member are both set.
		/// </summary>
		void UpdateDataSourceOnChangeDataSource() {
			if(IsLoading) return;
			Nodes.Clear();
			BindingContext context = BindingContext != null ? BindingContext : new BindingContext();
			CurrencyManager = dataSource == null ? null : (CurrencyManager)context[dataSource, dataMember];
			Data = CreateDataCore();
			UpdateDataSource(true);
		}
		/// <summary>
		/// Binds the columns to the fields, making a column for each field (but the key and parent
		/// fields) when there is none, and builds the nodes of a bound tree when asked to; the node of
		/// the current record then takes the focus. The old view styles set while loading become the
		/// appearances.
		/// </summary>
		public override void EndInit() {
			base.EndInit();
			if(!IsLoading && stylesChangedOnLoading) {
				stylesChangedOnLoading = false;
				ConvertStyles2Appearances();
			}
			if(!IsLoading && DataSource != null) UpdateDataSourceOnChangeDataSource();
		}
		protected virtual void UpdateDataSource(bool reloadNodes) {
			lockUpdateDataSource++;
			try {
				if(!IsUnboundMode && OptionsBehavior.AutoPopulateColumns && Columns.Count == 0) PopulateColumns();
				foreach(TreeListColumn column in Columns) SetColumnHandle(column);
				if(!reloadNodes || IsUnboundMode) return;
				LoadNodes();
			}
			finally {
				lockUpdateDataSource--;
			}
			if(FocusedNode == null) FocusedNode = FindNodeByID(Position);
		}
		void PopulateColumns() {
			BeginUpdate();
			try {
				foreach(PropertyDescriptor property in CurrencyManager.GetItemProperties()) {
					if(!OptionsBehavior.PopulateServiceColumns && InServiceColumns(property.Name)) continue;
					if(typeof(IBindingList).IsAssignableFrom(property.PropertyType)) continue;
					TreeListColumn column = Columns.Add();
					column.FieldName = property.Name;
					column.VisibleIndex = VisibleColumnCount;
				}
			}
			finally {
				EndUpdate();
			}
		}
		internal void BeginLockListChanged() { lockListChanged++; }
		internal void CancelLockListChanged() { lockListChanged--; }
		/// <summary>
		/// The focus follows the current record, unless the tree list has no focused node: the
		/// currency manager has a current record whenever it has records, so it cannot follow the
		/// focus taken away. A position moved by a record added or removed is left to
		/// OnDataListChanged, which finds the focused node again by its key.
		/// </summary>
		void CurrencyManager_PositionChanged(object sender, EventArgs e) {
			if(FocusedNode == null || Data.IsListChanging) return;
			TreeListNode node = FindNodeByID(Position);
			if(node != null) FocusedNode = node;
		}
		void CurrencyManager_ItemChanged(object sender, ItemChangedEventArgs e) {
			if(lockListChanged == 0) RefreshRowsInfo();
		}
		/// <summary>
		/// A record was added, changed or removed outside the tree list: the nodes are built again,
		/// and the expanded nodes and the focused node are found again by their keys. The ids of
		/// the old nodes are first moved past the added or removed record, so that the keys are
		/// read from the nodes' own records.
		/// </summary>
		internal void OnDataListChanged(ListChangedEventArgs e) {
			if(lockListChanged != 0 || Data.DataHelper.Posting) return;
			TreeListNode changedNode = e.ListChangedType == ListChangedType.ItemDeleted ? FindNodeByID(e.NewIndex) : null;
			if(e.ListChangedType == ListChangedType.ItemDeleted) SynchronizeNodesID(e.NewIndex + 1, -1);
			if(e.ListChangedType == ListChangedType.ItemAdded) SynchronizeNodesID(e.NewIndex, 1);
			if(changedNode != null) {
				changedNode.SetId(-1);
				NodeCollectionChanged(changedNode.owner, changedNode, NodeChangeTypeEnum.Remove);
			}
			Hashtable nodesData = SaveNodesData();
			object focusedKey = FocusedNode == null ? null : FocusedNode[KeyFieldName];
			LoadNodes();
			RestoreNodesData(nodesData);
			TreeListNode node = FindNodeByKeyID(focusedKey);
			FocusedNode = node != null ? node : FindNodeByID(Position);
			changedNode = e.ListChangedType == ListChangedType.ItemAdded ? FindNodeByID(e.NewIndex) : null;
			if(changedNode != null) NodeCollectionChanged(changedNode.owner, changedNode, NodeChangeTypeEnum.Add);
		}
		internal void LoadNodeImageIndex(TreeListNode node) { node.ImageIndex = GetImageIndexFromDataSource(node); }
		/// <summary>
		/// With dataSourceNode the records go too, the children's before the node's.
		/// </summary>
		void DeleteNodesGroup(int nodeId, TreeListNode dataSourceNode, bool deleteChildren) {
			TreeListNode node = FindNodeByID(nodeId);
			if(node == null) return;
			if(dataSourceNode != null) RemoveNodeRecords(node, deleteChildren);
			DeleteNodeCore(node, deleteChildren);
		}
		void RemoveNodeRecords(TreeListNode node, bool withChildren) {
			if(withChildren) {
				ArrayList children = new ArrayList();
				foreach(TreeListNode child in node.Nodes) children.Add(child);
				foreach(TreeListNode child in children) RemoveNodeRecords(child, true);
			}
			RemoveNodeDataRecord(node);
		}
		/// <summary>
		/// Commits the edit of the focused node's record; the tree is not built again for it.
		/// </summary>
		protected virtual void EndCurrentEdit() {
			BeginLockListChanged();
			try {
				if(CurrencyManager != null) CurrencyManager.EndCurrentEdit();
				isFocusedNodeDataModified = false;
			}
			finally {
				CancelLockListChanged();
			}
		}
		/// <summary>
		/// The node being left must pass validation, and the BeforeFocusNode handlers may refuse.
		/// </summary>
		protected virtual bool CanFocusNode(TreeListNode oldNode, TreeListNode newNode) {
			if(!CheckValidateFocusNode()) return false;
			bool canFocus = true;
			RaiseBeforeFocusNode(oldNode, newNode, ref canFocus);
			return canFocus;
		}
		internal void InternalNodeChanged(TreeListNode node, NodeChangeTypeEnum changeType) {
			if(changeType == NodeChangeTypeEnum.ImageIndex || changeType == NodeChangeTypeEnum.SelectImageIndex || changeType == NodeChangeTypeEnum.StateImageIndex)
				NodeImageChanged(node);
			RaiseNodeChanged(node, changeType);
		}
	}
}
