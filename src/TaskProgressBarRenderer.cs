using System.Windows.Forms;
using System.Drawing;

namespace PriviZo.UILib 
{
    public static class TaskProgressBarRenderer
    {
        private static int lightWidth;

        //================= private =================

        private static void ResetClip(Graphics g)
        {
            g.ResetClip();
        }

        //=================public functions=================
        public static void RenderProgressText(Graphics graphics, Rectangle rect, string text, Font font, Color color)
        {
            // The text is centred in rect both horizontally and vertically.
            TextPaint.DrawText(graphics, rect, text, font, color, true, ContentAlignment.MiddleCenter);
        }
        
        static TaskProgressBarRenderer()
        {
            // The static constructor runs once, before any member of the class is first used, so
            // lightWidth is 40 from the first call.
            lightWidth = 40;
        }
    }
}
