using System.Drawing.Drawing2D;

namespace PriviZo.UILib 
{
    public abstract partial class RoundedRectangle 
    {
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
