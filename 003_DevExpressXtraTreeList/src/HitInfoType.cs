/*
 * Names tree list areas such as columns, rows, cells and scroll bars; values are implicit, None =
 * 0 through HScrollBar = 19, so reordering members changes their numbers.
 */
namespace DevExpress.XtraTreeList {
	public enum HitInfoType {
		None,
		Empty,
		ColumnButton,
		BehindColumn,
		Column,
		ColumnEdge,
		RowIndicator,
		RowIndicatorEdge,
		RowIndent,
		Row,
		RowPreview,
		RowFooter,
		Cell,
		Button,
		StateImage,
		SelectImage,
		SummaryFooter,
		CustomizationForm,
		VScrollBar,
		HScrollBar
	}
}
