/*
 * Holds the XML element and attribute names for an appointment. RecurrenceInfo is also the root
 * element name that PatternReferenceXmlInfo.ToXml writes.
 */
namespace DevExpress.XtraScheduler.Native {
	using System;
	public class AppointmentSR {
		public const string XmlElementName = "Appointment";
		#region XmlAttributes
		public const string AllDay = "AllDay";
		public const string Description = "Description";
		public const string End = "End";
		public const string Location = "Location";
		public const string Label = "Label";
		public const string ResourceId = "ResourceId";
		public const string Start = "Start";
		public const string Status = "Status";
		public const string Subject = "Subject";
		public const string Type = "Type";
		#endregion
		public const string RecurrenceInfo = "RecurrenceInfo";
		public const string ReminderInfo = "ReminderInfo";
	}
}
