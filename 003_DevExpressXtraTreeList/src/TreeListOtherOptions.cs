/*
 * Three option sets keep boolean settings for selection, printing and menus. Each property setter
 * returns early when the value is unchanged; otherwise it stores the field and passes the option's
 * name constant and new value to BooleanChanged. ConvertFromFlags in each class overwrites all of
 * its fields from one flags value between BeginUpdate and EndUpdate, writing fields directly
 * rather than through the setters.
 */
using System.ComponentModel;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraTreeList {
	public class TreeListOptionsSelection : BaseTreeListOptions {
		/// <summary>
		/// Passed to BooleanChanged so the change names which option it concerns.
		/// </summary>
		protected internal const string MultiSelectName = "MultiSelect";
		bool multiSelect;
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool MultiSelect {
			get { return multiSelect; }
			set {
				// Setting the value it already has returns here, so BooleanChanged is not called.
				if(MultiSelect == value) return;
				this.multiSelect = value;
				BooleanChanged(MultiSelectName, MultiSelect);
			}
		}
		/// <summary>
		/// Writes the field without calling BooleanChanged, unlike the MultiSelect setter.
		/// </summary>
		internal void SetMultiSelect(bool value) { multiSelect = value; }
		/// <summary>
		/// The field takes the MultiSelect bit of flags, so flags without that bit turn multiple
		/// selection off; EndUpdate runs in finally even if the conversion throws.
		/// </summary>
		internal void ConvertFromFlags(SelectionOptionsFlags flags) {
			BeginUpdate();
			try {
				this.multiSelect = (flags & SelectionOptionsFlags.MultiSelect) != 0;
			}
			finally {
				EndUpdate();
			}
		}
	}

	public class TreeListOptionsPrint : BaseTreeListOptions {
		protected internal const string UsePrintStylesName = "UsePrintStyles";
		protected internal const string AutoRowHeightName = "AutoRowHeight";
		protected internal const string PrintHorzLinesName = "PrintHorzLines";
		protected internal const string PrintVertLinesName = "PrintVertLines";
		bool usePrintStyles, autoRowHeight, printHorzLines, printVertLines;
		/// <summary>
		/// These starting values match the DefaultValue attributes below: three options true,
		/// UsePrintStyles false.
		/// </summary>
		public TreeListOptionsPrint() {
			this.autoRowHeight = this.printHorzLines = this.printVertLines = true;
			this.usePrintStyles = false;
		}
		[DefaultValue(false), XtraSerializableProperty]
		public virtual bool UsePrintStyles {
			get { return usePrintStyles; }
			set {
				if(UsePrintStyles == value) return;
				this.usePrintStyles = value;
				BooleanChanged(UsePrintStylesName, UsePrintStyles);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool AutoRowHeight {
			get { return autoRowHeight; }
			set {
				if(AutoRowHeight == value) return;
				this.autoRowHeight = value;
				BooleanChanged(AutoRowHeightName, AutoRowHeight);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool PrintHorzLines {
			get { return printHorzLines; }
			set {
				if(PrintHorzLines == value) return;
				this.printHorzLines = value;
				BooleanChanged(PrintHorzLinesName, PrintHorzLines);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool PrintVertLines {
			get { return printVertLines; }
			set {
				if(PrintVertLines == value) return;
				this.printVertLines = value;
				BooleanChanged(PrintVertLinesName, PrintVertLines);
			}
		}
		/// <summary>
		/// Every field is overwritten, not only those whose bit is set: flags holding just
		/// AutoRowHeight and PrintHorzLines leave those two true and UsePrintStyles and
		/// PrintVertLines false.
		/// </summary>
		internal void ConvertFromFlags(PrintOptionsFlags flags) {
			BeginUpdate();
			try {
				this.usePrintStyles = (flags & PrintOptionsFlags.UsePrintStyles) != 0;
				this.autoRowHeight = (flags & PrintOptionsFlags.AutoRowHeight) != 0;
				this.printHorzLines = (flags & PrintOptionsFlags.PrintHorzLines) != 0;
				this.printVertLines = (flags & PrintOptionsFlags.PrintVertLines) != 0;
			}
			finally {
				EndUpdate();
			}
		}
	}

	public class TreeListOptionsMenu : BaseTreeListOptions {
		protected internal const string EnableColumnMenuName = "EnableColumnMenu";
		protected internal const string EnableFooterMenuName = "EnableFooterMenu";
		bool enableColumnMenu, enableFooterMenu;
		/// <summary>
		/// Both menus start enabled, matching their DefaultValue(true) attributes.
		/// </summary>
		public TreeListOptionsMenu() {
			this.enableColumnMenu = this.enableFooterMenu = true;
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool EnableColumnMenu {
			get { return enableColumnMenu; }
			set {
				if(EnableColumnMenu == value) return;
				this.enableColumnMenu = value;
				BooleanChanged(EnableColumnMenuName, EnableColumnMenu);
			}
		}
		[DefaultValue(true), XtraSerializableProperty]
		public virtual bool EnableFooterMenu {
			get { return enableFooterMenu; }
			set {
				if(EnableFooterMenu == value) return;
				this.enableFooterMenu = value;
				BooleanChanged(EnableFooterMenuName, EnableFooterMenu);
			}
		}
		/// <summary>
		/// A flags value of zero turns both menus off, since each field takes its own bit.
		/// </summary>
		internal void ConvertFromFlags(MenuOptionsFlags flags) {
			BeginUpdate();
			try {
				this.enableColumnMenu = (flags & MenuOptionsFlags.EnableColumnMenu) != 0;
				this.enableFooterMenu = (flags & MenuOptionsFlags.EnableFooterMenu) != 0;
			}
			finally {
				EndUpdate();
			}
		}
	}
}
