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
            Invalidate(Bounds,false);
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
