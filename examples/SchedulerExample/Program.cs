/*
 * Main runs a form whose constructor sets the scheduler's storage, start date and view between
 * BeginInit and EndInit and docks it under a top button. The storage is built from today's date by
 * CreateStorage. SwitchView toggles ActiveViewType and relabels the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraScheduler;

namespace SchedulerExample {
	/// <summary>
	/// Fills a storage with a few appointments, among them a weekly series and one with a reminder,
	/// and shows them in a month view; the button switches between the month and the week view.
	/// </summary>
	static class Program {
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
	class MainForm : Form {
		SchedulerControl scheduler = new SchedulerControl();
		Button switchButton = new Button();
		public MainForm() {
			Text = "Scheduler example";
			ClientSize = new Size(900, 600);
			// Storage, start and view are set within one BeginInit/EndInit pair, so the control
			// takes them as a single initialization.
			scheduler.BeginInit();
			scheduler.Dock = DockStyle.Fill;
			scheduler.Storage = CreateStorage(DateTime.Today);
			scheduler.Start = DateTime.Today;
			scheduler.ActiveViewType = SchedulerViewType.Month;
			scheduler.EndInit();
			switchButton.Dock = DockStyle.Top;
			switchButton.Text = "Week view";
			switchButton.Click += new EventHandler(SwitchView);
			// The fill control is added before the top-docked button because WinForms docks from
			// the back of the z-order. That way the button takes its strip first and the scheduler
			// fills the rest.
			Controls.Add(scheduler);
			Controls.Add(switchButton);
		}
		void SwitchView(object sender, EventArgs e) {
			// The label names the view a click switches to: in month view it reads "Week view",
			// and after the click it reads "Month view".
			bool month = scheduler.ActiveViewType == SchedulerViewType.Month;
			scheduler.ActiveViewType = month ? SchedulerViewType.Week : SchedulerViewType.Month;
			switchButton.Text = month ? "Month view" : "Week view";
		}
		static SchedulerStorage CreateStorage(DateTime today) {
			SchedulerStorage storage = new SchedulerStorage();
			Appointment meeting = new Appointment(today.AddHours(9), TimeSpan.FromHours(1), "Meeting");
			meeting.LabelId = 2;
			// This one is given an end instead of a duration: from day 2 at 10:00 to day 4 at
			// 16:00, 2 days and 6 hours.
			Appointment trip = new Appointment(today.AddDays(2).AddHours(10), today.AddDays(4).AddHours(16), "Trip");
			trip.LabelId = 4;
			// The pattern starts today at 14:00 for one hour, and its occurrences fall on Mondays
			// and Thursdays.
			Appointment review = new Appointment(AppointmentType.Pattern, today.AddHours(14), TimeSpan.FromHours(1), "Weekly review");
			review.RecurrenceInfo.Type = RecurrenceType.Weekly;
			review.RecurrenceInfo.WeekDays = WeekDays.Monday | WeekDays.Thursday;
			review.LabelId = 3;
			Appointment call = new Appointment(today.AddDays(1).AddHours(11), TimeSpan.FromMinutes(30), "Call (reminder)");
			call.HasReminder = true;
			call.Reminder.TimeBeforeStart = TimeSpan.FromMinutes(10);
			call.LabelId = 10;
			storage.Appointments.AddRange(new Appointment[] { meeting, trip, review, call });
			return storage;
		}
	}
}
