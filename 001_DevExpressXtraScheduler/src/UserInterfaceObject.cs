/*
 * Holds the colour, display name and menu caption of an item such as an appointment status, and
 * compares items by exact type and all three values. A derived collection makes its items through
 * CreateItem and gives its defaults through CreateDefaultContent. HasDefaultContent compares the
 * list against those defaults. AppointmentStatus adds a status type, and its factory fills in a
 * colour and localized names for each standard type.
 */
using System;
using System.Drawing;
using DevExpress.XtraScheduler.Localization;

namespace DevExpress.XtraScheduler {
	#region UserInterfaceObject
	/// <summary>
	/// An item that the user picks for an appointment by its name or menu caption and sees by its
	/// colour, such as a label or a status. Items are equal when all they show is equal.
	/// </summary>
	public abstract class UserInterfaceObject {
		Color color;
		string displayName;
		string menuCaption;
		protected UserInterfaceObject(Color color, string displayName, string menuCaption) {
			this.color = color;
			this.displayName = displayName;
			this.menuCaption = menuCaption;
		}
		public Color Color { get { return color; } set { color = value; } }
		public string DisplayName { get { return displayName; } }
		public string MenuCaption { get { return menuCaption; } }
		/// <summary>
		/// The colour is serialized only when it is not Color.Empty.
		/// </summary>
		protected virtual bool ShouldSerializeColor() {
			return !color.IsEmpty;
		}
		public override bool Equals(object obj) {
			UserInterfaceObject item = obj as UserInterfaceObject;
			return item != null && item.GetType() == GetType() && item.color == color && item.displayName == displayName && item.menuCaption == menuCaption;
		}
		/// <summary>
		/// Only colour and display name feed the hash; since Equals compares both, equal items
		/// always hash alike.
		/// </summary>
		public override int GetHashCode() {
			return color.GetHashCode() ^ (displayName != null ? displayName.GetHashCode() : 0);
		}
	}
	#endregion
	#region UserInterfaceObjectCollection
	public abstract class UserInterfaceObjectCollection : NotificationCollection {
		protected UserInterfaceObject GetItem(int index) {
			return (UserInterfaceObject)List[index];
		}
		protected int AddCore(UserInterfaceObject item) {
			return List.Add(item);
		}
		/// <summary>
		/// CreateItem takes no colour, so the colour is set on the new item before it is added.
		/// </summary>
		public int Add(Color color, string displayName, string menuCaption) {
			UserInterfaceObject item = CreateItem(displayName, menuCaption);
			item.Color = color;
			return AddCore(item);
		}
		/// <summary>
		/// Removes all items; the collections that derive from this one add their defaults after.
		/// </summary>
		public virtual void LoadDefaults() {
			Clear();
		}
		/// <summary>
		/// Builds a fresh default collection on every call and compares it item by item in order.
		/// For example, defaults [Free, Busy] against a list [Busy, Free] give false at the first
		/// item.
		/// </summary>
		public bool HasDefaultContent() {
			UserInterfaceObjectCollection defaults = CreateDefaultContent();
			if(defaults.Count != Count)
				return false;
			for(int i = 0; i < Count; i++)
				if(!GetItem(i).Equals(defaults.GetItem(i)))
					return false;
			return true;
		}
		protected abstract UserInterfaceObjectCollection CreateDefaultContent();
		protected abstract UserInterfaceObject CreateItem(string displayName, string menuCaption);
	}
	#endregion
	#region AppointmentStatus
	public enum AppointmentStatusType { Free, Tentative, Busy, OutOfOffice, Custom }
	public class AppointmentStatus : UserInterfaceObject {
		AppointmentStatusType type;
		public AppointmentStatus(AppointmentStatusType type, Color color, string displayName, string menuCaption)
			: base(color, displayName, menuCaption) {
			this.type = type;
		}
		public AppointmentStatusType Type { get { return type; } }
		/// <summary>
		/// The standard status of the type, named by the localizer; Custom gives a white status with
		/// no name.
		/// </summary>
		public static AppointmentStatus CreateInstance(AppointmentStatusType type) {
			// Custom, or any value outside the four cases, falls through to the white status with
			// empty names below.
			switch(type) {
				case AppointmentStatusType.Free: return CreateInstance(type, Color.White, SchedulerStringId.AppointmentStatus_Free);
				case AppointmentStatusType.Tentative: return CreateInstance(type, Color.LightSkyBlue, SchedulerStringId.AppointmentStatus_Tentative);
				case AppointmentStatusType.Busy: return CreateInstance(type, Color.RoyalBlue, SchedulerStringId.AppointmentStatus_Busy);
				case AppointmentStatusType.OutOfOffice: return CreateInstance(type, Color.DarkOrchid, SchedulerStringId.AppointmentStatus_OutOfOffice);
			}
			return new AppointmentStatus(type, Color.White, string.Empty, string.Empty);
		}
		static AppointmentStatus CreateInstance(AppointmentStatusType type, Color color, SchedulerStringId id) {
			string name = SchedulerLocalizer.GetString(id);
			// The localized string serves as both the display name and the menu caption.
			return new AppointmentStatus(type, color, name, name);
		}
		public override bool Equals(object obj) {
			// base.Equals has already required the same runtime type, so the cast cannot fail once
			// it returns true.
			return base.Equals(obj) && ((AppointmentStatus)obj).type == type;
		}
		public override int GetHashCode() {
			// Statuses that differ only in type share a hash, and Equals still tells them apart.
			return base.GetHashCode();
		}
	}
	#endregion
}
