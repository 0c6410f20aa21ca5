/*
 * Extends CollectionBase so that inserts, removes and clears raise the internal CollectionChanging
 * event before the change and CollectionChanged after it. BeginUpdate and EndUpdate nest through a
 * counter. While the counter is locked, Changing fires only for the first change, and Changed is
 * held back until the outermost EndUpdate, which fires it once if anything changed.
 */
using System;
using System.Collections;

namespace DevExpress.XtraScheduler {
	#region NotificationCollection
	public class NotificationCollection : CollectionBase {
		#region Fields
		int suspendCount = 0;
		EventHandler onCollectionChanging;
		EventHandler onCollectionChanged;
		bool changed = false;
		int initialItemsCount;
		#endregion
		#region Properties
		public bool IsUpdateLocked { get { return suspendCount > 0; } }
		#endregion
		#region Methods
		public void BeginUpdate() {
			// Only the outermost BeginUpdate resets the flag, so nested calls keep changes already
			// recorded.
			if (!IsUpdateLocked)
				changed = false;
			suspendCount++;
		}
		public void EndUpdate() {
			// An unmatched EndUpdate is ignored.
			if (IsUpdateLocked) {
				suspendCount--;
				if (!IsUpdateLocked && changed)
					OnCollectionChanged();
			}
		}
		internal event EventHandler CollectionChanged {
			add { onCollectionChanged += value; }
			remove { onCollectionChanged -= value; }
		}
		internal event EventHandler CollectionChanging {
			add { onCollectionChanging += value; }
			remove { onCollectionChanging -= value; }
		}
		protected void OnCollectionChanged() {
			if (IsUpdateLocked)
				return;
			if (onCollectionChanged != null)
				onCollectionChanged(this, EventArgs.Empty);
		}
		protected void OnCollectionChanging() {
			if (IsUpdateLocked) {
				// The changed flag is set only here and only while locked, so changes made outside
				// a batch do not make EndUpdate fire.
				if (changed)
					return;
				else
					changed = true;
			}
			if (onCollectionChanging != null)
				onCollectionChanging(this, EventArgs.Empty);
		}
		#endregion
		#region OnX
		protected override void OnInsert(int index, object val) {
			base.OnInsert(index, val);
			OnCollectionChanging();
		}
		protected override void OnInsertComplete(int index, object val) {
			base.OnInsertComplete(index, val);
			OnCollectionChanged();
		}
		protected override void OnRemove(int index, object val) {
			base.OnRemove(index, val);
			OnCollectionChanging();
		}
		protected override void OnRemoveComplete(int index, object val) {
			base.OnRemoveComplete(index, val);
			OnCollectionChanged();
		}
		protected override void OnClear() {
			// The count is kept until OnClearComplete, so clearing an empty collection raises
			// neither event.
			initialItemsCount = Count;
			if (initialItemsCount <= 0)
				return;
			base.OnClear();
			OnCollectionChanging();
		}
		protected override void OnClearComplete() {
			if (initialItemsCount <= 0)
				return;
			base.OnClearComplete();
			OnCollectionChanged();
		}
		#endregion
	}
	#endregion
}
