using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data {
	public class TreeListDataHelper {
		bool posting;
		public bool Posting { get { return posting; } set { posting = value; } }
	}

	/// <summary>
	/// The records behind the nodes: the rows of the data source reached through the currency
	/// manager, or, in unbound mode, one value array a node with a value a column. A node's Id
	/// is the index of its record in DataList.
	/// </summary>
	public class TreeListData : IDisposable {
		TreeList treeList;
		CurrencyManager currencyManager;
		IList dataList;
		int listCount;
		PropertyDescriptorCollection properties;
		TreeListDataHelper dataHelper = new TreeListDataHelper();
		public TreeListData(TreeList treeList, CurrencyManager currencyManager) {
			this.treeList = treeList;
			this.currencyManager = currencyManager;
			if(currencyManager == null) dataList = new ArrayList();
			else {
				dataList = currencyManager.List;
				properties = currencyManager.GetItemProperties();
				currencyManager.ListChanged += new ListChangedEventHandler(OnListChanged);
			}
			listCount = dataList.Count;
		}
		void OnListChanged(object sender, ListChangedEventArgs e) {
			listCount = dataList.Count;
			treeList.OnDataListChanged(e);
		}
		/// <summary>
		/// True once a record is added to or removed from the list until the tree list hears of it
		/// through ListChanged; until then the node ids may point to the records around theirs.
		/// </summary>
		public bool IsListChanging { get { return dataList.Count != listCount; } }
		public bool IsUnboundMode { get { return currencyManager == null; } }
		public IList DataList { get { return dataList; } }
		public TreeListDataHelper DataHelper { get { return dataHelper; } }
		public static bool IsNull(object value) { return value == null || value is DBNull; }
		PropertyDescriptor GetProperty(string fieldName) { return properties == null ? null : properties.Find(fieldName, false); }
		public int GetColumnHandleByFieldName(string fieldName) {
			if(IsUnboundMode) return treeList.Columns.IndexOf(treeList.Columns[fieldName]);
			PropertyDescriptor property = GetProperty(fieldName);
			return property == null ? -1 : properties.IndexOf(property);
		}
		public bool IsValidColumnHandle(int columnHandle) {
			return columnHandle >= 0 && columnHandle < (IsUnboundMode ? treeList.Columns.Count : properties.Count);
		}
		public bool IsValidColumnName(string fieldName) { return GetColumnHandleByFieldName(fieldName) >= 0; }
		public Type GetColumnType(TreeListColumn column) {
			PropertyDescriptor property = GetProperty(column.FieldName);
			return property == null ? typeof(object) : property.PropertyType;
		}
		public bool IsColumnReadOnly(TreeListColumn column) {
			PropertyDescriptor property = GetProperty(column.FieldName);
			return property != null && property.IsReadOnly;
		}
		public object GetDataRow(int nodeId) { return dataList[nodeId]; }
		public object GetValue(int nodeId, TreeListColumn column) {
			if(!IsUnboundMode) return GetValue(nodeId, column.FieldName);
			object[] values = GetRecord(nodeId);
			int index = treeList.GetColumnAbsoluteIndex(column);
			return values != null && index >= 0 && index < values.Length ? values[index] : null;
		}
		public object GetValue(int nodeId, string fieldName) {
			if(nodeId < 0 || nodeId >= dataList.Count) return null;
			if(IsUnboundMode) {
				TreeListColumn column = treeList.Columns[fieldName];
				return column == null ? null : GetValue(nodeId, column);
			}
			PropertyDescriptor property = GetProperty(fieldName);
			return property == null ? null : property.GetValue(dataList[nodeId]);
		}
		object[] GetRecord(int nodeId) { return nodeId >= 0 && nodeId < dataList.Count ? dataList[nodeId] as object[] : null; }
		public void SetValue(int nodeId, TreeListColumn column, object value) {
			if(IsUnboundMode) SetUnboundValue(nodeId, treeList.GetColumnAbsoluteIndex(column), value);
			else SetValue(nodeId, column.FieldName, value);
		}
		/// <summary>
		/// The in-place editor's post; a bound record stays in edit until the tree list ends the
		/// current edit when the focus leaves the node.
		/// </summary>
		public void SetValue(int nodeId, TreeListColumn column, object value, bool beginEdit) {
			IEditableObject record = IsUnboundMode ? null : dataList[nodeId] as IEditableObject;
			if(beginEdit && record != null) record.BeginEdit();
			SetValue(nodeId, column, value);
		}
		public void SetValue(int nodeId, string fieldName, object value) {
			if(IsUnboundMode) {
				TreeListColumn column = treeList.Columns[fieldName];
				if(column != null) SetUnboundValue(nodeId, treeList.GetColumnAbsoluteIndex(column), value);
				return;
			}
			PropertyDescriptor property = GetProperty(fieldName);
			if(property == null) return;
			object record = dataList[nodeId];
			treeList.BeginLockListChanged();
			try {
				property.SetValue(record, value);
				if(record is IEditableObject && !dataHelper.Posting) ((IEditableObject)record).EndEdit();
			}
			finally {
				treeList.CancelLockListChanged();
			}
		}
		void SetUnboundValue(int nodeId, int index, object value) {
			object[] values = GetRecord(nodeId);
			if(index < 0 || values == null) return;
			if(index >= values.Length) {
				Array.Resize(ref values, treeList.Columns.Count);
				dataList[nodeId] = values;
			}
			values[index] = value;
		}
		/// <summary>
		/// Adds a record for a new node under parentNode (null for the root) and the node itself.
		/// nodeData holds the values in the order of the columns. A bound record is added to the
		/// data source with its parent field set to the parent's key, or to RootValue.
		/// </summary>
		public TreeListNode Append(TreeListNode parentNode, object nodeData) {
			object[] values = nodeData as object[];
			int nodeId;
			if(IsUnboundMode) nodeId = dataList.Add(values == null ? new object[0] : (object[])values.Clone());
			else {
				IBindingList list = dataList as IBindingList;
				if(list == null || !list.AllowNew) return null;
				treeList.BeginLockListChanged();
				try {
					nodeId = dataList.IndexOf(list.AddNew());
					for(int n = 0; values != null && n < values.Length && n < treeList.Columns.Count; n++)
						SetValue(nodeId, treeList.Columns[n].FieldName, values[n]);
					SetParentRelation(nodeId, parentNode);
				}
				finally {
					treeList.CancelLockListChanged();
				}
			}
			return treeList.InternalCreateNode(nodeId, parentNode);
		}
		/// <summary>
		/// A copy of a node's record, added as a new record; returns its index.
		/// </summary>
		public int CloneRecord(int nodeId) {
			if(IsUnboundMode) {
				object[] values = GetRecord(nodeId);
				return dataList.Add(values == null ? new object[0] : values.Clone());
			}
			object source = dataList[nodeId];
			treeList.BeginLockListChanged();
			try {
				int cloneId = dataList.IndexOf(((IBindingList)dataList).AddNew());
				foreach(PropertyDescriptor property in properties)
					if(!property.IsReadOnly) SetValue(cloneId, property.Name, property.GetValue(source));
				return cloneId;
			}
			finally {
				treeList.CancelLockListChanged();
			}
		}
		/// <summary>
		/// Removes the node's record; the ids of the records after it move down by one, and the node
		/// is left with no record (-1).
		/// </summary>
		public void Remove(TreeListNode node) {
			int nodeId = node.Id;
			if(nodeId < 0 || nodeId >= dataList.Count) return;
			if(!IsUnboundMode) treeList.CheckCurrencyManagerPosition(node == treeList.FocusedNode, nodeId);
			dataList.RemoveAt(nodeId);
			treeList.SynchronizeNodesID(nodeId + 1, -1);
			node.SetId(-1);
		}
		public void SetParentRelation(TreeListNode node, TreeListNode parentNode) {
			if(!IsUnboundMode) SetParentRelation(node.Id, parentNode);
		}
		void SetParentRelation(int nodeId, TreeListNode parentNode) {
			SetValue(nodeId, treeList.ParentFieldName, parentNode == null ? treeList.RootValue : parentNode[treeList.KeyFieldName]);
		}
		/// <summary>
		/// Called once the root nodes of an unbound tree are taken away; the tree list then drops
		/// its focus and selection.
		/// </summary>
		public void Clear() {
			if(!IsUnboundMode) return;
			dataList.Clear();
			treeList.OnClearNodesComplete(treeList.Nodes);
		}
		/// <summary>
		/// Builds the nodes of a bound tree under parentNode, or the whole tree for null. A record
		/// is a root when its parent value is RootValue or null, equals its own key, or is the
		/// key of no record; records that only reach each other in a circle get no node.
		/// </summary>
		public void CreateNodes(TreeListNode parentNode) {
			if(IsUnboundMode) return;
			if(parentNode == null) treeList.Nodes.Clear();
			Hashtable rowByKey = new Hashtable();
			for(int n = 0; n < dataList.Count; n++) {
				object key = GetValue(n, treeList.KeyFieldName);
				if(!IsNull(key) && !rowByKey.ContainsKey(key)) rowByKey[key] = n;
			}
			Hashtable children = new Hashtable();
			ArrayList roots = new ArrayList();
			for(int n = 0; n < dataList.Count; n++) {
				object parent = GetValue(n, treeList.ParentFieldName);
				object parentRow = IsNull(parent) || NodesComparer.InternalCompare(parent, treeList.RootValue) == 0 ? null : rowByKey[parent];
				if(parentRow == null || (int)parentRow == n) roots.Add(n);
				else {
					if(children[parentRow] == null) children[parentRow] = new ArrayList();
					((ArrayList)children[parentRow]).Add(n);
				}
			}
			CreateNodes(parentNode == null ? roots : (ArrayList)children[parentNode.Id], parentNode, children);
		}
		void CreateNodes(ArrayList rows, TreeListNode parentNode, Hashtable children) {
			if(rows == null) return;
			foreach(int row in rows) {
				TreeListNode node = treeList.InternalCreateNode(row, parentNode);
				treeList.LoadNodeImageIndex(node);
				CreateNodes((ArrayList)children[row], node, children);
			}
		}
		public virtual void Dispose() {
			if(currencyManager != null) currencyManager.ListChanged -= new ListChangedEventHandler(OnListChanged);
			currencyManager = null;
			properties = null;
		}
	}
}
