// Stand-in for the base library's options base: a group of settings that raises a change event
// with the option's name, old and new value, and can be copied, reset and locked for updates.
using System;
using System.ComponentModel;
using System.Reflection;

namespace DevExpress.Utils.Controls {
	public delegate void BaseOptionChangedEventHandler(object sender, BaseOptionChangedEventArgs e);

	public class BaseOptionChangedEventArgs : EventArgs {
		string name;
		object oldValue, newValue;
		public BaseOptionChangedEventArgs() : this(string.Empty, null, null) { }
		public BaseOptionChangedEventArgs(string name, object oldValue, object newValue) {
			this.name = name;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}
		public string Name { get { return name; } }
		public object OldValue { get { return oldValue; } }
		public object NewValue { get { return newValue; } }
	}

	public class BaseOptions {
		int lockUpdate;
		bool changedWhileLocked;
		protected BaseOptions() { }
		protected internal event BaseOptionChangedEventHandler ChangedCore;
		public bool IsLockUpdate { get { return lockUpdate != 0; } }
		public virtual void BeginUpdate() { lockUpdate++; }
		public virtual void EndUpdate() {
			if(--lockUpdate == 0 && changedWhileLocked) {
				changedWhileLocked = false;
				OnChanged(new BaseOptionChangedEventArgs());
			}
		}
		protected virtual void OnChanged(BaseOptionChangedEventArgs e) {
			if(IsLockUpdate) {
				changedWhileLocked = true;
				return;
			}
			if(ChangedCore != null) ChangedCore(this, e);
		}
		/// <summary>Copies the fields of another options object of the same type.</summary>
		public virtual void Assign(BaseOptions options) {
			if(options == null || options.GetType() != GetType()) return;
			BeginUpdate();
			try {
				for(Type type = GetType(); type != typeof(BaseOptions); type = type.BaseType)
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(!typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(this, field.GetValue(options));
				changedWhileLocked = true;
			}
			finally {
				EndUpdate();
			}
		}
		/// <summary>Sets every property that has a DefaultValue attribute back to that value.</summary>
		public virtual void Reset() {
			BeginUpdate();
			try {
				foreach(PropertyDescriptor pd in TypeDescriptor.GetProperties(this))
					if(!pd.IsReadOnly && pd.Attributes[typeof(DefaultValueAttribute)] != null) pd.ResetValue(this);
			}
			finally {
				EndUpdate();
			}
		}
		/// <summary>True when some property differs from its default value.</summary>
		protected internal virtual bool ShouldSerialize(IComponent owner) {
			foreach(PropertyDescriptor pd in TypeDescriptor.GetProperties(this))
				if(pd.ShouldSerializeValue(this)) return true;
			return false;
		}
		public override string ToString() { return string.Empty; }
	}
}
