/*
 * Declares the handler signature taking a sender and BeforeFocusNodeEventArgs, returning nothing.
 */
using System.Data.Common;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Serializing;
namespace DevExpress.XtraTreeList {
	public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
}
