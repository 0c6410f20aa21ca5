// Stand-in for the base library's editors: the in-place editor base and the text editor that
// edits a value in a text box, its repository item with the default items by value type, the
// form base with a look-and-feel, the data navigator helper, the editor value exceptions and
// their events, and the error info of a control.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors {
	public class BaseEdit : Control {
		object editValue;
		bool isModified, readOnly;
		public event ChangingEventHandler EditValueChanging;
		public event EventHandler Modified;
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
		public virtual bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
		/// <summary>
		/// The colours, font and alignment the editor shows its value with.
		/// </summary>
		public virtual void ApplyAppearance(AppearanceObject appearance) {
			BackColor = appearance.GetBackColor();
			ForeColor = appearance.GetForeColor();
			Font = appearance.GetFont();
		}
		/// <summary>
		/// A change made by the user: EditValueChanging may cancel it or change the value, and the
		/// first change raises Modified.
		/// </summary>
		protected virtual bool ChangeEditValue(object value) {
			ChangingEventArgs e = new ChangingEventArgs(value);
			if(EditValueChanging != null) EditValueChanging(this, e);
			if(e.Cancel) return false;
			bool wasModified = isModified;
			EditValue = e.NewValue;
			if(!wasModified && Modified != null) Modified(this, EventArgs.Empty);
			return true;
		}
	}

	/// <summary>
	/// Edits its value as text; the text is turned back into the type of the value it was given
	/// when it can be.
	/// </summary>
	public class TextEdit : BaseEdit {
		TextBox textBox = new TextBox();
		Type valueType;
		bool lockText;
		public TextEdit() {
			textBox.BorderStyle = BorderStyle.None;
			textBox.Dock = DockStyle.Fill;
			textBox.TextChanged += new EventHandler(OnTextChanged);
			textBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
			textBox.LostFocus += new EventHandler(OnTextBoxLostFocus);
			Controls.Add(textBox);
		}
		public TextBox TextBox { get { return textBox; } }
		public override object EditValue {
			get { return base.EditValue; }
			set {
				base.EditValue = value;
				if(lockText) return;
				if(value != null && !(value is DBNull)) valueType = value.GetType();
				lockText = true;
				textBox.Text = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
				lockText = false;
				textBox.SelectAll();
			}
		}
		public override bool ReadOnly { get { return base.ReadOnly; } set { base.ReadOnly = textBox.ReadOnly = value; } }
		public override void ApplyAppearance(AppearanceObject appearance) {
			base.ApplyAppearance(appearance);
			textBox.BackColor = BackColor;
			textBox.ForeColor = ForeColor;
			HorzAlignment alignment = appearance.TextOptions.HAlignment;
			textBox.TextAlign = alignment == HorzAlignment.Far ? HorizontalAlignment.Right : alignment == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
		}
		void OnTextChanged(object sender, EventArgs e) {
			if(lockText) return;
			lockText = true;
			try {
				ChangeEditValue(ParseText(textBox.Text));
			}
			finally {
				lockText = false;
			}
		}
		void OnTextBoxKeyDown(object sender, KeyEventArgs e) { OnKeyDown(e); }
		void OnTextBoxLostFocus(object sender, EventArgs e) { OnLostFocus(e); }
		object ParseText(string text) {
			if(valueType == null || valueType == typeof(string)) return text;
			try {
				return Convert.ChangeType(text, valueType, CultureInfo.CurrentCulture);
			}
			catch(Exception) {
				return text;
			}
		}
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			if(!textBox.Focused) textBox.Focus();
		}
	}

	public class XtraForm : Form {
		UserLookAndFeel lookAndFeel;
		public XtraForm() { lookAndFeel = new ControlUserLookAndFeel(this); }
		public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }
	}

	public interface INavigatableControl {
	}

	public class NavigatableControlHelper {
		public void UpdateButtons() { }
	}
}

namespace DevExpress.XtraEditors.Repository {
	/// <summary>
	/// The settings of an editor, which makes the editor for a cell and draws its value.
	/// </summary>
	public class RepositoryItem {
		AppearanceObject appearance = new AppearanceObject();
		bool readOnly;
		public AppearanceObject Appearance { get { return appearance; } }
		public virtual bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
		public virtual BaseEdit CreateEditor() { return new TextEdit(); }
		public virtual BaseEditPainter CreatePainter() { return new BaseEditPainter(); }
		public virtual string GetDisplayText(object editValue) {
			return editValue == null || editValue is DBNull ? string.Empty : Convert.ToString(editValue, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// One default item a value type, made when it is first asked for.
	/// </summary>
	public class EditorsRepositoryBase {
		Hashtable items = new Hashtable();
		public virtual RepositoryItem GetRepositoryItem(Type type) {
			if(type == null) type = typeof(object);
			RepositoryItem item = items[type] as RepositoryItem;
			if(item == null) items[type] = item = new RepositoryItem();
			return item;
		}
	}
}

namespace DevExpress.XtraEditors.Controls {
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
	public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }

	public class ErrorIcon {
	}

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
	public class ChangingEventArgs : System.ComponentModel.CancelEventArgs {
		object newValue;
		public ChangingEventArgs(object newValue) { NewValue = newValue; }
		public object NewValue { get { return newValue; } set { newValue = value; } }
	}

	public class EditorValueException : Exception {
		public EditorValueException(Exception innerException, string message) : base(message, innerException) { }
	}

	public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
	public class InvalidValueExceptionEventArgs : EventArgs {
		Exception exception;
		string errorText;
		object value;
		ExceptionMode exceptionMode;
		public InvalidValueExceptionEventArgs(Exception exception, string errorText, object value) {
			this.exception = exception;
			ErrorText = errorText;
			this.value = value;
			ExceptionMode = ExceptionMode.DisplayError;
		}
		public Exception Exception { get { return exception; } }
		public string ErrorText { get { return errorText; } set { errorText = value; } }
		public object Value { get { return value; } }
		public ExceptionMode ExceptionMode { get { return exceptionMode; } set { exceptionMode = value; } }
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
	public class BaseContainerValidateEditorEventArgs : EventArgs {
		object value;
		bool valid;
		string errorText;
		public BaseContainerValidateEditorEventArgs(object value) {
			Value = value;
			Valid = true;
		}
		public object Value { get { return value; } set { this.value = value; } }
		public bool Valid { get { return valid; } set { valid = value; } }
		public string ErrorText { get { return errorText; } set { errorText = value; } }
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
