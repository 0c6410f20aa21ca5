// Stand-in for the base library's appearance: it holds the colours, the font and the text
// options of a visual element, raises Changed when one of them is set, and makes the brushes,
// pens and string format that a painter draws with.
using System;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils {
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }

	public class TextOptions {
		HorzAlignment hAlignment;
		VertAlignment vAlignment;
		bool wordWrap;
		internal event EventHandler Changed;
		public HorzAlignment HAlignment { get { return hAlignment; } set { if(hAlignment == value) return; hAlignment = value; OnChanged(); } }
		public VertAlignment VAlignment { get { return vAlignment; } set { if(vAlignment == value) return; vAlignment = value; OnChanged(); } }
		public bool WordWrap { get { return wordWrap; } set { if(wordWrap == value) return; wordWrap = value; OnChanged(); } }
		public void Assign(TextOptions options) {
			hAlignment = options.hAlignment;
			vAlignment = options.vAlignment;
			wordWrap = options.wordWrap;
			OnChanged();
		}
		void OnChanged() { if(Changed != null) Changed(this, EventArgs.Empty); }
	}

	public class AppearanceObject : IDisposable, ICloneable {
		Color backColor = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
		Font font;
		TextOptions textOptions = new TextOptions();
		int lockUpdate;
		public event EventHandler Changed;
		public AppearanceObject() { textOptions.Changed += new EventHandler(OnTextOptionsChanged); }
		public AppearanceObject(string name) : this() { }
		public AppearanceObject(AppearanceObject source) : this() { if(source != null) Assign(source); }
		public Color BackColor { get { return backColor; } set { if(backColor == value) return; backColor = value; OnChanged(); } }
		public Color ForeColor { get { return foreColor; } set { if(foreColor == value) return; foreColor = value; OnChanged(); } }
		public Color BorderColor { get { return borderColor; } set { if(borderColor == value) return; borderColor = value; OnChanged(); } }
		public Font Font { get { return font != null ? font : System.Windows.Forms.Control.DefaultFont; } set { if(font == value) return; font = value; OnChanged(); } }
		public TextOptions TextOptions { get { return textOptions; } }
		public HorzAlignment HAlignment { get { return textOptions.HAlignment; } }
		public bool IsFontAssigned { get { return font != null; } }
		public void BeginUpdate() { lockUpdate++; }
		public void EndUpdate() { if(--lockUpdate == 0) OnChanged(); }
		protected virtual void OnChanged() {
			if(lockUpdate == 0 && Changed != null) Changed(this, EventArgs.Empty);
		}
		void OnTextOptionsChanged(object sender, EventArgs e) { OnChanged(); }
		public virtual void Assign(AppearanceObject source) {
			BeginUpdate();
			try {
				backColor = source.backColor;
				foreColor = source.foreColor;
				borderColor = source.borderColor;
				font = source.font;
				textOptions.Assign(source.textOptions);
			}
			finally {
				EndUpdate();
			}
		}
		public virtual void Reset() {
			BeginUpdate();
			backColor = foreColor = borderColor = Color.Empty;
			font = null;
			textOptions.Assign(new TextOptions());
			EndUpdate();
		}
		public virtual object Clone() { return new AppearanceObject(this); }
		public virtual void Dispose() {
			Changed = null;
		}
		public Font GetFont() { return Font; }
		public Color GetForeColor() { return foreColor.IsEmpty ? SystemColors.ControlText : foreColor; }
		public Color GetBackColor() { return backColor.IsEmpty ? SystemColors.Window : backColor; }
		public Color GetBorderColor() { return borderColor.IsEmpty ? SystemColors.ControlDark : borderColor; }
		public Brush GetBackBrush(GraphicsCache cache) { return cache.GetSolidBrush(GetBackColor()); }
		public Brush GetForeBrush(GraphicsCache cache) { return cache.GetSolidBrush(GetForeColor()); }
		public Pen GetForePen(GraphicsCache cache) { return cache.GetPen(GetForeColor()); }
		public Pen GetBorderPen(GraphicsCache cache) { return cache.GetPen(GetBorderColor()); }
		public StringFormat GetStringFormat() {
			StringFormat format = new StringFormat(StringFormatFlags.NoClip);
			if(!textOptions.WordWrap) format.FormatFlags |= StringFormatFlags.NoWrap;
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.Alignment = textOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : textOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
			format.LineAlignment = textOptions.VAlignment == VertAlignment.Top ? StringAlignment.Near : textOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
			return format;
		}
		public SizeF CalcTextSize(Graphics g, string text, int width) {
			return g.MeasureString(text != null ? text : string.Empty, GetFont(), width <= 0 ? int.MaxValue : width, GetStringFormat());
		}
		public void FillRectangle(GraphicsCache cache, Rectangle bounds) {
			cache.FillRectangle(GetBackBrush(cache), bounds);
		}
		public void DrawString(GraphicsCache cache, string text, Rectangle bounds) {
			cache.Graphics.DrawString(text != null ? text : string.Empty, GetFont(), GetForeBrush(cache), bounds, GetStringFormat());
		}
	}
}
