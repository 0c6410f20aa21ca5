using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace TreeListExample {
	/// <summary>
	/// A tree list bound to a table of divisions, departments and teams that point to their parent
	/// by key; the budgets are summed in the footer. A click on a button expands a node, a click
	/// on a cell edits it, a header click sorts and a right click on a header opens its menu.
	/// </summary>
	static class Program {
		[STAThread]
		static void Main() {
			Form form = new Form();
			form.Text = "Tree list example";
			form.ClientSize = new Size(640, 400);
			TreeList treeList = new TreeList();
			treeList.Dock = DockStyle.Fill;
			form.Controls.Add(treeList);
			treeList.DataSource = CreateUnits();
			treeList.Columns["Budget"].SummaryFooter = SummaryItemType.Sum;
			treeList.OptionsView.ShowSummaryFooter = true;
			treeList.OptionsBehavior.DragNodes = true;
			Application.Run(form);
		}
		static DataTable CreateUnits() {
			DataTable table = new DataTable("Units");
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("ParentID", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Manager", typeof(string));
			table.Columns.Add("Budget", typeof(decimal));
			table.Rows.Add(1, 0, "Sales", "Ann Lee", 120000m);
			table.Rows.Add(2, 1, "North", "Bob Hart", 50000m);
			table.Rows.Add(3, 2, "Retail", "Cy Moss", 20000m);
			table.Rows.Add(4, 2, "Wholesale", "Di Park", 30000m);
			table.Rows.Add(5, 1, "South", "Ed Shaw", 70000m);
			table.Rows.Add(6, 5, "Export", "Flo Gray", 70000m);
			table.Rows.Add(7, 0, "Research", "Gus Hale", 90000m);
			table.Rows.Add(8, 7, "Labs", "Hal Reed", 60000m);
			table.Rows.Add(9, 8, "Chemistry", "Ida Rowe", 25000m);
			table.Rows.Add(10, 8, "Physics", "Jo Kent", 35000m);
			table.Rows.Add(11, 7, "Patents", "Kim Wolf", 30000m);
			return table;
		}
	}
}
