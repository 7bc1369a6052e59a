using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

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

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing && imageData != null)
            {
                imageData.Dispose();
            }
            disposed = true;
        }

        private void LoadImage(Image image)
        {
            imageData = image;
        }

        private void LoadImage()
        {
            imageData = ReadFile(imageFilePath);
        }

        /// <summary>
        /// Reads the whole file before making the picture, so the file is not kept locked while the
        /// picture lives; a file that holds no picture throws.
        /// </summary>
        internal static Image ReadFile(string fileName)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(fileName)));
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                {
                    return;
                }
                isSelected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }
}
