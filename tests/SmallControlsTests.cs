/*
 * Tests the library's small drawing pieces: RoundedRectangle paths, ListViewItemComparer,
 * TaskProgressBarRenderer text placement, ColorLabel, StraightLine and TextLine. Most checks draw
 * into a bitmap and test pixels with TestImages.Near. Count measures a row of pixels and InkBounds
 * finds where the ink lies.
 */
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Xunit;

namespace PriviZo.UILib.Tests
{
    public class SmallControlsTests
    {
        [Fact]
        public void RoundedRectangleRoundsOnlyTheNamedCorners()
        {
            // With a radius of 20 on the top-left corner only, (2,2) falls outside the curve,
            // while points 3 px inside the other three corners stay inside.
            using (GraphicsPath path = RoundedRectangle.Create(0, 0, 100, 60, 20, RoundedRectangle.RectangleCorners.TopLeft))
            {
                Assert.False(path.IsVisible(2, 2));
                Assert.True(path.IsVisible(97, 2));
                Assert.True(path.IsVisible(2, 57));
                Assert.True(path.IsVisible(97, 57));
                Assert.True(path.IsVisible(50, 30));
            }
        }

        [Fact]
        public void ComparerSortsByColumnBothWaysAndByTag()
        {
            ListView list = new ListView();
            // The list is shown in a form before its items are added and sorted.
            using (Form form = TestImages.Show(list, 200, 100))
            {
            foreach (string[] row in new[] { new[] { "b", "x" }, new[] { "a", "z" }, new[] { "c", "y" } })
            {
                // Rows and tags: b/x tag 1, a/z tag 3, c/y tag 2.
                list.Items.Add(new ListViewItem(row) { Tag = row[0] == "b" ? 1 : row[0] == "a" ? 3 : 2 });
            }

            // Column 1 ascending orders x < y < z, giving b, c, a; descending reverses it to a, c,
            // b.
            list.ListViewItemSorter = new ListViewItemComparer(1, SortOrder.Ascending);
            Assert.Equal(new[] { "b", "c", "a" }, Texts(list));
            list.ListViewItemSorter = new ListViewItemComparer(1, SortOrder.Descending);
            Assert.Equal(new[] { "a", "c", "b" }, Texts(list));
            // With true the comparer orders by Tag, 1, 2, 3, giving b, c, a where column-0 text
            // would give a, b, c.
            list.ListViewItemSorter = new ListViewItemComparer(0, SortOrder.Ascending, true);
            Assert.Equal(new[] { "b", "c", "a" }, Texts(list));
            // With SortOrder.None, Compare returns 0, so items are treated as equal.
            Assert.Equal(0, new ListViewItemComparer(0, SortOrder.None).Compare(list.Items[0], list.Items[1]));
            }
        }

        private static string[] Texts(ListView list)
        {
            // Sort applies the current ListViewItemSorter; the first column's text is then read in
            // the new order.
            list.Sort();
            string[] texts = new string[list.Items.Count];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = list.Items[i].Text;
            }
            return texts;
        }

        [Fact]
        public void ProgressTextIsDrawnInTheMiddle()
        {
            using (Bitmap bitmap = TestImages.Solid(Color.White, 200, 40))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12))
            {
                // The ink's centre must lie within 10 px of x 100 and 6 px of y 20, the middle of
                // the 200x40 bounds.
                TaskProgressBarRenderer.RenderProgressText(g, new Rectangle(0, 0, 200, 40), "WWWW", font, Color.Black);
                Rectangle ink = InkBounds(bitmap, Color.Black);
                Assert.False(ink.IsEmpty);
                Assert.InRange(ink.X + ink.Width / 2, 90, 110);
                Assert.InRange(ink.Y + ink.Height / 2, 14, 26);
            }
        }

        [Fact]
        public void ColorLabelDrawsItsSwatchAndText()
        {
            ColorLabel label = new ColorLabel { Size = new Size(120, 30), Text = "WWW", BackColor = Color.White, ForeColor = Color.Black };
            label.Color = Color.Red;
            using (Bitmap bitmap = TestImages.Draw(label))
            {
                // The swatch covers (6,15) but not (6,3) near the top, and the text's ink starts
                // at x 12 or later, right of the swatch.
                Assert.True(TestImages.Near(bitmap.GetPixel(6, 15), Color.Red));
                Assert.True(TestImages.Near(bitmap.GetPixel(6, 3), Color.White));
                Rectangle ink = InkBounds(bitmap, Color.Black);
                Assert.True(ink.X >= 12 && !ink.IsEmpty);
            }
        }

        [Fact]
        public void StraightLineIsDrawnAtMidHeightInItsStyle()
        {
            StraightLine line = new StraightLine { Size = new Size(100, 20), BackColor = Color.White, ForeColor = Color.Blue, LineWidth = 2 };
            using (Bitmap bitmap = TestImages.Draw(line))
            {
                // The 2-px line sits at mid height, y 10 of 20: row 10 is blue across all 100
                // pixels, and y 3 stays background.
                Assert.True(TestImages.Near(bitmap.GetPixel(50, 10), Color.Blue));
                Assert.True(TestImages.Near(bitmap.GetPixel(50, 3), Color.White));
                Assert.Equal(100, Count(bitmap, 10, Color.Blue));
            }
            line.LineStyle = LineStyle.Dash;
            using (Bitmap bitmap = TestImages.Draw(line))
            {
                int blue = Count(bitmap, 10, Color.Blue);
                // Dashes leave gaps, so only 20 to 90 of the 100 pixels in the row are blue.
                Assert.InRange(blue, 20, 90);
            }
        }

        [Fact]
        public void TextLineShowsItsCaptionThenTheLine()
        {
            TextLine textLine = new TextLine { BackColor = Color.White, ForeColor = Color.Black };
            textLine.Text = "Caption";
            using (Form form = TestImages.Show(textLine, 200, 24))
            {
                // Under Mono DrawToBitmap leaves out child controls, so each child is drawn alone.
                Label caption = textLine.Controls.OfType<Label>().Single();
                StraightLine line = textLine.Controls.OfType<StraightLine>().Single();
                Assert.Equal("Caption", caption.Text);
                Assert.Equal(0, caption.Left);
                Assert.InRange(caption.Width, 10, 150);
                // The caption starts at x 0, and the line runs from the caption's right edge to
                // 200, the form's width.
                Assert.Equal(caption.Right, line.Left);
                Assert.Equal(200, line.Right);
                using (Bitmap bitmap = TestImages.Draw(line))
                {
                    // The line is sampled 5 px before its right end, at mid height.
                    Assert.True(TestImages.Near(bitmap.GetPixel(line.Width - 5, line.Height / 2), Color.Black));
                }
            }
        }

        /// <summary>
        /// Counts the pixels of row y that are near color.
        /// </summary>
        private static int Count(Bitmap bitmap, int y, Color color)
        {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
            {
                if (TestImages.Near(bitmap.GetPixel(x, y), color))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the smallest rectangle holding every pixel near color, or Rectangle.Empty if
        /// none; ink at x 3 to 5 gives left 3 and width 3.
        /// </summary>
        private static Rectangle InkBounds(Bitmap bitmap, Color color)
        {
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    if (TestImages.Near(bitmap.GetPixel(x, y), color))
                    {
                        left = System.Math.Min(left, x);
                        top = System.Math.Min(top, y);
                        right = System.Math.Max(right, x);
                        bottom = System.Math.Max(bottom, y);
                    }
                }
            }
            return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }
    }
}
