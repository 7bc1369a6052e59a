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
            straightLine1 = new StraightLine();
            straightLine1.Dock = DockStyle.Fill;
            label1 = new Label();
            label1.AutoSize = true;
            label1.Dock = DockStyle.Left;
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // Docking runs from the last child to the first: the caption takes the left, the line
            // fills the rest.
            Controls.Add(straightLine1);
            Controls.Add(label1);
        }

        [System.ComponentModel.Browsable(true)]
        public override string Text
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }
    }
}
