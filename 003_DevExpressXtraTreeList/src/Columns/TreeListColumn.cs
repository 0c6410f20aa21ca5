/*
 * Describes one column of a tree list and the per-column option flags. Every setter that affects
 * display calls Changed, which reaches the owning tree list through the collection back-reference;
 * while the column belongs to no collection, values are only stored. FieldName and SortOrder take
 * their own paths: a new field rebinds the column handle, and a new sort order goes to the tree
 * list's sort handler. The column subscribes to the Changed event of its TreeListOptionsColumn, so
 * flag edits are reported to the tree list the same way as property edits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns {
	/// <summary>
	/// A column shows one field of the nodes' records. Its width, position and sort order are
	/// handed to the tree list, which lays the columns out and sorts the nodes.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public class TreeListColumn : Component {
		/// <summary>
		/// Written by TreeListColumnCollection when the column is inserted, and cleared when it is
		/// removed or the list is cleared. TreeList, and so every notification to the tree list,
		/// depends on it.
		/// </summary>
		internal TreeListColumnCollection collection;
		string fieldName = string.Empty, caption, name = string.Empty, styleName = string.Empty;
		internal int visibleIndex = -1, width = 75;
		/// <summary>
		/// visibleWidth and columnHandle change only through the internal setters below, which the
		/// tree list calls; the handle stays -1 until then.
		/// </summary>
		int visibleWidth = 75, minWidth = 20, columnHandle = -1;
		internal SortOrder sortOrder = SortOrder.None;
		SummaryItemType summaryFooter = SummaryItemType.None, rowFooterSummary = SummaryItemType.None;
		bool allNodesSummary;
		TreeListOptionsColumn optionsColumn;
		AppearanceObject appearanceCell = new AppearanceObject();
		RepositoryItem columnEdit;
		public TreeListColumn() {
			optionsColumn = new TreeListOptionsColumn();
			// Subscribed once here, so any change to an option flag reaches the tree list through
			// Changed.
			optionsColumn.Changed += new BaseOptionChangedEventHandler(OnOptionsColumnChanged);
		}
		void OnOptionsColumnChanged(object sender, BaseOptionChangedEventArgs e) {
			Changed();
		}
		[Browsable(false)]
		public TreeList TreeList { get { return collection == null ? null : collection.TreeList; } }
		[DefaultValue(""), XtraSerializableProperty]
		public string Name { get { return name; } set { name = value == null ? string.Empty : value; } }
		[DefaultValue(""), XtraSerializableProperty]
		public string FieldName {
			get { return fieldName; }
			set {
				if(value == null) value = string.Empty;
				if(fieldName == value) return;
				fieldName = value;
				// The handle is rebound before Changed, so the tree list already sees the column
				// pointing at its new field.
				if(TreeList != null) TreeList.SetColumnHandle(this);
				Changed();
			}
		}
		[XtraSerializableProperty]
		public string Caption {
			// A null caption falls back to FieldName; setting Caption back to null restores that
			// fallback.
			get { return caption == null ? fieldName : caption; }
			set {
				caption = value;
				Changed();
			}
		}
		[DefaultValue(-1), XtraSerializableProperty]
		public int VisibleIndex {
			get { return visibleIndex; }
			set {
				// Any value below -1 is clamped to -1. While the column is attached, the change
				// goes to the tree list through SetColumnVisibleIndex instead of being written
				// here; while detached, the field is simply stored.
				if(value < -1) value = -1;
				if(visibleIndex == value) return;
				if(TreeList == null) visibleIndex = value;
				else TreeList.SetColumnVisibleIndex(this, value);
			}
		}
		[DefaultValue(75), XtraSerializableProperty]
		public int Width {
			get { return width; }
			set {
				// Clamped to MinWidth: with MinWidth 20, setting 10 stores 20. An unchanged result
				// raises no notification.
				value = Math.Max(value, MinWidth);
				if(width == value) return;
				width = value;
				Changed();
			}
		}
		[Browsable(false)]
		public int VisibleWidth { get { return visibleWidth; } }
		internal void SetVisibleWidth(int value) { visibleWidth = value; }
		[DefaultValue(20)]
		public int MinWidth {
			get { return minWidth; }
			set {
				// Negative minimums become 0. Raising the minimum above the current width widens
				// the column through Width, which raises Changed; lowering it leaves Width alone.
				if(value < 0) value = 0;
				minWidth = value;
				if(width < minWidth) Width = minWidth;
			}
		}
		[DefaultValue(SortOrder.None), XtraSerializableProperty]
		public SortOrder SortOrder {
			get { return sortOrder; }
			set {
				if(sortOrder == value) return;
				sortOrder = value;
				// Sort changes bypass Changed and go to the tree list's sort handler instead.
				if(TreeList != null) TreeList.OnColumnSortOrderChanged(this);
			}
		}
		[DefaultValue(SummaryItemType.None), XtraSerializableProperty]
		public SummaryItemType SummaryFooter { get { return summaryFooter; } set { summaryFooter = value; Changed(); } }
		[DefaultValue(SummaryItemType.None), XtraSerializableProperty]
		public SummaryItemType RowFooterSummary { get { return rowFooterSummary; } set { rowFooterSummary = value; Changed(); } }
		[DefaultValue(false), XtraSerializableProperty]
		public bool AllNodesSummary { get { return allNodesSummary; } set { allNodesSummary = value; Changed(); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XtraSerializableProperty(XtraSerializationVisibility.Content, XtraSerializationFlags.DefaultValue)]
		public TreeListOptionsColumn OptionsColumn { get { return optionsColumn; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AppearanceObject AppearanceCell { get { return appearanceCell; } }
		[DefaultValue(""), Browsable(false)]
		public string StyleName { get { return styleName; } set { styleName = value == null ? string.Empty : value; } }
		[DefaultValue(null)]
		public RepositoryItem ColumnEdit { get { return columnEdit; } set { columnEdit = value; Changed(); } }
		[Browsable(false)]
		public int ColumnHandle { get { return columnHandle; } }
		internal void SetColumnHandle(int value) { columnHandle = value; }
		[Browsable(false)]
		public Type ColumnType { get { return TreeList == null ? typeof(object) : TreeList.Data.GetColumnType(this); } }
		[Browsable(false)]
		public bool ReadOnly { get { return OptionsColumn.ReadOnly || (TreeList != null && TreeList.Data.IsColumnReadOnly(this)); } }
		void Changed() {
			if(TreeList != null) TreeList.OnColumnChanged(this);
		}
		protected override void Dispose(bool disposing) {
			// Leaving the collection runs its OnRemoveComplete, which clears the back-reference
			// and raises CollectionChanged.
			if(disposing && collection != null) collection.Remove(this);
			base.Dispose(disposing);
		}
		public override string ToString() { return Caption; }
	}

	public class TreeListOptionsColumn : BaseTreeListOptions {
		bool allowEdit = true, allowFocus = true, fixedWidth, readOnly, showInCustomizationForm = true;
		[DefaultValue(true), XtraSerializableProperty]
		public bool AllowEdit { get { return allowEdit; } set { if(allowEdit == value) return; allowEdit = value; BooleanChanged("AllowEdit", value); } }
		[DefaultValue(true), XtraSerializableProperty]
		public bool AllowFocus { get { return allowFocus; } set { if(allowFocus == value) return; allowFocus = value; BooleanChanged("AllowFocus", value); } }
		[DefaultValue(false), XtraSerializableProperty]
		public bool FixedWidth { get { return fixedWidth; } set { if(fixedWidth == value) return; fixedWidth = value; BooleanChanged("FixedWidth", value); } }
		[DefaultValue(false), XtraSerializableProperty]
		public bool ReadOnly { get { return readOnly; } set { if(readOnly == value) return; readOnly = value; BooleanChanged("ReadOnly", value); } }
		[DefaultValue(true), XtraSerializableProperty]
		public bool ShowInCustomizationForm { get { return showInCustomizationForm; } set { if(showInCustomizationForm == value) return; showInCustomizationForm = value; BooleanChanged("ShowInCustomizationForm", value); } }
	}
}
