/*
 * Internal comparer contract that adds parameterless BeforeSort and AfterSort methods to
 * IComparer.
 */
using System.Collections;
namespace DevExpress.XtraTreeList {
	interface INodesComparer : IComparer {
		void BeforeSort();
		void AfterSort();
	}
}
