/*
 * Holds the data field names that a resource's Id, Caption and Color are bound to, and turns them
 * into mapping objects. Each setter raises a change notification only when the name actually
 * differs. CreateMappings pairs each ResourceMappingType with its field name through CreateMapping
 * and the base AddMapping, always in Id, Caption, Color order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Data;
using System.ComponentModel;

namespace DevExpress.XtraScheduler {
	#region ResourceMappingInfo
	public class ResourceMappingInfo : MappingInfoBase {
		#region Fields
		string id = String.Empty;
		string caption = String.Empty;
		string color = String.Empty;
		#endregion
		#region Properties
		/// <summary>
		/// The string form of TypeConverter names a design-time converter by type and assembly
		/// name, and DefaultValue("") lets the designer treat an empty name as unset.
		/// </summary>
		[
		Description("Gets or sets the data field which a resource's Resource.Id property is bound to."),
		TypeConverter("DevExpress.XtraScheduler.Design.ColumnNameConverter,DevExpress.XtraScheduler3.Design"),
		DefaultValue("")
		]
		public string Id {
			get { return id; }
			set {
				// Skipping equal values avoids a redundant change notification, for example when
				// the same field name is assigned again.
				if (id == value)
					return;
				id = value;
				this.RaiseChanged();
			}
		}
		[TypeConverter("DevExpress.XtraScheduler.Design.ColumnNameConverter,DevExpress.XtraScheduler3.Design"),
Description("Gets or sets the data field which a resource's Resource.Caption property is bound to."),
DefaultValue("")]
		public string Caption {
			get { return caption; }
			set {
				if (caption == value)
					return;
				caption = value;
				RaiseChanged();
			}
		}
		[Description("Gets or sets the data field which a resource's Resource.Color property is bound to."),
		TypeConverter("DevExpress.XtraScheduler.Design.ColumnNameConverter,DevExpress.XtraScheduler3.Design"),
		DefaultValue("")]
		public string Color {
			get { return color; }
			set {
				if (color == value)
					return;
				color = value;
				RaiseChanged();
			}
		}
		#endregion
		internal static MappingBase CreateMapping(ResourceMappingType type) {
			// Any type without a case returns null, and that null is then handed to AddMapping as
			// the mapping.
			switch (type) {
				case ResourceMappingType.Caption: return new ResourceCaptionMapping();
				case ResourceMappingType.Color: return new ResourceColorMapping();
				case ResourceMappingType.Id: return new ResourceIdMapping();
				default: break;
			}
			return null;
		}
		public ResourceMappingInfo(ResourceDataManager dataManager) : base(dataManager) { }
		public override string[] GetRequiredMappingNames() {
			// Only Id is reported as required; Caption and Color are not.
			return new string[] { "Id" };
		}
		protected internal override ICollection CreateMappings() {
			ArrayList result = new ArrayList();
			AddMapping(result, ResourceMappingType.Id, Id);
			AddMapping(result, ResourceMappingType.Caption, Caption);
			AddMapping(result, ResourceMappingType.Color, Color);
			return result;
		}
		void AddMapping(ArrayList target, ResourceMappingType type, string member) {
			AddMapping(target, CreateMapping(type), member);
		}
	}
	#endregion
}
