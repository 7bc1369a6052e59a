using System.Windows.Forms;

namespace PriviZo.UILib
{
    public class ListViewSortHelper
    {
        public ListViewSortHelper()
        {
        }
        /// <summary>
        /// Ensures PriviZo.Startup has run before this helper is first used.
        /// </summary>
        static ListViewSortHelper()
        {
            PriviZo.Startup();
        }
    }
}
