/*
 * Summary operations that fold one column's cell values over the nodes they are executed on and
 * give the outcome through Result. The recursively flag decides whether children are walked. Sum
 * and Average convert each value to decimal, and Average divides the sum by the number of executed
 * nodes. MinMax keeps the first non-empty value and then replaces it according to the comparison
 * result.
 */
using System;
using DevExpress.XtraTreeList.Columns;
namespace DevExpress.XtraTreeList.Nodes.Operations {
	public abstract class TreeListOperationCalcSummary : TreeListOperation {
		protected TreeListColumn fColumn;
		protected DevExpress.XtraTreeList.SummaryItemType fItem;
		private bool recursively;
		public TreeListOperationCalcSummary(TreeListColumn column, DevExpress.XtraTreeList.SummaryItemType item, bool recursively) {
			fColumn = column;
			fItem = item;
			this.recursively = recursively;
		}
		public override bool NeedsVisitChildren(TreeListNode node) { 
			return recursively; 
		}
		public abstract object Result { get; }
	}

	public class TreeListOperationCalcSummarySum : TreeListOperationCalcSummary {
		protected decimal fSum;
		public TreeListOperationCalcSummarySum(TreeListColumn column, DevExpress.XtraTreeList.SummaryItemType item, bool recursively) : base(column, item, recursively) {
			fSum = 0.0M;
		}
		public override object Result {
			get {
				return fSum;
			}
		}
		public override void Execute(TreeListNode node) {
			object values = node[fColumn];
			decimal currValue = 0;
			try {
				// A value Convert.ToDecimal rejects adds 0 instead of ending the walk.
				currValue = Convert.ToDecimal(values);
			} catch {
				currValue = 0;
			}
			fSum += currValue;
		}
	}
	public class TreeListOperationCalcSummaryAverage : TreeListOperationCalcSummarySum {
		private int count;
		public TreeListOperationCalcSummaryAverage(TreeListColumn column, DevExpress.XtraTreeList.SummaryItemType item, bool recursively) : base(column, item, recursively) {
			count = 0;
		}
		public override object Result {
			get {
				// With no executed nodes the result is 0. Otherwise unconvertible values still
				// count, so 4, "x" and 8 give 12 / 3 = 4.
				if (count == 0) return 0M;
				return fSum / count;
			}
		}
		public override void Execute(TreeListNode node) {
			base.Execute (node);
			count ++;
		}
	}

	public class TreeListOperationCalcSummaryMinMax : TreeListOperationCalcSummary {
		private bool calcMin;
		private object min_max;
		public TreeListOperationCalcSummaryMinMax(TreeListColumn column, DevExpress.XtraTreeList.SummaryItemType item, bool recursively) : base(column, item, recursively) {
			// Only Min selects minimum mode; every other item type acts as Max.
			calcMin = item == DevExpress.XtraTreeList.SummaryItemType.Min;
			min_max = null;
		}
		public override object Result {
			get {
				return min_max;
			}
		}
		public override void Execute(TreeListNode node) {
			object values = node[fColumn];
			// An empty value (null, DBNull) neither becomes nor replaces the result.
			if (DevExpress.XtraTreeList.Data.TreeListData.IsNull(values)) return;
			if (min_max == null) {
				min_max = values;
				return;
			}
			// A positive comparison of the current result with the new value lets only Min take
			// the new value. Zero or negative lets only Max take it, so ties replace the Max
			// result.
			if (NodesComparer.InternalCompare(min_max, values) > 0)
				if (calcMin) min_max = values;
				else {;}
			else
				if (!calcMin) min_max = values;
		}
	}
}
