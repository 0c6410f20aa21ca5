using System;
using System.Collections;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Native;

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
	/// <summary>
	/// The objects of a storage. Its data manager hears of each object added or removed, so that
	/// it follows the object's changes and keeps the object's data row.
	/// </summary>
	public class PersistentObjectCollection : NotificationCollection {
		DataManager dataManager;
		internal DataManager DataManager { get { return dataManager; } set { dataManager = value; } }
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
		protected override void OnInsertComplete(int index, object val) {
			base.OnInsertComplete(index, val);
			if(dataManager != null)
				dataManager.OnObjectInserted((PersistentObject)val);
		}
		protected override void OnRemoveComplete(int index, object val) {
			base.OnRemoveComplete(index, val);
			if(dataManager != null)
				dataManager.OnObjectRemoved((PersistentObject)val);
		}
		protected override void OnClear() {
			if(dataManager != null)
				foreach(PersistentObject obj in InnerList)
					dataManager.Detach(obj);
			base.OnClear();
		}
		protected override void OnClearComplete() {
			base.OnClearComplete();
			if(dataManager != null)
				dataManager.OnObjectsCleared();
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
		public new Appointment this[int index] { get { return (Appointment)base[index]; } }
		/// <summary>
		/// An appointment is new while the storage does not hold it: a base appointment that was not
		/// added, or an occurrence of a pattern that was not.
		/// </summary>
		public bool IsNewAppointment(Appointment apt) {
			if(apt.IsBase)
				return !Contains(apt);
			return apt.RecurrencePattern == null || IsNewAppointment(apt.RecurrencePattern);
		}
		/// <summary>
		/// The normal appointments that fall within the interval and, for each pattern, its
		/// occurrences and changed occurrences that do; deleted occurrences are left out.
		/// </summary>
		public AppointmentBaseCollection GetAppointments(DateTime start, DateTime end) {
			TimeInterval interval = new TimeInterval(start, end);
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			for(int i = 0; i < Count; i++) {
				Appointment apt = this[i];
				if(apt.Type == AppointmentType.Pattern)
					result.AddRange(OccurrenceCalculator.CreateInstance(apt.RecurrenceInfo).CalcOccurrences(interval, apt));
				else if(OccurrenceCalculator.Intersects(apt.Interval, interval))
					result.Add(apt);
			}
			return result;
		}
		public AppointmentBaseCollection GetExceptions(Appointment pattern) {
			return pattern.GetExceptions();
		}
		/// <summary>
		/// The exception that stands for the occurrence of that index, or a new plain occurrence.
		/// </summary>
		public Appointment GetOccurrence(Appointment pattern, int recurrenceIndex) {
			Appointment exception = pattern.FindException(recurrenceIndex);
			if(exception != null)
				return exception;
			return Appointment.CreateOccurrence(pattern, recurrenceIndex, AppointmentType.Occurrence);
		}
		/// <summary>
		/// Turns the occurrence of that index into a changed or deleted occurrence, which the pattern
		/// registers in place of any earlier exception of that index.
		/// </summary>
		public Appointment CreateException(Appointment pattern, AppointmentType type, int recurrenceIndex) {
			Appointment result = Appointment.CreateOccurrence(pattern, recurrenceIndex, AppointmentType.Occurrence);
			result.SetType(type);
			return result;
		}
		/// <summary>
		/// Drops the exception from its pattern, so that the plain occurrence comes back.
		/// </summary>
		public void RestoreOccurrence(Appointment apt) {
			if(apt.Type == AppointmentType.ChangedOccurrence)
				apt.Delete();
			if(apt.Type == AppointmentType.DeletedOccurrence)
				apt.Delete();
		}
		/// <summary>
		/// The appointments of the same resource that overlap the interval, other than the
		/// appointment itself, its own occurrences, and the occurrence it stands for.
		/// </summary>
		public AppointmentBaseCollection GetConflicts(Appointment appointment, TimeInterval interval) {
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			AppointmentBaseCollection candidates = GetAppointments(interval.Start, interval.End);
			for(int i = 0; i < candidates.Count; i++) {
				Appointment apt = candidates[i];
				if(apt == appointment || apt.RecurrencePattern == appointment || IsSameOccurrence(apt, appointment))
					continue;
				if(Object.Equals(apt.ResourceId, appointment.ResourceId) && apt.Interval.IntersectsWithExcludingBounds(interval))
					result.Add(apt);
			}
			return result;
		}
		static bool IsSameOccurrence(Appointment first, Appointment second) {
			return first.RecurrencePattern != null && first.RecurrencePattern == second.RecurrencePattern && first.RecurrenceIndex == second.RecurrenceIndex;
		}
	}
	#endregion
	#region ResourceCollection
	public class ResourceCollection : PersistentObjectCollection {
	}
	#endregion
}
