/*
 * Orders appointments for sorting by a chain of tie-breakers: non-TopMost before TopMost,
 * several-day before single, earlier start first, later end first, and then ascending RowHandle.
 */
namespace DevExpress.XtraScheduler.Native {
	using System.Collections;
	public class AppointmentComparer : IComparer {
		#region IComparer Members

		public int Compare(object x, object y) {
			Appointment apt1 = (Appointment)x;
			Appointment apt2 = (Appointment)y;
			// Example: apt1 is TopMost and apt2 is not, which gives 1 - 0 = 1, so apt1 sorts after
			// apt2.
			int result = (apt2.TopMost ? 0 : 1) - (apt1.TopMost ? 0 : 1);
			if (result != 0)
				return result;
			result = SeveralDaysAppointmentCore(apt2) - SeveralDaysAppointmentCore(apt1);
			if (result != 0)
				return result;
			result = Comparer.Default.Compare(apt1.Start, apt2.Start);
			if (result != 0)
				return result;
			result = -Comparer.Default.Compare(apt1.End, apt2.End);
			if (result != 0)
				return result;
			return Comparer.Default.Compare(apt1.RowHandle, apt2.RowHandle);
		}
		private static int SeveralDaysAppointmentCore(Appointment apt) {
			if (!apt.SeveralDays)
				return 0;
			return 1;
		}
		#endregion
	}
}
