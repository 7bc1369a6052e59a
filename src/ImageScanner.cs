/*
 * Combines an image viewer with a navigator strip into one control. Almost every property and
 * method forwards to one of the two children: the file list, selection and shortcut keys go to the
 * navigator, and display options such as shadow, font and text colour go to the viewer. When the
 * navigator's selection changes, the handler passes the navigator's selected file path to the
 * viewer and then raises this control's own SelectedIndexChanged. The static constructor calls
 * PriviZo.Startup before the type is first used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PriviZo.UILib
{
    /// <summary>
    /// 图片扫描器。
    /// </summary>
    public partial class ImageScanner : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows a single picture; the scanner sets its FileName from the navigator's selection and
        /// forwards its display options to it.
        /// </summary>
        private ImageViewer viewer;
        /// <summary>
        /// Holds the file list and the selection. Files, ImageCount, SelectedIndex, the shortcut
        /// keys and every image method read or change it directly, so the scanner keeps no copy of
        /// the list.
        /// </summary>
        private ImageNavigator navigator;

        public ImageScanner()
        {
            // Both child fields start null and nearly every member below dereferences one of them,
            // so InitializeComponent must create viewer and navigator before any property or
            // method is used.
            InitializeComponent();
        }
        /// <summary>
        /// 设置或获取一个值，该值指示图片是否显示阴影效果。
        /// </summary>
        [DefaultValue(true)]
        [Description("设置或获取一个值，该值指示图片是否显示阴影效果。")]
        [Category("ImageScaner")]
        public bool ShowShadow
        {
            get
            {
                // The value lives only in the viewer, so a change made on the viewer directly also
                // shows up here.
                return viewer.ShowShadow;
            }
            set { viewer.ShowShadow = value; }
        }
        /// <summary>
        /// 设置或获取一个值，该值指示是否在导航两边显示箭头。
        /// </summary>
        [Category("ImageScaner")]
        [Description("设置或获取一个值，该值指示是否在导航两边显示箭头。")]
        [DefaultValue(true)]
        public bool ShowArrow
        {
            get
            {
                // Arrow visibility is stored only by the navigator.
                return navigator.ShowArrow;
            }
            set { navigator.ShowArrow = value; }
        }
        /// <summary>
        /// 设置或获取一个值，该值指示是否显示导航。
        /// </summary>
        [DefaultValue(true)]
        [Category("ImageScaner")]
        [Description("设置或获取一个值，该值指示是否显示导航。")]
        public bool ShowNavigator
        {
            get
            {
                // Showing or hiding the navigator maps straight onto its Visible property.
                return navigator.Visible;
            }
            set { navigator.Visible = value; }
        }
        /// <summary>
        /// 设置或获取导航区的图片集合。
        /// </summary>
        [Description("设置或获取导航区的图片集合。")]
        [Category("ImageScaner")]
        public System.Collections.Generic.List<string> Files { get { return navigator.Files; } }
        /// <summary>
        /// 设置或获取选中的图片。
        /// </summary>
        [Description("设置或获取选中的图片。")]
        [Category("ImageScaner")]
        [DefaultValue(0)]
        public int SelectedIndex
        {
            get
            {
                // The index is held only by the navigator; the viewer is updated from
                // navigator_SelectedIndexChanged, not from this setter.
                return navigator.SelectedIndex;
            }
            set { navigator.SelectedIndex = value; }
        }
        /// <summary>
        /// 设置或获取最顶张图片的尺寸。
        /// </summary>
        [Category("ImageScaner")]
        [Description("设置或获取最顶张图片的尺寸。")]
        public System.Drawing.Size NavigatorImageSize { get { return navigator.TopImageSize; } set { navigator.TopImageSize = value; } }
        /// <summary>
        /// 设置或获取图片载入失败时显示的图片。
        /// </summary>
        [Description("设置或获取图片载入失败时显示的图片。")]
        [Category("ImageScaner")]
        public System.Drawing.Image ErrorImage { get { return viewer.ErrorImage; } }
        /// <summary>
        /// 设置或获取显示的图片文件路径。
        /// </summary>
        [Category("ImageScaner")]
        [Description("设置或获取显示的图片文件路径。")]
        public string SelectedImageFileName { get { return viewer.FileName; } set { viewer.FileName = value; } }
        /// <summary>
        /// 设置或获取文本显示的字体。
        /// </summary>
        [Description("设置或获取文本显示的字体。")]
        [Category("ImageScaner")]
        public System.Drawing.Font TextFont { get { return viewer.TextFont; } set { viewer.TextFont = value; } }
        /// <summary>
        /// 设置或获取文本的显示颜色。
        /// </summary>
        [Category("ImageScaner")]
        [Description("设置或获取文本的显示颜色。")]
        public System.Drawing.Color TextColor { get { return viewer.TextColor; } set { viewer.TextColor = value; } }
        /// <summary>
        /// 获取当前导航区选中的图片的文件位置。
        /// </summary>
        [Description("获取当前导航区选中的图片的文件位置。")]
        [Browsable(false)]
        [Category("ImageScaner")]
        public string NavigatorFileName { get { return navigator.SelectedImageFileName; } }
        /// <summary>
        /// 设置或获取导航区的高度。
        /// </summary>
        [Category("ImageScaner")]
        [Description("设置或获取导航区的高度。")]
        public int NavigatorHight { get { return navigator.Height; } set { navigator.Height = value; } }
        /// <summary>
        /// 设置或获取导航区图片左滚的快捷键。
        /// </summary>
        [DefaultValue(System.Windows.Forms.Keys.Left)]
        [Category("ImageScaner")]
        [Description("设置或获取导航区图片左滚的快捷键。")]
        public System.Windows.Forms.Keys ShortCutLeft { get { return navigator.ShortCutLeft; } set { navigator.ShortCutLeft = value; } }
        /// <summary>
        /// 设置或获取导航区图片右滚的快捷键。
        /// </summary>
        [DefaultValue(System.Windows.Forms.Keys.Right)]
        [Category("ImageScaner")]
        [Description("设置或获取导航区图片右滚的快捷键。")]
        public System.Windows.Forms.Keys ShortCutRight { get { return navigator.ShortCutRight; } set { navigator.ShortCutRight = value; } }
        /// <summary>
        /// 获取当前导航区选中的图片。
        /// </summary>
        [Category("ImageScaner")]
        [Browsable(false)]
        [Description("获取当前导航区选中的图片。")]
        public System.Drawing.Image SelectedImage { get { return navigator.SelectedImage; } }

        /// <summary>
        /// 获取图片的数量。
        /// </summary>
        [Category("ImageScaner")]
        [Description("获取图片的数量。")]
        [Browsable(false)]
        public int ImageCount { get { return navigator.Files.Count; } }

        /// <summary>
        /// 当导航区选择的图片发生更改时触发此事件。
        /// </summary>
        [Description("当导航区选择的图片发生更改时触发此事件。")]
        [Category("ImageScaner")]
        public event EventHandler<EventArgs> SelectedIndexChanged;
        /// <summary>
        /// 载入文件集合。
        /// </summary>
        /// <param name="fileNames"></param>
        public void LoadFiles(List<string> fileNames)
        {
            // The list is handed to the navigator; the scanner keeps no reference of its own.
            navigator.LoadFiles(fileNames);
        }
        /// <summary>
        /// 增加图片。
        /// </summary>
        /// <param name="fileName">图片文件位置。</param>
        public void AddImage(string fileName)
        {
            navigator.AddImage(fileName);
        }

        /// <summary>
        /// Adds a picture that is already loaded, paired with the path that GetFileNameAtIndex will
        /// report for it.
        /// </summary>
        public void AddImage(System.Drawing.Image image, string fileName)
        {
            navigator.AddImage(image, fileName);
        }
        /// <summary>
        /// 替换图片。
        /// </summary>
        /// <param name="index">位置。</param>
        /// <param name="newFileName">新图片文件位置。</param>
        public void ReplaceImage(int index, string newFileName)
        {
            // Picks the entry by its position in the navigator's list.
            navigator.ReplaceImage(index, newFileName);
        }
        /// <summary>
        /// 替换图片。
        /// </summary>
        /// <param name="fileName">当前图片的文件位置。</param>
        /// <param name="newFileName">新图片文件位置。</param>
        public void ReplaceImage(string fileName, string newFileName)
        {
            // Picks the entry by its current path instead of by position.
            navigator.ReplaceImage(fileName, newFileName);

        }
        /// <summary>
        /// 刷新图片。
        /// </summary>
        /// <param name="index">图片的位置。</param>
        public void RefreshImage(int index)
        {
            navigator.RefreshImage(index);
        }
        /// <summary>
        /// 移除图片。
        /// </summary>
        /// <param name="index">欲移除图片的位置。</param>
        public void RemoveImage(int index)
        {
            // ImageCount reads navigator.Files.Count, so it reflects the removal at once.
            navigator.RemoveImage(index);
        }
        /// <summary>
        /// 获取图片。
        /// </summary>
        /// <param name="index">图片的位置。</param>
        /// <returns>返回指定位置的图片。</returns>
        public System.Drawing.Image GetImageAtIndex(int index)
        {
            // Index checking, if any, happens in the navigator.
            return navigator.GetImageAtIndex(index);
        }
        /// <summary>
        /// 获取图片的文件位置。
        /// </summary>
        /// <param name="index">图片的位置。</param>
        /// <returns>返回指定位置图片的文件位置。</returns>
        public string GetFileNameAtIndex(int index)
        {
            return navigator.GetFileNameAtIndex(index);
        }
        /// <summary>
        /// Shows the navigator's selected file in the viewer.
        /// </summary>
        private void navigator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Passes the path rather than navigator.SelectedImage, so the viewer's FileName setter
            // does its own loading and shows its error image if the file cannot be read.
            viewer.FileName = navigator.SelectedImageFileName;
            // The event is null until something subscribes. The scanner passes itself as sender,
            // so subscribers see the scanner and not the navigator.
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        static ImageScanner()
        {
            // A static constructor runs once, before the first instance or static member of
            // ImageScanner is used.
            PriviZo.Startup();
        }
    }
}
