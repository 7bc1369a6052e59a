/*
 * Tests ImageListView and ImageLoader. They cover items with and without pictures and their
 * thumbnails, the visible range, selection and removals of a shown list, and the loader's events
 * as it fills items from file paths. The two later tests show the list in a form with
 * TestImages.Show, then pump messages until an event counter moves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace PriviZo.UILib.Tests
{
    public class ImageListViewTests
    {
        [Fact]
        public void ItemsAddedWithAndWithoutPictures()
        {
            ImageListView list = new ImageListView();
            ImageListViewItem empty = list.NewImageListViewItem();
            // AddImage takes an 80x40 picture, twice as wide as high, so its thumbnail is a
            // letterboxed band.
            ImageListViewItem red = list.AddImage(TestImages.Solid(Color.Red, 80, 40));
            Assert.False(empty.HasImage);
            Assert.True(red.HasImage);
            Assert.Equal(new[] { 0, 1 }, new[] { empty.Index, red.Index });
            // An item without a picture uses image index 0, the slot that LoadingImage is drawn
            // into below.
            Assert.Equal(0, empty.ListViewItem.ImageIndex);
            Assert.Equal(2, list.VirtualListSize);

            // The thumbnail keeps the picture's aspect inside ImageSize.
            Bitmap thumbnail = (Bitmap)list.LargeImageList.Images[red.ListViewItem.ImageIndex];
            // The thumbnail keeps the 2:1 aspect: pixel (42,42) lies inside the red band, while
            // (42,5) lies above it and is fully transparent, alpha 0.
            Assert.True(TestImages.Near(thumbnail.GetPixel(42, 42), Color.Red));
            Assert.Equal(0, thumbnail.GetPixel(42, 5).A);

            // HasImage follows Image both ways: null clears it, and a picture sets it.
            red.Image = null;
            Assert.False(red.HasImage);
            empty.Image = TestImages.Solid(Color.Blue);
            Assert.True(empty.HasImage);

            Image loading = TestImages.Solid(Color.Lime);
            list.LoadingImage = loading;
            Assert.Same(loading, list.LoadingImage);
            // Assigning LoadingImage redraws slot 0 of LargeImageList, so items with no picture
            // show the lime picture.
            Assert.True(TestImages.Near(((Bitmap)list.LargeImageList.Images[0]).GetPixel(42, 42), Color.Lime));
        }

        [Fact]
        public void AShownListFollowsItsVisibleItemsAndRemovals()
        {
            ImageListView list = new ImageListView();
            // Thirty empty items give the shown list more than one visible item, so
            // LastVisibleItem.Index can exceed 0.
            for (int i = 0; i < 30; i++)
            {
                list.NewImageListViewItem();
            }
            int firstChanged = 0, removed = 0;
            list.FirstVisibleItemChanged += delegate { firstChanged++; };
            list.AfterItemRemoved += delegate { removed++; };
            using (Form form = TestImages.Show(list, 300, 200))
            {
                // FirstVisibleItemChanged arrives only while messages are pumped; Pump gives up
                // after 10 seconds and returns false.
                Assert.True(TestImages.Pump(() => firstChanged > 0));
                Assert.Same(list.ImageItems[0], list.FirstVisibleItem);
                Assert.NotNull(list.LastVisibleItem);
                Assert.True(list.LastVisibleItem.Index > 0);

                // SelectedItems maps the ListView's SelectedIndices back to ImageListViewItems, in
                // index order.
                list.SelectedIndices.Add(2);
                list.SelectedIndices.Add(4);
                Assert.Equal(new[] { list.ImageItems[2], list.ImageItems[4] }, list.SelectedItems);

                // A Refresh with nothing removed raises no AfterItemRemoved. After RemoveAt(29),
                // the next Refresh raises it once and VirtualListSize drops from 30 to 29.
                list.Refresh();
                Assert.Equal(0, removed);
                list.ImageItems.RemoveAt(29);
                list.Refresh();
                Assert.Equal(1, removed);
                Assert.Equal(29, list.VirtualListSize);
            }
        }

        [Fact]
        public void TheLoaderFillsItemsFromTheirPaths()
        {
            ImageListView list = new ImageListView();
            ImageListViewItem fromFile = list.NewImageListViewItem();
            // Two items point to real 40x30 red files, and the third to a path that does not
            // exist.
            fromFile.ImagePath = TestImages.File(Color.Red);
            ImageListViewItem fromHandler = list.NewImageListViewItem();
            fromHandler.ImagePath = TestImages.File(Color.Red);
            ImageListViewItem missing = list.NewImageListViewItem();
            missing.ImagePath = TestImages.Missing();

            ImageLoader loader = new ImageLoader(list);
            List<ImageListViewItem> completed = new List<ImageListViewItem>();
            List<ImageListViewItem> missed = new List<ImageListViewItem>();
            Image own = TestImages.Solid(Color.Blue);
            int loadComplete = 0;
            // A LoadingItem handler that sets e.Image supplies the picture itself, so fromHandler
            // gets this blue bitmap object instead of its red file.
            loader.LoadingItem += (sender, e) => { if (e.Item == fromHandler) e.Image = own; };
            loader.LoadItemComplete += (sender, e) => completed.Add(e.Item);
            loader.MissFile += (sender, e) => missed.Add(e.Item);
            loader.LoadComplete += delegate { loadComplete++; };

            using (Form form = TestImages.Show(list, 300, 200))
            {
                // Completed items arrive in item order, and the missing path raises only MissFile,
                // leaving its item without a picture.
                Assert.True(TestImages.Pump(() => loadComplete > 0));
                Assert.Equal(new[] { fromFile, fromHandler }, completed);
                Assert.Equal(new[] { missing }, missed);
                Assert.True(fromFile.HasImage);
                // Width 40 shows that the item holds the file's picture at its own size, not a
                // thumbnail.
                Assert.Equal(40, fromFile.Image.Width);
                Assert.Same(own, fromHandler.Image);
                Assert.False(missing.HasImage);
                Assert.False(loader.IsBusy);
            }
        }
    }
}
