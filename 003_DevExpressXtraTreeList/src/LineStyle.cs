/*
 * Line style values with explicit, non-sequential numbers; Solid is 0 and None is 1.
 */
namespace DevExpress.XtraTreeList {
	public enum LineStyle {
		None = 1,
		Percent50 = 12,
		Dark = 20,
		Light = 18,
		Wide = 23,
		Large = 50,
		Solid = 0
	}
}
