/*
 * Checks how a RecurrenceInfo's type, periodicity, weekdays and day number become occurrence start
 * times, and how the range ends a series. Starts passes the settings to the calculator that
 * OccurrenceCalculator.CreateInstance picks and asks for the first few starts by index.
 * RangeEndsTheSeries changes its RecurrenceInfo after creating the calculator and still gets the
 * new results, so the calculator uses the settings as they stand at each call.
 */
using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Xunit;

namespace XtraScheduler.Tests {
	public class RecurrenceTests {
		static DateTime D(int month, int day, int hour, int minute) {
			return new DateTime(2024, month, day, hour, minute, 0);
		}
		/// <summary>
		/// Only the fields set here vary; range and count keep their defaults, and each start comes
		/// from its zero-based index.
		/// </summary>
		static DateTime[] Starts(RecurrenceType type, DateTime start, int periodicity, WeekDays weekDays, int dayNumber, int count) {
			RecurrenceInfo info = new RecurrenceInfo();
			info.Type = type;
			info.Start = start;
			info.Periodicity = periodicity;
			info.WeekDays = weekDays;
			info.DayNumber = dayNumber;
			OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(info);
			DateTime[] result = new DateTime[count];
			for(int i = 0; i < count; i++)
				result[i] = calculator.CalcOccurrenceStartTime(i);
			return result;
		}

		[Fact]
		public void PatternGivesItsOccurrences() {
			Appointment pattern = AppointmentTests.WeeklyPattern();
			Assert.IsType<WeeklyCalculator>(OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo));
			AppointmentBaseCollection occurrences = AppointmentTests.Occurrences(pattern);
			DateTime[] starts = { D(1, 29, 10, 0), D(2, 1, 10, 0), D(2, 5, 10, 0), D(2, 8, 10, 0), D(2, 12, 10, 0) };
			Assert.Equal(starts.Length, occurrences.Count);
			for(int i = 0; i < starts.Length; i++) {
				// Each occurrence keeps a reference to its pattern and its index, and copies the
				// pattern's duration and subject.
				Assert.Equal(new object[] { AppointmentType.Occurrence, pattern, i, starts[i], TimeSpan.FromHours(1), "Sync" },
					new object[] { occurrences[i].Type, occurrences[i].RecurrencePattern, occurrences[i].RecurrenceIndex, occurrences[i].Start, occurrences[i].Duration, occurrences[i].Subject });
			}
		}

		[Fact]
		public void OccurrenceStartsCrossWeekBoundaries() {
			DateTime wednesday = D(1, 3, 8, 0);
			// From Wednesday 3 January, every second week on Monday and Friday: Friday the 5th,
			// then the week of the 8th is skipped, giving 15, 19 and 29 January.
			Assert.Equal(new DateTime[] { D(1, 5, 8, 0), D(1, 15, 8, 0), D(1, 19, 8, 0), D(1, 29, 8, 0) },
				Starts(RecurrenceType.Weekly, wednesday, 2, WeekDays.Monday | WeekDays.Friday, 1, 4));
			// With weekdays limited to Monday and Friday, the daily starts are 5, 8 and 12
			// January; gaps of 3 and 4 days show that they follow the weekdays, not the 3-day
			// period.
			Assert.Equal(new DateTime[] { D(1, 5, 8, 0), D(1, 8, 8, 0), D(1, 12, 8, 0) },
				Starts(RecurrenceType.Daily, wednesday, 3, WeekDays.Monday | WeekDays.Friday, 1, 3));
			Assert.Equal(new DateTime[] { wednesday, D(1, 10, 8, 0) }, Starts(RecurrenceType.Daily, wednesday, 7, WeekDays.EveryDay, 1, 2));
			// 23:50 on 31 January plus 15 minutes crosses into 1 February at 00:05.
			Assert.Equal(D(2, 1, 0, 5), Starts(RecurrenceType.Minutely, D(1, 31, 23, 50), 15, WeekDays.EveryDay, 1, 2)[1]);
			Assert.Equal(D(1, 2, 2, 0), Starts(RecurrenceType.Hourly, D(1, 1, 22, 0), 4, WeekDays.EveryDay, 1, 2)[1]);
		}

		[Fact]
		public void OccurrenceStartsKeepToMonthEnds() {
			// Day 31 falls back to the month's last day: 29 February in leap 2024, then 30 April.
			Assert.Equal(new DateTime[] { D(1, 31, 9, 0), D(2, 29, 9, 0), D(3, 31, 9, 0), D(4, 30, 9, 0) },
				Starts(RecurrenceType.Monthly, D(1, 31, 9, 0), 1, WeekDays.EveryDay, 31, 4));
			// 15 January is already behind the 20 January start, so the first start is 15 April,
			// three months on, then 15 July.
			Assert.Equal(new DateTime[] { D(4, 15, 0, 0), D(7, 15, 0, 0) }, Starts(RecurrenceType.Monthly, D(1, 20, 0, 0), 3, WeekDays.EveryDay, 15, 2));
			// The month comes from the start (February); day 29 exists only in 2024 and becomes 28
			// in 2025 and 2026.
			Assert.Equal(new DateTime[] { D(2, 29, 0, 0), new DateTime(2025, 2, 28), new DateTime(2026, 2, 28) },
				Starts(RecurrenceType.Yearly, D(2, 1, 0, 0), 1, WeekDays.EveryDay, 29, 3));
		}

		[Fact]
		public void RangeEndsTheSeries() {
			Appointment pattern = new Appointment(AppointmentType.Pattern, D(1, 1, 9, 0), TimeSpan.FromHours(1));
			RecurrenceInfo info = pattern.RecurrenceInfo;
			OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(info);
			TimeInterval january = new TimeInterval(D(1, 1, 0, 0), D(2, 1, 0, 0));
			// A new pattern with no end repeats daily, giving 31 starts in January.
			Assert.Equal(31, calculator.CalcOccurrences(january, pattern).Count);
			info.Range = RecurrenceRange.OccurrenceCount;
			info.OccurrenceCount = 3;
			Assert.Equal(3, calculator.CalcOccurrences(january, pattern).Count);
			Assert.Equal(D(1, 3, 9, 0), calculator.FindNextOccurrenceTimeAfter(D(1, 2, 9, 0), pattern));
			// After the last of three occurrences, the next time is DateTime.MaxValue.
			Assert.Equal(DateTime.MaxValue, calculator.FindNextOccurrenceTimeAfter(D(1, 3, 9, 0), pattern));
			info.Range = RecurrenceRange.EndByDate;
			info.End = D(1, 5, 0, 0);
			// An end at midnight on 5 January still includes the 9:00 occurrence that day, giving
			// five.
			Assert.Equal(5, calculator.CalcOccurrences(january, pattern).Count);
			Assert.Equal(DateTime.MaxValue, calculator.FindNextOccurrenceTimeAfter(D(1, 5, 9, 0), pattern));
		}
	}
}
