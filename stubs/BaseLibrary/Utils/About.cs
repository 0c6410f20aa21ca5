// Stand-in for the base library's about box and licence types. The about form is a plain
// non-modal form that names the product; the licence carries its kind.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.About {
	public enum ProductKind { XtraTreeList3 }
	public enum DXLicenseType { Trial, Full }

	public abstract class DXLicense : License {
		public abstract DXLicenseType LicType { get; }
	}

	public class AboutForm : Form {
		AboutForm(Type type, ProductKind kind) {
			Text = "About";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(300, 80);
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Text = kind + Environment.NewLine + type.Assembly.GetName().Name + " " + type.Assembly.GetName().Version;
			Controls.Add(label);
		}
		public static void Show(Type type, ProductKind kind, int[] parameters) {
			new AboutForm(type, kind).Show();
		}
	}
}
