/*
 * Tests how a TreeList builds nodes from bound data and keeps them in step with it: key and parent
 * fields, root value, data member, value writes, reloads after row changes, node deletes and
 * appends, the current record, and plain lists of objects. Trees builds the shared Regions table,
 * binds it and prints a tree as text. Going by these asserts, the table holds ID, ParentID, Name
 * and People, and Atlantis has no parent in the table.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace XtraTreeList.Tests {
	public class BindingTests {
		[Fact]
		public void KeyParentTableBuildsItsTreeWithOrphansAtTheRoot() {
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table)) {
				Assert.False(treeList.IsUnboundMode);
				// Trees.Text writes a node's children in brackets. Atlantis sits at the root
				// because its parent is not found.
				Assert.Equal("Asia(China(Beijing) Japan) Europe(France) Atlantis", Trees.Text(treeList.Nodes));
				Assert.Equal(new[] { "Name", "People" }, new[] { treeList.Columns[0].FieldName, treeList.Columns[1].FieldName });
				Assert.Equal(7, treeList.AllNodesCount);
				Assert.Equal("Asia", treeList.FocusedNode["Name"]);
				// Looks up by key value: Beijing has key 4 and is Rows[3], two levels below the
				// root.
				TreeListNode beijing = treeList.FindNodeByKeyID(4);
				Assert.Equal(2, beijing.Level);
				Assert.Same(table.Rows[3], ((DataRowView)treeList.GetDataRecordByNode(beijing)).Row);
			}
		}

		[Fact]
		public void FieldNamesAndRootValueChooseTheTree() {
			DataSet dataSet = new DataSet();
			DataTable table = dataSet.Tables.Add("Regions");
			table.Merge(Trees.Regions());
			// The key columns are renamed after the merge, so the tree finds them only through
			// KeyFieldName and ParentFieldName.
			table.Columns["ID"].ColumnName = "Key";
			table.Columns["ParentID"].ColumnName = "Up";
			using(TreeList treeList = new TreeList()) {
				treeList.BeginInit();
				treeList.KeyFieldName = "Key";
				treeList.ParentFieldName = "Up";
				// With RootValue 1, Asia's children China and Japan become roots. Asia stays a
				// root because its parent is not in the table.
				treeList.RootValue = 1;
				treeList.PreviewFieldName = "Name";
				treeList.ImageIndexFieldName = "People";
				treeList.DataSource = dataSet;
				treeList.DataMember = "Regions";
				treeList.EndInit();
				Assert.Equal("Asia China(Beijing) Japan Europe(France) Atlantis", Trees.Text(treeList.Nodes));
				// ImageIndex reads the People field, 10 for Asia, and the preview text reads Name.
				Assert.Equal(10, treeList.Nodes[0].ImageIndex);
				Assert.Equal("Asia", treeList.InternalGetPreviewText(treeList.Nodes[0]));
			}
		}

		[Fact]
		public void ADataMemberSetAfterTheDataSetGivesTheTablesColumnsAndRows() {
			DataTable table = Trees.Regions();
			table.TableName = "Regions";
			DataSet dataSet = new DataSet();
			dataSet.Tables.Add(table);
			using(TreeList treeList = new TreeList()) {
				// DataMember is set after DataSource, and the tree must still load the Regions
				// table's columns and rows.
				treeList.DataSource = dataSet;
				treeList.DataMember = "Regions";
				// Only Name and People get columns; the key and parent fields do not.
				Assert.Equal(2, treeList.Columns.Count);
				Assert.Equal(new[] { "Name", "People" }, new[] { treeList.Columns[0].FieldName, treeList.Columns[1].FieldName });
				Assert.Equal("Asia(China(Beijing) Japan) Europe(France) Atlantis", Trees.Text(treeList.Nodes));
			}
		}

		[Fact]
		public void ValuesAreReadFromAndWrittenToTheRows() {
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table)) {
				TreeListNode japan = treeList.FindNodeByKeyID(3);
				// Writing through a field name and through a column object both reach Japan's row,
				// Rows[2].
				japan["People"] = 3;
				japan[treeList.Columns["Name"]] = "Nippon";
				Assert.Equal(3, table.Rows[2]["People"]);
				Assert.Equal("Nippon", table.Rows[2]["Name"]);
				// The same node object comes back, so writing values does not rebuild the nodes.
				Assert.Same(japan, treeList.FindNodeByKeyID(3));
			}
		}

		[Fact]
		public void RowChangesReloadTheNodesKeepingExpandedAndFocusedNodes() {
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table.DefaultView)) {
				int reloads = 0;
				treeList.NodesReloaded += delegate { reloads++; };
				treeList.FindNodeByKeyID(1).Expanded = true;
				treeList.FocusedNode = treeList.FindNodeByKeyID(3);
				// The add, the parent change and the delete each reload the nodes, 3 in all. Spain
				// goes under Europe, France moves to the root, and Atlantis is removed.
				table.Rows.Add(8, 5, "Spain", 5);
				table.Rows[5]["ParentID"] = 0;
				table.Rows[6].Delete();
				Assert.Equal(3, reloads);
				Assert.Equal("Asia(China(Beijing) Japan) Europe(Spain) France", Trees.Text(treeList.Nodes));
				Assert.True(treeList.FindNodeByKeyID(1).Expanded);
				Assert.Equal("Japan", treeList.FocusedNode["Name"]);

				// While reloads are locked, the new Korea row gets no node; unlocking reloads it
				// under Asia.
				treeList.LockReloadNodes();
				table.Rows.Add(9, 1, "Korea", 5);
				Assert.Null(treeList.FindNodeByKeyID(9));
				treeList.UnlockReloadNodes();
				Assert.Equal("Asia", treeList.FindNodeByKeyID(9).ParentNode["Name"]);
			}
		}

		[Fact]
		public void ARowDeletedBeforeThemKeepsTheFocusedAndExpandedNodes() {
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table)) {
				treeList.FindNodeByKeyID(5).Expanded = true;
				treeList.FocusedNode = treeList.FindNodeByKeyID(7);
				// Deleting Japan's row, which comes before both nodes, keeps focus on Atlantis and
				// keeps Europe expanded, while France stays collapsed.
				table.Rows[2].Delete();
				Assert.Equal("Atlantis", treeList.FocusedNode["Name"]);
				Assert.True(treeList.FindNodeByKeyID(5).Expanded);
				Assert.False(treeList.FindNodeByKeyID(6).Expanded);
			}
		}

		[Fact]
		public void DeletingAndAppendingNodesChangeTheRows() {
			DataTable table = Trees.Regions();
			using(TreeList treeList = Trees.Bound(table)) {
				// Deleting China also removes Beijing's row, so 7 rows become 5. Node IDs follow
				// row positions, so ID 3 is now France.
				treeList.DeleteNode(treeList.FindNodeByKeyID(2));
				Assert.Equal(5, table.Rows.Count);
				Assert.Equal("Asia(Japan) Europe(France) Atlantis", Trees.Text(treeList.Nodes));
				Assert.Equal("France", treeList.FindNodeByID(3)["Name"]);
				// The values fill Name and People in column order. The parent node sets ParentID
				// to Europe's key, 5.
				TreeListNode added = treeList.AppendNode(new object[] { "Italy", 6 }, treeList.FindNodeByKeyID(5));
				Assert.Equal("Italy", table.Rows[5]["Name"]);
				Assert.Equal(5, table.Rows[5]["ParentID"]);
				Assert.Equal("Europe", added.ParentNode["Name"]);
			}
		}

		[Fact]
		public void TheFocusFollowsTheCurrentRecord() {
			DataTable table = Trees.Regions();
			using(Form form = new Form())
			using(TreeList treeList = new TreeList()) {
				form.Controls.Add(treeList);
				treeList.DataSource = table;
				// The tree was added to the form, so it shares the form's BindingContext and
				// therefore this CurrencyManager.
				CurrencyManager manager = (CurrencyManager)form.BindingContext[table];
				// Position 4 is Rows[4], Europe. Focusing France, Rows[5], moves the position to 5
				// and expands Europe.
				manager.Position = 4;
				Assert.Equal("Europe", treeList.FocusedNode["Name"]);
				treeList.FocusedNode = treeList.FindNodeByKeyID(6);
				Assert.Equal(5, manager.Position);
				Assert.True(treeList.FindNodeByKeyID(5).Expanded);
			}
		}

		class Item {
			public int ID { get; set; }
			public int ParentID { get; set; }
			public string Name { get; set; }
		}

		[Fact]
		public void AListIsBoundThroughItsProperties() {
			// Root keeps the default ParentID 0, so it is a root; Leaf points at key 1.
			List<Item> items = new List<Item> { new Item { ID = 1, Name = "Root" }, new Item { ID = 2, ParentID = 1, Name = "Leaf" } };
			using(TreeList treeList = Trees.Bound(items)) {
				Assert.Equal("Root(Leaf)", Trees.Text(treeList.Nodes));
				treeList.Nodes[0].Nodes[0]["Name"] = "Changed";
				// Writing a node value sets the bound object's property.
				Assert.Equal("Changed", items[1].Name);
			}
		}
	}
}
