/*
 * Defines the week and month scheduler views. WeekView creates the week-specific painter, view
 * info, scroll and selection controllers and interval collection. It computes its visible range
 * from the control's first day of week and two overridable settings, weekend compression and week
 * count. MonthView derives from it, backs those settings with its own WeekCount and
 * CompressWeekend properties and swaps in month-specific factories. Display toggles only refresh
 * appointments, while changes to time parameters trigger recalculation followed by layout.
 */
namespace DevExpress.XtraScheduler {
    using DevExpress.Data.Helpers;
    using DevExpress.Utils;
    using DevExpress.Utils.Serializing;
    using System;
    using System.ComponentModel;
	using DevExpress.XtraEditors;
	using DevExpress.XtraScheduler.Drawing;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.XtraScheduler.Localization;

	#region WeekView
	public class WeekView : SchedulerViewBase {
		bool showTimeAsClock;
		bool showBordersForSameDayAppointments;
		bool showEndTime = true, showStartTime = true;
		public WeekView(SchedulerControl control) : base(control) {
		}
		#region Properties
		public override SchedulerViewType Type {
			get { return SchedulerViewType.Week; }
		}
		protected override string DefaultDisplayName {
			get { return SchedulerLocalizer.GetString(SchedulerStringId.ViewDisplayName_Week); }
		}
		protected override string DefaultMenuCaption {
			get { return SchedulerLocalizer.GetString(SchedulerStringId.MenuCmd_SwitchToWeekView); }
		}
		public override SchedulerMenuItemId MenuItemId { get { return SchedulerMenuItemId.SwitchToWeekView; } }
		[XtraSerializableProperty, DefaultValue(true)]
		[Description("Gets or sets a value specifying whether the end time of appointments should be shown.")]
		public bool ShowEndTime {
			get { return showEndTime; }
			// Assigning the current value does nothing; while loading, only the field changes, so
			// deserialized values do not refresh appointments one by one.
			set {
				if(showEndTime == value) return;
				showEndTime = value;
				if(!IsLoading)
					ViewInfo.RefreshAppointments();
			}
		}
		[XtraSerializableProperty, DefaultValue(true)]
		[Description("Gets or sets a value which specifies whether the start time of appointments should be shown.")]
		public bool ShowStartTime {
			get { return showStartTime; }
			set {
				if(showStartTime == value) return;
				showStartTime = value;
				if(!IsLoading)
					ViewInfo.RefreshAppointments();
			}
		}
		[XtraSerializableProperty, DefaultValue(false)]
		[Description("Gets or sets a value specifying whether the start and end time of appointments are shown using clocks.")]
		public bool ShowTimeAsClock { 
			get { return showTimeAsClock; } 
			set {
				if(showTimeAsClock == value) return;
				showTimeAsClock = value;
				if(!IsLoading)
					ViewInfo.RefreshAppointments();
			} 
		}
		[XtraSerializableProperty, DefaultValue(false)]
		[Description("")]
		public bool ShowBordersForSameDayAppointments {
			get { return showBordersForSameDayAppointments; }
			set {
				if(showBordersForSameDayAppointments == value) return;
				showBordersForSameDayAppointments = value;
				if(!IsLoading)
					ViewInfo.RefreshAppointments();
			}
		}
		/// <summary>
		/// A plain week view always shows one week with the weekend compressed; MonthView overrides
		/// both, and the values feed CalcVisibleInterval and CreateDefaultVisibleIntervals.
		/// </summary>
		protected virtual bool CompressWeekEndInternal { get { return true; } }
		protected virtual int WeekCountInternal { get { return 1; } }
		#endregion
		#region Appearance
		[Description("Provides access to the properties that control the appearance of the s elements."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new WeekViewAppearance Appearance { get { return (WeekViewAppearance)base.Appearance; } }
		#endregion
		#region ViewInfo
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)] 
		public new WeekViewInfo ViewInfo { get { return (WeekViewInfo)base.ViewInfo; } }
		#endregion
		#region Painter
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public new WeekViewPainter Painter { get{return (WeekViewPainter)base.Painter; } }
		/// <summary>
		/// The resource navigator is vertical only when resources can be shown and grouping is by
		/// date, the same case in which CreateDateTimeScrollBar picks a horizontal date bar when a
		/// navigator is shown.
		/// </summary>
		protected override bool IsVerticalResourceNavigator { get { return CanShowResources && GroupType == SchedulerGroupType.Date; } }
		#endregion
		#region Factory Methods
		protected override ViewPainterBase CreatePainter(SchedulerPaintStyle paintStyle) {
			return paintStyle.CreateWeeksPainter(this);
		}
		protected override SchedulerViewInfoBase CreateViewInfo() {
			return new WeekViewInfo(this);
		}
		protected override ViewDateTimeScrollController CreateScrollController() {
			return new WeekViewDateTimeScrollController(this);
		}
		protected override ViewSelectionController CreateSelectionController() {
			return new WeekViewSelectionController(this);
		}
		protected internal override BaseViewAppearance CreateAppearance() {
			return new WeekViewAppearance();
		}
		protected override TimeIntervalCollection CreateTimeIntervalCollection() {
			return new WeekIntervalCollection();
		}
		#endregion
		/// <summary>
		/// First day of week and weekend compression are set on the collection before the base
		/// call, so the intervals it builds follow them.
		/// </summary>
		protected internal override void CreateDefaultVisibleIntervals(TimeInterval visibleInterval) {
			WeekIntervalCollection weekIntervals = (WeekIntervalCollection)VisibleIntervals;
			weekIntervals.FirstDayOfWeek = Control.FirstDayOfWeek;
			weekIntervals.CompressWeekend = CompressWeekEndInternal;
			base.CreateDefaultVisibleIntervals(visibleInterval);
		}
		/// <summary>
		/// The range starts at the start of the week containing the date and spans whole weeks: 7
		/// days for a week view, or 35 days for a month view with WeekCount 5.
		/// </summary>
		protected internal override TimeInterval CalcVisibleInterval(DateTime date) {
			DateTime minDate = DateTimeHelper.GetStartOfWeekUI(date, Control.FirstDayOfWeek, CompressWeekEndInternal);
			DateTime maxDate = minDate.AddDays(7 * WeekCountInternal);
			return new TimeInterval(minDate, maxDate);
		}
		/// <summary>
		/// Restores the start, end and clock flags by writing the fields directly, so no
		/// appointment refresh is triggered here.
		/// </summary>
		protected internal override void Reset() {
			base.Reset();
			this.showStartTime = true;
			this.showEndTime = true;
			this.showTimeAsClock = false;
		}
		/// <summary>
		/// With a shown resource navigator and date grouping the date scroll bar is horizontal; in
		/// every other case it is vertical.
		/// </summary>
		protected internal override ScrollBarBase CreateDateTimeScrollBar() {
			if(ShouldShowResourceNavigator() && GroupType == SchedulerGroupType.Date)
				return new HScrollBar();
			else
				return new VScrollBar();
		}
	}
	#endregion
	#region MonthView
	public class MonthView : WeekView {
		const int defaultWeekCount = 5;
		const bool defaultCompressWeekend = true;
		const bool defaultShowWeekend = true;
		int weekCount = defaultWeekCount;
		bool compressWeekend = defaultCompressWeekend;
		bool showWeekend = defaultShowWeekend;
		public MonthView(SchedulerControl control) : base(control) {
		}
		#region Properties
		public override SchedulerViewType Type { get { return SchedulerViewType.Month; } }
		protected override string DefaultDisplayName { get { return SchedulerLocalizer.GetString(SchedulerStringId.ViewDisplayName_Month); } }
		protected override string DefaultMenuCaption { get { return SchedulerLocalizer.GetString(SchedulerStringId.MenuCmd_SwitchToMonthView); } }
		public override SchedulerMenuItemId MenuItemId { get { return SchedulerMenuItemId.SwitchToMonthView; } }
		#endregion
		#region ViewInfo
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		Description("Gets the current object's view information.")]
		public new MonthViewInfo ViewInfo { get { return (MonthViewInfo)base.ViewInfo; } }
		#endregion
		[Description("Gets or sets the number of weeks that are simultaneously displayed within the Week View."),
		DefaultValue(defaultWeekCount), XtraSerializableProperty]
		public int WeekCount {
			get { return weekCount; }
			// Values below 1 are clamped to 1. The equality check runs before clamping, so setting
			// 0 when the count is already 1 still stores 1 and triggers recalculation and layout.
			set {
				if(weekCount == value)
					return;
				weekCount = Math.Max(1, value);
				TimeParametersChanged();
				LayoutChanged();
			}
		}
		[DefaultValue(defaultCompressWeekend), XtraSerializableProperty,Description("Gets or sets a value indicating if the weekend days (Saturday and Sunday) should be displayed as one day.")]
		public bool CompressWeekend {
			get { return compressWeekend; }
			// Compression changes where weeks start through CompressWeekEndInternal, so time
			// parameters are recomputed before layout.
			set {
				if (compressWeekend == value)
					return;
				compressWeekend = value;
				TimeParametersChanged(true);
				LayoutChanged();
			}
		}
		[XtraSerializableProperty, DefaultValue(true)]
		public bool ShowWeekend {
			get { return showWeekend; }
			// Unlike the other setters, this one also reinitializes the selection between
			// recomputing time parameters and laying out again.
			set {
				if( showWeekend == value )
					return;
				showWeekend = value;
				TimeParametersChanged( true );
				InitSelection();
				LayoutChanged();
			}
		}
		protected override bool CompressWeekEndInternal { get { return CompressWeekend; } }
		protected override int WeekCountInternal { get { return WeekCount; } }
		#region Factory Methods
		protected override ViewPainterBase CreatePainter(SchedulerPaintStyle paintStyle) {
			return paintStyle.CreateMonthPainter( this );
		}
		protected override SchedulerViewInfoBase CreateViewInfo() {
			return new MonthViewInfo(this);
		}
		protected override ViewDateTimeScrollController CreateScrollController() {
			return new MonthViewDateTimeScrollController(this);
		}
		protected override ViewSelectionController CreateSelectionController() {
			return new MonthViewSelectionController(this);
		}
		#endregion
		/// <summary>
		/// Writes the field, not the property, so the week count mirrors the actual number of
		/// visible intervals without triggering recalculation and layout again.
		/// </summary>
		protected override void OnVisibleIntervalsChanged(object sender, EventArgs e) {
			base.OnVisibleIntervalsChanged(sender, e);
			weekCount = VisibleIntervals.Count;
		}
		/// <summary>
		/// Goes through the property setters, so each value that differs from its default
		/// recalculates time parameters and lays out again, while unchanged ones return early.
		/// </summary>
		protected internal override void Reset() {
			base.Reset();
			WeekCount = defaultWeekCount;
			CompressWeekend = defaultCompressWeekend;
			ShowWeekend = defaultShowWeekend;
		}
	}
	#endregion
}
