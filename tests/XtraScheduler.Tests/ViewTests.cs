/*
 * Tests the scheduler's month view: the dates it shows, how it lays out its cells, which
 * appointments each cell holds, its date scroll bar, the time ruler and the painters. MonthControl
 * builds a control at a fixed start date under a chosen culture. Cell and Subjects then read its
 * layout back through MonthView.ViewInfo. Several tests change the thread culture, and the class
 * restores it in Dispose after each test. Pixel checks draw the view or ruler into a Bitmap
 * through a GraphicsCache and read single pixels back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using Xunit;

namespace XtraScheduler.Tests {
	public class ViewTests : IDisposable {
		/// <summary>
		/// Captured when the test instance is created, before MonthControl or a ruler test changes
		/// the culture, so that Dispose can put it back and a changed culture does not reach later
		/// tests.
		/// </summary>
		readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		public void Dispose() {
			Thread.CurrentThread.CurrentCulture = culture;
		}
		/// <summary>
		/// Every test date falls in one fixed year, so weekdays and week boundaries are the same on
		/// every run.
		/// </summary>
		static DateTime Day(int month, int day, int hour) {
			return new DateTime(2024, month, day, hour, 0, 0);
		}
		/// <summary>
		/// The culture is set before the control is built because it decides the first day of the
		/// week. storage may be null when a test only checks dates or layout.
		/// </summary>
		static SchedulerControl MonthControl(string cultureName, SchedulerStorage storage) {
			Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureName);
			SchedulerControl control = new SchedulerControl();
			control.Size = new Size(1400, 500);
			control.Storage = storage;
			control.Start = Day(3, 13, 0);
			control.ActiveViewType = SchedulerViewType.Month;
			return control;
		}
		/// <summary>
		/// week is the row of the month view and day is the cell within it. With the weekend
		/// compressed, Saturday is cell 5 and Sunday is cell 6.
		/// </summary>
		static WeekViewCell Cell(SchedulerControl control, int week, int day) {
			return control.MonthView.ViewInfo.Weeks[week].Cells[day];
		}
		/// <summary>
		/// Gives the cell's subjects in order, each in brackets, and an empty string for a cell
		/// with no appointments.
		/// </summary>
		static string Subjects(WeekViewCell cell) {
			string result = string.Empty;
			foreach(Appointment apt in cell.Appointments)
				result += "[" + apt.Subject + "]";
			return result;
		}

		[Fact]
		public void VisibleIntervalsFollowTheDateAndTheFirstDayOfWeek() {
			MonthView view = MonthControl("en-US", null).MonthView;
			// With en-US and a compressed weekend the weeks start on Monday, Day(3, 11, 0). Five
			// weeks are 35 days, so the end is Day(4, 15, 0).
			Assert.Equal(5, view.VisibleIntervals.Count);
			Assert.Equal(Day(3, 11, 0), view.VisibleIntervals.Start);
			Assert.Equal(Day(4, 15, 0), view.VisibleIntervals.End);
			// Uncompressed, the en-US week starts on Sunday, Day(3, 10, 0). Two weeks later is
			// Day(3, 24, 0).
			view.CompressWeekend = false;
			Assert.Equal(Day(3, 10, 0), view.VisibleIntervals.Start);
			view.WeekCount = 2;
			Assert.Equal(Day(3, 24, 0), view.VisibleIntervals.End);
			// de-DE weeks start on Monday, so even uncompressed the start stays Day(3, 11, 0). The
			// week view puts Sunday Day(3, 17, 0) into the Monday-to-Monday week.
			view = MonthControl("de-DE", null).MonthView;
			view.CompressWeekend = false;
			Assert.Equal(Day(3, 11, 0), view.VisibleIntervals.Start);
			Assert.Equal(new TimeInterval(Day(3, 11, 0), Day(3, 18, 0)), view.Control.WeekView.CalcVisibleInterval(Day(3, 17, 0)));
		}

		[Fact]
		public void CompressedWeekendSharesOneColumn() {
			SchedulerControl control = MonthControl("en-US", null);
			WeekViewCell saturday = Cell(control, 0, 5), sunday = Cell(control, 0, 6);
			Assert.Equal(DayOfWeek.Saturday, saturday.Interval.Start.DayOfWeek);
			// Saturday and Sunday share a column: Sunday starts where Saturday ends, one above the
			// other.
			Assert.Equal(saturday.Bounds.Left, sunday.Bounds.Left);
			Assert.Equal(saturday.Bounds.Bottom, sunday.Bounds.Top);
			// The shared column is as wide as the Friday column, within one pixel.
			Assert.Equal(Cell(control, 0, 4).Bounds.Width, saturday.Bounds.Width, 1.0);
			control.MonthView.CompressWeekend = false;
			Assert.Equal(DayOfWeek.Sunday, Cell(control, 0, 0).Interval.Start.DayOfWeek);
			Assert.Equal(Cell(control, 0, 0).Bounds.Height, Cell(control, 0, 6).Bounds.Height);
			// Seven equal columns, so the second column starts one seventh of the way across,
			// within one pixel.
			Assert.Equal(control.MonthView.ViewInfo.Bounds.Width / 7, Cell(control, 0, 1).Bounds.Left, 1.0);
			// Hiding the weekend leaves five cells per week, starting on Monday.
			control.MonthView.ShowWeekend = false;
			Assert.Equal(5, control.MonthView.ViewInfo.Weeks[0].Cells.Count);
			Assert.Equal(DayOfWeek.Monday, Cell(control, 0, 0).Interval.Start.DayOfWeek);
		}

		[Fact]
		public void CellHoldsTheAppointmentsOfItsDay() {
			SchedulerStorage storage = new SchedulerStorage();
			storage.Appointments.Add(new Appointment(Day(3, 12, 9), Day(3, 12, 10), "meeting"));
			// A weekly pattern on Wednesdays, so its occurrences land in cell 2 of each week.
			Appointment weekly = new Appointment(AppointmentType.Pattern, Day(3, 13, 8), TimeSpan.FromHours(1), "weekly");
			weekly.RecurrenceInfo.Type = RecurrenceType.Weekly;
			weekly.RecurrenceInfo.WeekDays = WeekDays.Wednesday;
			storage.Appointments.Add(weekly);
			SchedulerControl control = MonthControl("en-US", storage);
			// Added after the control is bound, so the asserts also check that the view picks up
			// new appointments.
			storage.Appointments.Add(new Appointment(Day(3, 14, 10), Day(3, 15, 12), "trip"));
			Assert.Equal("[meeting]", Subjects(Cell(control, 0, 1)));
			Assert.Equal("[weekly]", Subjects(Cell(control, 0, 2)));
			Assert.Equal("[weekly]", Subjects(Cell(control, 1, 2)));
			// The trip runs from Thursday to Friday, so it appears in cells 3 and 4 and not in the
			// weekend cell 5.
			Assert.Equal("[trip]", Subjects(Cell(control, 0, 3)));
			Assert.Equal("[trip]", Subjects(Cell(control, 0, 4)));
			Assert.Equal("", Subjects(Cell(control, 0, 5)));
			AppointmentViewInfo first = (AppointmentViewInfo)Cell(control, 0, 3).AppointmentViewInfos[0];
			AppointmentViewInfo last = (AppointmentViewInfo)Cell(control, 0, 4).AppointmentViewInfos[0];
			// The trip's first day shows its start time and its last day shows its end time, both
			// in en-US time format.
			Assert.Equal("10:00 AM trip", first.Text);
			Assert.Equal("12:00 PM trip", last.Text);
			Assert.True(first.ShowBorder);
			// The trip that spans days has a border; the one-hour meeting does not.
			Assert.False(((AppointmentViewInfo)Cell(control, 0, 1).AppointmentViewInfos[0]).ShowBorder);
		}

		[Fact]
		public void ControlFollowsTheChangesOfItsAppointments() {
			SchedulerStorage storage = new SchedulerStorage();
			Appointment lunch = new Appointment(Day(3, 11, 12), TimeSpan.FromHours(1), "Lunch");
			Appointment weekly = new Appointment(AppointmentType.Pattern, Day(3, 13, 8), TimeSpan.FromHours(1), "weekly");
			weekly.RecurrenceInfo.Type = RecurrenceType.Weekly;
			weekly.RecurrenceInfo.WeekDays = WeekDays.Wednesday;
			storage.Appointments.AddRange(new Appointment[] { lunch, weekly });
			SchedulerControl control = MonthControl("en-US", storage);
			// Moving Lunch from Monday to Tuesday after binding must empty cell 0 and fill cell 1.
			lunch.Start = Day(3, 12, 12);
			Assert.Equal("", Subjects(Cell(control, 0, 0)));
			Assert.Equal("[Lunch]", Subjects(Cell(control, 0, 1)));
			// An occurrence of the weekly pattern. Deleting it and then restoring it through the
			// storage removes it from the cell and brings it back.
			Appointment occurrence = Cell(control, 0, 2).Appointments[0];
			occurrence.Delete();
			Assert.Equal("", Subjects(Cell(control, 0, 2)));
			storage.Appointments.RestoreOccurrence(occurrence);
			Assert.Equal("[weekly]", Subjects(Cell(control, 0, 2)));
		}

		[Fact]
		public void DateScrollBarBesideTheViewScrollsAWeekAStep() {
			SchedulerControl control = MonthControl("en-US", null);
			// The scroll bar belongs to the view but is hosted in the control's Controls, at the
			// view's right edge.
			ScrollBarBase scrollBar = control.MonthView.ScrollController.ScrollBar;
			Assert.True(control.Controls.Contains(scrollBar));
			Assert.Equal(control.MonthView.ViewInfo.Bounds.Right, scrollBar.Left);
			// One SmallChange is one week: Start goes from Day(3, 13, 0) to Day(3, 20, 0), and the
			// visible weeks then begin on Monday Day(3, 18, 0).
			scrollBar.Value += scrollBar.SmallChange;
			Assert.Equal(Day(3, 20, 0), control.Start);
			Assert.Equal(Day(3, 18, 0), control.MonthView.VisibleIntervals.Start);
			// Two steps back from Day(3, 20, 0) is 14 days, giving Day(3, 6, 0).
			scrollBar.Value -= 2 * scrollBar.SmallChange;
			Assert.Equal(Day(3, 6, 0), control.Start);
			// Switching views swaps the month view's scroll bar for the week view's own.
			control.ActiveViewType = SchedulerViewType.Week;
			Assert.False(control.Controls.Contains(scrollBar));
			Assert.True(control.Controls.Contains(control.WeekView.ScrollController.ScrollBar));
		}

		[Fact]
		public void TimeRulerViewInfoFollowsTheTimeScale() {
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			TimeRuler ruler = new TimeRuler();
			TimeRulerPainter painter = new TimeRulerPainter();
			// A one-hour scale gives hour view info; a two-hour scale gives minutes view info.
			Assert.IsType<TimeRulerHourViewInfo>(ruler.CreateViewInfo(new DayViewInfo(TimeSpan.FromHours(1)), painter, false, true));
			Assert.IsType<TimeRulerMinutesViewInfo>(ruler.CreateViewInfo(new DayViewInfo(TimeSpan.FromHours(2)), painter, false, true));
			TimeRulerViewInfo info = ruler.CreateViewInfo(new DayViewInfo(TimeSpan.FromMinutes(30)), painter, false, true);
			info.CalcLayout(new Rectangle(0, 0, 60, 980), 20);
			// The asserts expect 72 captions, three per hour over 24 hours. So index 27 (9 × 3) is
			// the hour caption "9" and index 29 is that hour's "30".
			Assert.Equal(72, info.Captions.Count);
			Assert.Equal("9", ((TimeRulerTimeCaption)info.Captions[27]).Caption);
			Assert.Equal("30", ((TimeRulerTimeCaption)info.Captions[29]).Caption);
			Assert.Equal(29, ((TimeSeparatorLine)info.SeparatorLines[19]).Bounds.Left);
			ruler.AlwaysShowTimeDesignator = true;
			// With the time designator always shown on an hour scale, caption 13 reads "1 PM" in
			// en-US.
			info = ruler.CreateViewInfo(new DayViewInfo(TimeSpan.FromHours(1)), painter, true, true);
			info.CalcLayout(new Rectangle(0, 0, 60, 980), 20);
			Assert.Equal("1 PM", ((TimeRulerTimeCaption)info.Captions[13]).Caption);
		}

		[Fact]
		public void TimeRulerCaptionsTheHoursOfItsZoneAndMarksTheCurrentTime() {
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			TimeRuler ruler = new TimeRuler();
			// The custom zone is five hours ahead of local time at this moment. The first caption,
			// local midnight, therefore reads "5", and caption 19 reads "0" because 19 + 5 = 24.
			TimeSpan ahead = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow) + TimeSpan.FromHours(5);
			ruler.TimeZone = new SchedulerTimeZone(TimeZoneInfo.CreateCustomTimeZone("Ahead", ahead, "Ahead", "Ahead"));
			ruler.ShowCurrentTime = false;
			TimeRulerViewInfo info = ruler.CreateViewInfo(new DayViewInfo(TimeSpan.FromHours(1)), new TimeRulerPainter(), false, true);
			info.CalcLayout(new Rectangle(0, 0, 60, 500), 20);
			Assert.Equal("5", ((TimeRulerTimeCaption)info.Captions[0]).Caption);
			Assert.Equal("0", ((TimeRulerTimeCaption)info.Captions[19]).Caption);
			using(Bitmap bitmap = new Bitmap(60, 500))
			using(Graphics graphics = Graphics.FromImage(bitmap))
			using(GraphicsCache cache = new GraphicsCache(graphics)) {
				// Current-time row: 20 header pixels plus the remaining 480 pixels scaled by the
				// fraction of the day gone by. At noon, for example, this gives 20 + 240 = 260.
				int now = 20 + (int)(480 * DateTime.Now.TimeOfDay.Ticks / TimeSpan.TicksPerDay);
				// The same layout is drawn twice; only ShowCurrentTime changes, and only the
				// second drawing puts red at that row.
				info.Painter.Draw(cache, info);
				Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(5, now).ToArgb());
				ruler.ShowCurrentTime = true;
				info.Painter.Draw(cache, info);
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(5, now).ToArgb());
			}
		}

		[Fact]
		public void PaintersDrawOntoABitmap() {
			SchedulerStorage storage = new SchedulerStorage();
			Appointment apt = new Appointment(Day(3, 12, 9), Day(3, 12, 10), "a");
			// Label 1 is set so that the appointment is drawn in that label's color.
			apt.LabelId = 1;
			storage.Appointments.Add(apt);
			SchedulerControl control = MonthControl("en-US", storage);
			WeekViewAppearance appearance = control.MonthView.Appearance;
			using(Bitmap bitmap = new Bitmap(1400, 500)) {
				using(Graphics graphics = Graphics.FromImage(bitmap))
				using(GraphicsCache cache = new GraphicsCache(graphics))
					control.ActiveView.Painter.Draw(cache, control.ActiveView.ViewInfo);
				// Cell (0, 0) is Day(3, 11, 0), in March. Cell (3, 0) is three weeks later, Day(4,
				// 1, 0), in April. Pixels are read near the bottom left, away from headers and
				// appointments.
				Rectangle march = Cell(control, 0, 0).Bounds, april = Cell(control, 3, 0).Bounds;
				Rectangle aptBounds = ((AppointmentViewInfo)Cell(control, 0, 1).AppointmentViewInfos[0]).Bounds;
				// The March cells use the alternate cell color and the April cells use the normal
				// one.
				Assert.Equal(appearance.AlternateCell.BackColor.ToArgb(), bitmap.GetPixel(march.Left + 5, march.Bottom - 5).ToArgb());
				Assert.Equal(appearance.Cell.BackColor.ToArgb(), bitmap.GetPixel(april.Left + 5, april.Bottom - 5).ToArgb());
				// The pixel just inside the appointment's top-right corner has the label color.
				Assert.Equal(storage.Appointments.Labels[1].Color.ToArgb(), bitmap.GetPixel(aptBounds.Right - 2, aptBounds.Top + 1).ToArgb());
			}
			TimeRulerViewInfo info = new TimeRuler().CreateViewInfo(new DayViewInfo(TimeSpan.FromHours(1)), new TimeRulerWindowsXPPainter(), false, true);
			info.CalcLayout(new Rectangle(0, 0, 60, 500), 20);
			using(Bitmap bitmap = new Bitmap(60, 500)) {
				using(Graphics graphics = Graphics.FromImage(bitmap))
				using(GraphicsCache cache = new GraphicsCache(graphics)) {
					new TimeRulerPainter().Draw(cache, info);
					// The plain ruler painter draws ControlDark at the right edge, x = 59, halfway
					// down; the XP painter draws something else at that pixel.
					Assert.Equal(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(59, 250).ToArgb());
					new TimeRulerWindowsXPPainter().Draw(cache, info);
					Assert.NotEqual(SystemColors.ControlDark.ToArgb(), bitmap.GetPixel(59, 250).ToArgb());
				}
			}
		}
	}
}
