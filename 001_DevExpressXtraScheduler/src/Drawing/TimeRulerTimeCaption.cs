/*
 * Adds a settable caption string to the style drawing arguments inherited from
 * StyleObjectInfoArgs.
 */
namespace DevExpress.XtraScheduler.Drawing {
	using DevExpress.Utils.Drawing;

	#region TimeRulerTimeCaption
	public class TimeRulerTimeCaption : StyleObjectInfoArgs {
		#region Fields
		string caption;
		#endregion
		public string Caption { get { return this.caption; } set { this.caption = value; } }
	}
	#endregion
}
