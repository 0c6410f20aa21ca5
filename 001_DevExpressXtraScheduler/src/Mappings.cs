using System;
using System.Collections;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public enum DateSavingType { LocalTime }
	public enum ResourceMappingType { Id, Caption, Color }
	#region MappingBase
	/// <summary>
	/// Binds the property Name of the storage's objects to the data field Member.
	/// </summary>
	public abstract class MappingBase {
		string member = string.Empty;
		public abstract string Name { get; }
		public string Member { get { return member; } set { member = value; } }
	}
	public class ResourceIdMapping : MappingBase {
		public override string Name { get { return "Id"; } }
	}
	public class ResourceCaptionMapping : MappingBase {
		public override string Name { get { return "Caption"; } }
	}
	public class ResourceColorMapping : MappingBase {
		public override string Name { get { return "Color"; } }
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
		DataManager dataManager;
		EventHandler onChanged;
		protected MappingInfoBase(DataManager dataManager) {
			this.dataManager = dataManager;
		}
		public event EventHandler Changed {
			add { onChanged += value; }
			remove { onChanged -= value; }
		}
		protected void RaiseChanged() {
			if(onChanged != null)
				onChanged(this, EventArgs.Empty);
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
	public class AppointmentMappingInfo : MappingInfoBase {
		public AppointmentMappingInfo(AppointmentDataManager dataManager) : base(dataManager) {
		}
		public override string[] GetRequiredMappingNames() { throw new NotImplementedException(); }
		protected internal override ICollection CreateMappings() { throw new NotImplementedException(); }
	}
	#endregion
}
