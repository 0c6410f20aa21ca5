/*
 * Month view day cells alternate background and border colors by month parity and clear the header
 * caption and tooltip when the cell is marked to hide content.
 */
namespace DevExpress.XtraScheduler.Drawing {
	using System.Drawing;
	using DevExpress.Utils;
	using DevExpress.Utils.Drawing;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.XtraScheduler.Drawing.Internal;
	#region MonthViewCell
	public class MonthViewCell : HorizontalWeekViewCell {
		public MonthViewCell(HorizontalMonthWeekViewInfo week)
			: base(week) {
		}
		public override Color BackgroundColor {
			// Even months use entries 4 and 1, odd months 5 and 0; for example, a cell starting in
			// March (3) gets background 5 and border 0.
			get { return Colors[Interval.Start.Month % 2 == 0 ? 4 : 5]; }
		}
		public override Color BorderColor {
			get { return Colors[Interval.Start.Month % 2 == 0 ? 1 : 0]; }
		}
		protected override void UpdateHeaderCaption(GraphicsInfo ginfo) {
			if(!HideContent) {
				base.UpdateHeaderCaption(ginfo);
				return;
			}
			Header.Caption = string.Empty;
			Header.ToolTipText = string.Empty;
		}
	}
	#endregion
}
