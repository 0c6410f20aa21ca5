/*
 * Kinds of node change, numbered implicitly from Expanded = 0 to User3 = 10.
 */
namespace DevExpress.XtraTreeList {
	public enum NodeChangeTypeEnum {
		Expanded,
		HasChildren,
		ImageIndex,
		SelectImageIndex,
		StateImageIndex,
		Tag,
		Add,
		Remove,
		User1,
		User2,
		User3
	}
}
