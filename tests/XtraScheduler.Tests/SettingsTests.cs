/*
 * Checks the default label and status lists and the change events of option objects. Labels and
 * statuses are lists addressed by index, and Add returns the new index. Options raise Changed with
 * the name, old value and new value only when a value really changes.
 */
using System.Collections;
using System.Drawing;
using DevExpress.Utils.Controls;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Xunit;

namespace XtraScheduler.Tests {
	public class SettingsTests {
		[Fact]
		public void LabelsAndStatusesHaveTheirDefaults() {
			AppointmentLabelCollection labels = new AppointmentLabelCollection();
			// There are eleven default labels, with "None" first.
			Assert.Equal(11, labels.Count);
			Assert.Equal("None", labels[0].DisplayName);
			Assert.Equal(AppointmentLabelColor.PhoneCall, labels[10].Color);
			Assert.True(labels.HasDefaultContent());
			// Add returns the new label's index, 11, and the list no longer counts as default.
			Assert.Equal(11, labels.Add(new AppointmentLabel(Color.Red, "Urgent")));
			Assert.Equal("Urgent", labels[11].MenuCaption);
			Assert.False(labels.HasDefaultContent());

			AppointmentStatusCollection statuses = new AppointmentStatusCollection();
			Assert.Equal(4, statuses.Count);
			Assert.Equal(2, statuses.GetStandardStatusId(AppointmentStatusType.Busy));
			Assert.Equal("Busy", statuses[AppointmentStatusType.Busy].DisplayName);
			// Custom has no standard id, and looking it up by type returns the first status.
			Assert.Equal(-1, statuses.GetStandardStatusId(AppointmentStatusType.Custom));
			Assert.Same(statuses[0], statuses[AppointmentStatusType.Custom]);
			Assert.Equal(4, statuses.Add(Color.Green, "Remote", "&Remote"));
			Assert.Equal(AppointmentStatusType.Custom, statuses[4].Type);
			Assert.Equal(Color.Green, statuses[4].Color);
		}

		[Fact]
		public void OptionsReportTheirChanges() {
			ArrayList changes = new ArrayList();
			BaseOptionChangedEventHandler record = delegate(object sender, BaseOptionChangedEventArgs e) { changes.Add(e.Name + ":" + e.OldValue + ">" + e.NewValue); };
			SchedulerOptionsView view = new SchedulerOptionsView();
			view.Changed += record;
			view.HideSelection = true;
			// Setting the same value again raises no Changed event.
			view.HideSelection = true;
			view.ShowOnlyResourceAppointments = true;
			SchedulerOptionsBehavior behavior = new SchedulerOptionsBehavior();
			behavior.Changed += record;
			behavior.ShowRemindersForm = false;
			Assert.Equal(new object[] { "HideSelection:False>True", "ShowOnlyResourceAppointments:False>True", "ShowRemindersForm:True>False" }, changes.ToArray());
			view.Reset();
			behavior.Reset();
			Assert.False(view.HideSelection);
			Assert.True(behavior.ShowRemindersForm);
			// Reset restores the defaults without raising Changed, so the count stays at three.
			Assert.Equal(3, changes.Count);
			SchedulerOptionsCustomization customization = new SchedulerOptionsCustomization();
			customization.AllowAppointmentCopy = UsedAppointmentType.None;
			customization.Reset();
			Assert.Equal(UsedAppointmentType.All, customization.AllowAppointmentCopy);
		}
	}
}
