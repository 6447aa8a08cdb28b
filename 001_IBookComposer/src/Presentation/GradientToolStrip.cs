/*
 * A ToolStrip that paints its own background: a vertical yellow gradient over the full height,
 * then a raised 3D border on the top and right edges. ResizeRedraw repaints the strip on every
 * resize, so the gradient always spans the current height.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

namespace IBookComposer.Presentation
{
   internal class GradientToolStrip:ToolStrip
    {
       Color startColor=Color.FromArgb(244,202,12);
       Color endColor=Color.FromArgb(248,226,13);
        internal GradientToolStrip()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }
       protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)  
        {  
            base.OnPaintBackground(e);  
            // define the gradient  
             LinearGradientBrush lgb = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), startColor, endColor );  
            // fill the rectangle with the gradient  
            e.Graphics.FillRectangle(lgb, this.ClientRectangle);  
            ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, System.Windows.Forms.Border3DStyle.Raised , System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right);  
            // The brush wraps a GDI+ object, so it is released after each paint.
            lgb.Dispose();  
        }  

    }
}
