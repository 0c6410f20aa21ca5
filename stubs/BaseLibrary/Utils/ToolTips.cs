// Stand-in for the base library's tool tips: a control that can show tool tips answers with
// the info for a point, and the controller keeps the controls it serves.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils {
	public interface IToolTipControlClient {
		bool ShowToolTips { get; }
		ToolTipControlInfo GetObjectInfo(Point point);
	}

	public class ToolTipControlInfo {
		public ToolTipControlInfo(object obj, string text) {
			Object = obj;
			Text = text;
		}
		public object Object { get; private set; }
		public string Text { get; private set; }
	}

	public class ToolTipController {
		ArrayList clients = new ArrayList();
		public void AddClientControl(Control control) {
			if(!clients.Contains(control)) clients.Add(control);
		}
		public void RemoveClientControl(Control control) { clients.Remove(control); }
	}
}
