// Stand-in for the base library's small helpers: the exception that a handler throws to stop
// quietly, the placing of a window on the screen, the layout version events and the popup menu
// manager that a control implements.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils {
	public class HideException : Exception {
	}

	public class ControlUtils {
		public static Point CalcLocation(Point location, Point screenPoint, Size size) {
			Rectangle screen = Screen.GetWorkingArea(screenPoint);
			if(location.X + size.Width > screen.Right) location.X = screen.Right - size.Width;
			if(location.Y + size.Height > screen.Bottom) location.Y = screen.Bottom - size.Height;
			if(location.X < screen.Left) location.X = screen.Left;
			if(location.Y < screen.Top) location.Y = screen.Top;
			return location;
		}
	}

	public delegate void LayoutUpgradeEventHandler(object sender, LayoutUpgradeEventArgs e);
	public class LayoutUpgradeEventArgs : EventArgs {
		string previousVersion;
		public LayoutUpgradeEventArgs(string previousVersion) { this.previousVersion = previousVersion; }
		public string PreviousVersion { get { return previousVersion; } }
	}

	public delegate void LayoutAllowEventHandler(object sender, LayoutAllowEventArgs e);
	public class LayoutAllowEventArgs : LayoutUpgradeEventArgs {
		bool allow;
		public LayoutAllowEventArgs(string previousVersion) : base(previousVersion) { Allow = true; }
		public bool Allow { get { return allow; } set { allow = value; } }
	}
}

namespace DevExpress.Utils.Menu {
	public interface IDXManagerPopupMenu {
	}
}
