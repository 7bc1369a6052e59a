using System.Collections;
using System.Windows.Forms;

namespace PriviZo.UILib 
{
	/// <summary>
	/// 用来实现自定义ListView排序比较
	/// </summary>
	public partial class ListViewItemComparer : IComparer
	{
		private int m_intcol;
        /// <summary>
        /// Stays false unless the three-argument constructor passes true.
        /// </summary>
        private bool m_orderByTag = false;
        private SortOrder m_order;
            
        #region  定义比较类的默认需要比较的列和比较顺序，可以在创建比较对象时改变这两个默认值
        public int Column
        {
            get
            {
                return m_intcol;
            }
            set
            {
                m_intcol = value;
            }
        }
        
        public SortOrder SortOrder
        {
            get
            {
                return m_order;
            }
            set
            {
                m_order = value;
            }
        }
        #endregion
        // 可以完全自定义构造函数
        public ListViewItemComparer()
        {
            // By default the comparer sorts the first column in ascending order.
            m_intcol = 0;
            m_order = SortOrder.Ascending;
        }
        public ListViewItemComparer(int column, SortOrder order)
        {
            m_intcol = column;
            m_order = order;
        }

        /// <summary>
        /// The two-argument constructor runs first, then the tag flag is set.
        /// </summary>
        public ListViewItemComparer(int column, SortOrder order, bool orderByTag) : this(column, order)
        {
            this.m_orderByTag = orderByTag;
        }

        /// <summary>
        /// 比较两个ListViewItem：按Column列的文本，或按Tag；SortOrder.Descending时倒序，SortOrder.None时视为相等。
        /// </summary>
        public int Compare(object x, object y)
        {
            if (m_order == SortOrder.None)
            {
                return 0;
            }
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            int result = m_orderByTag
                ? Comparer.Default.Compare(itemX.Tag, itemY.Tag)
                : string.Compare(itemX.SubItems[m_intcol].Text, itemY.SubItems[m_intcol].Text);
            return m_order == SortOrder.Descending ? -result : result;
        }
	}
}
