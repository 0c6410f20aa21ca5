/*
 * Static helpers for the scheduler that build argument errors, sort appointment types into groups,
 * write dates in invariant form and test for an empty string.
 */
using System;
using System.Globalization;

namespace DevExpress.XtraScheduler.Native {
	#region SchedulerUtils
	public class SchedulerUtils {
		public static void RaiseArgumentException(string name, object value) {
			// The value comes first in the message, then the parameter name, which is also the
			// exception's ParamName.
			throw new ArgumentException(String.Format("'{0}' is not a valid value for '{1}'.", value, name), name);
		}
		public static bool IsBaseType(AppointmentType type) {
			return type == AppointmentType.Normal || type == AppointmentType.Pattern;
		}
		/// <summary>
		/// This is true for three types: Occurrence and both exception types. IsBaseType is true
		/// only for Normal and Pattern.
		/// </summary>
		public static bool IsOccurrenceType(AppointmentType type) {
			return type == AppointmentType.Occurrence || IsExceptionType(type);
		}
		public static bool IsExceptionType(AppointmentType type) {
			return type == AppointmentType.ChangedOccurrence || type == AppointmentType.DeletedOccurrence;
		}
		public static string DateTimeToInvariantString(DateTime date) {
			return date.ToString(CultureInfo.InvariantCulture);
		}
		public static bool StringNotAssigned(string value) {
			// Null and "" count alike as unassigned, but a string of spaces counts as assigned.
			return value == null || value.Length == 0;
		}
	}
	#endregion
}
