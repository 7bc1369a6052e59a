using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PriviZo.UILib 
{
    public partial class PictureViewer : UserControl
    {
        #region private variables

            private IContainer components;

            protected int cols;
            protected int rows;

            private int frameWidth = 100;
            private int frameHeight = 100;

            protected int oldRows;

            protected int vOffset;
            protected int oldvOffset;

            /// <summary>
            /// -1 means the mouse is over no cell.
            /// </summary>
            private int mouseInRow = -1;
            private int mouseInCol = -1;

            protected int imgOffset;
            protected int oldImgOffSet;

            protected Size size;
            protected int imgWidth;

            protected Pen pen;

            private int oldMouseInRow = -1;
            private int oldMouseInCol = -1;
            
            /// <summary>
            /// -1 means no image was selected before.
            /// </summary>
            protected int oldSelectImgIndex = -1;

            private Images imagesList;

            private Padding framePadding = Padding.Empty;

        #endregion

        #region protected variables

            protected SubPageVScrollBar vScrollBar;

        #endregion

        #region public property
            public int FrameWidth
            {
                get { return frameWidth; }
                set { frameWidth = value; }
            }

            public int FrameHeight
            {
                get { return frameHeight; }
                set { frameHeight = value; }
            }

            public Padding FramePadding
            {
                get { return framePadding; }
                set { framePadding = value; }
            }
        #endregion

        #region constructors

        public PictureViewer() 
        {
            InitializeComponent();  // do it before creating the scroll bar

            vScrollBar = new SubPageVScrollBar();
            // The scroll bar is a child control, so it is positioned and painted by the normal
            // child layout.
            Controls.Add(vScrollBar);

            // All painting is done in OnPaint with no separate background erase and drawn
            // offscreen to avoid flicker; Selectable lets the control take keyboard focus.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Selectable | 
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            vOffset = 0;

            imagesList = new Images();
            // Changes in the image list trigger imagesList_ImageRefresh.
            imagesList.ImageRefresh += imagesList_ImageRefresh;
            // Anchored top, bottom and right, so the bar stays on the right edge and stretches
            // with the control's height.
            vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            vScrollBar.ValueChanged += vScrollBar_ValueChanged;
            pen = new Pen(SystemColors.Highlight, 2);
        }
        #endregion
        protected bool isMouseDown;
        protected bool isMouseMove = false;

        #region public properties
        public Images ImagesList
        {
            get { return imagesList; }
            set { imagesList = value; }
        }
        #endregion

        #region protected methods

        protected void DisplayImages() 
        {
            Redraw();
        }

        protected void Redraw() 
        {	
            // false keeps child controls, such as the scroll bar, out of the invalidation.
            Invalidate(ClientRectangle,false);
        }

        /// <summary>
        /// As many columns as fit beside the scroll bar; the bar scrolls the rows that don't fit.
        /// </summary>
        protected void LayoutFrames()
        {
            vScrollBar.SetBounds(ClientSize.Width - vScrollBar.Width, 0, vScrollBar.Width, ClientSize.Height);
            cols = Math.Max(1, (ClientSize.Width - vScrollBar.Width) / frameWidth);
            rows = (imagesList.Count + cols - 1) / cols;
            int gridHeight = rows * frameHeight;
            vScrollBar.Enabled = gridHeight > ClientSize.Height;
            vScrollBar.LargeChange = Math.Max(1, ClientSize.Height);
            vScrollBar.SmallChange = frameHeight;
            vScrollBar.Maximum = Math.Max(0, gridHeight - 1);
            vScrollBar.Value = Math.Min(vScrollBar.Value, Math.Max(0, gridHeight - ClientSize.Height));
            vOffset = vScrollBar.Value;
            oldRows = rows;
            Redraw();
        }

        protected Rectangle GetFrame(int index)
        {
            return new Rectangle(index % cols * frameWidth, index / cols * frameHeight - vOffset, frameWidth, frameHeight);
        }

        /// <summary>
        /// The index of the picture whose frame holds pt, or -1.
        /// </summary>
        protected int GetImageIndexAt(Point pt)
        {
            int col = pt.X / frameWidth;
            int index = (pt.Y + vOffset) / frameHeight * cols + col;
            if (pt.X < 0 || pt.Y < 0 || col >= cols || index >= imagesList.Count)
            {
                return -1;
            }
            return index;
        }
        #endregion

        #region overrides

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutFrames();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            for (int i = 0; i < imagesList.Count; i++)
            {
                Rectangle frame = GetFrame(i);
                if (frame.Bottom < 0 || frame.Top > ClientSize.Height)
                {
                    continue;
                }
                ImageItem item = imagesList[i];
                if (item.IsSelected)
                {
                    g.FillRectangle(SystemBrushes.Highlight, frame);
                }
                Rectangle inner = new Rectangle(frame.X + framePadding.Left, frame.Y + framePadding.Top,
                    frame.Width - framePadding.Horizontal, frame.Height - framePadding.Vertical);
                if (item.ImageData != null)
                {
                    g.DrawImage(item.ImageData, ImageViewer.FitRectangle(item.ImageData.Size, inner));
                }
                if (i / cols == mouseInRow && i % cols == mouseInCol)
                {
                    g.DrawRectangle(pen, frame.X + 1, frame.Y + 1, frame.Width - 2, frame.Height - 2);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            isMouseDown = true;
            isMouseMove = false;
            downPoint = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (isMouseDown && (Math.Abs(e.X - downPoint.X) > SystemInformation.DragSize.Width / 2
                || Math.Abs(e.Y - downPoint.Y) > SystemInformation.DragSize.Height / 2))
            {
                isMouseMove = true;
            }
            int index = GetImageIndexAt(e.Location);
            mouseInRow = index < 0 ? -1 : index / cols;
            mouseInCol = index < 0 ? -1 : index % cols;
            if (mouseInRow != oldMouseInRow || mouseInCol != oldMouseInCol)
            {
                oldMouseInRow = mouseInRow;
                oldMouseInCol = mouseInCol;
                Redraw();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseInRow = mouseInCol = oldMouseInRow = oldMouseInCol = -1;
            Redraw();
        }

        /// <summary>
        /// A click selects the picture under the mouse; a drag in edit mode moves the picture.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int downIndex = GetImageIndexAt(downPoint);
            int upIndex = GetImageIndexAt(e.Location);
            if (!isMouseMove)
            {
                SelectImage(upIndex);
            }
            else if (isEdit && downIndex >= 0 && upIndex >= 0)
            {
                MoveImage(downIndex, upIndex);
            }
            isMouseDown = false;
            isMouseMove = false;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (GetImageIndexAt(e.Location) >= 0 && ImageDoubleClick != null)
            {
                ImageDoubleClick();
            }
        }
        #endregion

        #region private methods

        private void imagesList_ImageRefresh(object sender, EventArgs e)
        {
            LayoutFrames();
        }

        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            vOffset = vScrollBar.Value;
            Redraw();
        }

        /// <summary>
        /// Selects the picture alone, or with MultiSelectMode toggles it and keeps the others.
        /// </summary>
        private void SelectImage(int index)
        {
            if (index < 0)
            {
                return;
            }
            for (int i = 0; i < imagesList.Count; i++)
            {
                if (MultiSelectMode)
                {
                    if (i == index)
                    {
                        imagesList[i].IsSelected = !imagesList[i].IsSelected;
                    }
                }
                else
                {
                    imagesList[i].IsSelected = i == index;
                }
            }
            oldSelectImgIndex = index;
            Redraw();
        }
        #endregion

        private bool isEdit = false;

        public void BeginEdit()
        {
            isEdit = true;
        }

        protected internal static void Log(System.Reflection.MemberInfo callingMethod, string message, params object[] args) 
        {
        }

        Point startMousePt;
        Point MousePt;

        private void displayPoint(Point pt, string strPrompt)
        {
        }

        #region moveImage

        Point downPoint;

        /// <summary>
        /// Moves the picture at from to the place to; the pictures between shift one place.
        /// </summary>
        private void MoveImage(int from, int to)
        {
            ImageItem moving = imagesList[from];
            int step = from < to ? 1 : -1;
            for (int i = from; i != to; i += step)
            {
                imagesList[i] = imagesList[i + step];
            }
            imagesList[to] = moving;
            Redraw();
        }

        #endregion

        #region event

        #region DoubleClick
        public delegate void ImgDoubleClick();
        public event ImgDoubleClick ImageDoubleClick;
        #endregion

        #endregion

        /// <summary>
        /// volatile makes every read see the latest write from any thread.
        /// </summary>
        public volatile bool MultiSelectMode;
    }

    public class ImageMouseArgs : EventArgs
    {
        public int Index;
    }
}
