using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PriviZo.UILib 
{
    /// <summary>
    /// 实现类似HTML中非垂直的<hr>组件
    /// </summary>
    public class StraightLine : Control
    {
        
        protected Pen pen;
        private LineStyle lineStyle;
        private int lineWidth = 1;

        public StraightLine() 
        {
			// ResizeRedraw repaints the whole control on every resize;
			// SupportsTransparentBackColor allows Color.Transparent as BackColor.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor , true) ;
			// Not selectable, so the line is skipped when tabbing and never takes focus.
			SetStyle(ControlStyles.Selectable, false) ;
		}

        public LineStyle LineStyle 
        {
            get
            {
                return this.lineStyle;
            }
            set
            {
                this.lineStyle = value;
                // Repaint so the new style shows at once.
                this.Invalidate();
            }
        }

        public int LineWidth 
        {
            get
            {
                return this.lineWidth;
            }
            set
            {
                this.lineWidth = value;
                // Repaint so the new width shows at once.
                this.Invalidate();
            }
        }

        /// <summary>
        /// One horizontal line across the control at mid-height.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (pen != null)
            {
                pen.Dispose();
            }
            pen = new Pen(ForeColor, lineWidth);
            pen.DashStyle = (DashStyle)lineStyle;
            e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
        }
    }

    /// <summary>
    /// 线条的样式，与 DashStyle 的同名值相同。
    /// </summary>
    public enum LineStyle
    {
        Solid = 0,
        Dash = 1,
        Dot = 2
    }
}
