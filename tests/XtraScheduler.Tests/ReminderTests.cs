/*
 * Drives a ReminderEngineBase by hand and checks when reminders fall due, how snoozing, dismissing
 * and unhandled alerts move them, and how a recurring pattern's reminder follows its next
 * occurrence. The nested engine calls the timer handler directly, so each Tick is one due check.
 * Times are relative to DateTime.Now, and by default an alert comes 15 minutes before the start.
 */
using System;
using System.Collections;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Xunit;

namespace XtraScheduler.Tests {
	public class ReminderTests {
		/// <summary>
		/// Exposes OnTimerTick so the test decides when reminders are checked.
		/// </summary>
		class TickingReminderEngine : ReminderEngineBase {
			public void Tick() { OnTimerTick(this, EventArgs.Empty); }
		}

		[Fact]
		public void EngineAlertsDueReminders() {
			Appointment due = new Appointment(DateTime.Now.AddMinutes(10), TimeSpan.FromMinutes(30), "Call");
			Appointment later = new Appointment(DateTime.Now.AddHours(3), TimeSpan.FromMinutes(30), "Lunch");
			due.HasReminder = true;
			later.HasReminder = true;
			// The alert time is 15 minutes before the start, so this appointment, 10 minutes away,
			// is already due.
			Assert.Equal(due.Start - TimeSpan.FromMinutes(15), due.Reminder.AlertTime);
			Reminder reminder = due.Reminder;
			TickingReminderEngine engine = new TickingReminderEngine();
			engine.AddReminder(later.Reminder);
			engine.AddReminder(reminder);
			ArrayList alerted = new ArrayList();
			bool handle = true;
			engine.ReminderAlert += delegate(object sender, ReminderEventArgs e) {
				for(int i = 0; i < e.AlertNotifications.Count; i++) {
					alerted.Add(e.AlertNotifications[i].Reminder);
					e.AlertNotifications[i].Handled = handle;
				}
			};
			engine.Tick();
			// The handled alert is not repeated on the second tick, and the reminder three hours
			// away never fires.
			engine.Tick();
			Assert.Equal(new object[] { reminder }, alerted.ToArray());
			DateTime snoozedAt = DateTime.Now;
			reminder.Snooze(TimeSpan.FromMinutes(2));
			// AlertTime is bracketed by now plus two minutes, taken before and after the call.
			Assert.InRange(reminder.AlertTime, snoozedAt.AddMinutes(2), DateTime.Now.AddMinutes(2));
			Assert.Throws<ArgumentException>(() => reminder.Snooze(TimeSpan.FromMinutes(-1)));
			engine.Tick();
			Assert.Single(alerted);
			handle = false;
			reminder.Snooze(TimeSpan.Zero);
			engine.Tick();
			Assert.Equal(2, alerted.Count);
			// After an alert is left unhandled, the appointment no longer has a reminder and later
			// ticks raise nothing.
			Assert.False(due.HasReminder);
			engine.Tick();
			Assert.Equal(2, alerted.Count);
			engine.Dispose();
		}

		[Fact]
		public void PatternAlertsBeforeItsNextOccurrence() {
			DateTime first = DateTime.Now.AddHours(2).AddDays(-3);
			Appointment pattern = new Appointment(AppointmentType.Pattern, first, TimeSpan.FromHours(1));
			pattern.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
			pattern.RecurrenceInfo.OccurrenceCount = 6;
			pattern.HasReminder = true;
			// Occurrences fall daily starting three days ago; the one at first plus three days is
			// the next ahead, so the alert is 15 minutes before it.
			Assert.Equal(first.AddDays(3).AddMinutes(-15), pattern.Reminder.AlertTime);
			OccurrenceCalculator.CreateInstance(pattern.RecurrenceInfo).CalcOccurrences(new TimeInterval(first.AddDays(3), TimeSpan.FromHours(1)), pattern)[0].Delete();
			pattern.Reminder.TimeBeforeStart = TimeSpan.FromMinutes(30);
			// With that occurrence deleted and the lead time raised to 30 minutes, the alert moves
			// to the next day's occurrence.
			Assert.Equal(first.AddDays(4).AddMinutes(-30), pattern.Reminder.AlertTime);
			pattern.Reminder.Dismiss();
			Assert.Equal(first.AddDays(5).AddMinutes(-30), pattern.Reminder.AlertTime);
			pattern.Reminder.Dismiss();
			// Dismissing the sixth and last occurrence leaves no alert time, yet HasReminder stays
			// set.
			Assert.Equal(DateTime.MaxValue, pattern.Reminder.AlertTime);
			Assert.True(pattern.HasReminder);
		}

		[Fact]
		public void ListingASeriesKeepsItsDismissedOrSnoozedAlert() {
			DateTime first = DateTime.Now.AddMinutes(10).AddDays(-2);
			SchedulerStorage storage = new SchedulerStorage();
			Appointment pattern = new Appointment(AppointmentType.Pattern, first, TimeSpan.FromHours(1));
			pattern.HasReminder = true;
			storage.Appointments.Add(pattern);
			TickingReminderEngine engine = new TickingReminderEngine();
			engine.AddReminder(pattern.Reminder);
			int alerts = 0;
			engine.ReminderAlert += delegate { alerts++; };
			engine.Tick();
			// Expanding the series for display between ticks does not re-arm the alert already
			// raised.
			storage.Appointments.Items.GetAppointments(first, first.AddDays(7));
			engine.Tick();
			Assert.Equal(1, alerts);
			// After the alert, the reminder has moved on to the following occurrence.
			Assert.Equal(first.AddDays(3).AddMinutes(-15), pattern.Reminder.AlertTime);
			pattern.Reminder.Snooze(TimeSpan.FromMinutes(5));
			DateTime snoozed = pattern.Reminder.AlertTime;
			storage.Appointments.Items.GetAppointments(first, first.AddDays(7));
			Assert.Equal(snoozed, pattern.Reminder.AlertTime);
			pattern.Subject = "edited";
			// Editing the pattern puts the alert back on the occurrence at first plus two days.
			Assert.Equal(first.AddDays(2).AddMinutes(-15), pattern.Reminder.AlertTime);
			engine.Dispose();
		}
	}
}
