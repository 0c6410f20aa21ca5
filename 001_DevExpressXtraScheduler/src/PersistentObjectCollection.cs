using System;
using System.Collections;

namespace DevExpress.XtraScheduler {
	#region AppointmentBaseCollection
	public class AppointmentBaseCollection : CollectionBase {
		public Appointment this[int index] { get { return (Appointment)List[index]; } }
		public int Add(Appointment apt) {
			return List.Add(apt);
		}
		public void AddRange(AppointmentBaseCollection collection) {
			foreach(Appointment apt in collection)
				List.Add(apt);
		}
		public void Remove(Appointment apt) {
			List.Remove(apt);
		}
		public bool Contains(Appointment apt) {
			return List.Contains(apt);
		}
	}
	#endregion
	#region PersistentObjectCollection
	public class PersistentObjectCollection : NotificationCollection {
		public PersistentObject this[int index] { get { return (PersistentObject)List[index]; } }
		public int Add(PersistentObject obj) {
			return List.Add(obj);
		}
		public void Remove(PersistentObject obj) {
			List.Remove(obj);
		}
		public bool Contains(PersistentObject obj) {
			return List.Contains(obj);
		}
	}
	#endregion
	#region AppointmentCollection
	/// <summary>
	/// The appointments of a storage.
	/// </summary>
	public class AppointmentCollection : PersistentObjectCollection {
		SchedulerStorage storage;
		public AppointmentCollection(SchedulerStorage storage) {
			this.storage = storage;
		}
		public void AddRange(Appointment[] items) {
			foreach(Appointment apt in items)
				Add(apt);
		}
		public bool IsNewAppointment(Appointment apt) { throw new NotImplementedException(); }
		public AppointmentBaseCollection GetAppointments(DateTime start, DateTime end) { throw new NotImplementedException(); }
		public AppointmentBaseCollection GetExceptions(Appointment pattern) { throw new NotImplementedException(); }
		public Appointment GetOccurrence(Appointment pattern, int recurrenceIndex) { throw new NotImplementedException(); }
		public Appointment CreateException(Appointment pattern, AppointmentType type, int recurrenceIndex) { throw new NotImplementedException(); }
		public void RestoreOccurrence(Appointment apt) { throw new NotImplementedException(); }
		public AppointmentBaseCollection GetConflicts(Appointment appointment, TimeInterval interval) { throw new NotImplementedException(); }
	}
	#endregion
	#region ResourceCollection
	public class ResourceCollection : PersistentObjectCollection {
	}
	#endregion
}
