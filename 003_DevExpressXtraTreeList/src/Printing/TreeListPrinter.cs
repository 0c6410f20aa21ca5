using System;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList.Printing {
	public class TreeListPrintAppearanceCollection : TreeListBaseAppearanceCollection {
		public TreeListPrintAppearanceCollection(TreeList treeList) : base(treeList) {
			foreach(string name in new string[] { AppearanceName.Row, AppearanceName.EvenRow, AppearanceName.OddRow, AppearanceName.HeaderPanel,
				AppearanceName.FooterPanel, AppearanceName.GroupFooter, AppearanceName.Preview }) CreateAppearance(name);
		}
		public AppearanceObject Row { get { return GetAppearance(AppearanceName.Row); } }
		public AppearanceObject EvenRow { get { return GetAppearance(AppearanceName.EvenRow); } }
		public AppearanceObject OddRow { get { return GetAppearance(AppearanceName.OddRow); } }
		public AppearanceObject HeaderPanel { get { return GetAppearance(AppearanceName.HeaderPanel); } }
		public AppearanceObject FooterPanel { get { return GetAppearance(AppearanceName.FooterPanel); } }
		public AppearanceObject GroupFooter { get { return GetAppearance(AppearanceName.GroupFooter); } }
		public AppearanceObject Preview { get { return GetAppearance(AppearanceName.Preview); } }
	}

	/// <summary>
	/// Prints a tree list. It keeps the print appearances and styles and the print layout; the
	/// printing itself is not done yet (NotImplementedException).
	/// </summary>
	public class TreeListPrinter : IDisposable {
		TreeList treeList;
		TreeListPrintAppearanceCollection appearance;
		ViewStyleHashtable styles = new ViewStyleHashtable();
		TreeListPrintInfo printInfo;
		internal bool isPrinting;
		public TreeListPrinter(TreeList treeList) {
			this.treeList = treeList;
			appearance = new TreeListPrintAppearanceCollection(treeList);
			appearance.Changed += delegate { treeList.OnAppearancePrintChanged(); };
			printInfo = new TreeListPrintInfo(this);
		}
		public TreeList TreeList { get { return treeList; } }
		public TreeListPrintAppearanceCollection Appearance { get { return appearance; } }
		public ViewStyleHashtable Styles { get { return styles; } }
		public void PrintLayoutChanged() { printInfo.NeedsRecalc = true; }
		public static AppearanceDefaultInfo[] GetPrintAppearanceDefaults() { throw new NotImplementedException(); }
		public virtual void Dispose() { }
	}
}
