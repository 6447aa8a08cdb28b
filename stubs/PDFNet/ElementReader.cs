// Stands for the PDF SDK's content reader pdftron.PDF.ElementReader and its Element, reduced to what the
// program reads: the images on a page, done with PdfPig (bounds, PNG or JPEG data).
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using pdftron.Common;
using UglyToad.PdfPig.Content;

namespace pdftron.PDF
{
    public class ElementReader
    {
        private List<IPdfImage> images = new List<IPdfImage>();
        private int position;

        public void Begin(Page page)
        {
            this.images = page.Document.WithPigPage(page.GetIndex(), p => p.GetImages().ToList());
            this.position = 0;
        }

        /// <summary>
        /// Next image of the page, null at the end.
        /// </summary>
        public Element Next()
        {
            return this.position < this.images.Count ? new Element(this.images[this.position++]) : null;
        }

        public void End()
        {
            this.images = new List<IPdfImage>();
        }
    }

    public class Element
    {
        public enum Type
        {
            e_image,
            e_inline_image
        }

        private IPdfImage image;

        internal Element(IPdfImage image)
        {
            this.image = image;
        }

        public new Type GetType()
        {
            return this.image.IsInlineImage ? Type.e_inline_image : Type.e_image;
        }

        /// <summary>
        /// Maps the unit square onto the image's bounds in page space.
        /// </summary>
        public Matrix2D GetCTM()
        {
            var b = this.image.BoundingBox;
            return new Matrix2D(b.Width, 0, 0, b.Height, b.Left, b.Bottom);
        }

        /// <summary>
        /// The image as a bitmap: decoded to PNG by PdfPig, or JPEG data as stored; null if neither works.
        /// </summary>
        public Bitmap GetBitmap()
        {
            byte[] data;
            if (!this.image.TryGetPng(out data))
            {
                data = this.image.RawMemory.ToArray();
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (Image decoded = Image.FromStream(stream))
                {
                    return new Bitmap(decoded);
                }
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
    }
}
