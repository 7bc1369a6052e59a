using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

// One Windows Forms message loop at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriviZo.UILib.Tests
{
    /// <summary>
    /// Pictures made at run time, and helpers to show and draw controls.
    /// </summary>
    static class TestImages
    {
        public static Bitmap Solid(Color color, int width = 40, int height = 30)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }

        /// <summary>
        /// A PNG file of one colour in the temp folder.
        /// </summary>
        public static string File(Color color, int width = 40, int height = 30)
        {
            string path = Path.Combine(Path.GetTempPath(), "uilib-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bitmap = Solid(color, width, height))
            {
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public static string Missing()
        {
            return Path.Combine(Path.GetTempPath(), "uilib-missing-" + Guid.NewGuid().ToString("N") + ".png");
        }

        public static Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        /// <summary>
        /// Whether a pixel is close to color.
        /// </summary>
        public static bool Near(Color pixel, Color color)
        {
            return Math.Abs(pixel.R - color.R) < 40 && Math.Abs(pixel.G - color.G) < 40 && Math.Abs(pixel.B - color.B) < 40;
        }

        public static Form Show(Control control, int width, int height)
        {
            Form form = new Form();
            form.ClientSize = new Size(width, height);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Pump(() => false, 300);
            return form;
        }

        /// <summary>
        /// Runs the message loop until done() or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> done, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done())
                {
                    return true;
                }
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }
    }
}
