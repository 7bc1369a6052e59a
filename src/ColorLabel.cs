using System.Windows.Forms;
using System.Drawing;

namespace PriviZo.UILib
{
    public class ColorLabel : Label
    {
        private const int ColorWidth = 12;
        private const int ColorHeight = 12;
        private Color mColor = Color.Black;

        public ColorLabel()
        {
            base.DoubleBuffered = true;

            // AutoSize is turned off so the label keeps the bounds it is given instead of resizing
            // to fit its text.
            base.AutoSize = false;
        }

        public Color Color
        {
            get{ return mColor;}
        }
    }

    public class TextPaint
    {
    }
}
