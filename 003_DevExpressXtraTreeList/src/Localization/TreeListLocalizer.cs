/*
 * Supplies the fixed English texts for the tree list's menus and messages, chosen by
 * TreeListStringId. Callers such as TreeListMenu read the static Active instance, so replacing it
 * with a subclass that overrides GetLocalizedString changes every text fetched afterwards.
 */
namespace DevExpress.XtraTreeList.Localization {
	public enum TreeListStringId { InvalidNodeExceptionText, ColumnCustomizationText,
		MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnClearSorting, MenuColumnColumnCustomization, MenuColumnBestFit,
		MenuFooterNone, MenuFooterSum, MenuFooterMin, MenuFooterMax, MenuFooterCount, MenuFooterAverage }

	/// <summary>
	/// The texts the tree list shows. Active may be set to a localizer that returns other texts.
	/// </summary>
	public class TreeListLocalizer {
		static TreeListLocalizer active = new TreeListLocalizer();
		public static TreeListLocalizer Active {
			get { return active; }
			// Assigning null installs a fresh default localizer, so Active is never null.
			set { active = value == null ? new TreeListLocalizer() : value; }
		}
		public virtual string GetLocalizedString(TreeListStringId id) {
			switch(id) {
				case TreeListStringId.InvalidNodeExceptionText: return " Do you want to correct the value?";
				case TreeListStringId.ColumnCustomizationText: return "Customization";
				case TreeListStringId.MenuColumnSortAscending: return "Sort Ascending";
				case TreeListStringId.MenuColumnSortDescending: return "Sort Descending";
				case TreeListStringId.MenuColumnClearSorting: return "Clear Sorting";
				case TreeListStringId.MenuColumnColumnCustomization: return "Column Chooser";
				case TreeListStringId.MenuColumnBestFit: return "Best Fit";
				case TreeListStringId.MenuFooterNone: return "None";
				case TreeListStringId.MenuFooterSum: return "Sum";
				case TreeListStringId.MenuFooterMin: return "Min";
				case TreeListStringId.MenuFooterMax: return "Max";
				case TreeListStringId.MenuFooterCount: return "Count";
				case TreeListStringId.MenuFooterAverage: return "Average";
			}
			// Reached only for ids outside the switch, such as values cast from other integers.
			return string.Empty;
		}
	}
}
