// Stand-in for the base library's editors: the in-place editor base, its repository item, the
// form base with a look-and-feel, the data navigator helper, the editor value exceptions and
// their events, and the error info of a control.
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors {
	public class BaseEdit : Control {
		object editValue;
		bool isModified;
		public virtual object EditValue {
			get { return editValue; }
			set {
				if(object.Equals(editValue, value)) return;
				editValue = value;
				isModified = true;
			}
		}
		public virtual bool IsModified { get { return isModified; } set { isModified = value; } }
		public virtual bool EditorContainsFocus { get { return ContainsFocus; } }
	}

	public class XtraForm : Form {
		UserLookAndFeel lookAndFeel;
		public XtraForm() { lookAndFeel = new ControlUserLookAndFeel(this); }
		public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
	}

	public interface INavigatableControl {
	}

	public class NavigatableControlHelper {
		public event EventHandler ButtonsUpdate;
		public void UpdateButtons() {
			if(ButtonsUpdate != null) ButtonsUpdate(this, EventArgs.Empty);
		}
	}
}

namespace DevExpress.XtraEditors.Repository {
	public class RepositoryItem {
		AppearanceObject appearance = new AppearanceObject();
		bool readOnly;
		public AppearanceObject Appearance { get { return appearance; } }
		public virtual bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
	}

	public class EditorsRepositoryBase {
		public virtual RepositoryItem GetRepositoryItem(Type type) { throw new NotImplementedException(); }
	}
}

namespace DevExpress.XtraEditors.Controls {
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
	public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }

	public class ErrorIcon {
	}

	public class ChangingEventArgs : System.ComponentModel.CancelEventArgs {
		public ChangingEventArgs(object oldValue, object newValue) {
			OldValue = oldValue;
			NewValue = newValue;
		}
		public object OldValue { get; private set; }
		public object NewValue { get; set; }
	}

	public class EditorValueException : Exception {
		public EditorValueException(Exception innerException, string message) : base(message, innerException) { }
	}

	public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
	public class InvalidValueExceptionEventArgs : EventArgs {
		public InvalidValueExceptionEventArgs(Exception exception, string errorText, object value) {
			Exception = exception;
			ErrorText = errorText;
			Value = value;
			ExceptionMode = ExceptionMode.DisplayError;
		}
		public Exception Exception { get; private set; }
		public string ErrorText { get; set; }
		public object Value { get; private set; }
		public ExceptionMode ExceptionMode { get; set; }
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
	public class BaseContainerValidateEditorEventArgs : EventArgs {
		public BaseContainerValidateEditorEventArgs(object value) {
			Value = value;
			Valid = true;
		}
		public object Value { get; set; }
		public bool Valid { get; set; }
		public string ErrorText { get; set; }
	}
}

namespace DevExpress.XtraEditors.DXErrorProvider {
	public class ErrorInfo {
		public event EventHandler Changed;
		public void ClearErrors() {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}
}
