// Stand-in for the base library's look-and-feel: the paint style of a control, which follows
// a parent look-and-feel until it is given its own style, and raises StyleChanged.
using System;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel {
	public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

	public interface ISupportLookAndFeel {
		bool IgnoreChildren { get; }
		UserLookAndFeel LookAndFeel { get; }
	}

	public class UserLookAndFeel : IDisposable {
		LookAndFeelStyle style = LookAndFeelStyle.Flat;
		bool useDefaultLookAndFeel = true;
		UserLookAndFeel parentLookAndFeel;
		public event EventHandler StyleChanged;
		public LookAndFeelStyle Style {
			get { return style; }
			set {
				useDefaultLookAndFeel = false;
				if(style == value) return;
				style = value;
				OnStyleChanged();
			}
		}
		public UserLookAndFeel ParentLookAndFeel {
			get { return parentLookAndFeel; }
			set {
				if(parentLookAndFeel == value) return;
				if(parentLookAndFeel != null) parentLookAndFeel.StyleChanged -= OnParentStyleChanged;
				parentLookAndFeel = value;
				if(parentLookAndFeel != null) parentLookAndFeel.StyleChanged += OnParentStyleChanged;
				OnStyleChanged();
			}
		}
		void OnParentStyleChanged(object sender, EventArgs e) {
			if(useDefaultLookAndFeel) OnStyleChanged();
		}
		public virtual void Assign(UserLookAndFeel source) {
			style = source.style;
			useDefaultLookAndFeel = source.useDefaultLookAndFeel;
			ParentLookAndFeel = source.parentLookAndFeel;
			OnStyleChanged();
		}
		public bool ShouldSerialize() { return !useDefaultLookAndFeel; }
		protected virtual void OnStyleChanged() {
			if(StyleChanged != null) StyleChanged(this, EventArgs.Empty);
		}
		public virtual void Dispose() {
			ParentLookAndFeel = null;
			StyleChanged = null;
		}
	}

	public class ControlUserLookAndFeel : UserLookAndFeel {
		public ControlUserLookAndFeel(Control owner) { }
	}

	public class EmbeddedLookAndFeel : UserLookAndFeel {
	}
}
