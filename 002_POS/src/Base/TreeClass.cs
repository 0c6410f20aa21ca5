/*
 * Turns rows of a DataTable or DataView into TreeView nodes. The DataTable overload picks a
 * starting parent value and hands it to FillTree, which adds each row whose parent field matches
 * and then recurses with that row's key as the next parent value. The DataView overload adds every
 * row flat at the root. Both clear the tree between BeginUpdate and EndUpdate.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Base
{
    /// <summary>
    /// 用于树操作的静态公共类
    /// </summary>
    public class TreeClass
    {
        /// <summary>
        /// 用来创建树(比如菜单目录等等)
        /// 前提条件:数据库中按照分层编码的方式来设计(如:1,1-1,1-1-1)
        /// 该表必须是要有一个parentKeyField 字段对应一个根节点(不能每个根节点都没有父节点)
        /// </summary>
        /// <param name="treeView">树控件</param>
        /// <param name="dataTable">数据源</param>
        /// <param name="pField">表中父节点字段名</param>
        public static void BuildTree(TreeView treeView, DataTable dataTable, string pField, string keyField, string dispField)
        {
            DataView mView = new DataView(dataTable);//用DataView为宜,备用，这样在查找唯一Key值的时候会快速一些
            // An empty table returns before Nodes.Clear, so the tree keeps what it showed before.
            if (mView == null || mView.Count == 0) return;//创建失败

            // Row 0 now has the smallest key, and its parent value is shared by all root nodes:
            // for keys "1" and "1-1" with parents "0" and "1", "1" sorts first, so every row whose
            // parent is "0" becomes a root.
            mView.Sort = keyField;//排个序，这个会在查找 “该表必须有一个根节点Key值”且根节点Key值为第一个的时候用到，在此为最小

            //获得该表中可能初始加载时的Key值(因为是树状菜单目录，并且该表要求有一个根节点，所以这样创建)
            string mParentValue = Convert.ToString(mView[0][pField]);
            try
            {
                treeView.BeginUpdate();
                treeView.Nodes.Clear();

                //调用填充数据
                FillTree(treeView, null, dataTable, mParentValue, pField, keyField, dispField);
            }
            finally
            {
                treeView.EndUpdate();
            }
        }

        /// <summary>
        /// 不断的填充数据
        /// </summary>
        /// <param name="treeView">树控件</param>
        /// <param name="treeNode">节点(可以为null)</param>
        /// <param name="dataTable">数据源</param>
        /// <param name="pValue">表字有父节点字段的值</param>
        /// <param name="keyField">表中主键列名称</param>
        /// <param name="pField">表中父节点字段名</param>
        private static void FillTree(TreeView treeView, TreeNode treeNode, DataTable dataTable, string pValue, string pField, string keyField, string dispField)
        {
            DataView mView = new DataView(dataTable);
            mView.Sort = keyField;
            // Single quotes in the value are doubled so a key containing an apostrophe still forms
            // a valid filter.
            mView.RowFilter = pField + "='" + pValue.Replace("'", "''") + "'";//过滤
            TreeNode tn;
            int cnt = mView.Count;
            string key, disp;
            for (int i = 0; i < cnt; i++)
            {
                key = Convert.ToString(mView[i][keyField]);
                disp = Convert.ToString(mView[i][dispField]);
                if (treeNode != null) /*当树节点为空时，说明没创建任何节点(第一次进入时)*/
                {
                    // Name is the row key; children get image index 0 and roots image index 2,
                    // both with selected image 1.
                    tn = treeNode.Nodes.Add(key, disp, 0, 1);/*把这个节点作为树节点的一个子节点加入到树控件中*/
                }
                else
                    tn = treeView.Nodes.Add(key, disp, 2, 1);/*把这个作为一个根节点加入到树控件中*/

                // Recursion stops when no row has this key as its parent, so parent links must not
                // loop back to an earlier row.
                FillTree(treeView, tn, dataTable, key, pField, keyField, dispField);/*然后递归进去,该方法开始重复执行,寻找以本节点为父节点的所有子节点*/
            }
        }

        /// <summary>
        /// 用来创建树（比如菜单目录等等)
        /// 创建带DataView的树
        /// </summary>
        /// <param name="treeView">树</param>
        /// <param name="dw">数据源视图</param>
        /// <param name="keyField">主键Field</param>
        /// <param name="dispField">显示Field</param>
        public static void BuildTree(TreeView treeView, DataView dw, string keyField, string dispField)
        {
            // Rows are added flat at the root in the view's current sort and filter order, with no
            // parent lookup.
            int cnt = dw.Count;
            try
            {
                treeView.BeginUpdate();
                treeView.Nodes.Clear();
                string key, disp;
                for (int i = 0; i < cnt; i++)
                {
                    key = Convert.ToString(dw[i][keyField]);
                    disp = Convert.ToString(dw[i][dispField]);
                    treeView.Nodes.Add(key, disp);
                }
            }
            finally
            {
                treeView.EndUpdate();
            }
        }

    }
}
