// Stand-in for the base library's appearance collections: a set of named appearances that
// raises Changed when one of them changes, and the helper that combines appearances, taking
// each setting from the first appearance that has it.
using System;
using System.Collections;

namespace DevExpress.Utils {
	public interface IAppearanceOwner {
		bool IsLoading { get; }
	}

	public class AppearanceDefaultInfo {
		string name;
		AppearanceObject defaultAppearance;
		public AppearanceDefaultInfo(string name, AppearanceObject defaultAppearance) {
			this.name = name;
			this.defaultAppearance = defaultAppearance;
		}
		public string Name { get { return name; } }
		public AppearanceObject DefaultAppearance { get { return defaultAppearance; } }
	}

	public class BaseAppearanceCollection {
		Hashtable appearances = new Hashtable();
		ArrayList names = new ArrayList();
		public event EventHandler Changed;
		public BaseAppearanceCollection() { }
		public virtual bool IsLoading { get { return false; } }
		protected AppearanceObject CreateAppearance(string name) {
			AppearanceObject appearance = new AppearanceObject(name);
			appearance.Changed += new EventHandler(OnAppearanceChanged);
			appearances[name] = appearance;
			names.Add(name);
			return appearance;
		}
		protected virtual AppearanceObject CreateNullAppearance() { return new AppearanceObject(); }
		public AppearanceObject GetAppearance(string name) {
			AppearanceObject res = appearances[name] as AppearanceObject;
			return res != null ? res : CreateNullAppearance();
		}
		public virtual void Reset() {
			foreach(string name in names) ((AppearanceObject)appearances[name]).Reset();
		}
		public virtual void Combine(BaseAppearanceCollection source, AppearanceDefaultInfo[] defaults) {
			foreach(string name in names) {
				AppearanceObject defaultAppearance = null;
				foreach(AppearanceDefaultInfo info in defaults)
					if(info.Name == name) defaultAppearance = info.DefaultAppearance;
				AppearanceHelper.Combine(GetAppearance(name), source.appearances[name] as AppearanceObject, defaultAppearance);
			}
		}
		void OnAppearanceChanged(object sender, EventArgs e) {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
	}

	public class AppearanceHelper {
		public static void Combine(AppearanceObject destination, AppearanceObject main, AppearanceObject defaultAppearance) {
			Combine(destination, new AppearanceObject[] { main, defaultAppearance });
		}
		public static void Combine(AppearanceObject destination, AppearanceObject[] appearances) {
			destination.BeginUpdate();
			try {
				destination.Reset();
				for(int n = appearances.Length - 1; n >= 0; n--) {
					AppearanceObject source = appearances[n];
					if(source == null) continue;
					if(!source.BackColor.IsEmpty) destination.BackColor = source.BackColor;
					if(!source.ForeColor.IsEmpty) destination.ForeColor = source.ForeColor;
					if(!source.BorderColor.IsEmpty) destination.BorderColor = source.BorderColor;
					if(source.IsFontAssigned) destination.Font = source.Font;
					if(source.TextOptions.HAlignment != HorzAlignment.Default) destination.TextOptions.HAlignment = source.TextOptions.HAlignment;
					if(source.TextOptions.VAlignment != VertAlignment.Default) destination.TextOptions.VAlignment = source.TextOptions.VAlignment;
					if(source.TextOptions.WordWrap) destination.TextOptions.WordWrap = true;
				}
			}
			finally {
				destination.EndUpdate();
			}
		}
	}
}
