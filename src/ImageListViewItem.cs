using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace PriviZo.UILib
{
    public class ImageListViewItem
    {
        #region Fields

        private ImageListView owner;
        
        private string mImagePath;

        private object mTag;
        private ListViewItem mListViewItem;

        private Image mThumbnail;

        private Image mImage;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts at image index 0, the loading image, before Image is assigned.
        /// </summary>
        public ImageListViewItem(ImageListView owner, Image image) : this(owner, 0)
        {
            Image = image;
        }

        internal ImageListViewItem(ImageListView owner, int imageIndex)
        {
            this.owner = owner;
            this.mListViewItem = new ListViewItem();
            this.mListViewItem.ImageIndex = imageIndex;
            // Tag points back to this wrapper, so a ListViewItem from the native control can be
            // mapped to its ImageListViewItem.
            this.mListViewItem.Tag = this;
        }
        #endregion

        #region Public Property

        /// <summary>
        /// 设置或获取项的图片。
        /// </summary>
        [Category("ImageListViewItem")]
        [Description("设置或获取项的图片。")]
        public Image Image
        {
            get { return mImage; }
            set { SetImage(value, owner.KeepScale); }
        }

        /// <summary>
        /// 设置或获取图片所在的路径。该属性仅用于辅助储存图片位置，设置这个值并不加载图片。
        /// </summary>
        [Category("ImageListViewItem")]
        [Description("设置或获取图片所在的路径。该属性仅用于辅助储存图片位置，设置这个值并不加载图片。")]
        public string ImagePath
        {
            get { return mImagePath; }
            set { mImagePath = value; }
        }

        /// <summary>
        /// Tag
        /// </summary>
        [Category("ImageListViewItem")]
        [Description("Tag")]
        [TypeConverter(typeof(StringConverter))]
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        [Browsable(false)]

        public int Index
        {
            get { return owner.ImageItems.IndexOf(this); }
        }

        [Browsable(false)]
        public bool HasImage
        {
            // Index 0 is the loading image, so only an index above 0 counts as having an image of
            // its own.
            get { return InternalItem.ImageIndex > 0; }
        }

        public string Text
        {
            // Reads through to the inner ListViewItem; no copy of the text is kept here.
            get { return InternalItem.Text; }
        }
        
        [Browsable(false)]
        public ListViewItem ListViewItem
        {
            get { return mListViewItem; }
        }

        internal ListViewItem InternalItem
        {
            get { return mListViewItem; }
        }

        internal Image Thumbnail
        {
            // Write-only from outside; only this class can read the thumbnail.
            set { mThumbnail = value; }
        }
        #endregion

        #region Internal Method

        internal void SetImage(Image image, bool keepScale)
        {
            mImage = image;
            owner.SetThumbnail(this, image, keepScale);
        }
        #endregion
    }
}
