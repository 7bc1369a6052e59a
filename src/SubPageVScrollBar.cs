using System.Windows.Forms;

namespace PriviZo.UILib 
{
    public class SubPageVScrollBar : VScrollBar
    {
        #region Protected members
        /// <summary>
        /// Kept apart from the base LargeChange; setting it does not change how the bar scrolls.
        /// </summary>
        protected int valLargeChange;
        #endregion

        #region public property
        public int ValLargeChange
        {
            get
            {
                return valLargeChange;
            }
            set
            {
                valLargeChange=value;
            }
        }
        #endregion

        public SubPageVScrollBar()		
        {}
    }
}
