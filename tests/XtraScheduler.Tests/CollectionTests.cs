/*
 * Checks ordering comparers, batched change notifications, and interval collections that either
 * snap to whole days, weeks or months or merge and split free time ranges. Dates come from a March
 * 2024 helper. Spans renders a collection as "[MMdd HH-MMdd HH]" pieces, so a single string
 * assertion checks every interval and their order.
 */
using System;
using System.Collections;
using DevExpress.XtraScheduler;
using Xunit;

namespace XtraScheduler.Tests {
	public class CollectionTests {
		/// <summary>
		/// Builds a March 2024 time; 4 March 2024 is a Monday.
		/// </summary>
		static DateTime Day(int day, int hour) {
			return new DateTime(2024, 3, day, hour, 0, 0);
		}
		static string Spans(TimeIntervalCollection intervals) {
			string result = string.Empty;
			for(int i = 0; i < intervals.Count; i++)
				result += string.Format("[{0:MMdd HH}-{1:MMdd HH}]", intervals[i].Start, intervals[i].End);
			return result;
		}

		[Fact]
		public void ComparersOrderAppointmentsAndReminders() {
			Appointment early = new Appointment(Day(4, 9), TimeSpan.FromHours(1));
			Appointment earlyLonger = new Appointment(Day(4, 9), TimeSpan.FromHours(2));
			Appointment late = new Appointment(Day(4, 11), TimeSpan.FromHours(1));
			Appointment allDay = new Appointment(Day(4, 0), TimeSpan.FromDays(1));
			allDay.AllDay = true;
			Appointment severalDays = new Appointment(Day(4, 10), TimeSpan.FromDays(2));
			Appointment topMost = new Appointment(Day(1, 0), TimeSpan.FromDays(5));
			topMost.TopMost = true;
			ArrayList list = new ArrayList(new Appointment[] { topMost, late, allDay, early, severalDays, earlyLonger });
			list.Sort(Appointment.DefaultComparer);
			// Expected order: the two-day appointment, then the all-day one, then same-day ones by
			// start with the longer of the two 9:00 starts first, and the TopMost one last
			// although it starts earliest.
			Assert.Equal(new object[] { severalDays, allDay, earlyLonger, early, late, topMost }, list.ToArray());
			late.HasReminder = true;
			early.HasReminder = true;
			list = new ArrayList(new Reminder[] { late.Reminder, early.Reminder });
			list.Sort(new ReminderComparer());
			// The reminder for the 9:00 appointment sorts ahead of the one for 11:00.
			Assert.Same(early.Reminder, list[0]);
		}

		[Fact]
		public void NotificationCollectionReportsEachBatchOnce() {
			TimeIntervalCollection intervals = new TimeIntervalCollection();
			int changing = 0, changed = 0;
			intervals.CollectionChanging += delegate { changing++; };
			intervals.CollectionChanged += delegate { changed++; };
			intervals.BeginUpdate();
			intervals.Add(new TimeInterval(Day(5, 9), Day(5, 10)));
			intervals.Add(new TimeInterval(Day(4, 9), Day(4, 10)));
			// Two adds inside one update batch raise one Changing event and one Changed event.
			intervals.EndUpdate();
			Assert.Equal(new int[] { 1, 1 }, new int[] { changing, changed });
			// Start and End are the earliest start and the latest end, whatever the insertion
			// order.
			Assert.Equal(Day(4, 9), intervals.Start);
			Assert.Equal(Day(5, 10), intervals.End);
			intervals.Clear();
			// Clearing an already empty collection raises no further events, so the counts stop at
			// two.
			intervals.Clear();
			Assert.Equal(new int[] { 2, 2 }, new int[] { changing, changed });
		}

