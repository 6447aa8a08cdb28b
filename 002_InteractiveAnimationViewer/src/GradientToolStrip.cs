/*
 * Gives a ToolStrip a vertical yellow gradient background with a raised 3D edge on its top and
 * right sides.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace InteractiveAnimationViewer
{
    class GradientToolStrip : ToolStrip
    {
        /// <summary>
        /// The top edge starts with this colour, and the gradient reaches endColor at Point(0,
        /// Height).
        /// </summary>
        private Color startColor = Color.FromArgb(244, 202, 12);
        private Color endColor = Color.FromArgb(248, 226, 13);

        internal GradientToolStrip()
            : base()
        {
            // Double buffering avoids flicker, and ResizeRedraw repaints the whole strip on
            // resize, since the gradient is sized from Height.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaint(e);
            LinearGradientBrush bckgrBrush =
                new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height),
                    startColor, endColor);
            //fill background
            e.Graphics.FillRectangle(bckgrBrush, ClientRectangle);
            //border
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Right);
            bckgrBrush.Dispose();
        }
    }
}
