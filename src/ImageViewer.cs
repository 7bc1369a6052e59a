using System;
using System.Drawing;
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
        /// Display state for the current picture and for the failure picture; both are typed
        /// ViewerImage rather than Image.
        /// </summary>
        private ViewerImage image;
        private ViewerImage errorImage;
        private Brush textBrush;

        [Description("设置或获取显示的图片文件路径。")]
        [Category("ImageViewer")]
        public string FileName { get; set; }
        [Category("ImageViewer")]
        [Description("设置或获取显示的图片。设置这个值将清除 FileName 属性。")]
        public Image Image { get; set; }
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
                // Repaints straight away. ShowBorder and ShowImageInfo below only store the flag
                // and take effect at the next paint.
                mShowShadow = value; Invalidate();
            }
        }
        [Category("ImageViewer")]
        [Description("设置或获取文本显示的字体。")]
        public Font TextFont { get { return mFont; } set { mFont = value; Invalidate(); } }
        [Category("ImageViewer")]
        [Description("设置或获取文本的显示颜色。")]
        public Color TextColor { get; set; }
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
        /// <summary>
        /// Handler for frame changes of an animated picture: every new frame forces a full repaint
        /// of the control.
        /// </summary>
        void image_OnFrameChanged(object sender, EventArgs e)
        {
            this.Invalidate();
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
