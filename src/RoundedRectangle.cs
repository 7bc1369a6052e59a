using System.Drawing;
using System.Drawing.Drawing2D;

namespace PriviZo.UILib 
{
    public abstract partial class RoundedRectangle 
    {
        /// <summary>
        /// A closed path of the rectangle whose corners named in corners are rounded with radius;
        /// the other corners stay square.
        /// </summary>
        public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
        {
            int diameter = radius * 2;
            // Clockwise from the top left corner; each arc starts where the previous side ends.
            RectangleCorners[] order = { RectangleCorners.TopLeft, RectangleCorners.TopRight, RectangleCorners.BottomRight, RectangleCorners.BottomLeft };
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < order.Length; i++)
            {
                bool right = i == 1 || i == 2;
                bool bottom = i >= 2;
                if (radius > 0 && (corners & order[i]) == order[i])
                {
                    path.AddArc(right ? x + width - diameter : x, bottom ? y + height - diameter : y, diameter, diameter, 180 + 90 * i, 90);
                }
                else
                {
                    Point corner = new Point(right ? x + width : x, bottom ? y + height : y);
                    path.AddLine(corner, corner);
                }
            }
            path.CloseFigure();
            return path;
        }

        public static GraphicsPath Create(int x, int y, int width, int height, int radius )
        {
            return Create(x, y, width, height, radius, RectangleCorners.All);
        }

        public static GraphicsPath Create(int x, int y, int width, int height) 
        {
            // Without a radius the corners are rounded with radius 5.
            return Create(x, y, width, height, 5);
        }

        /// <summary>
        /// Each corner is one bit, so corners combine with |; All is 1 | 2 | 4 | 8 = 15.
        /// </summary>
        public enum RectangleCorners
        {
            None        = 0,
            TopLeft     = 1,
            TopRight    = 2,
            BottomLeft  = 4,
            BottomRight = 8,
            All         = 15
        }
    }
}
