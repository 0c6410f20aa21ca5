/*
 * Writes an appointment's recurrence Id and RecurrenceIndex as the attributes Id and Index of a
 * RecurrenceInfo fragment, and reads them back. ToXml reads from the appointment. FromXml fills
 * only this object's Guid and RecurrenceIndex and leaves the appointment unchanged.
 */
namespace DevExpress.XtraScheduler.Native {
	using System;
	using System.Collections;
	using System.Xml;
	public class PatternReferenceXmlInfo : IXmlPersistable {
		Appointment apt;
		Guid guid = Guid.Empty;
		int recurrenceIndex = 0;
		public PatternReferenceXmlInfo(Appointment apt) {
			this.apt = apt;
		}
		public Guid Guid { get { return guid; } }
		public int RecurrenceIndex { get { return recurrenceIndex; } }
		#region IXmlPersistable Members
		public string ToXml() {
			XmlFragmentBuilder builder = new XmlFragmentBuilder();
			return builder.Build(AppointmentSR.RecurrenceInfo, CreateXmlNodeInfoList());
		}
		XmlNodeInfo[] CreateXmlNodeInfoList() {
			ArrayList list = new ArrayList();
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Id", apt.RecurrenceInfo.Id));
			list.Add(new XmlNodeInfo(XmlNodeInfoType.Attribute, "Index", apt.RecurrenceIndex));
			return (XmlNodeInfo[])list.ToArray(typeof(XmlNodeInfo));
		}
		public void FromXml(string val) {
			if (SchedulerUtils.StringNotAssigned(val))
				return;
			XmlDocument doc = new XmlDocument();
			// With no resolver, LoadXml fetches no external DTDs or entities that the text refers
			// to.
			doc.XmlResolver = null;
			doc.LoadXml(val);
			// Empty input, a missing root or a root without attributes leaves Guid as Guid.Empty
			// and RecurrenceIndex as 0.
			if (doc.DocumentElement == null || doc.DocumentElement.Attributes.Count == 0)
				return;
			XmlDeserializeHelper reader = new XmlDeserializeHelper(doc.DocumentElement.Attributes);
			this.guid = new Guid(reader.DeserializeString("Id", string.Empty));
			// If the Index attribute is absent, the index falls back to 0.
			this.recurrenceIndex = reader.DeserializeInt("Index", 0);
		}
		#endregion
	}
}
