/*
 * Paints a single picture scaled to fit inside a margin, with an optional drop shadow, a grey
 * border and a line of text giving the file name and pixel size. A picture comes in either as a
 * path through FileName or as an object through Image; both pass through ShowImage, which swaps in
 * a new ViewerImage wrapper and repaints on each animation frame. One shared error wrapper is
 * shown when a path cannot be read and is never stopped or unsubscribed.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

namespace PriviZo.UILib
{
    /// <summary>
    /// 图片查看器。
    /// </summary>
    public class ImageViewer : Control
    {
        /// <summary>
        /// Current wrapper; null means nothing is painted, and it may point at errorImage after a
        /// failed load.
        /// </summary>
        private ViewerImage image;
        /// <summary>
        /// Built once in the constructor and reused for every failed load.
        /// </summary>
        private ViewerImage errorImage;
        /// <summary>
        /// Owned by this control and replaced only through the TextColor setter.
        /// </summary>
        private Brush textBrush;
        private string mFileName;
        private Color mTextColor;

        public ImageViewer()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            mMargin = 10;
            mShowShadow = true;
            mShowBorder = true;
            mShowImageInfo = true;
            mErrorImage = Properties.Resources.Error;
            errorImage = new ViewerImage(mErrorImage);
            mFont = Font;
            // Sets the colour through the property so that textBrush exists before the first
            // paint.
            TextColor = ForeColor;
        }

        [Description("设置或获取显示的图片文件路径。")]
        [Category("ImageViewer")]
        public string FileName
        {
            get { return mFileName; }
            set
            {
                // The path is kept even if loading fails, so the information line still names the
                // file that failed.
                mFileName = value;
                try
                {
                    // A null or empty path clears the picture and skips the read.
                    ShowImage(String.IsNullOrEmpty(value) ? null : ImageItem.ReadFile(value));
                }
                catch (Exception)
                {
                    // The path holds no picture.
                    ShowImage(null);
                    // Set after ShowImage(null), which has already stopped the previous picture
                    // and requested a repaint. errorImage gets no frame subscription, and
                    // ShowImage skips it when the next picture replaces it.
                    image = errorImage;
                }
            }
        }
        [Category("ImageViewer")]
        [Description("设置或获取显示的图片。设置这个值将清除 FileName 属性。")]
        public Image Image
        {
            get { return image == null ? null : image.Image; }
            set
            {
                // Clearing the path first means the information line shows only the size.
                // Path.GetFileName(null) gives null, which formats as an empty string.
                mFileName = null;
                ShowImage(value);
            }
        }
        [Description("设置或获取图片载入失败时显示的图片。")]
        [Category("ImageViewer")]
        public Image ErrorImage { get { return mErrorImage; } }
        [DefaultValue(10)]
        [Description("设置或获取图片与边框的距离。")]
        [Category("ImageViewer")]
        public int ImageMargin { get { return mMargin; } set { mMargin = value; Invalidate(); } }
        [Description("设置或获取一个值，该值指示图片是否显示阴影效果。")]
        [Category("ImageViewer")]
        [DefaultValue(true)]
        public bool ShowShadow
        {
            get { return mShowShadow; }
            set
            {
                mShowShadow = value; Invalidate();
            }
        }
        [Category("ImageViewer")]
        [Description("设置或获取文本显示的字体。")]
        public Font TextFont { get { return mFont; } set { mFont = value; Invalidate(); } }
        [Category("ImageViewer")]
        [Description("设置或获取文本的显示颜色。")]
        public Color TextColor
        {
            get { return mTextColor; }
            set
            {
                mTextColor = value;
                if (textBrush != null)
                {
                    // Frees the previous brush before replacing it, so only one brush is held at a
                    // time.
                    textBrush.Dispose();
                }
                textBrush = new SolidBrush(value);
                Invalidate();
            }
        }
        private Image mErrorImage;
        private Font mFont;
        private int mMargin;
        private bool mShowShadow;
        [Category("ImageViewer")]
        [DefaultValue(true)]
        [Description("设置或获取一个值，该值指示图片是否显示边框。")]
        public bool ShowBorder { get { return mShowBorder; } set { mShowBorder = value; } }

        [Category("ImageViewer")]
        [DefaultValue(true)]
        [Description("设置或获取一个值，该值指示是否显示图片信息。")]
        public bool ShowImageInfo { get { return mShowImageInfo; } set { mShowImageInfo = value; } }

        private bool mShowBorder;
        private bool mShowImageInfo;
        void image_OnFrameChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Shows picture, or nothing for null; an animated picture plays.
        /// </summary>
        private void ShowImage(Image picture)
        {
            // The shared error wrapper is left running because it is reused; any other old wrapper
            // is unhooked and stopped before being dropped.
            if (image != null && image != errorImage)
            {
                image.OnFrameChanged -= image_OnFrameChanged;
                image.StopAnimate();
            }
            image = picture == null ? null : new ViewerImage(picture);
            if (image != null)
            {
                // Each new frame of an animated picture triggers a repaint through
                // image_OnFrameChanged.
                image.OnFrameChanged += image_OnFrameChanged;
            }
            Invalidate();
        }

        /// <summary>
        /// The largest rectangle of imageSize's aspect that fits in bounds, centred in it.
        /// </summary>
        internal static Rectangle FitRectangle(Size imageSize, Rectangle bounds)
        {
            // Takes the smaller ratio so both sides fit. For a 400x200 picture in (10,10,300,300),
            // the scale is min(0.75, 1.5) = 0.75, giving 300x150 placed at (10,85).
            float scale = Math.Min((float)bounds.Width / imageSize.Width, (float)bounds.Height / imageSize.Height);
            int width = (int)(imageSize.Width * scale);
            int height = (int)(imageSize.Height * scale);
            return new Rectangle(bounds.X + (bounds.Width - width) / 2, bounds.Y + (bounds.Height - height) / 2, width, height);
        }

        /// <summary>
        /// The picture fitted inside the margins with its shadow and border, and a line of
        /// information below it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            Image picture = image.Image;
            // Advances an animated picture to its current frame before drawing it.
            ImageAnimator.UpdateFrames(picture);
            Rectangle bounds = new Rectangle(mMargin, mMargin, ClientSize.Width - 2 * mMargin, ClientSize.Height - 2 * mMargin);
            string info = null;
            if (mShowImageInfo)
            {
                info = String.Format("{0} {1} x {2}", Path.GetFileName(mFileName), picture.Width, picture.Height).Trim();
                // Reserves one font height below the picture for the text line. For a 200x150
                // client area with margin 10 and a 15-pixel font, bounds becomes (10,10,180,115).
                bounds.Height -= mFont.Height;
            }
            // Stops when the margins and text leave no room to draw.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            Rectangle area = FitRectangle(picture.Size, bounds);
            if (mShowShadow)
            {
                using (SolidBrush shadow = new SolidBrush(Color.FromArgb(96, Color.Black)))
                {
                    // The shadow is a translucent black copy of the picture's rectangle, offset
                    // right and down by ImageListView.SHADOW_BORDER, and drawn first so the
                    // picture covers most of it.
                    g.FillRectangle(shadow, area.X + ImageListView.SHADOW_BORDER, area.Y + ImageListView.SHADOW_BORDER, area.Width, area.Height);
                }
            }
            g.DrawImage(picture, area);
            if (mShowBorder)
            {
                // Width and height are reduced by one so the outline stays inside the picture's
                // rectangle.
                g.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width - 1, area.Height - 1);
            }
            if (info != null)
            {
                // Drawn at bounds.Bottom, the top of the strip reserved for the text.
                g.DrawString(info, mFont, textBrush, mMargin, bounds.Bottom);
            }
        }
        /// <summary>
        /// The static constructor runs PriviZo.Startup once per AppDomain, before the first
        /// instance or static member is used.
        /// </summary>
        static ImageViewer()
        {
            PriviZo.Startup();
        }
    }
}
