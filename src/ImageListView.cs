using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace PriviZo.UILib
{
    public partial class ImageListView : ListView
    {
        /// <summary>
        /// Used to send list-view messages such as LVM_SETICONSPACING straight to the native
        /// control.
        /// </summary>
        [DllImport("user32.dll ", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg,int wParam, int lParam);

        internal const int SHADOW_BORDER = 4;
        /// <summary>
        /// LVM_FIRST (0x1000) + 53: sets icon spacing in large-icon view, with the horizontal
        /// spacing in the low word of lParam and the vertical in the high word.
        /// </summary>
        const int LVM_SETICONSPACING = 0x1035;

        private ImageList mImageList;
        private bool isLoading;
        protected Context context;
        protected GhostImage ghostImage;

        #region Event
        /// <summary>
        /// 当控件的第一个可视项发生改变时触发此事件。
        /// </summary>
        [Category("ImageListView")]
        [Description("当控件的第一个可视项发生改变时触发此事件。")]
        public event EventHandler FirstVisibleItemChanged;
        /// <summary>
        /// 当控件中的项被移除时触发此事件。
        /// </summary>
        [Category("ImageListView")]
        [Description("当控件中的项被移除时触发此事件。")]
        public event EventHandler AfterItemRemoved;
        #endregion
       
        #region Public Property

        private List<ImageListViewItem> mItems;
        
        /// <summary>
        /// 90x90 leaves 5 pixels more than the 85x85 image list size set in the constructor.
        /// </summary>
        private Size mItemSize = new Size(90, 90);
        /// <summary>
        /// 设置或获取每项的大小。
        /// </summary>
        [Category("ImageListView")]
        [Description("设置或获取每项的大小。")]
        public Size ItemSize
        {
            get { return mItemSize; }
        }

        /// <summary>
        /// 设置或获取图片的大小。
        /// </summary>
        [Category("ImageListView")]
        [Description("设置或获取图片的大小。")]
        public Size ImageSize
        {
            // Reads the image list directly, so this is 85x85 unless the list's size is changed.
            get { return mImageList.ImageSize; }
        }
        
        private Image mLoading = Properties.Resources.None;
        /// <summary>
        /// 设置或获取默认的图片。
        /// </summary>
        [Category("ImageListView")]
        [Description("设置或获取默认的图片。")]
        [DefaultValue(null)]
        public Image LoadingImage
        {
            get { return mLoading; }
            set
            {
                mLoading = value;
                // Every item without a picture of its own shows index 0.
                mImageList.Images[0] = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 获取列表的项集合。
        /// </summary>
        [Category("ImageListView")]
        [Description("获取列表的项集合。")]
        public List<ImageListViewItem> ImageItems 
        {
            // Returns the live list, not a copy; adding or removing through it changes this
            // control's list.
            get
            { 
                return mItems; 
            }
        }
        
        private ImageListViewItem mFirstVisibleItem;
        /// <summary>
        /// 获取列表的第一个可见项。
        /// </summary>
        [Category("ImageListView")]
        [Description("获取列表的第一个可见项。")]
        [Browsable(false)]
        public ImageListViewItem FirstVisibleItem
        {
            get { return mFirstVisibleItem; }
        }

        private ImageListViewItem mLastVisibleItem;

        /// <summary>
        /// 获取列表控件的最后一个可见项。
        /// </summary>
        [Category("ImageListView")]
        [Description("获取列表控件的最后一个可见项。")]
        [Browsable(false)]
        public ImageListViewItem LastVisibleItem
        {
            get { return mLastVisibleItem; }
        }

        private bool mKeepScale = true;
        /// <summary>
        /// 是否保持图片原始的长宽比。
        /// </summary>
        [Category("ImageListView")]
        [Description("是否保持图片原始的长宽比。")]
        [DefaultValue(true)]
        public bool KeepScale
        {
            get { return mKeepScale; }
            set { mKeepScale = value; }
        }

        /// <summary>
        /// 获取选中项。
        /// </summary>
        [Category("ImageListView")]
        [Description("获取选中项。")]
        [DefaultValue(null)]
        [Browsable(false)]
        public new List<ImageListViewItem> SelectedItems
        {
            get
            {
                List<ImageListViewItem> items = new List<ImageListViewItem>();
                foreach (int index in SelectedIndices)
                {
                    items.Add(mItems[index]);
                }
                return items;
            }
        }

        private bool mShowDragImage;

        /// <summary>
        /// 是否在拖拽时显示透明图标。
        /// </summary>
        [Category("ImageListView")]
        [Description("是否在拖拽时显示透明图标。")]
        [DefaultValue(false)]
        public bool ShowDragImage
        {
            get { return mShowDragImage; }
            set { mShowDragImage = value; }
        }
        #endregion

        #region Internal Property
        internal ImageList ImageList
        {
            get { return mImageList; }
        }
        #endregion

        #region Constructors

        public ImageListView()
        {
            this.DoubleBuffered = true;
            // In virtual mode the ListView asks for items by index and the Items collection cannot
            // be filled directly.
            base.VirtualMode = true;
            mImageList = new ImageList();
            // The ImageList default is 8-bit colour; 32-bit keeps the thumbnails' colours and
            // alpha channel.
            mImageList.ColorDepth = ColorDepth.Depth32Bit;
            // Every image added to the list is scaled to 85x85.
            mImageList.ImageSize = new Size(85, 85);
            // Items in large-icon view take their pictures from this list.
            LargeImageList = mImageList;
            // Index 0 of the image list is the loading image; items created with index 0 show it,
            // and HasImage counts only indices above 0.
            mImageList.Images.Add(LoadingImage);
            mItems = new List<ImageListViewItem>();
            context = new Context();
        }

        #endregion

        #region Public Method

        public void BeginLoading()
        {
            // While isLoading is set, Refresh does nothing, so a batch of additions does not
            // repaint after every item.
            isLoading = true;
        }

        public ImageListViewItem AddImage(Image image)
        {
            return AddImage(image, KeepScale);
        }

        /// <summary>
        /// Adds an item showing a thumbnail of image, or the loading image for null.
        /// </summary>
        public ImageListViewItem AddImage(Image image, bool keepScale)
        {
            ImageListViewItem item = new ImageListViewItem(this, 0);
            mItems.Add(item);
            item.SetImage(image, keepScale);
            VirtualListSize = mItems.Count;
            return item;
        }

        public ImageListViewItem NewImageListViewItem()
        {
            // Creates an item with no image of its own.
            return AddImage(null);
        }
        
        /// <summary>
        /// Unlike the base Refresh, this only invalidates; painting waits for the next paint
        /// message.
        /// </summary>
        public void Refresh()
        {
            if (!isLoading)
            {
                // Items leave through ImageItems; the list view follows their number here.
                bool removed = mItems.Count < VirtualListSize;
                VirtualListSize = mItems.Count;
                this.Invalidate();
                if (removed && AfterItemRemoved != null)
                {
                    AfterItemRemoved(this, EventArgs.Empty);
                }
            }
        }

        public void SelectNone()
        {
            // In virtual mode selection is held by index, so clearing the indices deselects every
            // item.
            SelectedIndices.Clear();
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// Makes the item's thumbnail of image, fitted into ImageSize (keeping its aspect when
        /// keepScale, else stretched), and shows it; null brings back the loading image.
        /// </summary>
        internal void SetThumbnail(ImageListViewItem item, Image image, bool keepScale)
        {
            if (image == null)
            {
                item.Thumbnail = null;
                item.InternalItem.ImageIndex = 0;
            }
            else
            {
                Bitmap thumbnail = new Bitmap(ImageSize.Width, ImageSize.Height);
                Rectangle bounds = new Rectangle(Point.Empty, ImageSize);
                using (Graphics g = Graphics.FromImage(thumbnail))
                {
                    g.DrawImage(image, keepScale ? ImageViewer.FitRectangle(image.Size, bounds) : bounds);
                }
                item.Thumbnail = thumbnail;
                if (item.HasImage)
                {
                    mImageList.Images[item.InternalItem.ImageIndex] = thumbnail;
                }
                else
                {
                    mImageList.Images.Add(thumbnail);
                    item.InternalItem.ImageIndex = mImageList.Images.Count - 1;
                }
            }
            Invalidate();
        }
        #endregion

        #region Virtual items

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            e.Item = mItems[e.ItemIndex].InternalItem;
            base.OnRetrieveVirtualItem(e);
        }

        /// <summary>
        /// The list view asks for the items it is about to show: they are the visible ones.
        /// </summary>
        protected override void OnCacheVirtualItems(CacheVirtualItemsEventArgs e)
        {
            base.OnCacheVirtualItems(e);
            if (e.EndIndex >= mItems.Count)
            {
                return;
            }
            mLastVisibleItem = mItems[e.EndIndex];
            if (mFirstVisibleItem != mItems[e.StartIndex])
            {
                mFirstVisibleItem = mItems[e.StartIndex];
                if (FirstVisibleItemChanged != null)
                {
                    FirstVisibleItemChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Draws and drops

        /// <summary>
        /// Drags the selected items; with ShowDragImage the dragged item's thumbnail follows the
        /// cursor until the drag ends.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (mShowDragImage)
            {
                ListViewItem dragged = (ListViewItem)e.Item;
                ghostImage = new GhostImage(mImageList.Images[dragged.ImageIndex], FindForm());
            }
            DoDragDrop(SelectedItems, DragDropEffects.Copy | DragDropEffects.Move);
            if (ghostImage != null)
            {
                ghostImage.Dispose();
                ghostImage = null;
            }
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);
            if (ghostImage != null)
            {
                ghostImage.Location = new Point(Cursor.Position.X + 8, Cursor.Position.Y + 8);
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);

            // Column headers are left to the system's default drawing.
            e.DrawDefault = true;
        }

        #endregion

        #region private class
        /// <summary>
        /// Selection state for range selection; -1 in either index means no item is recorded.
        /// </summary>
        protected class Context
        {
            private int mStartIndex = -1;
            private int mEndIndex = -1;
            private bool mShiftPressed;

            public int SelectionStartIndex
            {
                get { return mStartIndex; }
                set { mStartIndex = value; }
            }

            public int SelectionEndIndex
            {
                get { return mEndIndex; }
                set { mEndIndex = value; }
            }
            
            public bool ShiftPressed
            {
                get { return mShiftPressed; }
                set { mShiftPressed = value; }
            }
        }

        /// <summary>
        /// Borderless, semi-transparent window that shows an image above the owner form without
        /// taking focus.
        /// </summary>
        protected class GhostImage : Form
        {
            //显示窗口
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern Boolean ShowWindow(IntPtr hWnd, Int32 nCmdShow);
            public static void ShowWithoutActivate(IWin32Window win)
            {
                // SW_SHOWNA (8) shows the window in its current state without activating it, so
                // the form underneath keeps focus.
                ShowWindow(win.Handle, 8 /*SW_SHOWNA*/);
            }

            private Image image;
            private GraphicsPath border;

            public GhostImage(Image image, Form owner)
            {
                DoubleBuffered = true;
                ControlBox = false;
                FormBorderStyle = FormBorderStyle.None;
                // Not selectable, so the window never takes keyboard focus.
                this.SetStyle(ControlStyles.Selectable, false);
                SizeGripStyle = SizeGripStyle.Hide;
                StartPosition = FormStartPosition.Manual;
                MaximizeBox = false;
                MinimizeBox = false;
                ShowIcon = false;
                ShowInTaskbar = false;
                FormBorderStyle = FormBorderStyle.None;
                // 80% opacity lets what lies underneath show through.
                Opacity = 0.8D;
                this.BackColor = Color.FromArgb(240, 248, 250);
                this.image = image;
                // 10 pixels larger than the image, a 5-pixel margin each side; an 85x85 image
                // gives a 95x95 window.
                Size = new Size(image.Size.Width + 10, image.Size.Height + 10);
                // Must follow the Size assignment because the path is built from ClientRectangle;
                // all four corners get radius 5 and the Region clips the window to that shape.
                border = RoundedRectangle.Create(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Height, 5);
                this.Region = new Region(border);
                // The size is captured before showing and applied again afterwards, so the show
                // step cannot leave the window at a different size.
                Size iSize = Size;
                // An owned form stays above its owner and is closed with it.
                Owner = owner;
                ShowWithoutActivate();
                Size = iSize;
            }

            public void ShowWithoutActivate()
            {
                // Reading Handle on a disposed form throws ObjectDisposedException.
                if (!IsDisposed)
                {
                    ShowWithoutActivate(this);
                }
            }
        }
        #endregion
    }
}
