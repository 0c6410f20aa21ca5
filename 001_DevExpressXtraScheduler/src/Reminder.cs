/*
 * Models an alert tied to one appointment, due TimeBeforeStart ahead of its start, or ahead of the
 * next occurrence for a recurrence pattern. Reminder keeps the computed alert time plus Dismissed
 * and Suspended flags. It raises RemindTimeChanged when SetAlertTime changes the time and on every
 * Dismiss, which is how an engine learns to re-sort, re-arm or drop it. ReminderCollection ignores
 * duplicate adds and sorts in place, and ReminderComparer orders by alert time. Notifications
 * carry alerts to handlers, whose Handled flag decides whether the reminder is dismissed
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler {
	#region Reminder
	public class Reminder : IXmlPersistable {
		Appointment apt;
		TimeSpan timeBeforeStart;
		bool dismissed;
		bool suspended;
		DateTime alertTime;
		EventHandler onChanged;
		/// <summary>
		/// The 15-minute default goes through the property, so the alert time is already computed
		/// from the clock when construction ends.
		/// </summary>
		public Reminder(Appointment apt) {
			if (apt == null)
				SchedulerUtils.RaiseArgumentException("apt", apt);
			this.apt = apt;
			this.TimeBeforeStart = DateTimeHelper.FifteenMinutesSpan;
		}
		#region Properties
		[Description("Gets or sets the time interval before the appointment's start time.")]
		public TimeSpan TimeBeforeStart { 
			get { return timeBeforeStart;}
			set {
				// Assigning the current value returns early, with no recomputation and no event; a
				// negative lead goes to RaiseArgumentException.
				if (timeBeforeStart == value) return;
				if (value.Ticks < 0)
					SchedulerUtils.RaiseArgumentException("TimeBeforeStart", value);
				timeBeforeStart = value;
				UpdateAlertTime();
			}
		}
		internal bool Dismissed { get { return dismissed; } }
		/// <summary>
		/// An engine sets this after alerting; Snooze, Dismiss or its RemindTimeChanged handler
		/// clears it.
		/// </summary>
		internal bool Suspended { get { return suspended; } set { suspended = value; } }
		[Description("Gets the reminder's alert time.")]
		public DateTime AlertTime { get { return this.alertTime; } }		
		[Description("Gets the appointment which the reminder is applied to.")]
		public Appointment Appointment { get { return this.apt; } }
		protected internal virtual DateTime Now { get { return DateTime.Now; } set { }}
		/// <summary>
		/// Recovers the start by adding the lead back to the alert time, clamped at
		/// DateTime.MaxValue to avoid overflow; alert 8:45 with a 15-minute lead gives 9:00.
		/// </summary>
		protected internal DateTime AppointmentStartTime { 
			get { 
				DateTime alert = this.alertTime;
				if (DateTime.MaxValue - alert < this.TimeBeforeStart)
					return DateTime.MaxValue;
				return alert + this.TimeBeforeStart;
			} 
		}
		/// <summary>
		/// That start plus the appointment's Duration, clamped the same way; for a pattern this is
		/// the end of the occurrence the alert was computed for.
		/// </summary>
		protected internal DateTime AppointmentEndTime { 
			get {
				DateTime startTime = AppointmentStartTime;
				if (DateTime.MaxValue - startTime < this.apt.Duration)
					return DateTime.MaxValue;
				return startTime + this.apt.Duration;
			}
		}
		[Description("Gets the subject text of the appointment which the reminder is applied to.")]
		public string Subject { get { return this.apt.Subject; } }
		#endregion
		#region Events		
		[Description("Fires when the alert time changes.")]
		public event EventHandler RemindTimeChanged { 
			add { this.onChanged += value; }
			remove { this.onChanged -= value; } 
		}
		protected void RaiseRemindTimeChanged() {
			if (this.onChanged != null)
				this.onChanged(this, EventArgs.Empty);
		}
		#endregion
		/// <summary>
		/// Only the lead is copied; the clone's alert time is computed fresh for the new
		/// appointment.
		/// </summary>
		protected internal virtual Reminder CloneFor(Appointment apt) {
			Reminder result = new Reminder(apt);
			result.TimeBeforeStart = this.TimeBeforeStart;
			return result;
		}
		/// <summary>
		/// For a pattern the start is the occurrence the OccurrenceCalculator finds after 'after'.
		/// Otherwise it is the fixed Start, so repeated calls return the same value, which ends
		/// FixAlertTime's loop.
		/// </summary>
		internal DateTime CalcNextAlertTime(DateTime after) {
			DateTime appointmentStart;
			if (this.apt.Type == AppointmentType.Pattern)
				appointmentStart = CalcNextAlertTimeForPattern(after);
			else
				appointmentStart = this.apt.Start;
			DateTime result = CalcReminderTime(appointmentStart);
			if (result > after && appointmentStart < after)
				result = after;
			return result;
		}
		internal void UpdateAlertTime() {
			SetAlertTime(CalcNextAlertTime(this.Now));
		}
		internal void SetAlertTime(DateTime time) {
			// Only a real change raises RemindTimeChanged, so setting the same time twice notifies
			// once.
			if (this.alertTime != time) {
				this.alertTime = time;
				RaiseRemindTimeChanged();
			}
		}
		DateTime CalcReminderTime(DateTime appointmentStart) {
			DateTime result = appointmentStart;
			// Subtracting a lead larger than the start's ticks would go below DateTime.MinValue
			// and throw, so MinValue is returned instead. An example is a start 10 minutes after
			// MinValue with a 15-minute lead.
			if (this.TimeBeforeStart.Ticks > appointmentStart.Ticks)
				result = DateTime.MinValue;
			else
				result = appointmentStart - this.TimeBeforeStart;
			return result;
		}
		protected internal void OnAppointmentChanged() {
			UpdateAlertTime();
		}
		public void Snooze(TimeSpan remindAfter) {
			Suspended = false;
			if (remindAfter.Ticks < 0)
				SchedulerUtils.RaiseArgumentException("remindAfter", remindAfter);
			// Snooze counts from now, not from the alert time that has passed, and clears Suspended
			// so the engine can alert again.
			SetAlertTime(this.Now + remindAfter);
		}
		public void Dismiss() {
			Suspended = false;
			if (this.apt.Type == AppointmentType.Pattern) {
				// Adding the lead back gives the occurrence that just alerted, and the following
				// occurrence becomes the target. MaxValue from the calculator means none remain,
				// so the reminder is dismissed.
				this.alertTime = CalcNextAlertTimeForPattern(this.alertTime + this.TimeBeforeStart);
				this.dismissed = this.alertTime == DateTime.MaxValue;
				if (!this.dismissed)
					this.alertTime = CalcReminderTime(alertTime);
			}
			else {
				// A single appointment is dismissed for good, and the appointment's HasReminder is
				// cleared.
				this.dismissed = true;
				this.apt.HasReminder = false;
			}
			// Raised whether or not the time changed, unlike SetAlertTime, so an engine's handler
			// always runs.
			RaiseRemindTimeChanged();
		}
		DateTime CalcNextAlertTimeForPattern(DateTime after) {
			OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(this.apt.RecurrenceInfo);
			return calculator.FindNextOccurrenceTimeAfter(after, this.apt);
		}
		#region IXmlPersistable Members
		public string ToXml() {
			XmlFragmentBuilder builder = new XmlFragmentBuilder();
			return builder.Build(ReminderSR.XmlElementName, CreateXmlNodeInfoList());
		}
		XmlNodeInfo[] CreateXmlNodeInfoList() {
			ArrayList result = new ArrayList();
			// The alert time is written as an invariant-culture string, so the text does not
			// depend on the current culture.
			result.Add( new XmlNodeInfo(XmlNodeInfoType.Attribute, ReminderSR.AlertTime, SchedulerUtils.DateTimeToInvariantString(this.AlertTime)));
			result.Add( new XmlNodeInfo(XmlNodeInfoType.Attribute, ReminderSR.TimeBeforeStart, this.TimeBeforeStart));
			return (XmlNodeInfo[])result.ToArray(typeof(XmlNodeInfo));
		}
		public void FromXml(string val) {
			if (SchedulerUtils.StringNotAssigned(val))
				return;
			XmlDocument doc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external resources such as DTDs.
			doc.XmlResolver = null;
			doc.LoadXml(val);
			// Empty input, a missing root, or a root with no attributes leaves the reminder
			// unchanged.
			if (doc.DocumentElement == null || doc.DocumentElement.Attributes.Count == 0)
				return;
			XmlDeserializeHelper xmlHelper = new XmlDeserializeHelper(doc.DocumentElement.Attributes);
			// The lead is set first: its assignment recomputes the alert time from the clock, and
			// the stored alert time set after it is kept.
			TimeBeforeStart = xmlHelper.DeserializeTimeSpan(ReminderSR.TimeBeforeStart, DateTimeHelper.FifteenMinutesSpan);
			// A missing AlertTime yields DateTime.MinValue, which is at or before any current
			// time, so the reminder counts as due.
			SetAlertTime(xmlHelper.DeserializeDateTime(ReminderSR.AlertTime, DateTime.MinValue));
		}
		#endregion
	}
	#endregion
	#region ReminderCollection
	public class ReminderCollection : CollectionBase {
		#region Properties
		[Description("Provides indexed access to individual items in the collection.")]
		public Reminder this[int index] { get { return (Reminder)this.List[index]; } }
		#endregion
		#region Methods
		/// <summary>
		/// Adding a reminder already present returns its existing index instead of inserting a
		/// duplicate.
		/// </summary>
		public int Add(Reminder obj) {
			if (!this.List.Contains(obj))
				return this.List.Add(obj);
			return this.List.IndexOf(obj);
		}
		public void Remove(Reminder obj) {
			if (this.List.Contains(obj))
				this.List.Remove(obj);
		}
		public void Sort(IComparer comparer) {
			// Sorts InnerList directly, so CollectionBase's change hooks are not called.
			InnerList.Sort(comparer);
		}
		public bool Contains(Reminder obj) {
			return this.List.Contains(obj);
		}
		#endregion
	}
	#endregion
	#region ReminderComparer
	public class ReminderComparer : IComparer {
		public int Compare(object x, object y) {
			Reminder firstReminder = (Reminder)x;
			Reminder secondReminder = (Reminder)y;
			// Earlier alert times sort first; ArrayList.Sort is not stable, so equal times keep no
			// fixed order.
			return Comparer.Default.Compare(firstReminder.AlertTime.Ticks, secondReminder.AlertTime.Ticks);
		}
	}
	#endregion
	#region ReminderAlertNotification
	public class ReminderAlertNotification {
		Reminder reminder;
		bool handled;
		public ReminderAlertNotification(Reminder reminder) {
			this.reminder = reminder;
		}
		[Description("Gets the reminder of the alert notification.")]
		public Reminder Reminder { get { return reminder; } }
		[Description("Gets or sets whether the reminder is handled and therefore no default processing is required.")]
		public bool Handled { 
			get { return handled; }
			set { this.handled = value; }
		}
	}
	#endregion
	#region ReminderAlertNotificationCollection
	public class ReminderAlertNotificationCollection : CollectionBase {
		#region Properties
		[Description("Provides indexed access to individual items in the collection.")]
		public ReminderAlertNotification this[int index] { get { return (ReminderAlertNotification)this.List[index]; } }
		#endregion
		#region Methods
		public int Add(ReminderAlertNotification obj) {
			// Same duplicate rule as ReminderCollection.Add: an existing item returns its current
			// index.
			if (!this.List.Contains(obj))
				return this.List.Add(obj);
			return this.List.IndexOf(obj);
		}
		#endregion
	}
	#endregion
}
