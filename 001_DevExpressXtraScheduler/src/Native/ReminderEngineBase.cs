/*
 * Polls a reminder list on a Windows Forms timer and reports the reminders that are due. On each
 * tick it reads the clock and picks reminders whose alert time has passed and that are not
 * suspended. It advances each of those past missed occurrences, marks it suspended, and raises
 * ReminderAlert with one notification per reminder worth showing. Reminders not shown, and
 * notifications no handler marked Handled, are then dismissed. Each added reminder is subscribed
 * to RemindTimeChanged, and that handler re-arms, removes or re-sorts reminders after a snooze,
 * dismiss or edit.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
namespace DevExpress.XtraScheduler.Native {
	#region ReminderEngineBase
	public class ReminderEngineBase : IDisposable {
		#region Fields
		/// <summary>
		/// A Windows Forms timer raises Tick through the UI message loop, so alert handlers run on
		/// that thread.
		/// </summary>
		Timer timer = new Timer();
		ReminderEventHandler onReminderAlert;
		ReminderCollection reminders = new ReminderCollection();
		#endregion
		#region Properties
		/// <summary>
		/// Virtual with an empty setter, so a subclass can supply its own clock for tick
		/// processing.
		/// </summary>
		protected internal virtual DateTime Now { get { return DateTime.Now; } set { } }
		protected internal ReminderCollection Reminders { get { return this.reminders; } }
		[Description("")]
		public bool Enabled { get { return this.timer.Enabled; } set { this.timer.Enabled = value; } }
		#endregion
		#region Events
		[Description("")]
		public event ReminderEventHandler ReminderAlert { 
			add { this.onReminderAlert += value; }
			remove { this.onReminderAlert -= value; } 
		}
		protected void RaiseReminderAlert(ReminderEventArgs e) {
			// Handlers are not called when every due reminder was filtered out before
			// notification.
			if (e.AlertNotifications.Count <= 0)
				return;
			if (this.onReminderAlert != null)
				this.onReminderAlert(this, e);
		}
		#endregion
		public ReminderEngineBase() {
			this.timer.Enabled = false;
			this.timer.Tick += new EventHandler(this.OnTimerTick);
			// Interval 15000 ms: a due reminder is noticed up to about 15 seconds after its alert
			// time.
			this.timer.Interval = 15000;
		}
		public void Dispose() {
			this.timer.Enabled = false;
			this.timer.Tick -= new EventHandler(this.OnTimerTick);
			this.timer.Dispose();
			this.timer = null;
		}
		public void Init() {
			SortReminders();
		}
		void SortReminders() {
			this.reminders.Sort(new ReminderComparer());
		}
		public void AddReminder(Reminder reminder) {
			if (reminder == null)
				SchedulerUtils.RaiseArgumentException("reminder", reminder);
			// The alert time is computed before subscribing, so this first change bypasses
			// OnReminderChanged. A reminder already in the list is neither added nor subscribed
			// twice.
			reminder.UpdateAlertTime();
			AddReminderCore(reminder);
			SortReminders();
		}
		void AddReminderCore(Reminder reminder) {
			if (this.reminders.Contains(reminder))
				return;
			this.reminders.Add(reminder);
			SubscribeReminderEvents(reminder);
		}
		public void RemoveReminder(Reminder reminder) {
			// Removing a reminder that is not in the list leaves the collection unchanged.
			UnsubscribeReminderEvents(reminder);
			this.reminders.Remove(reminder);
		}
		void SubscribeReminderEvents(Reminder reminder) {
			reminder.RemindTimeChanged += new EventHandler(OnReminderChanged);
		}
		void UnsubscribeReminderEvents(Reminder reminder) {
			reminder.RemindTimeChanged -= new EventHandler(OnReminderChanged);
		}
		protected void OnTimerTick(object sender, EventArgs e) {
			DateTime alertTime = this.Now;
			ReminderCollection alertedReminders = FindAlertedReminders(alertTime);
			RaiseRemindersAlerts(alertedReminders, alertTime);
		}
		ReminderCollection FindAlertedReminders(DateTime currentTime) {
			ReminderCollection alertedReminders = new ReminderCollection();
			int count = this.reminders.Count;
			for (int i = 0; i < count; i++) {
				Reminder reminder = this.reminders[i];
				// Suspended keeps a reminder whose alert time stays in the past from alerting
				// again on every tick.
				if (reminder.AlertTime <= currentTime && !reminder.Suspended) {
					FixAlertTime(reminder, currentTime);
					alertedReminders.Add(reminder);
					// Set after FixAlertTime, because a changed alert time raises
					// RemindTimeChanged and OnReminderChanged clears Suspended.
					reminder.Suspended = true;
				}
			}
			return alertedReminders;
		}
		void FixAlertTime(Reminder reminder, DateTime currentTime) {
			DateTime lastValidAlertTime = reminder.AlertTime;
			while (true) {
				// Adding the lead back gives the occurrence start, and the next alert after it is
				// tried. For a daily 9:00 pattern with a 15-minute lead, alert Monday 8:45 and now
				// Wednesday 10:00, the alert steps to Tuesday 8:45, then Wednesday 8:45; Thursday
				// 8:45 is past now, so Wednesday is kept. A non-pattern reminder returns the same
				// time and stops at once.
				DateTime currentAlertTime = reminder.CalcNextAlertTime(lastValidAlertTime + reminder.TimeBeforeStart);
				if (currentAlertTime > currentTime || currentAlertTime == lastValidAlertTime)
					break;
				lastValidAlertTime = currentAlertTime;
			}
			reminder.SetAlertTime(lastValidAlertTime);
		}
		void RaiseRemindersAlerts(ReminderCollection alertedReminders, DateTime alertTime) {
			if (alertedReminders.Count <= 0)
				return;
			int count = alertedReminders.Count;
			ReminderCollection remindersForDismiss = new ReminderCollection();
			ReminderAlertNotificationCollection notifications = new ReminderAlertNotificationCollection();
			for (int i = 0; i < count; i++) {
				Reminder reminder = alertedReminders[i];
				// A non-Normal appointment whose computed end is at or before now is dismissed
				// without an alert; Normal appointments always get a notification.
				if (reminder.AppointmentEndTime > alertTime || reminder.Appointment.Type == AppointmentType.Normal)
					notifications.Add(new ReminderAlertNotification(reminder));
				else
					remindersForDismiss.Add(reminder);
			}
			ReminderEventArgs args = new ReminderEventArgs(notifications);
			RaiseReminderAlert(args);
			// By default, every notification a handler left unhandled is dismissed along with the
			// ones filtered out above.
			count = notifications.Count;
			for (int i = 0; i < count; i++)
				if (!notifications[i].Handled)
					remindersForDismiss.Add(notifications[i].Reminder);
			count = remindersForDismiss.Count;
			// Dismiss raises RemindTimeChanged, so OnReminderChanged removes or re-sorts each one;
			// this loop walks its own list, so those changes do not disturb it.
			for (int i = 0; i < count; i++)
				remindersForDismiss[i].Dismiss();
		}
		void OnReminderChanged(object sender, EventArgs e) {
			Reminder reminder = sender as Reminder;
			if (reminder != null) {
				// Any alert-time change re-arms the reminder. Dismissed ones are removed and
				// unsubscribed, others are re-added if missing, and the list is re-sorted by alert
				// time.
				reminder.Suspended = false;
				if (reminder.Dismissed)
					RemoveReminder(reminder);
				else {
					if (!this.reminders.Contains(reminder))
						this.reminders.Add(reminder);
				}
			}
			SortReminders();
		}
	}
	#endregion
}
