/*
 * A PictureBox that draws a nonzero page number in bold on top of its image. The number goes at
 * one offset when the box's EAN equals IBsettings.BookEan and at another for any other EAN.
 * Background painting is suppressed.
 */
using System.Drawing;
using System.Windows.Forms;


namespace IBookComposer.Presentation
{
    class IcoBox: PictureBox
    {
        private int navPage;
        private string ean="";

        internal IcoBox(int navPage, string ean) {
            this.navPage = navPage;
            this.ean = ean;
        }

        internal IcoBox()
        { 
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // A box built with the parameterless constructor has navPage 0 and draws no number.
            if (navPage != 0) {
                float x,y;
                Font drawFont;
                if (ean == IBsettings.BookEan) { 
                    // Width and Height are ints, so division truncates: a 30-by-20 box gives x =
                    // 10 and y = 20/5 - 1 = 3.
                    x = (this.Width / 3);
                    y = this.Height / 5 - 1;
                    drawFont = new Font("Arial Narrow", this.Font.Size, FontStyle.Bold, GraphicsUnit.Point);
                    pe.Graphics.DrawString(navPage.ToString(), drawFont, Brushes.Black, x, y);
                    drawFont.Dispose();
                
                }
                else { 
                    // For the same 30-by-20 box this gives x = 30/4 + 2 = 9 and y = 20/4 - 1.5 =
                    // 3.5.
                    x = (this.Width / 4 + 2);
                    y = this.Height / 4 - 1.5F;
                    drawFont = new Font("Arial Narrow", this.Font.Size, FontStyle.Bold, GraphicsUnit.Point);
                    pe.Graphics.DrawString(navPage.ToString(), drawFont, Brushes.Black, x, y);
                    drawFont.Dispose();

                }
            
            }
        }

        /// <summary>
        /// Left empty so that no background is painted before the base PictureBox painting runs.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    

    }
}
