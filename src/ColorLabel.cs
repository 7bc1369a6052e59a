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
            set
            {
                mColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Draws the colour swatch at the left, vertically centred, and the text beside it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(mColor))
            {
                e.Graphics.FillRectangle(brush, 0, (Height - ColorHeight) / 2, ColorWidth, ColorHeight);
            }
            Rectangle textRect = new Rectangle(ColorWidth + 2, 0, Width - ColorWidth - 2, Height);
            TextPaint.DrawText(e.Graphics, textRect, Text, Font, ForeColor, true, TextAlign);
        }
    }

    public class TextPaint
    {
        /// <summary>
        /// Draws text in rect at alignment. singleLine keeps it on one line, ending it with an
        /// ellipsis where it doesn't fit; otherwise words wrap.
        /// </summary>
        public static void DrawText(Graphics graphics, Rectangle rect, string text, Font font, Color color, bool singleLine, ContentAlignment alignment)
        {
            // ContentAlignment has one bit a cell: 0x7 is the top row, 0x70 the middle one;
            // 0x111 is the left column, 0x222 the centre one.
            int cell = (int)alignment;
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(color))
            {
                format.LineAlignment = (cell & 0x7) != 0 ? StringAlignment.Near : (cell & 0x70) != 0 ? StringAlignment.Center : StringAlignment.Far;
                format.Alignment = (cell & 0x111) != 0 ? StringAlignment.Near : (cell & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
                if (singleLine)
                {
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                }
                else
                {
                    format.Trimming = StringTrimming.Word;
                }
                graphics.DrawString(text, font, brush, rect, format);
            }
        }
    }
}
