using System.IO;
using System.Windows.Forms;
using DevExpress.Utils.Serializing;
using DevExpress.XtraTreeList;
using Xunit;

namespace XtraTreeList.Tests {
	public class PrintLayoutTests {
		[Fact]
		public void ASavedLayoutComesBackOnANewControl() {
			MemoryStream stream = new MemoryStream();
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				treeList.LayoutVersion = "1";
				treeList.OptionsView.AutoWidth = false;
				treeList.Columns["People"].VisibleIndex = 0;
				treeList.Columns["People"].Width = 140;
				treeList.Columns["People"].SortOrder = SortOrder.Ascending;
				treeList.Columns["Name"].VisibleIndex = -1;
				new XmlXtraSerializer().SerializeObject(treeList, stream, "TreeList");
			}
			using(TreeList treeList = Trees.Bound(Trees.Regions())) {
				string events = "";
				treeList.LayoutVersion = "2";
				treeList.BeforeLoadLayout += delegate(object sender, DevExpress.Utils.LayoutAllowEventArgs e) { events += "before " + e.PreviousVersion; };
				treeList.LayoutUpgrade += delegate(object sender, DevExpress.Utils.LayoutUpgradeEventArgs e) { events += ", upgrade " + e.PreviousVersion; };
				stream.Position = 0;
				new XmlXtraSerializer().DeserializeObject(treeList, stream, "TreeList");
				Assert.Equal("before 1, upgrade 1", events);
				Assert.Equal("2", treeList.LayoutVersion);
				Assert.False(treeList.OptionsView.AutoWidth);
				Assert.Equal(1, treeList.VisibleColumnCount);
				Assert.Same(treeList.Columns["People"], treeList.GetColumnByVisibleIndex(0));
				Assert.Equal(140, treeList.Columns["People"].Width);
				Assert.Equal("Atlantis Europe(France) Asia(Japan China(Beijing))", Trees.Text(treeList.Nodes));
			}
		}
	}
}
