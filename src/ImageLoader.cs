using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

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
        private LoadDirection direction = LoadDirection.Middle;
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

        /// <summary>
        /// Loading starts from the new first visible item; a running pass carries on from there.
        /// </summary>
        private void listView_FirstVisibleItemChanged(object sender, EventArgs e)
        {
            ImageListViewItem first = listView.FirstVisibleItem;
            requireIndex = first == null ? 0 : Math.Max(0, first.Index);
            jumpQueueMode = true;
            if (!worker.IsBusy)
            {
                loadCancel = false;
                worker.RunWorkerAsync();
            }
        }

        private void listView_Disposed(object sender, EventArgs e)
        {
            CancelLoad();
        }

        /// <summary>
        /// Loads the items that have no picture yet, from requireIndex outward: one below, then
        /// one above, until both sides have none left or the load is cancelled.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            int below = 0;
            int above = -1;
            while (!loadCancel && (jumpQueueMode || !(noneAtBottom && noneAtTop)))
            {
                if (jumpQueueMode)
                {
                    jumpQueueMode = false;
                    below = requireIndex;
                    above = requireIndex - 1;
                    noneAtBottom = false;
                    noneAtTop = false;
                    direction = LoadDirection.Middle;
                }
                ImageListViewItem item;
                if (noneAtTop || (!noneAtBottom && direction != LoadDirection.Up))
                {
                    item = NextItem(ref below, 1);
                    noneAtBottom = item == null;
                    direction = LoadDirection.Up;
                }
                else
                {
                    item = NextItem(ref above, -1);
                    noneAtTop = item == null;
                    direction = LoadDirection.Down;
                }
                if (item != null)
                {
                    LoadItem(item);
                }
            }
        }

        /// <summary>
        /// The next item from index on, stepping by step, that has no picture yet, or null.
        /// </summary>
        private ImageListViewItem NextItem(ref int index, int step)
        {
            for (; index >= 0 && index < listView.ImageItems.Count; index += step)
            {
                ImageListViewItem item = listView.ImageItems[index];
                if (!item.HasImage)
                {
                    index += step;
                    return item;
                }
            }
            return null;
        }

        private void LoadItem(ImageListViewItem item)
        {
            currentItem = item;
            if (!File.Exists(item.ImagePath))
            {
                RaiseOnListView(MissFile, new ImageItemEventArgs(item));
                return;
            }
            LoadItemEventArgs args = new LoadItemEventArgs(item);
            RaiseOnListView(LoadingItem, args);
            Image image = args.Image ?? ImageItem.ReadFile(item.ImagePath);
            listView.Invoke(new MethodInvoker(delegate
            {
                item.Image = image;
                if (LoadItemComplete != null)
                {
                    LoadItemComplete(this, new ImageItemEventArgs(item));
                }
            }));
        }

        private void RaiseOnListView<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                listView.Invoke(handler, this, args);
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            currentItem = null;
            if (jumpQueueMode && !loadCancel)
            {
                // A request came after the pass had ended.
                worker.RunWorkerAsync();
                return;
            }
            if (LoadComplete != null)
            {
                LoadComplete(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The side the loader takes next: Middle starts at the requested item, then Up and Down take
    /// turns.
    /// </summary>
    internal enum LoadDirection
    {
        Middle,
        Up,
        Down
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
