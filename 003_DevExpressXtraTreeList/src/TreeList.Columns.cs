using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList {
	public partial class TreeList {
		void Columns_Changed(object sender, CollectionChangeEventArgs e) {
			TreeListColumn column = e.Element as TreeListColumn;
			if(e.Action == CollectionChangeAction.Add) {
				SetColumnHandle(column);
				if(column.SortOrder != SortOrder.None) OnColumnSortOrderChanged(column);
			}
			else if(column != null) {
				VisibleColumns.Remove(column);
				SortedColumns.Remove(column);
			}
			else {
				VisibleColumns.Clear();
				SortedColumns.Clear();
			}
			LayoutChanged();
		}
		internal void OnColumnChanged(TreeListColumn column) {
			RaiseColumnChanged(column);
			LayoutChanged();
		}
		/// <summary>
		/// While sorting is locked the sorted columns follow the columns' order, as
		/// SortedColumnCount and GetSortColumn count them then; otherwise the column is added to or
		/// taken from the end of the sorted columns and the nodes are sorted at once.
		/// </summary>
		internal void OnColumnSortOrderChanged(TreeListColumn column) {
			if(lockSort != 0) RefreshSortColumns();
			else RecalcSortColumns(column, false);
			RaiseColumnChanged(column);
		}
		/// <summary>
		/// Moves the column to the visible position, or hides it for -1; the focused column stays
		/// focused. While a layout is restored the index is only kept, and the columns are put in
		/// order once at its end.
		/// </summary>
		internal void SetColumnVisibleIndex(TreeListColumn column, int visibleIndex) {
			if(IsDeserializing) {
				column.visibleIndex = visibleIndex;
				return;
			}
			TreeListColumn focusedColumn = FocusedColumn;
			NormalizeVisibleColumnIndices();
			int oldIndex = column.visibleIndex;
			VisibleColumns.Remove(column);
			if(visibleIndex >= 0) VisibleColumns.Insert(Math.Min(visibleIndex, VisibleColumns.Count), column);
			RefreshVisibleColumnsIndexes();
			ColumnMoved(column.visibleIndex, oldIndex, focusedColumn);
			OnColumnChanged(column);
			RefreshCustomizationForm();
		}
		void OnLookAndFeel_StyleChanged(object sender, EventArgs e) {
			UpdateElementsLookAndFeel();
			LayoutChanged();
		}
		void UpdateElementsLookAndFeel() {
			ElementsLookAndFeel.Assign(LookAndFeel);
		}
		void OnErrorInfo_Changed(object sender, EventArgs e) { LayoutChanged(); }
		public void DestroyCustomization() {
			if(customizationForm == null) return;
			customizationForm.Dispose();
			customizationForm = null;
			RaiseHideCustomizationForm();
		}
		void UpdateFocusedNodeCellAndRaiseChanged(CellInfo cell, TreeListColumn column, object value) {
			if(cell != null) Invalidate(cell.Bounds);
			RemoveNodeHeight(FocusedNode);
			if(OptionsView.ShowSummaryFooter || OptionsView.ShowRowFooterSummary) Invalidate();
			RaiseCellValueChanged(new CellValueChangedEventArgs(column, FocusedNode, value));
		}
		bool IToolTipControlClient.ShowToolTips { get { return OptionsBehavior.ShowToolTips; } }
		ToolTipControlInfo IToolTipControlClient.GetObjectInfo(Point point) { return GetToolTipInfo(point); }
	}
}
