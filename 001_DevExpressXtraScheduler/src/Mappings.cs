using System;
using System.Collections;
using System.Drawing;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public enum DateSavingType { LocalTime, UniversalTime }
	public enum ResourceMappingType { Id, Caption, Color }
	#region MappingBase
	/// <summary>
	/// Binds the property Name of the storage's objects to the data field Member.
	/// </summary>
	public abstract class MappingBase {
		string member = string.Empty;
		public abstract string Name { get; }
		public string Member { get { return member; } set { member = value; } }
		/// <summary>
		/// The value of the object's property, as it is written to the data field.
		/// </summary>
		protected internal abstract object GetValue(PersistentObject obj);
		/// <summary>
		/// Sets the object's property from a data field's value; null stands for an empty field.
		/// </summary>
		protected internal abstract void SetValue(PersistentObject obj, object value);
	}
	public class ResourceIdMapping : MappingBase {
		public override string Name { get { return "Id"; } }
		protected internal override object GetValue(PersistentObject obj) { return ((Resource)obj).Id; }
		protected internal override void SetValue(PersistentObject obj, object value) { ((Resource)obj).Id = value; }
	}
	public class ResourceCaptionMapping : MappingBase {
		public override string Name { get { return "Caption"; } }
		protected internal override object GetValue(PersistentObject obj) { return ((Resource)obj).Caption; }
		protected internal override void SetValue(PersistentObject obj, object value) { ((Resource)obj).Caption = Convert.ToString(value); }
	}
	/// <summary>
	/// The colour is written as its ARGB value; a Color or a number is read.
	/// </summary>
	public class ResourceColorMapping : MappingBase {
		public override string Name { get { return "Color"; } }
		protected internal override object GetValue(PersistentObject obj) { return ((Resource)obj).Color.ToArgb(); }
		protected internal override void SetValue(PersistentObject obj, object value) {
			((Resource)obj).Color = value is Color ? (Color)value : Color.FromArgb(Convert.ToInt32(value));
		}
	}
	/// <summary>
	/// Binds the custom field Name of the objects to the data field Member.
	/// </summary>
	public class CustomFieldMapping : MappingBase {
		string name;
		public CustomFieldMapping(string name, string member) {
			this.name = name;
			Member = member;
		}
		public override string Name { get { return name; } }
		protected internal override object GetValue(PersistentObject obj) { return obj.CustomFields[name]; }
		protected internal override void SetValue(PersistentObject obj, object value) { obj.CustomFields[name] = value; }
	}
	/// <summary>
	/// The mapping of one persistent property of an appointment, by the property's mapping name.
	/// Names lists them in the order they are read: the type first, so that the recurrence info
	/// read later is taken as a pattern's rule or as an exception's reference to its pattern.
	/// </summary>
	public class AppointmentMapping : MappingBase {
		public static readonly string[] Names = new string[] { "Type", "Start", "End", "AllDay", "Subject", "Location", "Description", "Label", "Status", "ResourceId", "RecurrenceInfo", "ReminderInfo" };
		string name;
		public AppointmentMapping(string name) {
			this.name = name;
		}
		public override string Name { get { return name; } }
		protected internal override object GetValue(PersistentObject obj) {
			Appointment apt = (Appointment)obj;
			switch(name) {
				case "Type": return (int)apt.Type;
				case "Start": return apt.Start;
				case "End": return apt.End;
				case "AllDay": return apt.AllDay;
				case "Subject": return apt.Subject;
				case "Location": return apt.Location;
				case "Description": return apt.Description;
				case "Label": return apt.LabelId;
				case "Status": return apt.StatusId;
				case "ResourceId": return apt.ResourceId;
				case "RecurrenceInfo": return apt.GetRecurrenceInfoString();
				default: return apt.GetReminderInfoString();
			}
		}
		/// <summary>
		/// Only a base appointment takes a resource id; the others take their pattern's.
		/// </summary>
		protected internal override void SetValue(PersistentObject obj, object value) {
			Appointment apt = (Appointment)obj;
			switch(name) {
				case "Type": apt.SetTypeCore((AppointmentType)Convert.ToInt32(value)); break;
				case "Start": apt.Start = Convert.ToDateTime(value); break;
				case "End": apt.End = Convert.ToDateTime(value); break;
				case "AllDay": apt.AllDay = Convert.ToBoolean(value); break;
				case "Subject": apt.Subject = Convert.ToString(value); break;
				case "Location": apt.Location = Convert.ToString(value); break;
				case "Description": apt.Description = Convert.ToString(value); break;
				case "Label": apt.LabelId = Convert.ToInt32(value); break;
				case "Status": apt.StatusId = Convert.ToInt32(value); break;
				case "ResourceId":
					if(apt.IsBase)
						apt.ResourceId = value;
					break;
				case "RecurrenceInfo": apt.SetRecurrenceInfoString(Convert.ToString(value)); break;
				default: apt.SetReminderInfoString(Convert.ToString(value)); break;
			}
		}
	}
	#endregion
	#region MappingCollection
	public class MappingCollection : CollectionBase {
		public MappingBase this[int index] { get { return (MappingBase)List[index]; } }
		/// <summary>
		/// The mapping of the property with that name, or null.
		/// </summary>
		public MappingBase this[string name] {
			get {
				foreach(MappingBase mapping in List)
					if(mapping.Name == name)
						return mapping;
				return null;
			}
		}
		public int Add(MappingBase mapping) {
			return List.Add(mapping);
		}
	}
	public class AppointmentCustomFieldMappingCollection : MappingCollection {
		public AppointmentCustomFieldMappingCollection(DataManager dataManager) {
		}
	}
	public class ResourceCustomFieldMappingCollection : MappingCollection {
		public ResourceCustomFieldMappingCollection(DataManager dataManager) {
		}
	}
	#endregion
	#region MappingInfoBase
	/// <summary>
	/// The data fields that a storage's object properties are bound to, by property.
	/// </summary>
	public abstract class MappingInfoBase {
		EventHandler onChanged;
		protected MappingInfoBase(DataManager dataManager) {
		}
		public event EventHandler Changed {
			add { onChanged += value; }
			remove { onChanged -= value; }
		}
		protected void RaiseChanged() {
			if(onChanged != null)
				onChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Assigns a data field name and reports the change; the same name reports nothing.
		/// </summary>
		protected void SetMember(ref string member, string value) {
			if(member == value)
				return;
			member = value;
			RaiseChanged();
		}
		public abstract string[] GetRequiredMappingNames();
		protected internal abstract ICollection CreateMappings();
		/// <summary>
		/// Adds the mapping bound to the member; an unset member or a missing mapping adds nothing.
		/// </summary>
		protected void AddMapping(ArrayList target, MappingBase mapping, string member) {
			if(mapping == null || SchedulerUtils.StringNotAssigned(member))
				return;
			mapping.Member = member;
			target.Add(mapping);
		}
	}
	#endregion
	#region AppointmentMappingInfo
	/// <summary>
	/// The data fields of the persistent properties of an appointment. Start and End must be bound.
	/// </summary>
	public class AppointmentMappingInfo : MappingInfoBase {
		string type = string.Empty;
		string start = string.Empty;
		string end = string.Empty;
		string allDay = string.Empty;
		string subject = string.Empty;
		string location = string.Empty;
		string description = string.Empty;
		string label = string.Empty;
		string status = string.Empty;
		string resourceId = string.Empty;
		string recurrenceInfo = string.Empty;
		string reminderInfo = string.Empty;
		public AppointmentMappingInfo(AppointmentDataManager dataManager) : base(dataManager) {
		}
		public string Type { get { return type; } set { SetMember(ref type, value); } }
		public string Start { get { return start; } set { SetMember(ref start, value); } }
		public string End { get { return end; } set { SetMember(ref end, value); } }
		public string AllDay { get { return allDay; } set { SetMember(ref allDay, value); } }
		public string Subject { get { return subject; } set { SetMember(ref subject, value); } }
		public string Location { get { return location; } set { SetMember(ref location, value); } }
		public string Description { get { return description; } set { SetMember(ref description, value); } }
		public string Label { get { return label; } set { SetMember(ref label, value); } }
		public string Status { get { return status; } set { SetMember(ref status, value); } }
		public string ResourceId { get { return resourceId; } set { SetMember(ref resourceId, value); } }
		public string RecurrenceInfo { get { return recurrenceInfo; } set { SetMember(ref recurrenceInfo, value); } }
		public string ReminderInfo { get { return reminderInfo; } set { SetMember(ref reminderInfo, value); } }
		public override string[] GetRequiredMappingNames() {
			return new string[] { "Start", "End" };
		}
		protected internal override ICollection CreateMappings() {
			string[] members = new string[] { type, start, end, allDay, subject, location, description, label, status, resourceId, recurrenceInfo, reminderInfo };
			ArrayList result = new ArrayList();
			for(int i = 0; i < members.Length; i++)
				AddMapping(result, new AppointmentMapping(AppointmentMapping.Names[i]), members[i]);
			return result;
		}
	}
	#endregion
}
