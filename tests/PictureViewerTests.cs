/*
 * Tests PictureViewer and its Images list: adding files, painting into a grid of frames, selection
 * by click, the repaint area, double-click, and drag reordering in edit mode. MouseViewer calls
 * the protected mouse handlers directly. ThreePictures builds a 280x220 viewer of three 40x30
 * files. With 100x100 frames, (50,50) hits the first picture, (150,50) the second, and (50,150)
 * the third, which is alone in the second row.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PriviZo.UILib.Tests
{
    public class PictureViewerTests
    {
        /// <summary>
        /// Hands the mouse to the viewer as Windows Forms does.
        /// </summary>
        class MouseViewer : PictureViewer
        {
            /// <summary>
            /// A click is a down and an up at one point; Drag adds one move between them, and
            /// DoubleClickAt raises only the double-click handler.
            /// </summary>
            public void ClickAt(Point pt)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
            }

            public void Drag(Point from, Point to)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            }

            public void DoubleClickAt(Point pt)
            {
                OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, pt.X, pt.Y, 0));
            }
        }

        /// <summary>
        /// A 280x220 viewer of three pictures: red, green and blue, in 100x100 frames.
        /// </summary>
        private static MouseViewer ThreePictures()
        {
            MouseViewer viewer = new MouseViewer { Size = new Size(280, 220), BackColor = Color.White };
            foreach (Color color in new[] { Color.Red, Color.Lime, Color.Blue })
            {
                viewer.ImagesList.Add(TestImages.File(color));
            }
            return viewer;
        }

        [Fact]
        public void AddRaisesImageRefreshAndAMissingFileAddsNothing()
        {
            Images images = new Images();
            int refreshed = 0;
            images.ImageRefresh += delegate { refreshed++; };
            // Passing true adds the picture already selected; width 40 shows it is kept at full
            // size.
            images.Add(TestImages.File(Color.Red), true);
            Assert.Equal(1, refreshed);
            Assert.Equal(1, images.Count);
            Assert.True(images[0].IsSelected);
            Assert.Equal(40, images[0].ImageData.Width);

            // A missing file throws an IOException or one of its subtypes, adds nothing and raises
            // no ImageRefresh.
            Assert.ThrowsAny<IOException>(() => images.Add(TestImages.Missing()));
            Assert.Equal(1, images.Count);
            Assert.Equal(1, refreshed);
        }

        [Fact]
        public void PicturesArePaintedIntoTheirFrames()
        {
            MouseViewer viewer = ThreePictures();
            // Padding of 10 px on each side leaves an 80x80 area inside each 100x100 frame.
            viewer.FramePadding = new Padding(10);
            using (Bitmap bitmap = TestImages.Draw(viewer))
            {
                Assert.True(TestImages.Near(bitmap.GetPixel(50, 50), Color.Red));
                Assert.True(TestImages.Near(bitmap.GetPixel(150, 50), Color.Lime));
                // Two columns fit beside the scroll bar, so the third picture starts the next row.
                Assert.True(TestImages.Near(bitmap.GetPixel(50, 150), Color.Blue));
                // The 40x30 picture keeps its aspect inside the padded frame: 80x60, centred.
                Assert.True(TestImages.Near(bitmap.GetPixel(50, 15), Color.White));
                // The 80x60 picture spans y 20 to 80, since (80-60)/2 = 10 below the 10-px
                // padding, so y 15 is white; x 5 falls in the left padding.
                Assert.True(TestImages.Near(bitmap.GetPixel(5, 50), Color.White));
            }
        }

        [Fact]
        public void AClickSelectsAloneOrTogglesInMultiSelectMode()
        {
            MouseViewer viewer = ThreePictures();
            // Blue is preselected so the plain click must also clear it.
            viewer.ImagesList[2].IsSelected = true;
            string changed = null;
            viewer.ImagesList[0].PropertyChanged += (sender, e) => changed = e.PropertyName;

            // A plain click selects the clicked picture alone and raises PropertyChanged with
            // "IsSelected" on it.
            viewer.ClickAt(new Point(50, 50));
            Assert.Equal("IsSelected", changed);
            Assert.Equal(new[] { true, false, false }, Selection(viewer));

            // In multi-select mode, a click toggles just the clicked picture: green is added, then
            // red is removed.
            viewer.MultiSelectMode = true;
            viewer.ClickAt(new Point(150, 50));
            Assert.Equal(new[] { true, true, false }, Selection(viewer));
            viewer.ClickAt(new Point(50, 50));
            Assert.Equal(new[] { false, true, false }, Selection(viewer));
        }

        [Fact]
        public void AClickRepaintsTheWholeViewerAwayFromTheFormsCorner()
        {
            MouseViewer viewer = ThreePictures();
            // Placing the viewer away from (0,0) checks that the invalidated area is the viewer's
            // whole ClientRectangle, in its own coordinates.
            viewer.Location = new Point(30, 20);
            Rectangle invalidated = Rectangle.Empty;
            viewer.Invalidated += (sender, e) => invalidated = e.InvalidRect;
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            {
                form.Controls.Add(viewer);
                form.Show();
                viewer.ClickAt(new Point(50, 50));
                Assert.Equal(viewer.ClientRectangle, invalidated);
            }
        }

        [Fact]
        public void ADoubleClickOnAPictureRaisesImageDoubleClick()
        {
            MouseViewer viewer = ThreePictures();
            int doubleClicks = 0;
            viewer.ImageDoubleClick += () => doubleClicks++;
            // (150,150) is an empty frame in the second row, so no picture is hit and nothing is
            // raised.
            viewer.DoubleClickAt(new Point(150, 150));
            Assert.Equal(0, doubleClicks);
            viewer.DoubleClickAt(new Point(150, 50));
            Assert.Equal(1, doubleClicks);
        }

        [Fact]
        public void ADragMovesAPictureOnlyInEditMode()
        {
            MouseViewer viewer = ThreePictures();
            ImageItem red = viewer.ImagesList[0], green = viewer.ImagesList[1], blue = viewer.ImagesList[2];

            // Outside edit mode, the drag leaves the order untouched.
            viewer.Drag(new Point(50, 50), new Point(50, 150));
            Assert.Same(red, viewer.ImagesList[0]);
            Assert.Same(blue, viewer.ImagesList[2]);

            viewer.BeginEdit();
            // In edit mode, dropping red on the third frame puts it at index 2 and moves green and
            // blue up one; dragging it back to the first frame restores red at 0 and green at 1.
            viewer.Drag(new Point(50, 50), new Point(50, 150));
            Assert.Same(green, viewer.ImagesList[0]);
            Assert.Same(blue, viewer.ImagesList[1]);
            Assert.Same(red, viewer.ImagesList[2]);
            viewer.Drag(new Point(50, 150), new Point(50, 50));
            Assert.Same(red, viewer.ImagesList[0]);
            Assert.Same(green, viewer.ImagesList[1]);
        }

        /// <summary>
        /// Returns each picture's IsSelected, in list order.
        /// </summary>
        private static bool[] Selection(PictureViewer viewer)
        {
            bool[] selected = new bool[viewer.ImagesList.Count];
            for (int i = 0; i < selected.Length; i++)
            {
                selected[i] = viewer.ImagesList[i].IsSelected;
            }
            return selected;
        }
    }
}
