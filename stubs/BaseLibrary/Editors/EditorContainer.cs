// Stand-in for the base library's editor container: a control that hosts in-place editors
// through its helper, keeps the loading state of ISupportInitialize and raises EditorKeyDown
// for the keys its editors pass on.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Container {
	public class EditorContainer : Control, ISupportInitialize {
		static readonly object editorKeyDown = new object();
		int lockInit;
		bool initialized = true;
		EditorContainerHelper editorHelper;
		ToolTipController toolTipController;
		public EditorContainer() { }
		[Browsable(false)]
		public virtual bool IsLoading { get { return lockInit != 0; } }
		[Browsable(false)]
		public bool IsInitialized { get { return initialized; } }
		public virtual void BeginInit() {
			lockInit++;
			initialized = false;
		}
		public virtual void EndInit() {
			if(--lockInit == 0) initialized = true;
		}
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
		public event KeyEventHandler EditorKeyDown {
			add { Events.AddHandler(editorKeyDown, value); }
			remove { Events.RemoveHandler(editorKeyDown, value); }
		}
		protected virtual void RaiseEditorKeyDown(KeyEventArgs e) {
			KeyEventHandler handler = (KeyEventHandler)Events[editorKeyDown];
			if(handler != null) handler(this, e);
		}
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
		public virtual void ActivateEditor(RepositoryItem item, UpdateEditorInfoArgs args) { throw new NotImplementedException(); }
		public virtual bool ValidateEditor() { throw new NotImplementedException(); }
		public virtual void OnInvalidValueException(Exception exception, object value) { throw new NotImplementedException(); }
		public virtual void DeactivateEditor(bool setFocus) {
			if(activeEditor == null) return;
			BaseEdit editor = activeEditor;
			activeEditor = null;
			internalFocusLock++;
			try {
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
		public UpdateEditorInfoArgs(bool makeReadOnly, Rectangle bounds, AppearanceObject appearance, object editValue, UserLookAndFeel lookAndFeel, string errorIconText) {
			MakeReadOnly = makeReadOnly;
			Bounds = bounds;
			Appearance = appearance;
			EditValue = editValue;
			LookAndFeel = lookAndFeel;
			ErrorIconText = errorIconText;
		}
		public bool MakeReadOnly { get; private set; }
		public Rectangle Bounds { get; private set; }
		public AppearanceObject Appearance { get; private set; }
		public object EditValue { get; private set; }
		public UserLookAndFeel LookAndFeel { get; private set; }
		public string ErrorIconText { get; private set; }
	}
}
