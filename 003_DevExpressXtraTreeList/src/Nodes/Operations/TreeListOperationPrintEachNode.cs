/*
 * Prints the nodes as consecutive rows of bricks, one call to Execute per node in display order,
 * keeping a running vertical position in top. Nodes with children are pushed onto a stack. Before
 * each node is printed, pushed nodes that are not its ancestors are popped and their group footers
 * printed, so a parent's footer comes after its last descendant. FinalizeOperation empties the
 * stack at the end. Graph must be assigned before the first Execute, because every brick is drawn
 * through it.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Internal;
using DevExpress.XtraTreeList.Printing;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList.Nodes.Operations {
	/// <summary>
	/// Prints every node as a row below the last one: its tree lines, button and images in the
	/// indent of the first column, its cells, then its preview. A pushed node gets its row footer
	/// once the rows of its children are printed.
	/// </summary>
	public class TreeListOperationPrintEachNode : TreeListOperation {
		TreeList treeList;
		TreeListPrinter printer;
		TreeListViewInfo viewInfo;
		bool printTree, printImages;
		/// <summary>
		/// The innermost open parent is on top, so footers close from the deepest level outward.
		/// </summary>
		Stack pushedNodes = new Stack();
		/// <summary>
		/// Counts printed rows; it picks the row appearance and numbers the RowInfo used by the
		/// cells.
		/// </summary>
		int rowIndex;
		float top;
		internal IBrickGraphics Graph;
		internal TreeListOperationPrintEachNode(TreeList treeList, TreeListPrinter printer, TreeListViewInfo viewInfo, bool printTree, bool printImages) {
			this.treeList = treeList;
			this.printer = printer;
			this.viewInfo = viewInfo;
			this.printTree = printTree;
			this.printImages = printImages;
		}
		public override void Execute(TreeListNode node) {
			PrintRowFooters(node);
			PrintNode(node);
			if(CanPushNode(node)) pushedNodes.Push(node);
		}
		public override void FinalizeOperation() {
			PrintRowFooters(null);
		}
		protected virtual bool CanPushNode(TreeListNode node) { return node.HasChildren; }
		/// <summary>
		/// Closes the pushed nodes that are not parents of the next node (all of them at the end).
		/// </summary>
		void PrintRowFooters(TreeListNode nextNode) {
			// Example: with A holding B holding C, then D as a sibling of A, the stack holds A and
			// B when D arrives; B's footer prints first, then A's.
			while(pushedNodes.Count > 0 && (nextNode == null || !nextNode.HasAsParent((TreeListNode)pushedNodes.Peek()))) {
				TreeListNode node = (TreeListNode)pushedNodes.Pop();
				// Nodes are still popped when row footers are hidden, so the stack drains either
				// way.
				if(!treeList.OptionsView.ShowRowFooterSummary) continue;
				int height = printer.PrintInfo.RowFooterHeight;
				// The band starts one tree level deeper than the node and summarises the node's
				// children.
				printer.DrawBand(Graph, top, height, printer.GetAppearance(AppearanceName.GroupFooter), (viewInfo.GetIndentCount(node) + 1) * treeList.TreeLevelWidth, node.Nodes, true);
				top += TreeListPrinter.Doc(height);
			}
		}
		void PrintNode(TreeListNode node) {
			int indentCount = viewInfo.GetIndentCount(node);
			float height = TreeListPrinter.Doc(printer.PrintInfo.RowHeight), levelWidth = TreeListPrinter.Doc(treeList.TreeLevelWidth);
			float x = indentCount * levelWidth, right = 0;
			AppearanceObject row = printer.GetRowAppearance(rowIndex);
			// Tree lines fill the indent area from 0 to x, only for nested nodes and only when
			// tree printing is on.
			if(indentCount > 0 && printTree) {
				ArrayList indents = new ArrayList();
				TreeListViewInfo.CalcIndents(indents, node, indentCount);
				Graph.DrawBrick(new TreeBrick(printer.TreePainter, indents, row, viewInfo.LineBrush), new RectangleF(0, top, x, height));
			}
			if(indentCount > 0 && node.HasChildren && treeList.OptionsView.ShowButtons) {
				float size = TreeListPrinter.Doc(TreeListViewInfo.ButtonSize);
				// The button is centred in the last indent level: with a level width of 18 and a
				// button size of 9 at indent 2 (x = 36), its left edge is 36 − 13.5 = 22.5, so its
				// centre at 27 is midway across the 18–36 level.
				Graph.DrawBrick(new ButtonBrick(printer.TreePainter, node, NeedsVisitChildren(node)), new RectangleF(x - (levelWidth + size) / 2, top + (height - size) / 2, size, size));
			}
			if(printImages) {
				// Space for both image lists is reserved even when the node's index selects no
				// image; GetImage returns null for those.
				int width = ImageWidth(treeList.SelectImageList) + ImageWidth(treeList.StateImageList);
				Graph.DrawBrick(new ImagesBrick(GetImage(treeList.SelectImageList, node.ImageIndex), GetImage(treeList.StateImageList, node.StateImageIndex), null), new RectangleF(x, top, TreeListPrinter.Doc(width), height));
				x += TreeListPrinter.Doc(width);
			}
			float indent = x;
			RowInfo rowInfo = new RowInfo(node, rowIndex++);
			for(int i = 0; i < treeList.VisibleColumnCount; i++) {
				TreeListColumn column = treeList.GetColumnByVisibleIndex(i);
				// right accumulates column widths from 0, while x starts after the indent and
				// images, so the first cell is narrower by that offset: a 100-wide first column at
				// x = 36 gets a 64-wide cell.
				right += TreeListPrinter.Doc(column.VisibleWidth);
				CellInfo cell = new CellInfo(new ColumnInfo(column), rowInfo);
				cell.Item = treeList.InternalGetCustomNodeCellEdit(column, node);
				cell.PaintAppearance = new AppearanceObject();
				AppearanceHelper.Combine(cell.PaintAppearance, column.AppearanceCell, row);
				CellBrick brick = new CellBrick(cell, treeList.OptionsPrint, printer, Brushes.Black);
				brick.pb = cell.Item.CreatePainter();
				Graph.DrawBrick(brick, new RectangleF(x, top, right - x, height));
				x = right;
			}
			top += height;
			// The preview row spans from after the images to the right edge of the last column.
			if(!treeList.OptionsView.ShowPreview) return;
			height = TreeListPrinter.Doc(printer.PrintInfo.PreviewHeight);
			Graph.DrawBrick(new LineTextBrick(printer.GetAppearance(AppearanceName.Preview), treeList.OptionsPrint.PrintHorzLines, treeList.OptionsPrint.PrintVertLines,
				treeList.InternalGetPrintPreviewText(node), Brushes.Black), new RectangleF(indent, top, right - indent, height));
			top += height;
		}
		static int ImageWidth(ImageList images) { return images == null ? 0 : images.ImageSize.Width; }
		static Image GetImage(ImageList images, int index) {
			return images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
		}
	}
}
