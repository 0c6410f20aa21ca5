using System;
using System.Collections;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Drawing.Internal;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.Drawing {
	#region ViewInfos
	/// <summary>
	/// The layout of a view within its bounds.
	/// </summary>
	public abstract class SchedulerViewInfoBase {
		SchedulerViewBase view;
		Rectangle bounds;
		protected SchedulerViewInfoBase(SchedulerViewBase view) {
			this.view = view;
		}
		public SchedulerViewBase View { get { return view; } }
		public Rectangle Bounds { get { return bounds; } }
		public virtual void CalcViewInfo(Rectangle bounds) {
			this.bounds = bounds;
		}
	}
	/// <summary>
	/// One row of day cells for each visible week, each cell holding the appointments of its day.
	/// </summary>
	public class WeekViewInfo : SchedulerViewInfoBase {
		SimpleWeekViewInfoCollection weeks = new SimpleWeekViewInfoCollection();
		Color[] cellColors;
		int cellHeaderHeight;
		int appointmentHeight;
		public WeekViewInfo(WeekView view) : base(view) {
		}
		public new WeekView View { get { return (WeekView)base.View; } }
		public SimpleWeekViewInfoCollection Weeks { get { return weeks; } }
		/// <summary>
		/// The colour slots of the cells: 0 and 1 the borders of alternate and plain cells, 2 and 3
		/// the header's back and line, 4 and 5 the backs of plain and alternate cells.
		/// </summary>
		internal Color[] CellColors { get { return cellColors; } }
		internal int CellHeaderHeight { get { return cellHeaderHeight; } }
		internal int AppointmentHeight { get { return appointmentHeight; } }
		internal bool CompressWeekend { get { return ((WeekIntervalCollection)View.VisibleIntervals).CompressWeekend; } }
		protected internal virtual bool ShowWeekend { get { return true; } }
		public override void CalcViewInfo(Rectangle bounds) {
			base.CalcViewInfo(bounds);
			WeekViewAppearance appearance = View.Appearance;
			cellColors = new Color[] {
				appearance.AlternateCell.GetBorderColor(), appearance.Cell.GetBorderColor(),
				appearance.CellHeader.GetBackColor(), appearance.CellHeader.GetBorderColor(),
				appearance.Cell.GetBackColor(), appearance.AlternateCell.GetBackColor() };
			cellHeaderHeight = appearance.CellHeader.GetFont().Height + 4;
			appointmentHeight = appearance.Appointment.GetFont().Height + 4;
			weeks.Clear();
			TimeIntervalCollection intervals = View.VisibleIntervals;
			int count = intervals.Count;
			GraphicsInfo ginfo = new GraphicsInfo();
			ginfo.AddGraphics(null);
			try {
				for(int i = 0; i < count; i++) {
					int top = bounds.Top + bounds.Height * i / count;
					int bottom = bounds.Top + bounds.Height * (i + 1) / count;
					HorizontalWeekViewInfo week = CreateWeekViewInfo(Resource.Empty, intervals[i].Start);
					weeks.Add(week);
					week.CalcLayout(new Rectangle(bounds.Left, top, bounds.Width, bottom - top), ginfo);
				}
			}
			finally {
				ginfo.ReleaseGraphics();
			}
			RefreshAppointmentsCore();
		}
		protected virtual HorizontalWeekViewInfo CreateWeekViewInfo(Resource resource, DateTime start) {
			return new HorizontalWeekViewInfo(this, resource, start);
		}
		public void RefreshAppointments() {
			RefreshAppointmentsCore();
			View.Control.Invalidate();
		}
		void RefreshAppointmentsCore() {
			AppointmentBaseCollection appointments = GetAppointments();
			foreach(HorizontalWeekViewInfo week in weeks)
				foreach(HorizontalWeekViewCell cell in week.Cells)
					cell.LayoutAppointments(appointments);
		}
		AppointmentBaseCollection GetAppointments() {
			SchedulerStorage storage = View.Control.Storage;
			TimeIntervalCollection intervals = View.VisibleIntervals;
			if(storage == null || intervals.Count == 0)
				return new AppointmentBaseCollection();
			return storage.Appointments.GetFilteredAppointments(intervals.Start, intervals.End);
		}
	}
	public class MonthViewInfo : WeekViewInfo {
		public MonthViewInfo(MonthView view) : base(view) {
		}
		public new MonthView View { get { return (MonthView)base.View; } }
		protected internal override bool ShowWeekend { get { return View.ShowWeekend; } }
		protected override HorizontalWeekViewInfo CreateWeekViewInfo(Resource resource, DateTime start) {
			return new HorizontalMonthWeekViewInfo(this, resource, start);
		}
		public SimpleWeekViewInfoCollection GetResourceWeeks(Resource resource) {
			SimpleWeekViewInfoCollection result = new SimpleWeekViewInfoCollection();
			foreach(HorizontalWeekViewInfo week in Weeks)
				if(week.Resource == resource)
					result.Add(week);
			return result;
		}
		/// <summary>
		/// A cell too low for its header shows neither its date nor its appointments.
		/// </summary>
		public bool ShouldHideContent(MonthViewCell cell) {
			return cell.Bounds.Height < CellHeaderHeight;
		}
	}
	/// <summary>
	/// The time scale of a day layout, for the time rulers beside it.
	/// </summary>
	public class DayViewInfo : SchedulerViewInfoBase {
		TimeSpan timeScale;
		public DayViewInfo(TimeSpan timeScale) : base(null) {
			this.timeScale = timeScale;
		}
		public TimeSpan TimeScale { get { return timeScale; } }
	}
	#endregion
	#region HorizontalWeekViewInfo
	/// <summary>
	/// One week of one resource, laid out as a row of day cells.
	/// </summary>
	public class HorizontalWeekViewInfo {
		WeekViewInfo viewInfo;
		Resource resource;
		DateTime start;
		WeekViewCellCollection cells = new WeekViewCellCollection();
		public HorizontalWeekViewInfo(WeekViewInfo viewInfo, Resource resource, DateTime start) {
			this.viewInfo = viewInfo;
			this.resource = resource;
			this.start = start;
		}
		public WeekViewInfo ViewInfo { get { return viewInfo; } }
		public Resource Resource { get { return resource; } }
		public DateTime Start { get { return start; } }
		public WeekViewCellCollection Cells { get { return cells; } }
		/// <summary>
		/// Gives each shown day a column; a compressed weekend puts Saturday above Sunday in one
		/// column, and hidden weekend days get no cell.
		/// </summary>
		internal void CalcLayout(Rectangle bounds, GraphicsInfo ginfo) {
			cells.Clear();
			bool compressWeekend = viewInfo.CompressWeekend;
			bool showWeekend = viewInfo.ShowWeekend;
			int columnCount = !showWeekend ? 5 : compressWeekend ? 6 : 7;
			int column = 0;
			for(int i = 0; i < 7; i++) {
				DayOfWeek day = start.AddDays(i).DayOfWeek;
				bool weekend = day == DayOfWeek.Saturday || day == DayOfWeek.Sunday;
				if(weekend && !showWeekend)
					continue;
				int left = bounds.Left + bounds.Width * column / columnCount;
				Rectangle cellBounds = new Rectangle(left, bounds.Top, bounds.Left + bounds.Width * (column + 1) / columnCount - left, bounds.Height);
				if(weekend && compressWeekend) {
					int half = bounds.Height / 2;
					cellBounds = day == DayOfWeek.Saturday ? new Rectangle(cellBounds.Left, bounds.Top, cellBounds.Width, half) :
						new Rectangle(cellBounds.Left, bounds.Top + half, cellBounds.Width, bounds.Height - half);
				}
				if(!compressWeekend || day != DayOfWeek.Saturday)
					column++;
				WeekViewCell cell = CreateWeekViewCell();
				cell.Bounds = cellBounds;
				cells.Add(cell);
				InitWeekDayInfo(cell, i);
				cell.UpdateHeader(ginfo);
			}
		}
		protected virtual WeekViewCell CreateWeekViewCell() {
			return new HorizontalWeekViewCell(this);
		}
		/// <summary>
		/// The index is the day's place in the week, from 0 for the week's first day.
		/// </summary>
		protected virtual void InitWeekDayInfo(WeekViewCell info, int index) {
			info.Interval = new TimeInterval(start.AddDays(index), DateTimeHelper.DaySpan);
		}
	}
	#endregion
	#region Cells
	public class SchedulerHeader {
		string caption;
		string toolTipText;
		public string Caption { get { return caption; } set { caption = value; } }
		public string ToolTipText { get { return toolTipText; } set { toolTipText = value; } }
	}
	public abstract class WeekViewCell {
		static readonly string[] captionFormats = { "dddd, MMMM d", "MMMM d", "MMM d", "d" };
		WeekViewInfo viewInfo;
		TimeInterval interval = new TimeInterval();
		Rectangle bounds;
		SchedulerHeader header = new SchedulerHeader();
		AppointmentBaseCollection appointments = new AppointmentBaseCollection();
		ArrayList appointmentViewInfos = new ArrayList();
		protected WeekViewCell(WeekViewInfo viewInfo) {
			this.viewInfo = viewInfo;
		}
		public WeekViewInfo ViewInfo { get { return viewInfo; } }
		public virtual Color BackgroundColor { get { return Colors[4]; } }
		public virtual Color BorderColor { get { return Colors[1]; } }
		public Color[] Colors { get { return viewInfo.CellColors; } }
		public TimeInterval Interval { get { return interval; } internal set { interval = value; } }
		public Rectangle Bounds { get { return bounds; } internal set { bounds = value; } }
		public Rectangle HeaderBounds { get { return new Rectangle(bounds.Left, bounds.Top, bounds.Width, Math.Min(viewInfo.CellHeaderHeight, bounds.Height)); } }
		public SchedulerHeader Header { get { return header; } }
		/// <summary>
		/// The appointments of the cell's day, in the order of Appointment.DefaultComparer.
		/// </summary>
		public AppointmentBaseCollection Appointments { get { return appointments; } }
		/// <summary>
		/// The AppointmentViewInfo of each appointment that fits in the cell.
		/// </summary>
		public ArrayList AppointmentViewInfos { get { return appointmentViewInfos; } }
		internal void UpdateHeader(GraphicsInfo ginfo) {
			UpdateHeaderCaption(ginfo);
		}
		/// <summary>
		/// The longest form of the date that fits the cell's width.
		/// </summary>
		protected virtual void UpdateHeaderCaption(GraphicsInfo ginfo) {
			DateTime date = interval.Start;
			Font font = viewInfo.View.Appearance.CellHeader.GetFont();
			string caption = string.Empty;
			foreach(string format in captionFormats) {
				caption = date.ToString(format.Length == 1 ? "%" + format : format);
				if(ginfo.Graphics.MeasureString(caption, font).Width <= bounds.Width - 4)
					break;
			}
			header.Caption = caption;
			header.ToolTipText = date.ToLongDateString();
		}
		protected virtual bool HideAppointments { get { return false; } }
		/// <summary>
		/// Keeps the appointments that fall within the cell's day, as the storage picks them for an
		/// interval, and lays them out one a line below the header while they fit.
		/// </summary>
		internal void LayoutAppointments(AppointmentBaseCollection all) {
			ArrayList list = new ArrayList();
			foreach(Appointment apt in all)
				if(OccurrenceCalculator.Intersects(apt.Interval, interval))
					list.Add(apt);
			list.Sort(Appointment.DefaultComparer);
			appointments.Clear();
			appointmentViewInfos.Clear();
			int height = viewInfo.AppointmentHeight;
			int top = HeaderBounds.Bottom + 1;
			foreach(Appointment apt in list) {
				appointments.Add(apt);
				if(HideAppointments || top + height > bounds.Bottom)
					continue;
				appointmentViewInfos.Add(new AppointmentViewInfo(apt, interval, new Rectangle(bounds.Left + 2, top, bounds.Width - 4, height), viewInfo.View));
				top += height + 1;
			}
		}
	}
	public class HorizontalWeekViewCell : WeekViewCell {
		bool firstVisibleDay;
		bool hideContent;
		public HorizontalWeekViewCell(HorizontalWeekViewInfo week) : base(week.ViewInfo) {
		}
		public bool FirstVisibleDay { get { return firstVisibleDay; } set { firstVisibleDay = value; } }
		public bool HideContent { get { return hideContent; } set { hideContent = value; } }
		protected override bool HideAppointments { get { return hideContent; } }
	}
	public class WeekViewCellCollection : CollectionBase {
		public WeekViewCell this[int index] { get { return (WeekViewCell)List[index]; } }
		public int Add(WeekViewCell cell) {
			return List.Add(cell);
		}
	}
	#endregion
	#region AppointmentViewInfo
	/// <summary>
	/// An appointment's line in a day cell: its times show only on the days where it starts or
	/// ends, and it gets a border when it spans several days or the view asks for one.
	/// </summary>
	public class AppointmentViewInfo {
		Appointment appointment;
		Rectangle bounds;
		bool showStartTime;
		bool showEndTime;
		bool showTimeAsClock;
		bool showBorder;
		public AppointmentViewInfo(Appointment appointment, TimeInterval day, Rectangle bounds, WeekView view) {
			this.appointment = appointment;
			this.bounds = bounds;
			this.showStartTime = view.ShowStartTime && !appointment.AllDay && appointment.Start >= day.Start;
			this.showEndTime = view.ShowEndTime && !appointment.AllDay && appointment.End <= day.End;
			this.showTimeAsClock = view.ShowTimeAsClock;
			this.showBorder = !appointment.SameDay || view.ShowBordersForSameDayAppointments;
		}
		public Appointment Appointment { get { return appointment; } }
		public Rectangle Bounds { get { return bounds; } }
		public bool ShowStartTime { get { return showStartTime; } }
		public bool ShowEndTime { get { return showEndTime; } }
		public bool ShowTimeAsClock { get { return showTimeAsClock; } }
		public bool ShowBorder { get { return showBorder; } }
		/// <summary>
		/// The subject, after the start and end times unless they are drawn as clocks.
		/// </summary>
		public string Text {
			get {
				string text = appointment.Subject;
				if(!showTimeAsClock && showEndTime)
					text = appointment.End.ToString("t") + " " + text;
				if(!showTimeAsClock && showStartTime)
					text = appointment.Start.ToString("t") + " " + text;
				return text;
			}
		}
	}
	#endregion
}
