/*
 * XML names for a resource element and its caption, color and id attributes.
 */
namespace DevExpress.XtraScheduler.Native { 
	public sealed class ResourceSR {
		#region XmlNames
		public const string XmlElementName = "Resource";
		public const string Caption = "Caption";
		public const string Color = "Color";
		public const string Id = "Id";
		#endregion
	}
}
