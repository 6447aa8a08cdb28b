// Stands for the PDF SDK's page rasterizer pdftron.PDF.PDFDraw, done with PDFium through Docnet.Core:
// the page's crop box (also one set in memory) at the chosen DPI, on white, with that DPI as its resolution.
using System;
using System.Drawing;

namespace pdftron.PDF
{
    public class PDFDraw
    {
        private double dpi = 92;

        public void SetPageBox(Page.Box box)
        {
        }

        public void SetDPI(double dpi)
        {
            this.dpi = dpi;
        }

        public Bitmap GetBitmap(Page page)
        {
            double scale = this.dpi / 72;
            Rect file = page.FileBox;
            Rect crop = page.GetCropBox();
            Bitmap result = new Bitmap(Math.Max(1, (int)Math.Round(crop.Width * scale)), Math.Max(1, (int)Math.Round(crop.Height * scale)));
            using (Bitmap whole = page.Document.Render(page.GetIndex(), scale))
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.White);
                // The rendered image shows the file's crop box; its top-left corner is (file.x1, file.y2).
                g.DrawImageUnscaled(whole, (int)Math.Round((file.x1 - crop.x1) * scale), (int)Math.Round((crop.y2 - file.y2) * scale));
            }
            result.SetResolution((float)this.dpi, (float)this.dpi);
            return result;
        }
    }
}
