/*
 * Supplies the resource-specific pieces of a generic data manager. It provides resource mapping
 * info and custom-field mappings, and registers one mapping per resource mapping kind. It builds
 * Resource objects row by row, and forwards collection and object lifecycle notifications to the
 * owning SchedulerStorage.
 */
using System;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler.Data {
	public class ResourceDataManager : DataManager {
		public ResourceDataManager(SchedulerStorage storage, ResourceCollection objCollection)
			: base(storage, objCollection)
		{
		}
		protected override MappingInfoBase CreateMappingInfo() {
			return new ResourceMappingInfo(this);
		}
		protected override MappingCollection CreateCustomMappingsCollection() {
			return new ResourceCustomFieldMappingCollection(this);
		}
		protected override void ResetMappings() {
			base.ResetMappings();
			// Base mappings are reset first, then one mapping is added for every
			// ResourceMappingType value, so a new enum member gets a mapping with no edit here.
			ResourceMappingType[] mappings = (ResourceMappingType[])Enum.GetValues(typeof(ResourceMappingType));
			for(int i = 0; i < mappings.Length; i++)
				Mappings.Add( ResourceMappingInfo.CreateMapping(mappings[i]));
		}
		protected override PersistentObject CreateObject(int rowHandle) {
			return new Resource();
		}
		protected override void LoadCollectionItems(PersistentObjectCollection target) {
			// LoadObject may yield null for a row; such rows are skipped, so target receives only
			// the loaded resources, in row order.
			int count = RowCount;
			for(int i = 0; i < count; ++i) {
				Resource res = (Resource)LoadObject(i);
				if (res != null)
					target.Add(res);
			}			
		}
		#region Events
		/// <summary>
		/// Each Raise override does nothing when Storage is null, so a manager without a storage
		/// loads data but notifies no one.
		/// </summary>
		protected internal override void RaiseObjectCollectionLoaded() {
			if(Storage != null)
				Storage.RaiseResourceCollectionLoaded();
		}
		protected override void RaiseObjectCollectionCleared() {
			if(Storage != null)
				Storage.RaiseResourceCollectionCleared();
		}
		protected internal override void RaiseObjectCollectionAutoReloading(CancelListChangedEventArgs args) {
			if(Storage != null)
				Storage.RaiseResourceCollectionAutoReloading(args);
		}
		protected override void RaiseObjectInserted(PersistentObject obj) {
			if(Storage != null)
				Storage.RaiseResourceInserted(new PersistentObjectEventArgs(obj));
		}
		protected override void RaiseObjectChanging(PersistentObject obj) {
			if(Storage != null) 
				Storage.RaiseResourceChanging(new PersistentObjectEventArgs(obj));
		}
		protected override void RaiseObjectChanged(PersistentObject obj) {
			if(Storage != null) 
				Storage.RaiseResourceChanged(new PersistentObjectEventArgs(obj));
		}
		protected override void RaiseObjectDeleted(PersistentObject obj) {
			if(Storage != null) 
				Storage.RaiseResourceDeleted(new PersistentObjectEventArgs(obj));
		}
		#endregion
	}
}
