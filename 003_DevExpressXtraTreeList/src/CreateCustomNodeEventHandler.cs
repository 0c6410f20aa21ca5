/*
 * Declares the handler signature taking a sender and CreateCustomNodeEventArgs, returning nothing.
 */
using System.Data.Common;
namespace DevExpress.XtraTreeList {
	public delegate void CreateCustomNodeEventHandler(object sender, CreateCustomNodeEventArgs e);
}
