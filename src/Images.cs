using System;
using System.Collections.Generic;

namespace PriviZo.UILib 
{
    public partial class Images

    {
        List<ImageItem> imageList = new List<ImageItem>();

        private volatile object lockObject = new object();
        
        public event EventHandler ImageRefresh;

        public void Add(string FilePath)
        {
            Add(FilePath, false);
        }

        /// <summary>
        /// A file that holds no picture throws, and nothing is added.
        /// </summary>
        public void Add(string filePath, bool isSelect)
        {
            ImageItem item = new ImageItem(filePath, isSelect);
            lock (lockObject)
            {
                imageList.Add(item);
            }
            if (ImageRefresh != null)
            {
                ImageRefresh(this, EventArgs.Empty);
            }
        }

        public int Count 
        {
            get { return imageList.Count; }
        }

        public int IndexOf(ImageItem item)
        {
            return imageList.IndexOf(item);
        }

        public void Add(ImageItem item)
        {
            // No duplicate check; the same item can be added twice, and IndexOf then returns the
            // first position.
            imageList.Add(item);
        }
        public ImageItem this[int i]
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
            get { return imageList[i]; }
            set { imageList[i] = value; }
        }
    }
}
