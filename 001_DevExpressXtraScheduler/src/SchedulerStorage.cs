using System;
using System.ComponentModel;

namespace DevExpress.XtraScheduler {
	#region SchedulerStorage
	/// <summary>
	/// Holds the appointments and resources that a scheduler shows and raises the events of its
	/// objects.
	/// </summary>
	public class SchedulerStorage : Component {
		AppointmentStorage appointments;
		ResourceStorage resources;
		public SchedulerStorage() {
			appointments = new AppointmentStorage(this);
			resources = new ResourceStorage(this);
		}
		public AppointmentStorage Appointments { get { return appointments; } }
		public ResourceStorage Resources { get { return resources; } }
		public event PersistentObjectCancelEventHandler FilterAppointment;
		public event PersistentObjectEventHandler AppointmentChanged;
		public event EventHandler ResourceCollectionLoaded;
		public event EventHandler ResourceCollectionCleared;
		public event CancelListChangedEventHandler ResourceCollectionAutoReloading;
		public event PersistentObjectEventHandler ResourceInserted;
		public event PersistentObjectEventHandler ResourceChanging;
		public event PersistentObjectEventHandler ResourceChanged;
		public event PersistentObjectEventHandler ResourceDeleted;
		protected internal bool OnFilterAppointmentAssigned { get { return FilterAppointment != null; } }
		protected internal void RaiseFilterAppointment(PersistentObjectCancelEventArgs e) {
			if(FilterAppointment != null)
				FilterAppointment(this, e);
		}
		protected internal void RaiseAppointmentChanged(PersistentObjectEventArgs e) {
			RaisePersistentObjectEvent(AppointmentChanged, e);
		}
		protected internal void RaiseResourceCollectionLoaded() {
			if(ResourceCollectionLoaded != null)
				ResourceCollectionLoaded(this, EventArgs.Empty);
		}
		protected internal void RaiseResourceCollectionCleared() {
			if(ResourceCollectionCleared != null)
				ResourceCollectionCleared(this, EventArgs.Empty);
		}
		protected internal void RaiseResourceCollectionAutoReloading(CancelListChangedEventArgs e) {
			if(ResourceCollectionAutoReloading != null)
				ResourceCollectionAutoReloading(this, e);
		}
		protected internal void RaiseResourceInserted(PersistentObjectEventArgs e) {
			RaisePersistentObjectEvent(ResourceInserted, e);
		}
		protected internal void RaiseResourceChanging(PersistentObjectEventArgs e) {
			RaisePersistentObjectEvent(ResourceChanging, e);
		}
		protected internal void RaiseResourceChanged(PersistentObjectEventArgs e) {
			RaisePersistentObjectEvent(ResourceChanged, e);
		}
		protected internal void RaiseResourceDeleted(PersistentObjectEventArgs e) {
			RaisePersistentObjectEvent(ResourceDeleted, e);
		}
		void RaisePersistentObjectEvent(PersistentObjectEventHandler handler, PersistentObjectEventArgs e) {
			if(handler != null)
				handler(this, e);
		}
		protected override void Dispose(bool disposing) {
			if(disposing) {
				appointments.Dispose();
				resources.Dispose();
			}
			base.Dispose(disposing);
		}
	}
	#endregion
}
