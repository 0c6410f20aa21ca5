/*
 * Checks TreeList's defaults, its option objects and legacy flag properties, old-style view
 * styles, and the wiring of every public event. The option test shows that the legacy flag setters
 * take effect only inside BeginInit/EndInit. The event test uses reflection to pair each event
 * with its non-public raise method and proves that each fires once per attached handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using DevExpress.Utils.Controls;
using DevExpress.XtraTreeList;
using Xunit;

namespace XtraTreeList.Tests {
	public class TreeListTests {
		[Fact]
		public void ANewTreeListIsAnEmptyUnboundTree() {
			using(TreeList treeList = new TreeList()) {
				Assert.True(treeList.IsUnboundMode);
				Assert.Equal(0, treeList.Columns.Count);
				Assert.Equal(0, treeList.Nodes.Count);
				Assert.Null(treeList.FocusedNode);
				Assert.Equal(TreeListState.Regular, treeList.State);
				Assert.Equal("ID", treeList.KeyFieldName);
				Assert.True(treeList.OptionsView.ShowRoot);
				Assert.True(treeList.OptionsPrint.PrintHorzLines);
				Assert.True(treeList.OptionsMenu.EnableColumnMenu);
				Assert.NotNull(treeList.Appearance.Row);
				Assert.True(treeList.Styles.Contains("FocusedRow"));
			}
		}

		[Fact]
		public void OptionsReportChangesAndTakeTheOldFlagsWhileLoading() {
			using(TreeList treeList = new TreeList()) {
				List<string> changes = new List<string>();
				// Logs each option change as Name=NewValue, in the order raised.
				BaseOptionChangedEventHandler record = delegate(object sender, BaseOptionChangedEventArgs e) { changes.Add(e.Name + "=" + e.NewValue); };
				treeList.OptionsSelection.Changed += record;
				treeList.OptionsPrint.Changed += record;
				treeList.OptionsSelection.MultiSelect = true;
				treeList.OptionsPrint.AutoRowHeight = false;
				Assert.Equal(new[] { "MultiSelect=True", "AutoRowHeight=False" }, changes);

				// Outside initialization the legacy flags leave the option objects alone, so
				// AutoWidth stays on.
				treeList.ViewOptions = ViewOptionsFlags.None;
				Assert.True(treeList.OptionsView.AutoWidth);
				// Inside BeginInit/EndInit the flags replace the options wholesale: AutoWidth and
				// EnableColumnMenu go off because their flags are absent, and MultiSelect, set
				// true above, goes back to false.
				treeList.BeginInit();
				treeList.ViewOptions = ViewOptionsFlags.ShowColumns | ViewOptionsFlags.ShowPreview;
				treeList.BehaviorOptions = BehaviorOptionsFlags.Editable;
				treeList.PrintOptions = PrintOptionsFlags.UsePrintStyles;
				treeList.MenuOptions = MenuOptionsFlags.EnableFooterMenu;
				treeList.EndInit();
				Assert.False(treeList.OptionsView.AutoWidth);
				Assert.True(treeList.OptionsView.ShowPreview);
				Assert.False(treeList.OptionsSelection.MultiSelect);
				Assert.True(treeList.OptionsPrint.UsePrintStyles);
				Assert.False(treeList.OptionsMenu.EnableColumnMenu);

				treeList.SetDefaultOptionsView();
				treeList.SetDefaultPrintOptions();
				Assert.True(treeList.OptionsView.AutoWidth);
				Assert.False(treeList.OptionsPrint.UsePrintStyles);
			}
		}

		[Fact]
		public void OldViewStylesSetWhileLoadingReachTheScreen() {
			using(TreeList treeList = new TreeList()) {
				// A Row style set while loading must be carried into the painting appearance at
				// EndInit.
				treeList.BeginInit();
				treeList.Styles["Row"].BackColor = Color.Red;
				treeList.EndInit();
				Assert.Equal(Color.Red, treeList.ViewInfo.PaintAppearance.Row.BackColor);
			}
		}

		/// <summary>
		/// Events whose raise method does not follow the pattern of Raise plus the event name.
		/// </summary>
		static readonly Dictionary<string, string> raiseNames = new Dictionary<string, string> {
			{ "CustomNodeCellEdit", "RaiseGetCustomNodeCellEdit" }, { "NodeCellStyle", "RaiseGetCustomNodeCellStyle" }
		};
		static int calls;
		static void Handler(object sender, EventArgs e) { calls++; }

		[Fact]
		public void EveryEventIsRaisedByItsRaiseMethod() {
			using(TreeList treeList = new TreeList()) {
				EventInfo[] events = typeof(TreeList).GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				// Pins the number of declared events, so a newly added event fails here until its
				// raise method is checked.
				Assert.Equal(65, events.Length);
				MethodInfo handler = typeof(TreeListTests).GetMethod("Handler", BindingFlags.Static | BindingFlags.NonPublic);
				foreach(EventInfo info in events) {
					string raiseName;
					if(!raiseNames.TryGetValue(info.Name, out raiseName)) raiseName = "Raise" + info.Name;
					MethodInfo raise = typeof(TreeList).GetMethod(raiseName, BindingFlags.Instance | BindingFlags.NonPublic);
					Assert.True(raise != null, raiseName);
					object[] args = Array.ConvertAll(raise.GetParameters(), p => CreateArgument(p.ParameterType));
					calls = 0;
					// Handler takes plain EventArgs, so delegate contravariance lets this one
					// static method bind to every handler type whose arguments derive from
					// EventArgs.
					Delegate d = Delegate.CreateDelegate(info.EventHandlerType, handler);
					info.AddEventHandler(treeList, d);
					// Raising once with the handler attached and once after removing it must leave
					// calls at exactly 1, which proves both that the event fires and that removal
					// detaches it.
					raise.Invoke(treeList, args);
					info.RemoveEventHandler(treeList, d);
					raise.Invoke(treeList, args);
					Assert.True(calls == 1, info.Name);
				}
			}
		}
		/// <summary>
		/// Builds an argument for a raise method parameter: ref parameters use their element type,
		/// value types get their default, EventArgs types are created without running a
		/// constructor, and other reference types get null.
		/// </summary>
		static object CreateArgument(Type type) {
			if(type.IsByRef) type = type.GetElementType();
			if(type.IsValueType) return Activator.CreateInstance(type);
			if(typeof(EventArgs).IsAssignableFrom(type)) return FormatterServices.GetUninitializedObject(type);
			return null;
		}
	}
}
