/*
 * Adds a settable skin element name string to the style drawing arguments inherited from
 * StyleObjectInfoArgs.
 */
namespace DevExpress.XtraScheduler.Drawing {
	using DevExpress.Utils.Drawing;

	#region TimeSeparatorLine
	public class TimeSeparatorLine : StyleObjectInfoArgs {
		#region Fields
		string skinElementName;
		#endregion
		#region Properties
		public string SkinElementName { get { return this.skinElementName; } set { this.skinElementName = value; } }
		#endregion
	}
	#endregion
}
