// Stand-in for the base library's view styles, the named colour sets that came before the
// appearances: a style, a style over an appearance, the table of a control's styles that
// reports added and removed styles, and the defaults a style is reset to.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils {
	public class StyleDefaults {
		string name;
		Color backColor, foreColor;
		public StyleDefaults(string name, Color backColor, Color foreColor) {
			this.name = name;
			this.backColor = backColor;
			this.foreColor = foreColor;
		}
		public string Name { get { return name; } }
		public Color BackColor { get { return backColor; } }
		public Color ForeColor { get { return foreColor; } }
	}

	public class ViewStyle {
		AppearanceObject appearance;
		bool isInternal;
		public event EventHandler Changed;
		public ViewStyle() : this(new AppearanceObject()) { }
		protected ViewStyle(AppearanceObject appearance) {
			this.appearance = appearance;
			appearance.Changed += new EventHandler(OnAppearanceChanged);
		}
		void OnAppearanceChanged(object sender, EventArgs e) {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
		public Color BackColor { get { return appearance.BackColor; } set { appearance.BackColor = value; } }
		public Color ForeColor { get { return appearance.ForeColor; } set { appearance.ForeColor = value; } }
		public Font Font { get { return appearance.Font; } set { appearance.Font = value; } }
		public bool CanDelete { get { return !isInternal; } }
		public void SetStyleAsInternal() { isInternal = true; }
	}

	public class ViewStyleExAppearance : ViewStyle {
		public ViewStyleExAppearance(AppearanceObject appearance) : base(appearance) { }
	}

	public delegate void CheckIsNeedSerializeStyleEventHandler(object sender, CheckIsNeedSerializeStyleEventArgs e);
	public class CheckIsNeedSerializeStyleEventArgs : EventArgs {
		ViewStyle style;
		bool needSerialize;
		public CheckIsNeedSerializeStyleEventArgs(ViewStyle style) {
			this.style = style;
			NeedSerialize = true;
		}
		public ViewStyle Style { get { return style; } }
		public bool NeedSerialize { get { return needSerialize; } set { needSerialize = value; } }
	}

	public class ViewStyleHashtable {
		Hashtable styles = new Hashtable();
		public event CollectionChangeEventHandler CollectionChanged;
		public event CheckIsNeedSerializeStyleEventHandler IsNeedSerializeStyle;
		public ViewStyle this[string name] { get { return styles[name] as ViewStyle; } }
		public bool Contains(string name) { return styles.ContainsKey(name); }
		public ViewStyle Add(string name, string ownerName) {
			ViewStyle style = new ViewStyle();
			styles[name] = style;
			OnCollectionChanged(CollectionChangeAction.Add, style);
			return style;
		}
		public void Clear() {
			ArrayList removed = new ArrayList(styles.Values);
			styles.Clear();
			foreach(ViewStyle style in removed) OnCollectionChanged(CollectionChangeAction.Remove, style);
		}
		public bool IsStyleNeedSerialize(ViewStyle style) {
			CheckIsNeedSerializeStyleEventArgs e = new CheckIsNeedSerializeStyleEventArgs(style);
			if(IsNeedSerializeStyle != null) IsNeedSerializeStyle(this, e);
			return e.NeedSerialize;
		}
		void OnCollectionChanged(CollectionChangeAction action, ViewStyle style) {
			if(CollectionChanged != null) CollectionChanged(this, new CollectionChangeEventArgs(action, style));
		}
	}
}
