/*
 * Tests ImageViewer's FileName and Image properties. Each test draws a fresh 200x160 white viewer
 * to a bitmap and reads its centre pixel.
 */
using System.Drawing;
using Xunit;

namespace PriviZo.UILib.Tests
{
    public class ImageViewerTests
    {
        private static ImageViewer NewViewer()
        {
            return new ImageViewer { Size = new Size(200, 160), BackColor = Color.White };
        }

        private static Color Centre(ImageViewer viewer)
        {
            using (Bitmap bitmap = TestImages.Draw(viewer))
            {
                // The centre, (100,80), is where the shown picture is expected to cover the
                // viewer.
                return bitmap.GetPixel(viewer.Width / 2, viewer.Height / 2);
            }
        }

        [Fact]
        public void FileNameShowsTheFilesPicture()
        {
            ImageViewer viewer = NewViewer();
            string file = TestImages.File(Color.Blue);
            viewer.FileName = file;
            Assert.Equal(file, viewer.FileName);
            Assert.True(TestImages.Near(Centre(viewer), Color.Blue));
        }

        [Fact]
        public void APathWithNoPictureShowsErrorImage()
        {
            ImageViewer viewer = NewViewer();
            viewer.FileName = TestImages.Missing();
            // One pixel of ErrorImage, at (10,10), stands for its colour; the check holds while
            // the picture has that colour at the centre too.
            Color error = ((Bitmap)viewer.ErrorImage).GetPixel(10, 10);
            Assert.True(TestImages.Near(Centre(viewer), error));
        }

        [Fact]
        public void ImageShowsItsPictureAndClearsFileName()
        {
            ImageViewer viewer = NewViewer();
            viewer.FileName = TestImages.File(Color.Blue);
            // Setting Image replaces the file's picture and resets FileName to null.
            viewer.Image = TestImages.Solid(Color.Lime);
            Assert.Null(viewer.FileName);
            Assert.True(TestImages.Near(Centre(viewer), Color.Lime));
        }
    }
}
