// Stand-in for the base library's tool tips: a control that can show tool tips answers with
// the info for a point, and the controller keeps the controls it serves and shows the text of
// the object under the mouse.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils {
	public interface IToolTipControlClient {
		bool ShowToolTips { get; }
		ToolTipControlInfo GetObjectInfo(Point point);
	}

	public class ToolTipControlInfo {
		object obj;
		string text;
		public ToolTipControlInfo(object obj, string text) {
			this.obj = obj;
			this.text = text;
		}
		public object Object { get { return obj; } }
		public string Text { get { return text; } }
	}

	public class ToolTipController {
		ArrayList clients = new ArrayList();
		ToolTip toolTip;
		object lastObject;
		public void AddClientControl(Control control) {
			if(clients.Contains(control)) return;
			clients.Add(control);
			control.MouseMove += new MouseEventHandler(OnClientMouseMove);
		}
		public void RemoveClientControl(Control control) {
			clients.Remove(control);
			control.MouseMove -= new MouseEventHandler(OnClientMouseMove);
		}
		/// <summary>
		/// When the mouse comes to another object, the client's text for it is shown after the
		/// usual delay.
		/// </summary>
		void OnClientMouseMove(object sender, MouseEventArgs e) {
			Control control = (Control)sender;
			IToolTipControlClient client = control as IToolTipControlClient;
			ToolTipControlInfo info = client != null && client.ShowToolTips ? client.GetObjectInfo(e.Location) : null;
			object obj = info == null ? null : info.Object;
			if(object.Equals(obj, lastObject)) return;
			lastObject = obj;
			if(toolTip == null) toolTip = new ToolTip();
			toolTip.SetToolTip(control, info == null ? null : info.Text);
		}
	}
}
