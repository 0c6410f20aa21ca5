using System;
using System.ComponentModel;

namespace DevExpress.XtraScheduler {
	#region ChangeEventArgs
	public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);
	public class ChangeEventArgs : EventArgs {
		object oldValue;
		object newValue;
		public ChangeEventArgs(object oldValue, object newValue) {
			this.oldValue = oldValue;
			this.newValue = newValue;
		}
		public object OldValue { get { return oldValue; } }
		public object NewValue { get { return newValue; } }
	}
	#endregion
	#region PersistentObjectEventArgs
	public delegate void PersistentObjectEventHandler(object sender, PersistentObjectEventArgs e);
	public class PersistentObjectEventArgs : EventArgs {
		PersistentObject obj;
		public PersistentObjectEventArgs(PersistentObject obj) {
			this.obj = obj;
		}
		public PersistentObject Object { get { return obj; } }
	}
	public delegate void PersistentObjectCancelEventHandler(object sender, PersistentObjectCancelEventArgs e);
	public class PersistentObjectCancelEventArgs : PersistentObjectEventArgs {
		bool cancel;
		public PersistentObjectCancelEventArgs(PersistentObject obj) : base(obj) {
		}
		public bool Cancel { get { return cancel; } set { cancel = value; } }
	}
	public delegate void PersistentObjectStateChangedEventHandler(object sender, PersistentObjectStateChangedEventArgs e);
	public class PersistentObjectStateChangedEventArgs : PersistentObjectEventArgs {
		PersistentObjectState state;
		public PersistentObjectStateChangedEventArgs(PersistentObject obj, PersistentObjectState state) : base(obj) {
			this.state = state;
		}
		public PersistentObjectState State { get { return state; } }
	}
	#endregion
	#region CancelListChangedEventArgs
	public delegate void CancelListChangedEventHandler(object sender, CancelListChangedEventArgs e);
	/// <summary>
	/// A change of a bound list that a handler can cancel.
	/// </summary>
	public class CancelListChangedEventArgs : ListChangedEventArgs {
		bool cancel;
		public CancelListChangedEventArgs(ListChangedType listChangedType, int newIndex) : base(listChangedType, newIndex) {
		}
		public bool Cancel { get { return cancel; } set { cancel = value; } }
	}
	#endregion
	#region ReminderEventArgs
	public delegate void ReminderEventHandler(object sender, ReminderEventArgs e);
	public class ReminderEventArgs : EventArgs {
		ReminderAlertNotificationCollection alertNotifications;
		public ReminderEventArgs(ReminderAlertNotificationCollection alertNotifications) {
			this.alertNotifications = alertNotifications;
		}
		public ReminderAlertNotificationCollection AlertNotifications { get { return alertNotifications; } }
	}
	#endregion
}
