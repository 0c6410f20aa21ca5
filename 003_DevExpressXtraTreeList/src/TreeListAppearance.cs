/*
 * Defines the tree list's style names with their starting colours, and turns that one table into
 * both a name list and default appearance objects. The collection's constructor creates one
 * appearance per name from that list. AppearanceConverter copies colours and fonts from older
 * ViewStyle objects into the appearances that share their names. DesignHelper reports design-time
 * changes to the designer so that they are saved.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList {
	/// <summary>
	/// The names of the tree list's appearances, which are also the names of its view styles,
	/// with the colours they start from.
	/// </summary>
	public class AppearanceName {
		public const string Row = "Row", EvenRow = "EvenRow", OddRow = "OddRow", FocusedRow = "FocusedRow", FocusedCell = "FocusedCell",
			SelectedRow = "SelectedRow", HeaderPanel = "HeaderPanel", FooterPanel = "FooterPanel", GroupFooter = "GroupFooter",
			Preview = "Preview", TreeLine = "TreeLine", Empty = "Empty";
		/// <summary>
		/// Static fields initialize in textual order, so Defaults must stay above DefaultStyleNames
		/// and DefaultAppearances; if it were moved below them, Array.ConvertAll would receive null
		/// and throw ArgumentNullException.
		/// </summary>
		public static readonly StyleDefaults[] Defaults = new StyleDefaults[] {
			new StyleDefaults(Row, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(EvenRow, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(OddRow, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(FocusedRow, SystemColors.Highlight, SystemColors.HighlightText),
			new StyleDefaults(FocusedCell, SystemColors.Window, SystemColors.WindowText),
			new StyleDefaults(SelectedRow, SystemColors.ControlDark, SystemColors.HighlightText),
			new StyleDefaults(HeaderPanel, SystemColors.Control, SystemColors.ControlText),
			new StyleDefaults(FooterPanel, SystemColors.Control, SystemColors.ControlText),
			new StyleDefaults(GroupFooter, SystemColors.Control, SystemColors.ControlText),
			new StyleDefaults(Preview, SystemColors.Window, SystemColors.Highlight),
			new StyleDefaults(TreeLine, SystemColors.GrayText, SystemColors.GrayText),
			new StyleDefaults(Empty, SystemColors.Window, SystemColors.WindowText)
		};
		/// <summary>
		/// Parallel to Defaults in order and length: index 0 is Row, index 3 is FocusedRow, and
		/// there are 12 entries in all.
		/// </summary>
		public static readonly string[] DefaultStyleNames = Array.ConvertAll(Defaults, new Converter<StyleDefaults, string>(GetDefaultsName));
		internal static readonly AppearanceDefaultInfo[] DefaultAppearances = Array.ConvertAll(Defaults, new Converter<StyleDefaults, AppearanceDefaultInfo>(CreateDefaultAppearance));
		static string GetDefaultsName(StyleDefaults defaults) { return defaults.Name; }
		static AppearanceDefaultInfo CreateDefaultAppearance(StyleDefaults defaults) {
			return CreateDefaultAppearance(defaults.Name, defaults.BackColor, defaults.ForeColor);
		}
		/// <summary>
		/// Builds a new AppearanceObject on every call, so each default info gets its own object,
		/// carrying only the two colours.
		/// </summary>
		internal static AppearanceDefaultInfo CreateDefaultAppearance(string name, Color backColor, Color foreColor) {
			AppearanceObject appearance = new AppearanceObject();
			appearance.BackColor = backColor;
			appearance.ForeColor = foreColor;
			return new AppearanceDefaultInfo(name, appearance);
		}
		/// <summary>
		/// Unlike ConvertAppearance, this copies only the colours and leaves the style's font
		/// untouched.
		/// </summary>
		public static void InitStyle(StyleDefaults defaults, ViewStyle style) {
			style.BackColor = defaults.BackColor;
			style.ForeColor = defaults.ForeColor;
		}
	}

	public class TreeListAppearanceCollection : TreeListBaseAppearanceCollection {
		public TreeListAppearanceCollection(TreeList treeList) : base(treeList) {
			// Creates all twelve appearances in Defaults order; the properties below expose only
			// seven, and the rest are reached by name through GetAppearance.
			foreach(string name in AppearanceName.DefaultStyleNames) CreateAppearance(name);
		}
		public AppearanceObject Row { get { return GetAppearance(AppearanceName.Row); } }
		public AppearanceObject FocusedCell { get { return GetAppearance(AppearanceName.FocusedCell); } }
		public AppearanceObject HeaderPanel { get { return GetAppearance(AppearanceName.HeaderPanel); } }
		public AppearanceObject FooterPanel { get { return GetAppearance(AppearanceName.FooterPanel); } }
		public AppearanceObject GroupFooter { get { return GetAppearance(AppearanceName.GroupFooter); } }
		public AppearanceObject Preview { get { return GetAppearance(AppearanceName.Preview); } }
		public AppearanceObject TreeLine { get { return GetAppearance(AppearanceName.TreeLine); } }
	}

	public class AppearanceConverter {
		/// <summary>
		/// Driven by DefaultStyleNames, not by the table's keys: styles stored under other names
		/// are ignored, and a name missing from styles leaves its appearance as it was created.
		/// </summary>
		public static void ConvertAppearances(ViewStyleHashtable styles, TreeListAppearanceCollection appearances) {
			foreach(string name in AppearanceName.DefaultStyleNames)
				if(styles.Contains(name)) ConvertAppearance(styles[name], appearances.GetAppearance(name));
		}
		/// <summary>
		/// Copies the font as well as both colours, overwriting what the appearance held.
		/// </summary>
		public static void ConvertAppearance(ViewStyle style, AppearanceObject appearance) {
			appearance.BackColor = style.BackColor;
			appearance.ForeColor = style.ForeColor;
			appearance.Font = style.Font;
		}
	}

	/// <summary>
	/// The obsolete table of the style names a tree list shows.
	/// </summary>
	public class StyleHashTable : Hashtable {
		public StyleHashTable() { }
		/// <summary>
		/// The tree list argument is ignored; both constructors leave an empty table.
		/// </summary>
		public StyleHashTable(TreeList treeList) { }
	}

	public class TreeListViewStylesInfo {
		TreeList treeList;
		/// <summary>
		/// Only stores the tree list for the TreeList property; no styles are read or kept.
		/// </summary>
		public TreeListViewStylesInfo(TreeList treeList) { this.treeList = treeList; }
		public TreeList TreeList { get { return treeList; } }
	}

	internal class DesignHelper {
		/// <summary>
		/// Tells the designer that the tree list changed, so that it is saved; nothing to do at run
		/// time or while loading.
		/// </summary>
		public static void FireChanged(TreeList treeList, bool loading, bool designMode, IComponentChangeService service) {
			if(loading || !designMode || service == null) return;
			service.OnComponentChanged(treeList, null, null, null);
		}
	}
}