		[Fact]
		public void FixedDurationCollectionsAddRemoveAndShift() {
			DayIntervalCollection days = new DayIntervalCollection();
			days.Add(new TimeInterval(Day(4, 10), Day(6, 0)));
			days.Add(new TimeInterval(Day(5, 8), Day(5, 9)));
			// Each whole day the input touches is stored once: 10:00 on 4 March to the 6th yields
			// 4 and 5 March, and the 5 March hour adds nothing.
			Assert.Equal("[0304 00-0305 00][0305 00-0306 00]", Spans(days));
			days.Shift(TimeSpan.FromDays(1));
			Assert.Equal(Day(5, 0), days.Start);
			Assert.Equal(Day(7, 0), days.End);
			// Shifting moves every day together: +1 gives 5 to 7 March, then -4 gives 1 to 3
			// March.
			days.Shift(TimeSpan.FromDays(-4));
			Assert.Equal(Day(1, 0), days.Start);
			days.Remove(new TimeInterval(Day(1, 0), Day(2, 0)));
			Assert.Equal("[0302 00-0303 00]", Spans(days));
			// 10:00 on the 10th to 14:00 on the 11th widens to the full days 10 and 11.
			days.Add(new TimeInterval(Day(10, 10), Day(11, 14)));
			Assert.Equal("[0302 00-0303 00][0310 00-0311 00][0311 00-0312 00]", Spans(days));

			WeekIntervalCollection weeks = new WeekIntervalCollection();
			weeks.FirstDayOfWeek = DayOfWeek.Sunday;
			weeks.Add(new TimeInterval(Day(6, 0), Day(7, 0)));
			// With Sunday as the first day, Wednesday 6 March falls in the week that starts Sunday
			// 3 March.
			Assert.Equal(Day(3, 0), weeks.Start);
			weeks.CompressWeekend = true;
			weeks.SetContent(new TimeInterval(Day(6, 0), Day(20, 0)));
			// With CompressWeekend the weeks start on Monday instead, and 6 to 20 March needs
			// three of them.
			Assert.Equal("[0304 00-0311 00][0311 00-0318 00][0318 00-0325 00]", Spans(weeks));

			MonthIntervalCollection months = new MonthIntervalCollection();
			months.Add(new TimeInterval(Day(15, 0), new DateTime(2024, 4, 10)));
			// 15 March to 10 April covers March and April in full.
			Assert.Equal("[0301 00-0401 00][0401 00-0501 00]", Spans(months));
			months.Remove(new TimeInterval(Day(1, 0), new DateTime(2024, 4, 1)));
			Assert.Equal(new DateTime(2024, 4, 1), months.Start);
			months.Add(new TimeInterval(new DateTime(2024, 4, 20), new DateTime(2024, 5, 1, 10, 0, 0)));
			// An end at 10:00 on 1 May pulls in all of May, so the collection ends on 1 June.
			Assert.Equal(new DateTime(2024, 6, 1), months.End);
		}

		[Fact]
		public void IntervalsUniteAndSubtract() {
			TimeIntervalCollectionEx intervals = new TimeIntervalCollectionEx();
			intervals.Add(new TimeInterval(Day(4, 9), Day(4, 11)));
			intervals.Add(new TimeInterval(Day(4, 13), Day(4, 15)));
			intervals.Add(new TimeInterval(Day(4, 10), Day(4, 14)));
			intervals.Add(new TimeInterval(Day(4, 8), Day(4, 9)));
			intervals.Add(new TimeInterval(Day(4, 10), Day(4, 11)));
			// Overlapping and touching intervals merge: 10–14 joins 9–11 and 13–15, 8–9 touches at
			// 9, and 10–11 lies inside, leaving 8–15.
			Assert.Equal("[0304 08-0304 15]", Spans(intervals));
			intervals.Remove(new TimeInterval(Day(4, 11), Day(4, 12)));
			// Removing 11–12 splits the span; 15–16 only touches its end and changes nothing.
			intervals.Remove(new TimeInterval(Day(4, 15), Day(4, 16)));
			Assert.Equal("[0304 08-0304 11][0304 12-0304 15]", Spans(intervals));
			TimeInterval workDay = new TimeInterval(Day(4, 9), Day(4, 17));
			Assert.Equal("[0304 09-0304 12][0304 13-0304 17]", Spans(workDay.Subtract(new TimeInterval(Day(4, 12), Day(4, 13)))));
			Assert.Equal("[0304 12-0304 17]", Spans(workDay.Subtract(new TimeInterval(Day(4, 8), Day(4, 12)))));
			// Subtracting an interval that covers the whole work day leaves nothing.
			Assert.Empty(workDay.Subtract(new TimeInterval(Day(4, 8), Day(4, 18))));
			Assert.Equal(new TimeInterval(Day(4, 8), Day(4, 17)), TimeInterval.Union(workDay, new TimeInterval(Day(4, 8), Day(4, 10))));
		}
	}
}
