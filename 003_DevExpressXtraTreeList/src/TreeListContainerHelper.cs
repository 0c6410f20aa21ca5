/*
 * Ties each in-place editor's lifetime to the tree list's handlers. ActivateEditor lets the base
 * create the editor and then subscribes four tree list handlers to it. DeactivateEditor removes
 * the same four while ActiveEditor still points at that editor, then lets the base finish, so each
 * activation pairs with exactly one removal.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList {
	/// <summary>
	/// Hosts the tree list's in-place editor: the editor's changes and focus go to the tree list,
	/// and the editor's value is validated through the tree list's ValidatingEditor and
	/// InvalidValueException events.
	/// </summary>
	public class TreeListContainerHelper : EditorContainerHelper {
		public TreeListContainerHelper(TreeList treeList) : base(treeList) { }
		public TreeList TreeList { get { return (TreeList)Owner; } }
		public override void ActivateEditor(RepositoryItem item, UpdateEditorInfoArgs args) {
			base.ActivateEditor(item, args);
			// Relies on the base call having set ActiveEditor; no null check is made here.
			BaseEdit editor = ActiveEditor;
			editor.EditValueChanging += new ChangingEventHandler(TreeList.OnActiveEditor_ValueChanging);
			editor.Modified += new System.EventHandler(TreeList.OnActiveEditor_Modified);
			editor.GotFocus += new System.EventHandler(TreeList.OnActiveEditor_GotFocus);
			editor.LostFocus += new System.EventHandler(TreeList.OnActiveEditor_LostFocus);
		}
		public override void DeactivateEditor(bool setFocus) {
			BaseEdit editor = ActiveEditor;
			if(editor != null) {
				// A new delegate instance can unsubscribe because removal matches delegates by
				// target and method, not by object identity.
				editor.EditValueChanging -= new ChangingEventHandler(TreeList.OnActiveEditor_ValueChanging);
				editor.Modified -= new System.EventHandler(TreeList.OnActiveEditor_Modified);
				editor.GotFocus -= new System.EventHandler(TreeList.OnActiveEditor_GotFocus);
				editor.LostFocus -= new System.EventHandler(TreeList.OnActiveEditor_LostFocus);
			}
			base.DeactivateEditor(setFocus);
		}
		protected override void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e) { TreeList.RaiseValidatingEditor(e); }
		protected override void RaiseInvalidValueException(InvalidValueExceptionEventArgs e) { TreeList.RaiseInvalidValueException(e); }
	}
}
