using System;
using System.ComponentModel;
using System.Drawing;

namespace PriviZo.UILib
{
    public partial class ImageItem : IDisposable, INotifyPropertyChanged
    {
        bool disposed;

        string imageFilePath = String.Empty;
        private Image imageData;

        /// <summary>
        /// Width and height default to 100 each.
        /// </summary>
        private int height = 100;
        private int width = 100;
        
        private volatile object lockObject = new object();
        private object tag;
        private bool isSelected;

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ImageItem(Image image, bool isSelect)
        {
            // The image is loaded first and the selection flag is set afterwards.
            LoadImage(image);
            isSelected = isSelect;
        }

        public ImageItem(string file, bool isSelect)
        {
            // The path is stored before LoadImage() runs, so it is already in place while loading.
            imageFilePath = file;
            this.isSelected = isSelect;
            LoadImage();
        }

        public string ImageFilePath
        {
            get { return imageFilePath; }
        }

        public Image ImageData
        {
            get { return imageData; }
        }
        
        public void Dispose()
        {
            Dispose(true);
            // Dispose has already released resources here, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        public bool IsSelected
        {
            get { return isSelected; }
        }
    }
}
