using System;
using System.Drawing;
using System.ComponentModel;

namespace PriviZo.UILib
{
    public partial class ImageLoader
    {
        private ImageListView listView;

        public ImageLoader(ImageListView listView)
        {
            this.listView = listView;
            this.listView.FirstVisibleItemChanged += listView_FirstVisibleItemChanged;
            // Both events share one handler, so removing an item triggers the same work as a
            // change of the first visible item.
            this.listView.AfterItemRemoved += listView_FirstVisibleItemChanged;
            this.listView.Disposed += listView_Disposed;
            // DoWork runs on a thread-pool thread; RunWorkerCompleted runs on the thread that
            // called RunWorkerAsync, the UI thread when started from there.
            worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        public event EventHandler<ImageItemEventArgs> MissFile;

        public event EventHandler<LoadItemEventArgs> LoadingItem;
        public event EventHandler<ImageItemEventArgs> LoadItemComplete;
        public event EventHandler LoadComplete;

        private BackgroundWorker worker;
        private bool loadCancel;
        
        private bool jumpQueueMode;

        /// <summary>
        /// -1 means no index is requested.
        /// </summary>
        private int requireIndex = -1;
        private LoadDirection direct = LoadDirection.Middle;
        private ImageListViewItem currentItem;

        public bool IsBusy
        {
            // True from RunWorkerAsync until RunWorkerCompleted has run.
            get { return worker.IsBusy; }
        }
        public bool JumpQueueMode
        {
            get { return jumpQueueMode; }
        }

        public void CancelLoad()
        {
            // Only sets a flag; the work stops only where loadCancel is checked.
            loadCancel = true;
        }

        private bool noneAtBottom;
        private bool noneAtTop;
    }

    public class ImageItemEventArgs : EventArgs
    {
        private ImageListViewItem item;

        public ImageItemEventArgs(ImageListViewItem item)
        {
            this.item = item;
        }

        public ImageListViewItem Item
        {
            get { return item; }
            set { item = value; }
        }

    }

    public class LoadItemEventArgs : ImageItemEventArgs
    {
        private Image image;

        public LoadItemEventArgs(ImageListViewItem item) : base(item) {}

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }
    }
}
