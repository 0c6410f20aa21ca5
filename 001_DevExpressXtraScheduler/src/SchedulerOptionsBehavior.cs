/*
 * Holds one reminders-dialog flag, true after construction, and reports each real change through
 * the inherited OnChanged notification with old and new values.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Serializing;
namespace DevExpress.XtraScheduler {
	#region SchedulerOptionsBehavior
	public class SchedulerOptionsBehavior : SchedulerNotificationOptions {
		#region Fields
		bool showRemindersForm;
		#endregion
		public SchedulerOptionsBehavior() {
			Reset();
		}
		#region Properties
		[XtraSerializableProperty()]
		[DefaultValue(true)]
		[Description("Gets or sets whether the Reminders dialog is displayed when a reminder alerts.")]
		public bool ShowRemindersForm {
			get { return showRemindersForm; }
			set {
				if (showRemindersForm == value)
					return;
				showRemindersForm = value;
				// The bool has just flipped, so its negation is the previous value.
				OnChanged(new BaseOptionChangedEventArgs("ShowRemindersForm", !showRemindersForm, showRemindersForm));
			}
		}
		#endregion
		#region IBaseOptions implementation
		/// <summary>
		/// Writes the field directly, so resetting raises no change event.
		/// </summary>
		public override void Reset() {
			showRemindersForm = true;
		}
		#endregion
	}
	#endregion
}
