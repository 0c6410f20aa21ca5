// Stand-in for the base library's editor container: a control that hosts in-place editors
// through its helper, keeps the loading state of ISupportInitialize and is handed the keys its
// editors pass on. The helper puts the editor of a repository item over a
// cell, validates its value and handles an invalid one as the handlers say.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container {
	public class EditorContainer : Control, ISupportInitialize {
		int lockInit;
		EditorContainerHelper editorHelper;
		ToolTipController toolTipController;
		[Browsable(false)]
		public virtual bool IsLoading { get { return lockInit != 0; } }
		[Browsable(false)]
		public bool IsInitialized { get { return lockInit == 0; } }
		public virtual void BeginInit() { lockInit++; }
		public virtual void EndInit() { lockInit--; }
		protected internal EditorContainerHelper EditorHelper {
			get {
				if(editorHelper == null) editorHelper = CreateHelper();
				return editorHelper;
			}
		}
		protected virtual EditorContainerHelper CreateHelper() { return new EditorContainerHelper(this); }
		public virtual ToolTipController GetToolTipController() {
			if(toolTipController == null) toolTipController = new ToolTipController();
			return toolTipController;
		}
		protected virtual void RaiseEditorKeyDown(KeyEventArgs e) { }
		internal void OnEditorKeyDown(KeyEventArgs e) { RaiseEditorKeyDown(e); }
	}

	public class EditorContainerHelper {
		EditorContainer owner;
		BaseEdit activeEditor;
		int internalFocusLock;
		public EditorContainerHelper(EditorContainer owner) { this.owner = owner; }
		public EditorContainer Owner { get { return owner; } }
		public BaseEdit ActiveEditor { get { return activeEditor; } }
		public int InternalFocusLock { get { return internalFocusLock; } set { internalFocusLock = value; } }
		EditorsRepositoryBase defaultRepository;
		public virtual EditorsRepositoryBase DefaultRepository {
			get {
				if(defaultRepository == null) defaultRepository = new EditorsRepositoryBase();
				return defaultRepository;
			}
		}
		/// <summary>
		/// The item's editor is placed over the given bounds with the value and focused.
		/// </summary>
		public virtual void ActivateEditor(RepositoryItem item, UpdateEditorInfoArgs args) {
			DeactivateEditor(false);
			BaseEdit editor = item.CreateEditor();
			editor.Bounds = args.Bounds;
			editor.ApplyAppearance(args.Appearance);
			editor.ReadOnly = args.MakeReadOnly;
			editor.EditValue = args.EditValue;
			editor.IsModified = false;
			editor.KeyDown += new KeyEventHandler(OnEditorKeyDown);
			activeEditor = editor;
			internalFocusLock++;
			try {
				owner.Controls.Add(editor);
				editor.Focus();
			}
			finally {
				internalFocusLock--;
			}
		}
		void OnEditorKeyDown(object sender, KeyEventArgs e) { owner.OnEditorKeyDown(e); }
		/// <summary>
		/// The ValidatingEditor handlers may refuse the value or change it; a refused value goes
		/// the invalid value way.
		/// </summary>
		public virtual bool ValidateEditor() {
			if(activeEditor == null) return true;
			BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(activeEditor.EditValue);
			RaiseValidatingEditor(e);
			if(!e.Valid) {
				OnInvalidValueException(new WarningException(e.ErrorText), e.Value);
				return false;
			}
			if(!object.Equals(e.Value, activeEditor.EditValue)) activeEditor.EditValue = e.Value;
			return true;
		}
		protected virtual void RaiseValidatingEditor(BaseContainerValidateEditorEventArgs e) { }
		protected virtual void RaiseInvalidValueException(InvalidValueExceptionEventArgs e) { }
		/// <summary>
		/// As the handlers' ExceptionMode says: the error is shown and the editor stays for the
		/// value to be corrected, the editor just stays, the value is dropped, or the exception is
		/// thrown. A staying editor is told by HideException. The focus that the handlers or the
		/// error box take from the editor meanwhile is an internal move.
		/// </summary>
		public virtual void OnInvalidValueException(Exception exception, object value) {
			InvalidValueExceptionEventArgs e = new InvalidValueExceptionEventArgs(exception, exception.Message, value);
			internalFocusLock++;
			try {
				RaiseInvalidValueException(e);
				switch(e.ExceptionMode) {
					case ExceptionMode.Ignore: return;
					case ExceptionMode.ThrowException: throw exception;
					case ExceptionMode.DisplayError:
						MessageBox.Show(owner.FindForm(), e.ErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
				}
			}
			finally {
				internalFocusLock--;
			}
			throw new HideException();
		}
		public virtual void DeactivateEditor(bool setFocus) {
			if(activeEditor == null) return;
			BaseEdit editor = activeEditor;
			activeEditor = null;
			internalFocusLock++;
			try {
				editor.KeyDown -= new KeyEventHandler(OnEditorKeyDown);
				owner.Controls.Remove(editor);
				editor.Dispose();
				if(setFocus) owner.Focus();
			}
			finally {
				internalFocusLock--;
			}
		}
	}

	public class UpdateEditorInfoArgs {
		bool makeReadOnly;
		Rectangle bounds;
		AppearanceObject appearance;
		object editValue;
		public UpdateEditorInfoArgs(bool makeReadOnly, Rectangle bounds, AppearanceObject appearance, object editValue, UserLookAndFeel lookAndFeel, string errorIconText) {
			this.makeReadOnly = makeReadOnly;
			this.bounds = bounds;
			this.appearance = appearance;
			this.editValue = editValue;
		}
		public bool MakeReadOnly { get { return makeReadOnly; } }
		public Rectangle Bounds { get { return bounds; } }
		public AppearanceObject Appearance { get { return appearance; } }
		public object EditValue { get { return editValue; } }
	}
}
