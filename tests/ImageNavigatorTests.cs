/*
 * Tests ImageNavigator, a strip of pictures with one selected, and ImageScanner, which pairs a
 * navigator with a viewer. They cover list calls that keep pictures and file names in step, the
 * asynchronous load, selection by property, mouse and keys, painting, and the scanner passing its
 * selection on. Most tests start from ThreePictures: a 400x100 strip of red, green and blue files
 * with the middle one selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PriviZo.UILib.Tests
{
    public class ImageNavigatorTests
    {
        /// <summary>
        /// Hands the mouse and keys to the navigator as Windows Forms does.
        /// </summary>
        class InputNavigator : ImageNavigator
        {
            /// <summary>
            /// Calls the protected handlers directly, so no form, mouse or keyboard is needed.
            /// </summary>
            public void Press(Point pt)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, pt.X, pt.Y, 0));
            }

            public void Key(Keys key)
            {
                OnKeyDown(new KeyEventArgs(key));
            }
        }

        /// <summary>
        /// A 400x100 navigator of red, green and blue, the green one selected.
        /// </summary>
        private static InputNavigator ThreePictures(out List<string> files)
        {
            InputNavigator navigator = new InputNavigator { Size = new Size(400, 100), BackColor = Color.Black };
            files = new List<string> { TestImages.File(Color.Red), TestImages.File(Color.Lime), TestImages.File(Color.Blue) };
            navigator.LoadFiles(files);
            // The selection is set before any test attaches SelectedIndexChanged, so this change
            // is never counted.
            navigator.SelectedIndex = 1;
            return navigator;
        }

        [Fact]
        public void ListCallsKeepPicturesAndFilesTogether()
        {
            List<string> files;
            ImageNavigator navigator = ThreePictures(out files);
            Assert.Equal(files, navigator.Files);
            Assert.True(TestImages.Near(((Bitmap)navigator.SelectedImage).GetPixel(1, 1), Color.Lime));
            Assert.Equal(files[1], navigator.SelectedImageFileName);

            string yellow = TestImages.File(Color.Yellow);
            navigator.AddImage(yellow);
            // With a picture passed in, the given name becomes its file name; no such file needs
            // to exist.
            navigator.AddImage(TestImages.Solid(Color.White), "white.png");
            Assert.Equal(new[] { files[0], files[1], files[2], yellow, "white.png" }, navigator.Files);
            Assert.Equal("white.png", navigator.GetFileNameAtIndex(4));

            // ReplaceImage works by index or by current file name. A missing path stores
            // ErrorImage, and the name at slot 2 no longer reads files[2].
            navigator.ReplaceImage(0, yellow);
            navigator.ReplaceImage(files[2], TestImages.Missing());
            Assert.True(TestImages.Near(((Bitmap)navigator.GetImageAtIndex(0)).GetPixel(1, 1), Color.Yellow));
            Assert.Same(navigator.ErrorImage, navigator.GetImageAtIndex(2));
            Assert.NotEqual(files[2], navigator.GetFileNameAtIndex(2));

            // This overwrites the yellow file, now at index 3, with blue; RefreshImage(3) reads it
            // again from disk.
            TestImages.Solid(Color.Blue).Save(yellow);
            navigator.RefreshImage(3);
            Assert.True(TestImages.Near(((Bitmap)navigator.GetImageAtIndex(3)).GetPixel(1, 1), Color.Blue));

            // Index 9 and index -1 are ignored without an exception: the count stays 5, and
            // lookups out of range return null.
            navigator.ReplaceImage(9, yellow);
            navigator.RemoveImage(-1);
            Assert.Equal(5, navigator.Files.Count);
            Assert.Null(navigator.GetImageAtIndex(5));
            Assert.Null(navigator.GetFileNameAtIndex(-1));

            // Removing the selected last picture, 4 of 5, moves the selection to the new last one,
            // 3.
            navigator.SelectedIndex = 4;
            navigator.RemoveImage(4);
            Assert.Equal(3, navigator.SelectedIndex);
            Assert.Equal(4, navigator.Files.Count);

            // An empty load clears the list, and with nothing selected both selected-picture
            // getters return null.
            navigator.LoadFiles(new List<string>());
            Assert.Empty(navigator.Files);
            Assert.Null(navigator.SelectedImage);
            Assert.Null(navigator.SelectedImageFileName);
        }

        [Fact]
        public void LoadFilesAsyncArrivesOnTheControlsThread()
        {
            ImageNavigator navigator = new ImageNavigator();
            string[] files = { TestImages.File(Color.Red), TestImages.File(Color.Blue) };
            int changed = 0;
            navigator.SelectedIndexChanged += delegate { changed++; };
            using (Form form = TestImages.Show(navigator, 400, 100))
            {
                // Files fills in later, so the test pumps until it holds two names; the load
                // raises SelectedIndexChanged exactly once.
                navigator.LoadFilesAsync(files);
                Assert.True(TestImages.Pump(() => navigator.Files.Count == 2));
                Assert.Equal(files, navigator.Files);
                Assert.Equal(1, changed);
                Assert.True(TestImages.Near(((Bitmap)navigator.GetImageAtIndex(1)).GetPixel(1, 1), Color.Blue));
            }
        }

        [Fact]
        public void SelectionBySelectedIndexClicksArrowsAndKeys()
        {
            List<string> files;
            InputNavigator navigator = ThreePictures(out files);
            int changed = 0;
            navigator.SelectedIndexChanged += delegate { changed++; };

            // Neither an index past the three pictures nor the already selected index raises
            // SelectedIndexChanged.
            navigator.SelectedIndex = 5;
            navigator.SelectedIndex = 1;
            Assert.Equal(0, changed);
            navigator.SelectedIndex = 2;
            Assert.Equal(1, changed);

            // The middle picture is the selected one; its left neighbour is the one before it.
            navigator.Press(new Point(200, 50));
            // A press on the selected picture keeps the selection and raises nothing.
            Assert.Equal(2, navigator.SelectedIndex);
            navigator.Press(new Point(150, 50));
            Assert.Equal(1, navigator.SelectedIndex);
            Assert.Equal(2, changed);

            // Presses 8 px from either end of the 400-px strip step back one and forward one, each
            // raising the event: 1 to 0, then 0 to 1.
            navigator.Press(new Point(8, 50));
            Assert.Equal(0, navigator.SelectedIndex);
            navigator.Press(new Point(392, 50));
            Assert.Equal(1, navigator.SelectedIndex);
            Assert.Equal(4, changed);

            navigator.Key(Keys.Right);
            Assert.Equal(2, navigator.SelectedIndex);
            // After ShortCutLeft is set to A, Left no longer steps back and only A does; Right
            // still works.
            navigator.ShortCutLeft = Keys.A;
            navigator.Key(Keys.Left);
            Assert.Equal(2, navigator.SelectedIndex);
            navigator.Key(Keys.A);
            Assert.Equal(1, navigator.SelectedIndex);
            Assert.Equal(6, changed);
        }

        [Fact]
        public void TheStripIsPaintedAroundTheSelectedPicture()
        {
            List<string> files;
            ImageNavigator navigator = ThreePictures(out files);
            using (Bitmap bitmap = TestImages.Draw(navigator))
            {
                // The selected green picture covers the centre of the strip, (200,50).
                Assert.True(TestImages.Near(bitmap.GetPixel(200, 50), Color.Lime));
                // The neighbours are drawn fainter over the black background.
                Color left = bitmap.GetPixel(140, 50), right = bitmap.GetPixel(260, 50);
                // The neighbours are only partly bright: red between 100 and 250 at x 140, and
                // blue in that range at x 260.
                Assert.True(left.R > 100 && left.R < 250 && left.G < 50);
                Assert.True(right.B > 100 && right.B < 250 && right.R < 50);
                // Something other than the black background is drawn 8 px from the left edge,
                // where the press test finds the step-back spot.
                Assert.False(TestImages.Near(bitmap.GetPixel(8, 50), Color.Black));
            }
        }

        [Fact]
        public void ScannerShowsTheNavigatorsSelectionInItsViewer()
        {
            ImageScanner scanner = new ImageScanner { Size = new Size(400, 300) };
            List<string> files = new List<string> { TestImages.File(Color.Red), TestImages.File(Color.Blue) };
            int changed = 0;
            scanner.SelectedIndexChanged += delegate { changed++; };
            scanner.LoadFiles(files);
            // LoadFiles selects the first file; setting index 1 updates both the viewer and the
            // navigator, so the load and the set count as two changes.
            Assert.Equal(files[0], scanner.SelectedImageFileName);
            scanner.SelectedIndex = 1;
            Assert.Equal(files[1], scanner.SelectedImageFileName);
            Assert.Equal(files[1], scanner.NavigatorFileName);
            Assert.Equal(2, changed);
        }
    }
}
