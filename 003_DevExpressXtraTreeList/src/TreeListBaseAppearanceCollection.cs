/*
 * Appearance collection for a tree list whose loading state follows its owner; subclasses supply
 * that owner through the protected constructor.
 */
using DevExpress.Utils.Serializing;
using DevExpress.Utils;
using DevExpress.Accessibility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
namespace DevExpress.XtraTreeList {
	public class TreeListBaseAppearanceCollection : BaseAppearanceCollection {
		IAppearanceOwner treeList;
		protected TreeListBaseAppearanceCollection(IAppearanceOwner treeList) : base() {
			this.treeList = treeList;
		}
		/// <summary>
		/// Read from the owner on every call and never cached.
		/// </summary>
		public override bool IsLoading { get { return treeList.IsLoading; } }
		protected override AppearanceObject CreateNullAppearance() { return null; }
	}
}
