/*
 * Holds the column list of one tree list and keeps each column's back-reference in step with its
 * membership. Every add, remove and clear is announced through CollectionChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace DevExpress.XtraTreeList.Columns {
	/// <summary>
	/// The columns of a tree list. Adding and removing a column raise CollectionChanged, which the
	/// tree list answers by binding the column to its field and laying the columns out again.
	/// </summary>
	public class TreeListColumnCollection : CollectionBase {
		TreeList treeList;
		public event CollectionChangeEventHandler CollectionChanged;
		public TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }
		public TreeList TreeList { get { return treeList; } }
		public TreeListColumn this[int index] { get { return (TreeListColumn)List[index]; } }
		/// <summary>
		/// Linear search that returns the first column whose FieldName matches, or null when none
		/// does; with duplicate field names, only the earliest column is found.
		/// </summary>
		public TreeListColumn this[string fieldName] {
			get {
				foreach(TreeListColumn column in List)
					if(column.FieldName == fieldName) return column;
				return null;
			}
		}
		public TreeListColumn ColumnByName(string name) {
			foreach(TreeListColumn column in List)
				if(column.Name == name) return column;
			return null;
		}
		public TreeListColumn Add() {
			TreeListColumn column = new TreeListColumn();
			Add(column);
			return column;
		}
		public int Add(TreeListColumn column) { return List.Add(column); }
		/// <summary>
		/// A column that is not in the list is ignored instead of raising an exception.
		/// </summary>
		public void Remove(TreeListColumn column) { if(List.Contains(column)) List.Remove(column); }
		public int IndexOf(TreeListColumn column) { return List.IndexOf(column); }
		protected override void OnInsertComplete(int index, object value) {
			((TreeListColumn)value).collection = this;
			OnCollectionChanged(CollectionChangeAction.Add, value);
		}
		protected override void OnRemoveComplete(int index, object value) {
			((TreeListColumn)value).collection = null;
			OnCollectionChanged(CollectionChangeAction.Remove, value);
		}
		protected override void OnClear() {
			// Clear does not call OnRemoveComplete for each item, so back-references are dropped
			// here. A single Refresh event with no element follows in OnClearComplete.
			foreach(TreeListColumn column in List) column.collection = null;
		}
		protected override void OnClearComplete() {
			OnCollectionChanged(CollectionChangeAction.Refresh, null);
		}
		void OnCollectionChanged(CollectionChangeAction action, object element) {
			if(CollectionChanged != null) CollectionChanged(this, new CollectionChangeEventArgs(action, element));
		}
	}
}
