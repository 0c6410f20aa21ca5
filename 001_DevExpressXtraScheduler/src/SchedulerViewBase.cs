using System;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.XtraScheduler {
	public enum SchedulerViewType { Week, Month }
	public enum SchedulerMenuItemId { SwitchToWeekView, SwitchToMonthView }
	public enum SchedulerGroupType { None, Date }
	#region SchedulerViewBase
	/// <summary>
	/// A view of a scheduler control: the dates it shows, their layout, painter and appearance.
	/// </summary>
	public abstract class SchedulerViewBase {
		SchedulerControl control;
		protected SchedulerViewBase(SchedulerControl control) {
			this.control = control;
		}
		public SchedulerControl Control { get { return control; } }
		public BaseViewAppearance Appearance { get { throw new NotImplementedException(); } }
		public SchedulerViewInfoBase ViewInfo { get { throw new NotImplementedException(); } }
		public ViewPainterBase Painter { get { throw new NotImplementedException(); } }
		protected internal bool IsLoading { get { throw new NotImplementedException(); } }
		protected internal bool CanShowResources { get { throw new NotImplementedException(); } }
		public SchedulerGroupType GroupType { get { throw new NotImplementedException(); } }
		protected internal TimeIntervalCollection VisibleIntervals { get { throw new NotImplementedException(); } }
		public abstract SchedulerViewType Type { get; }
		protected abstract string DefaultDisplayName { get; }
		protected abstract string DefaultMenuCaption { get; }
		public abstract SchedulerMenuItemId MenuItemId { get; }
		protected abstract bool IsVerticalResourceNavigator { get; }
		protected internal bool ShouldShowResourceNavigator() { throw new NotImplementedException(); }
		protected internal void TimeParametersChanged() { throw new NotImplementedException(); }
		protected internal void TimeParametersChanged(bool recreateIntervals) { throw new NotImplementedException(); }
		protected internal void LayoutChanged() { throw new NotImplementedException(); }
		protected internal void InitSelection() { throw new NotImplementedException(); }
		protected abstract ViewPainterBase CreatePainter(SchedulerPaintStyle paintStyle);
		protected abstract SchedulerViewInfoBase CreateViewInfo();
		protected abstract ViewDateTimeScrollController CreateScrollController();
		protected abstract ViewSelectionController CreateSelectionController();
		protected internal abstract BaseViewAppearance CreateAppearance();
		protected abstract TimeIntervalCollection CreateTimeIntervalCollection();
		protected internal virtual void CreateDefaultVisibleIntervals(TimeInterval visibleInterval) { throw new NotImplementedException(); }
		protected internal abstract TimeInterval CalcVisibleInterval(DateTime date);
		protected internal virtual void Reset() { throw new NotImplementedException(); }
		protected internal abstract ScrollBarBase CreateDateTimeScrollBar();
		protected virtual void OnVisibleIntervalsChanged(object sender, EventArgs e) { throw new NotImplementedException(); }
	}
	#endregion
	#region Appearances
	public class BaseViewAppearance {
	}
	public class WeekViewAppearance : BaseViewAppearance {
	}
	#endregion
	#region Controllers
	public abstract class ViewDateTimeScrollController {
	}
	public class WeekViewDateTimeScrollController : ViewDateTimeScrollController {
		public WeekViewDateTimeScrollController(WeekView view) {
		}
	}
	public class MonthViewDateTimeScrollController : WeekViewDateTimeScrollController {
		public MonthViewDateTimeScrollController(MonthView view) : base(view) {
		}
	}
	public abstract class ViewSelectionController {
	}
	public class WeekViewSelectionController : ViewSelectionController {
		public WeekViewSelectionController(WeekView view) {
		}
	}
	public class MonthViewSelectionController : WeekViewSelectionController {
		public MonthViewSelectionController(MonthView view) : base(view) {
		}
	}
	#endregion
}
