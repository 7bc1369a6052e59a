using System.Windows.Forms;

namespace PriviZo.UILib
{
    public class TextLine : UserControl
    {
        /// <summary>
        /// The label and the line are the two children of this composite control.
        /// </summary>
        private Label label1;
        private StraightLine straightLine1;
        
        public TextLine()
        {
            
        }
    }
}
