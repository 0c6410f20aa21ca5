namespace DevExpress.XtraTreeList.Internal {
	/// <summary>
	/// The tree line piece drawn in one indent cell of a row.
	/// </summary>
	public enum RowIndentItem { None, FirstRoot, Root, LastRoot, Parent, Single, NextChild, LastChild }
}
