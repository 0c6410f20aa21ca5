using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;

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
		BaseViewAppearance appearance;
		SchedulerViewInfoBase viewInfo;
		ViewPainterBase painter;
		ViewSelectionController selectionController;
		ViewDateTimeScrollController scrollController;
		TimeIntervalCollection visibleIntervals;
		protected SchedulerViewBase(SchedulerControl control) {
			this.control = control;
			this.visibleIntervals = CreateTimeIntervalCollection();
			this.visibleIntervals.CollectionChanged += new EventHandler(OnVisibleIntervalsChanged);
		}
		public SchedulerControl Control { get { return control; } }
		public BaseViewAppearance Appearance {
			get {
				if(appearance == null) {
					appearance = CreateAppearance();
					appearance.Changed += new EventHandler(OnAppearanceChanged);
				}
				return appearance;
			}
		}
		public SchedulerViewInfoBase ViewInfo {
			get {
				if(viewInfo == null)
					viewInfo = CreateViewInfo();
				return viewInfo;
			}
		}
		public ViewPainterBase Painter {
			get {
				if(painter == null)
					painter = CreatePainter(control.PaintStyle);
				return painter;
			}
		}
		protected internal ViewSelectionController SelectionController {
			get {
				if(selectionController == null)
					selectionController = CreateSelectionController();
				return selectionController;
			}
		}
		protected internal ViewDateTimeScrollController ScrollController {
			get {
				if(scrollController == null)
					scrollController = CreateScrollController();
				return scrollController;
			}
		}
		protected internal bool IsLoading { get { return control.IsLoading; } }
		protected internal bool CanShowResources { get { return GroupType != SchedulerGroupType.None; } }
		/// <summary>
		/// The views do not group by resource: every cell shows the appointments of all resources.
		/// </summary>
		public SchedulerGroupType GroupType { get { return SchedulerGroupType.None; } }
		protected internal TimeIntervalCollection VisibleIntervals { get { return visibleIntervals; } }
		public abstract SchedulerViewType Type { get; }
		protected abstract string DefaultDisplayName { get; }
		protected abstract string DefaultMenuCaption { get; }
		public abstract SchedulerMenuItemId MenuItemId { get; }
		protected abstract bool IsVerticalResourceNavigator { get; }
		/// <summary>
		/// Only the active view follows changes at once; a view that becomes active is rebuilt.
		/// </summary>
		bool CanUpdate { get { return !IsLoading && control.ActiveView == this; } }
		protected internal bool ShouldShowResourceNavigator() { return CanShowResources; }
		protected internal void TimeParametersChanged() {
			TimeParametersChanged(false);
		}
		/// <summary>
		/// Rebuilds the visible weeks: recreated ones start from the control's start date, the
		/// others from the first day already shown.
		/// </summary>
		protected internal void TimeParametersChanged(bool recreateIntervals) {
			if(!CanUpdate)
				return;
			DateTime date = recreateIntervals || VisibleIntervals.Count == 0 ? control.Start : VisibleIntervals.Start;
			CreateDefaultVisibleIntervals(CalcVisibleInterval(date));
		}
		protected internal void LayoutChanged() {
			if(!CanUpdate)
				return;
			ViewInfo.CalcViewInfo(ScrollController.CalcLayout(control.ClientRectangle));
			control.Invalidate();
		}
		protected internal void InitSelection() {
			if(CanUpdate)
				SelectionController.Init();
		}
		protected abstract ViewPainterBase CreatePainter(SchedulerPaintStyle paintStyle);
		protected abstract SchedulerViewInfoBase CreateViewInfo();
		protected abstract ViewDateTimeScrollController CreateScrollController();
		protected abstract ViewSelectionController CreateSelectionController();
		protected internal abstract BaseViewAppearance CreateAppearance();
		protected abstract TimeIntervalCollection CreateTimeIntervalCollection();
		protected internal virtual void CreateDefaultVisibleIntervals(TimeInterval visibleInterval) {
			VisibleIntervals.SetContent(visibleInterval);
		}
		protected internal abstract TimeInterval CalcVisibleInterval(DateTime date);
		protected internal virtual void Reset() {
			Appearance.Reset();
		}
		protected internal abstract ScrollBarBase CreateDateTimeScrollBar();
		protected virtual void OnVisibleIntervalsChanged(object sender, EventArgs e) {
		}
		void OnAppearanceChanged(object sender, EventArgs e) {
			LayoutChanged();
		}
	}
	#endregion
	#region Appearances
	/// <summary>
	/// The appearances a view paints with; a change to any of them raises Changed.
	/// </summary>
	public class BaseViewAppearance {
		AppearanceObject appointment = new AppearanceObject("Appointment");
		AppearanceObject selection = new AppearanceObject("Selection");
		public BaseViewAppearance() {
			Reset();
			appointment.Changed += new EventHandler(OnAppearanceChanged);
			selection.Changed += new EventHandler(OnAppearanceChanged);
		}
		public event EventHandler Changed;
		public AppearanceObject Appointment { get { return appointment; } }
		public AppearanceObject Selection { get { return selection; } }
		protected void OnAppearanceChanged(object sender, EventArgs e) {
			if(Changed != null)
				Changed(this, EventArgs.Empty);
		}
		public virtual void Reset() {
			appointment.Reset();
			appointment.BorderColor = Color.FromArgb(93, 93, 93);
			selection.Reset();
			selection.BackColor = SystemColors.Highlight;
			selection.ForeColor = SystemColors.HighlightText;
		}
	}
	/// <summary>
	/// Cells alternate between Cell and AlternateCell month by month; CellHeader paints the date
	/// caption at the top of each cell.
	/// </summary>
	public class WeekViewAppearance : BaseViewAppearance {
		AppearanceObject cellHeader = new AppearanceObject("CellHeader");
		AppearanceObject cell = new AppearanceObject("Cell");
		AppearanceObject alternateCell = new AppearanceObject("AlternateCell");
		public WeekViewAppearance() {
			cellHeader.Changed += new EventHandler(OnAppearanceChanged);
			cell.Changed += new EventHandler(OnAppearanceChanged);
			alternateCell.Changed += new EventHandler(OnAppearanceChanged);
		}
		public AppearanceObject CellHeader { get { return cellHeader; } }
		public AppearanceObject Cell { get { return cell; } }
		public AppearanceObject AlternateCell { get { return alternateCell; } }
		public override void Reset() {
			base.Reset();
			cellHeader.Reset();
			cellHeader.BackColor = Color.FromArgb(235, 235, 225);
			cellHeader.BorderColor = Color.FromArgb(172, 168, 153);
			cellHeader.TextOptions.HAlignment = HorzAlignment.Far;
			cell.Reset();
			cell.BackColor = Color.FromArgb(255, 255, 213);
			cell.BorderColor = Color.FromArgb(196, 190, 140);
			alternateCell.Reset();
			alternateCell.BackColor = Color.FromArgb(227, 237, 250);
			alternateCell.BorderColor = Color.FromArgb(150, 170, 205);
		}
	}
	#endregion
	#region Controllers
	/// <summary>
	/// Scrolls the control's dates with the view's date scroll bar, a week a step. The bar's thumb
	/// starts in the middle of two years of weeks, and goes back there when the view is laid out
	/// other than by the bar or the mouse lets go of the bar.
	/// </summary>
	public abstract class ViewDateTimeScrollController {
		const int middle = 52;
		SchedulerViewBase view;
		ScrollBarBase scrollBar;
		DateTime start;
		bool updating;
		protected ViewDateTimeScrollController(SchedulerViewBase view) {
			this.view = view;
			scrollBar = view.CreateDateTimeScrollBar();
			scrollBar.ValueChanged += new EventHandler(OnScroll);
			scrollBar.MouseUp += new System.Windows.Forms.MouseEventHandler(OnScrollBarMouseUp);
		}
		public ScrollBarBase ScrollBar { get { return scrollBar; } }
		/// <summary>
		/// Places the bar at the right of the bounds, or at their bottom when it is horizontal, and
		/// returns the bounds left for the view.
		/// </summary>
		protected internal Rectangle CalcLayout(Rectangle bounds) {
			UpdateScrollBar();
			if(scrollBar is VScrollBar) {
				int width = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
				scrollBar.Bounds = new Rectangle(bounds.Right - width, bounds.Top, width, bounds.Height);
				return new Rectangle(bounds.Left, bounds.Top, bounds.Width - width, bounds.Height);
			}
			int height = System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;
			scrollBar.Bounds = new Rectangle(bounds.Left, bounds.Bottom - height, bounds.Width, height);
			return new Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height - height);
		}
		/// <summary>
		/// A page is the weeks the view shows.
		/// </summary>
		void UpdateScrollBar() {
			if(updating)
				return;
			updating = true;
			start = view.Control.Start;
			scrollBar.LargeChange = view.VisibleIntervals.Count;
			scrollBar.Maximum = 2 * middle + scrollBar.LargeChange - 1;
			scrollBar.Value = middle;
			updating = false;
		}
		void OnScroll(object sender, EventArgs e) {
			if(updating)
				return;
			updating = true;
			view.Control.Start = start.AddDays(7 * (scrollBar.Value - middle));
			updating = false;
		}
		void OnScrollBarMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			UpdateScrollBar();
		}
	}
	public class WeekViewDateTimeScrollController : ViewDateTimeScrollController {
		public WeekViewDateTimeScrollController(WeekView view) : base(view) {
		}
	}
	public class MonthViewDateTimeScrollController : WeekViewDateTimeScrollController {
		public MonthViewDateTimeScrollController(MonthView view) : base(view) {
		}
	}
	/// <summary>
	/// Keeps the selected day of a view.
	/// </summary>
	public abstract class ViewSelectionController {
		SchedulerViewBase view;
		TimeInterval selectedInterval = new TimeInterval();
		protected ViewSelectionController(SchedulerViewBase view) {
			this.view = view;
		}
		public TimeInterval SelectedInterval { get { return selectedInterval; } }
		/// <summary>
		/// Selects the control's start date, or the first visible day when that date is not shown.
		/// </summary>
		public void Init() {
			TimeIntervalCollection intervals = view.VisibleIntervals;
			DateTime date = view.Control.Start;
			if(date < intervals.Start || date >= intervals.End)
				date = intervals.Start;
			selectedInterval = new TimeInterval(CalcSelectedDate(date), DateTimeHelper.DaySpan);
		}
		protected virtual DateTime CalcSelectedDate(DateTime date) {
			return date;
		}
	}
	public class WeekViewSelectionController : ViewSelectionController {
		public WeekViewSelectionController(WeekView view) : base(view) {
		}
	}
	public class MonthViewSelectionController : WeekViewSelectionController {
		MonthView view;
		public MonthViewSelectionController(MonthView view) : base(view) {
			this.view = view;
		}
		/// <summary>
		/// A hidden weekend day has no cell, so the selection moves on to the next working day.
		/// </summary>
		protected override DateTime CalcSelectedDate(DateTime date) {
			while(!view.ShowWeekend && (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday))
				date = date.AddDays(1);
			return date;
		}
	}
	#endregion
}
