/*
 * Builds and runs the tree list's context menus. Items are created through AddItem with a tag that
 * names the command. A click goes through ClickItem, which first raises the tree list's menu-item
 * event and then, unless that is handled, lets the subclass act on the tag in DoItemClick. The
 * column-header menu changes the column's sort order, shows the customization form or best-fits
 * the column; the footer menu sets the column's summary type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Localization;

namespace DevExpress.XtraTreeList.Menu {
	/// <summary>
	/// The tree list's context menu for a column. A clicked item goes to the TreeListMenuItemClick
	/// handlers first (the item's Tag tells which it is), and the menu does its work unless a
	/// handler sets Handled.
	/// </summary>
	public class TreeListMenu {
		TreeList treeList;
		ContextMenuStrip menu = new ContextMenuStrip();
		public TreeListMenu(TreeList treeList) { this.treeList = treeList; }
		public TreeList TreeList { get { return treeList; } }
		TreeListColumn column;
		public TreeListColumn Column { get { return column; } protected set { column = value; } }
		public ToolStripItemCollection Items { get { return menu.Items; } }
		protected ToolStripMenuItem AddItem(TreeListStringId id, object tag, bool enabled, bool check) {
			// The text is fetched from the active localizer when the item is built, so a localizer
			// set later does not change existing items.
			ToolStripMenuItem item = new ToolStripMenuItem(TreeListLocalizer.Active.GetLocalizedString(id));
			item.Tag = tag;
			item.Enabled = enabled;
			item.Checked = check;
			item.Click += new EventHandler(OnItemClick);
			menu.Items.Add(item);
			return item;
		}
		public virtual void Show(Point point) {
			// An empty menu is not shown at all.
			if(menu.Items.Count > 0) menu.Show(treeList, point);
		}
		void OnItemClick(object sender, EventArgs e) { ClickItem((ToolStripItem)sender); }
		public void ClickItem(ToolStripItem item) {
			// Being public, this can also be called without a real click; handlers receive the
			// menu's column and the item itself.
			TreeListMenuItemClickEventArgs e = new TreeListMenuItemClickEventArgs(Column, item);
			treeList.InvokeMenuItemClick(e);
			if(!e.Handled) DoItemClick(item.Tag);
		}
		/// <summary>
		/// Base menus take no action; subclasses read back the tag they passed to AddItem.
		/// </summary>
		protected virtual void DoItemClick(object tag) { }
	}

	/// <summary>
	/// The column header's menu: sorting by the column, the customization form and best fit.
	/// </summary>
	public class TreeListColumnMenu : TreeListMenu {
		public TreeListColumnMenu(TreeList treeList, TreeListColumn column) : base(treeList) {
			Column = column;
			// Each item's tag is its own string id, which DoItemClick casts back. Check marks
			// reflect the sort order at build time, and Clear Sorting is disabled when the column
			// is unsorted.
			AddItem(TreeListStringId.MenuColumnSortAscending, TreeListStringId.MenuColumnSortAscending, true, column.SortOrder == SortOrder.Ascending);
			AddItem(TreeListStringId.MenuColumnSortDescending, TreeListStringId.MenuColumnSortDescending, true, column.SortOrder == SortOrder.Descending);
			AddItem(TreeListStringId.MenuColumnClearSorting, TreeListStringId.MenuColumnClearSorting, column.SortOrder != SortOrder.None, false);
			Items.Add(new ToolStripSeparator());
			AddItem(TreeListStringId.MenuColumnColumnCustomization, TreeListStringId.MenuColumnColumnCustomization, true, false);
			AddItem(TreeListStringId.MenuColumnBestFit, TreeListStringId.MenuColumnBestFit, true, false);
		}
		protected override void DoItemClick(object tag) {
			switch((TreeListStringId)tag) {
				case TreeListStringId.MenuColumnSortAscending:
				case TreeListStringId.MenuColumnSortDescending:
					// ClearSorting runs before the new order is set, inside BeginSort and EndSort;
					// the finally keeps that pair balanced if either call throws.
					TreeList.BeginSort();
					try {
						TreeList.ClearSorting();
						Column.SortOrder = (TreeListStringId)tag == TreeListStringId.MenuColumnSortAscending ? SortOrder.Ascending : SortOrder.Descending;
					}
					finally {
						TreeList.EndSort();
					}
					break;
				case TreeListStringId.MenuColumnClearSorting: Column.SortOrder = SortOrder.None; break;
				case TreeListStringId.MenuColumnColumnCustomization: TreeList.ShowCustomization(); break;
				// The second argument is the change in width, not the new width: a best width of
				// 120 against a visible width of 75 passes 45.
				case TreeListStringId.MenuColumnBestFit: TreeList.ResizeColumnOnBestFit(Column.VisibleIndex, TreeList.CalcColumnBestWidth(Column) - Column.VisibleWidth); break;
			}
		}
	}

	/// <summary>
	/// The summary footer's menu: the kind of summary the column shows.
	/// </summary>
	public class TreeListFooterMenu : TreeListMenu {
		public TreeListFooterMenu(TreeList treeList, TreeListColumn column) : base(treeList) {
			Column = column;
			AddSummaryItem(TreeListStringId.MenuFooterSum, SummaryItemType.Sum);
			AddSummaryItem(TreeListStringId.MenuFooterMin, SummaryItemType.Min);
			AddSummaryItem(TreeListStringId.MenuFooterMax, SummaryItemType.Max);
			AddSummaryItem(TreeListStringId.MenuFooterCount, SummaryItemType.Count);
			AddSummaryItem(TreeListStringId.MenuFooterAverage, SummaryItemType.Average);
			AddSummaryItem(TreeListStringId.MenuFooterNone, SummaryItemType.None);
		}
		/// <summary>
		/// The tag is the SummaryItemType itself, and the item that matches the current footer
		/// summary is checked.
		/// </summary>
		void AddSummaryItem(TreeListStringId id, SummaryItemType itemType) { AddItem(id, itemType, true, Column.SummaryFooter == itemType); }
		/// <summary>
		/// Setting SummaryFooter reports the change to the tree list through the column's Changed.
		/// </summary>
		protected override void DoItemClick(object tag) { Column.SummaryFooter = (SummaryItemType)tag; }
	}
}
