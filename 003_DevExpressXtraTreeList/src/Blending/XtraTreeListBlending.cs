using System.ComponentModel;

namespace DevExpress.XtraTreeList.Blending {
	/// <summary>
	/// A component that lets a tree list paint its rows with blended (semi-transparent) colours.
	/// </summary>
	[ToolboxItem(false)]
	public class XtraTreeListBlending : Component {
		bool enabled = true;
		[DefaultValue(true)]
		public bool Enabled { get { return enabled; } set { enabled = value; } }
	}
}
