/*
 * Holds four view settings: whether selection is hidden, whether only resource appointments are
 * shown, tooltip visibility and the first day of the week. Each setter ignores an unchanged value;
 * otherwise it stores the value and raises OnChanged with the property name and the old and new
 * values. The constructor calls Reset, which writes the fields directly and raises nothing.
 */
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Serializing;
namespace DevExpress.XtraScheduler {
	#region SchedulerOptionsView
	public class SchedulerOptionsView : SchedulerNotificationOptions {
		#region Fields
		bool hideSelection;
		bool showOnlyResourceAppointments;
		ToolTipVisibility toolTipVisibility;
		FirstDayOfWeek firstDayOfWeek;
		#endregion
		public SchedulerOptionsView() {
			Reset();
		}
		#region Properties
		[Description("Gets or sets a value that specifies whether the selected time slot remains highlighted when the scheduler control loses focus.")]
		[XtraSerializableProperty()]
		[DefaultValue(false)]
		public bool HideSelection {
			get { return hideSelection; }
			set {
				if (hideSelection == value) return;
				hideSelection = value;
				// The bool has just flipped, so its negation is the old value: going from false to
				// true reports old false, new true.
				OnChanged(new BaseOptionChangedEventArgs("HideSelection", !hideSelection, hideSelection));
			}
		}
		[XtraSerializableProperty()]
		[Description("Gets or sets the day which the scheduler's view week starts from.")]
		[DefaultValue(FirstDayOfWeek.System)]
		public FirstDayOfWeek FirstDayOfWeek {
			get { return firstDayOfWeek; }
			set {
				if (firstDayOfWeek == value) return;
				// An enum can't be negated like the bool properties, so the old value is copied to
				// a local before the field is overwritten and is then passed as the previous
				// value.
				FirstDayOfWeek oldFirstDayOfWeek = firstDayOfWeek;
				firstDayOfWeek = value;
				OnChanged(new BaseOptionChangedEventArgs("FirstDayOfWeek", oldFirstDayOfWeek, firstDayOfWeek));
			}
		}
		[XtraSerializableProperty()]
		[DefaultValue(ToolTipVisibility.Standard)]
		[Description("Gets or sets the visibility of the scheduler's tooltips.")]
		public ToolTipVisibility ToolTipVisibility {
			get { return toolTipVisibility; }
			set {
				if (toolTipVisibility == value)
					return;
				ToolTipVisibility oldToolTipVisibility = toolTipVisibility;
				toolTipVisibility = value;
				OnChanged(new BaseOptionChangedEventArgs("ToolTipVisibility", oldToolTipVisibility, toolTipVisibility));
			}
		}
		[Description("Gets or sets a value that specifies whether appointments that do not belong to any resource are visible in the scheduling area.")]
		[DefaultValue(false)]
		[XtraSerializableProperty()]
		public bool ShowOnlyResourceAppointments {
			get { return showOnlyResourceAppointments; }
			set {
				if (showOnlyResourceAppointments == value) return;
				showOnlyResourceAppointments = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowOnlyResourceAppointments", !showOnlyResourceAppointments, showOnlyResourceAppointments));
			}
		}
		#endregion
		#region IBaseOptions implementation
		/// <summary>
		/// Writes fields directly, so no change event fires; the values must match the DefaultValue
		/// attributes.
		/// </summary>
		public override void Reset() {
			hideSelection = false;
			showOnlyResourceAppointments = false;
			toolTipVisibility = ToolTipVisibility.Standard;
			firstDayOfWeek = FirstDayOfWeek.System;
		}
		#endregion
	}
	#endregion
}
