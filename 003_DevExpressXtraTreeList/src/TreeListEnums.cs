/*
 * Plain enumerations for summary kinds, service columns, scroll-bar visibility, button display and
 * control state, plus three [Flags] sets. Each flag member is a separate power of two, so members
 * combine with OR: ShowColumns | ShowIndicator is 0x22, and None, 0, means nothing is set.
 */
using System;

namespace DevExpress.XtraTreeList {
	public enum SummaryItemType { None, Sum, Min, Max, Count, Average, Custom }
	public enum ServiceColumnEnum { KeyFieldName, ParentFieldName, ImageIndexFieldName }
	public enum ScrollVisibility { Never, Always, Auto }
	public enum ShowButtonModeEnum { ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
	public enum TreeListState { Regular, NodePressed, Editing }

	[Flags]
	public enum ViewOptionsFlags {
		None = 0,
		AutoWidth = 1,
		ShowColumns = 2,
		ShowButtons = 4,
		ShowHorzLines = 8,
		/// <summary>
		/// Written in hex from here on; 0x10 is 16, the next bit after 8.
		/// </summary>
		ShowVertLines = 0x10,
		ShowIndicator = 0x20,
		ShowFocusedFrame = 0x40,
		ShowRoot = 0x80,
		AutoCalcPreviewLineCount = 0x100,
		ShowSummaryFooter = 0x200,
		ShowRowFooterSummary = 0x400,
		ShowPreview = 0x800,
		ShowIndentAsRowStyle = 0x1000,
		EnableAppearanceOddRow = 0x2000,
		EnableAppearanceEvenRow = 0x4000
	}

	[Flags]
	public enum SelectionOptionsFlags {
		None = 0,
		MultiSelect = 1
	}

	[Flags]
	public enum PrintOptionsFlags {
		None = 0,
		UsePrintStyles = 1,
		AutoRowHeight = 2,
		PrintHorzLines = 4,
		PrintVertLines = 8
	}
}
