using System;
using System.Collections;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.Drawing {
	#region Painters
	/// <summary>
	/// Makes the painters of the views.
	/// </summary>
	public class SchedulerPaintStyle {
		public virtual ViewPainterBase CreateWeeksPainter(WeekView view) {
			return new WeekViewPainter();
		}
		public virtual ViewPainterBase CreateMonthPainter(MonthView view) {
			return new WeekViewPainter();
		}
	}
	public abstract class ViewPainterBase {
		public abstract void Draw(GraphicsCache cache, SchedulerViewInfoBase viewInfo);
	}
	/// <summary>
	/// Draws the day cells of a week or month view with their headers and appointments.
	/// </summary>
	public class WeekViewPainter : ViewPainterBase {
		public override void Draw(GraphicsCache cache, SchedulerViewInfoBase viewInfo) {
			WeekViewInfo info = (WeekViewInfo)viewInfo;
			cache.FillRectangle(SystemColors.Window, info.Bounds);
			foreach(HorizontalWeekViewInfo week in info.Weeks)
				foreach(WeekViewCell cell in week.Cells)
					DrawCell(cache, cell);
		}
		/// <summary>
		/// The selected day gets the selection's colours in its header.
		/// </summary>
		protected virtual void DrawCell(GraphicsCache cache, WeekViewCell cell) {
			WeekView view = cell.ViewInfo.View;
			Rectangle bounds = cell.Bounds;
			Rectangle header = cell.HeaderBounds;
			bool selected = view.SelectionController.SelectedInterval.Contains(cell.Interval);
			cache.FillRectangle(cell.BackgroundColor, bounds);
			cache.FillRectangle(selected ? view.Appearance.Selection.GetBackColor() : cell.Colors[2], header);
			cache.FillRectangle(cell.Colors[3], new Rectangle(header.Left, header.Bottom - 1, header.Width, 1));
			AppearanceObject captionAppearance = view.Appearance.CellHeader;
			if(selected) {
				captionAppearance = new AppearanceObject(captionAppearance);
				captionAppearance.ForeColor = view.Appearance.Selection.GetForeColor();
			}
			captionAppearance.DrawString(cache, cell.Header.Caption, Rectangle.Inflate(header, -2, 0));
			cache.DrawRectangle(cache.GetPen(cell.BorderColor), new Rectangle(bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1));
			foreach(AppointmentViewInfo aptInfo in cell.AppointmentViewInfos)
				DrawAppointment(cache, view, aptInfo);
		}
		/// <summary>
		/// An appointment is filled with its own back colour when one is assigned, else with the
		/// colour of its label.
		/// </summary>
		protected virtual void DrawAppointment(GraphicsCache cache, WeekView view, AppointmentViewInfo aptInfo) {
			Appointment apt = aptInfo.Appointment;
			AppearanceObject appearance = view.Appearance.Appointment;
			Rectangle bounds = aptInfo.Bounds;
			Color backColor = apt.AppearanceAssigned && !apt.Appearance.BackColor.IsEmpty ? apt.Appearance.BackColor : GetLabelColor(view, apt);
			cache.FillRectangle(backColor, bounds);
			if(aptInfo.ShowBorder)
				cache.DrawRectangle(appearance.GetBorderPen(cache), new Rectangle(bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1));
			Rectangle textBounds = Rectangle.Inflate(bounds, -2, 0);
			if(aptInfo.ShowTimeAsClock) {
				if(aptInfo.ShowStartTime)
					textBounds = DrawClock(cache, appearance, textBounds, apt.Start);
				if(aptInfo.ShowEndTime)
					textBounds = DrawClock(cache, appearance, textBounds, apt.End);
			}
			appearance.DrawString(cache, aptInfo.Text, textBounds);
		}
		Color GetLabelColor(WeekView view, Appointment apt) {
			AppointmentLabelCollection labels = view.Control.Storage.Appointments.Labels;
			return apt.LabelId >= 0 && apt.LabelId < labels.Count ? labels[apt.LabelId].Color : Color.White;
		}
		/// <summary>
		/// Draws a clock face showing the time at the left of the bounds and returns the bounds
		/// left beside it.
		/// </summary>
		protected Rectangle DrawClock(GraphicsCache cache, AppearanceObject appearance, Rectangle bounds, DateTime time) {
			int size = Math.Max(4, bounds.Height - 4);
			Rectangle face = new Rectangle(bounds.Left, bounds.Top + (bounds.Height - size) / 2, size, size);
			Pen pen = appearance.GetForePen(cache);
			cache.Graphics.FillEllipse(Brushes.White, face);
			cache.Graphics.DrawEllipse(pen, face);
			PointF center = new PointF(face.Left + size / 2f, face.Top + size / 2f);
			DrawHand(cache, pen, center, size * 0.3f, (time.Hour % 12 + time.Minute / 60f) / 12f);
			DrawHand(cache, pen, center, size * 0.45f, time.Minute / 60f);
			return new Rectangle(face.Right + 2, bounds.Top, Math.Max(0, bounds.Right - face.Right - 2), bounds.Height);
		}
		static void DrawHand(GraphicsCache cache, Pen pen, PointF center, float length, float turn) {
			double angle = turn * 2 * Math.PI;
			cache.Graphics.DrawLine(pen, center, new PointF(center.X + (float)(length * Math.Sin(angle)), center.Y - (float)(length * Math.Cos(angle))));
		}
	}
	#endregion
	#region TimeRulerPainter
	/// <summary>
	/// Draws a time ruler: background, header with the ruler's caption, the separator lines and
	/// time captions of its rows, and its right border.
	/// </summary>
	public class TimeRulerPainter {
		public virtual int RightBorderWidth { get { return 2; } }
		public virtual void Draw(GraphicsCache cache, TimeRulerViewInfo info) {
			info.Cache = cache;
			DrawBackground(info);
			DrawHeader(info);
			AppearanceObject appearance = new AppearanceObject();
			appearance.TextOptions.HAlignment = HorzAlignment.Center;
			appearance.DrawString(cache, info.Ruler.Caption, info.HeaderBounds);
			foreach(TimeSeparatorLine line in info.SeparatorLines)
				cache.FillRectangle(line.SkinElementName == TimeRulerViewInfo.HourLine ? SystemColors.ControlDark : SystemColors.ControlLight, line.Bounds);
			appearance.TextOptions.HAlignment = HorzAlignment.Far;
			appearance.TextOptions.VAlignment = VertAlignment.Top;
			foreach(TimeRulerTimeCaption caption in info.Captions)
				appearance.DrawString(cache, caption.Caption, caption.Bounds);
			if(info.Ruler.ShowCurrentTime)
				DrawCurrentTime(info);
			DrawRightBorder(info);
		}
		/// <summary>
		/// A line across the rows at the current time of day.
		/// </summary>
		protected virtual void DrawCurrentTime(TimeRulerViewInfo info) {
			Rectangle bounds = info.Bounds;
			int height = bounds.Bottom - info.HeaderBounds.Bottom;
			int top = info.HeaderBounds.Bottom + (int)(height * DateTime.Now.TimeOfDay.Ticks / DateTimeHelper.DaySpan.Ticks);
			info.Cache.FillRectangle(Color.Red, new Rectangle(bounds.Left, top, bounds.Width, 1));
		}
		protected virtual void DrawBackground(TimeRulerViewInfo info) {
			info.Cache.FillRectangle(SystemColors.Control, info.Bounds);
		}
		protected virtual void DrawHeader(TimeRulerViewInfo info) {
			info.Cache.FillRectangle(SystemColors.ControlLight, info.HeaderBounds);
		}
		protected virtual void DrawRightBorder(TimeRulerViewInfo info) {
			Rectangle bounds = info.Bounds;
			info.Cache.FillRectangle(SystemColors.ControlDark, new Rectangle(bounds.Right - RightBorderWidth, bounds.Top, RightBorderWidth, bounds.Height));
		}
	}
	#endregion
	#region TimeRulerViewInfo
	/// <summary>
	/// The layout of a time ruler beside a day layout: a header, then one row for each step of
	/// the day's time scale, each with its time caption and the separator line at its top.
	/// The rows go by local time; their captions give the time in the ruler's zone.
	/// </summary>
	public abstract class TimeRulerViewInfo {
		public const string HourLine = "HourLine";
		public const string MinuteLine = "MinuteLine";
		TimeRuler ruler;
		DayViewInfo viewInfo;
		TimeRulerPainter painter;
		bool fullTimeSeparatorLinesWidth;
		Rectangle bounds;
		Rectangle headerBounds;
		GraphicsCache cache;
		ArrayList captions = new ArrayList();
		ArrayList separatorLines = new ArrayList();
		protected TimeRulerViewInfo(TimeRuler ruler, DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost) {
			this.ruler = ruler;
			this.viewInfo = viewInfo;
			this.painter = painter;
			this.fullTimeSeparatorLinesWidth = fullTimeSeparatorLinesWidth;
		}
		public TimeRuler Ruler { get { return ruler; } }
		public DayViewInfo ViewInfo { get { return viewInfo; } }
		public TimeRulerPainter Painter { get { return painter; } }
		public bool FullTimeSeparatorLinesWidth { get { return fullTimeSeparatorLinesWidth; } }
		public Rectangle Bounds { get { return bounds; } }
		public Rectangle HeaderBounds { get { return headerBounds; } }
		public GraphicsCache Cache { get { return cache; } internal set { cache = value; } }
		public ArrayList Captions { get { return captions; } }
		public ArrayList SeparatorLines { get { return separatorLines; } }
		public void CalcLayout(Rectangle bounds, int headerHeight) {
			this.bounds = bounds;
			this.headerBounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, headerHeight);
			captions.Clear();
			separatorLines.Clear();
			long scale = viewInfo.TimeScale.Ticks;
			int count = (int)(DateTimeHelper.DaySpan.Ticks / scale);
			int width = bounds.Width - painter.RightBorderWidth;
			int height = bounds.Height - headerHeight;
			TimeSpan offset = ruler.GetTimeZoneOffset();
			for(int i = 0; i < count; i++) {
				int top = headerBounds.Bottom + height * i / count;
				int bottom = headerBounds.Bottom + height * (i + 1) / count;
				CalcRow(DateTime.Today.Add(new TimeSpan(scale * i) + offset).TimeOfDay, new Rectangle(bounds.Left, top, width, bottom - top));
			}
		}
		protected abstract void CalcRow(TimeSpan time, Rectangle bounds);
		protected void AddCaption(string caption, Rectangle bounds) {
			TimeRulerTimeCaption item = new TimeRulerTimeCaption();
			item.Caption = caption;
			item.Bounds = bounds;
			captions.Add(item);
		}
		protected void AddSeparatorLine(string skinElementName, int left, int top, int right) {
			TimeSeparatorLine line = new TimeSeparatorLine();
			line.SkinElementName = skinElementName;
			line.Bounds = new Rectangle(left, top, right - left, 1);
			separatorLines.Add(line);
		}
		/// <summary>
		/// The hour in the 12-hour form with AM or PM when the ruler always shows the designator,
		/// else in the 24-hour form, followed by the minutes when asked for.
		/// </summary>
		protected string FormatHour(TimeSpan time, bool showMinutes) {
			bool designator = ruler.AlwaysShowTimeDesignator;
			string format = (designator ? "h" : "H") + (showMinutes ? ":mm" : string.Empty) + (designator ? " tt" : string.Empty);
			return DateTime.Today.Add(time).ToString(format.Length == 1 ? "%" + format : format);
		}
	}
	/// <summary>
	/// One row an hour, captioned with the hour.
	/// </summary>
	public class TimeRulerHourViewInfo : TimeRulerViewInfo {
		public TimeRulerHourViewInfo(TimeRuler ruler, DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost)
			: base(ruler, viewInfo, painter, fullTimeSeparatorLinesWidth, rightmost) {
		}
		protected override void CalcRow(TimeSpan time, Rectangle bounds) {
			AddSeparatorLine(HourLine, bounds.Left, bounds.Top, bounds.Right);
			AddCaption(FormatHour(time, Ruler.ShowMinutes), bounds);
		}
	}
	/// <summary>
	/// Rows shorter or longer than an hour: the left half names the hour where one starts, the
	/// right half gives each row's minutes. Lines between the rows of one hour span the right
	/// half only, unless the separator lines take the full width.
	/// </summary>
	public class TimeRulerMinutesViewInfo : TimeRulerViewInfo {
		public TimeRulerMinutesViewInfo(TimeRuler ruler, DayViewInfo viewInfo, TimeRulerPainter painter, bool fullTimeSeparatorLinesWidth, bool rightmost)
			: base(ruler, viewInfo, painter, fullTimeSeparatorLinesWidth, rightmost) {
		}
		protected override void CalcRow(TimeSpan time, Rectangle bounds) {
			int middle = bounds.Left + bounds.Width / 2;
			bool hourStart = time.Minutes == 0;
			AddSeparatorLine(hourStart ? HourLine : MinuteLine, hourStart || FullTimeSeparatorLinesWidth ? bounds.Left : middle, bounds.Top, bounds.Right);
			if(hourStart)
				AddCaption(FormatHour(time, false), new Rectangle(bounds.Left, bounds.Top, middle - bounds.Left, bounds.Height));
			AddCaption(time.Minutes.ToString("00"), new Rectangle(middle, bounds.Top, bounds.Right - middle, bounds.Height));
		}
	}
	#endregion
}
