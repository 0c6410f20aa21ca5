using System;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes {
	/// <summary>
	/// One row of the tree. Id is the index of its record in the tree list's data, so the values
	/// of the node are read from and written to that record.
	/// </summary>
	public class TreeListNode : ICloneable {
		int id;
		internal TreeListNodes owner;
		TreeListNodes nodes;
		bool expanded, hasChildren;
		int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
		public TreeListNode(int id, TreeListNodes owner) {
			this.id = id;
			this.owner = owner;
		}
		public int Id { get { return id; } }
		internal void SetId(int value) { id = value; }
		public TreeList TreeList { get { return owner == null ? null : owner.TreeList; } }
		public TreeListNode ParentNode { get { return owner == null ? null : owner.ParentNode; } }
		public TreeListNode RootNode {
			get {
				TreeListNode node = this;
				while(node.ParentNode != null) node = node.ParentNode;
				return node;
			}
		}
		public int Level {
			get {
				int level = 0;
				for(TreeListNode parent = ParentNode; parent != null; parent = parent.ParentNode) level++;
				return level;
			}
		}
		public TreeListNodes Nodes {
			get {
				if(nodes == null) nodes = new TreeListNodes(TreeList, this);
				return nodes;
			}
		}
		/// <summary>
		/// The tree list may refuse the change in its BeforeExpand or BeforeCollapse event; it is
		/// told the node's visible index from before the change, and handles focus afterwards.
		/// </summary>
		public virtual bool Expanded {
			get { return expanded; }
			set {
				if(expanded == value) return;
				TreeList treeList = TreeList;
				if(treeList == null) {
					expanded = value;
					return;
				}
				if(!treeList.OnBeforeChangeExpanded(this, value)) return;
				int prevIndex = treeList.GetNodeVisibleIndexOnExpand(this);
				expanded = value;
				treeList.OnAfterChangeExpanded(this, prevIndex);
				treeList.InternalNodeChanged(this, NodeChangeTypeEnum.Expanded);
			}
		}
		public virtual bool HasChildren {
			get { return hasChildren; }
			set {
				if(hasChildren == value) return;
				hasChildren = value;
				Changed(NodeChangeTypeEnum.HasChildren);
			}
		}
		public virtual int ImageIndex { get { return imageIndex; } set { SetImageIndex(ref imageIndex, value, NodeChangeTypeEnum.ImageIndex); } }
		public virtual int SelectImageIndex { get { return selectImageIndex; } set { SetImageIndex(ref selectImageIndex, value, NodeChangeTypeEnum.SelectImageIndex); } }
		public virtual int StateImageIndex { get { return stateImageIndex; } set { SetImageIndex(ref stateImageIndex, value, NodeChangeTypeEnum.StateImageIndex); } }
		void SetImageIndex(ref int imageIndex, int value, NodeChangeTypeEnum changeType) {
			if(imageIndex == value) return;
			imageIndex = value;
			Changed(changeType);
		}
		void Changed(NodeChangeTypeEnum changeType) {
			if(TreeList != null) TreeList.InternalNodeChanged(this, changeType);
		}
		public object this[TreeListColumn column] {
			get { return TreeList == null || column == null ? null : TreeList.Data.GetValue(id, column); }
			set { if(TreeList != null && column != null) TreeList.Data.SetValue(id, column, value); }
		}
		public object this[string fieldName] {
			get { return TreeList == null ? null : TreeList.Data.GetValue(id, fieldName); }
			set { if(TreeList != null) TreeList.Data.SetValue(id, fieldName, value); }
		}
		public string GetDisplayText(string fieldName) {
			object value = this[fieldName];
			return value == null ? string.Empty : value.ToString();
		}
		/// <summary>
		/// True when node is one of this node's ancestors. Null stands above the root nodes, so
		/// every node has it as a parent.
		/// </summary>
		public bool HasAsParent(TreeListNode node) {
			for(TreeListNode parent = ParentNode; ; parent = parent.ParentNode) {
				if(parent == node) return true;
				if(parent == null) return false;
			}
		}
		public void ExpandAll() {
			if(TreeList != null) TreeList.InternalFullExpandNode(this);
		}
		/// <summary>
		/// The copy gets a record of its own, a copy of this node's values, and no children.
		/// </summary>
		public virtual object Clone() {
			TreeListNode node = TreeList.CreateNode(TreeList.Data.CloneRecord(id), null);
			node.expanded = expanded;
			node.imageIndex = imageIndex;
			node.selectImageIndex = selectImageIndex;
			node.stateImageIndex = stateImageIndex;
			return node;
		}
	}
}
