// Stands for the PDF SDK's document types pdftron.PDF.PDFDoc, Page and PageIterator, done with PdfPig
// (pages, boxes) and PDFium through Docnet.Core (page images).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using pdftron.Common;
using UglyToad.PdfPig;

namespace pdftron.PDF
{
    public class PDFDoc
    {
        #region Member variables

        private byte[] bytes;
        private PdfDocument pigDocument;
        private Dictionary<int, Page> pages = new Dictionary<int, Page>();
        private IDocReader reader;
        private double readerScale;

        #endregion Member variables

        /// <summary>
        /// Reads the whole file; a missing or damaged file gives PDFNetException.
        /// </summary>
        public PDFDoc(string filename)
        {
            try
            {
                this.bytes = File.ReadAllBytes(filename);
                this.pigDocument = PdfDocument.Open(this.bytes);
                this.GetPage(1);
            }
            catch (Exception ex) when (!(ex is PDFNetException))
            {
                throw new PDFNetException(ex.Message, ex);
            }
        }

        internal int PageCount
        {
            get { return this.pigDocument == null ? 0 : this.pigDocument.NumberOfPages; }
        }

        public bool InitSecurityHandler()
        {
            return true;
        }

        /// <summary>
        /// Page by its 1-based number; the same object each time, so a crop box set on it stays.
        /// </summary>
        public Page GetPage(int number)
        {
            Page page;
            if (!this.pages.TryGetValue(number, out page))
            {
                Rect box = WithPigPage(number, p => new Rect(p.CropBox.Bounds.Left, p.CropBox.Bounds.Bottom,
                    p.CropBox.Bounds.Right, p.CropBox.Bounds.Top));
                page = new Page(this, number, box);
                this.pages[number] = page;
            }
            return page;
        }

        /// <summary>
        /// Iterator at the page; numbers past the last page give the end position.
        /// </summary>
        public PageIterator GetPageIterator(int number)
        {
            return new PageIterator(this, Math.Max(1, Math.Min(number, this.PageCount + 1)));
        }

        public void Close()
        {
            if (this.reader != null)
            {
                this.reader.Dispose();
                this.reader = null;
            }
            if (this.pigDocument != null)
            {
                this.pigDocument.Dispose();
                this.pigDocument = null;
            }
            this.pages.Clear();
        }

        /// <summary>
        /// Runs the function on the PdfPig page; its failures become PDFNetException.
        /// </summary>
        internal T WithPigPage<T>(int number, Func<UglyToad.PdfPig.Content.Page, T> function)
        {
            if (number < 1 || number > this.PageCount)
            {
                throw new PDFNetException("Page " + number + " does not exist.", null);
            }
            try
            {
                return function(this.pigDocument.GetPage(number));
            }
            catch (Exception ex) when (!(ex is PDFNetException))
            {
                throw new PDFNetException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Renders the page's own crop box with PDFium at scale pixels per point on white.
        /// </summary>
        internal Bitmap Render(int number, double scale)
        {
            if (number < 1 || number > this.PageCount)
            {
                throw new PDFNetException("Page " + number + " does not exist.", null);
            }
            try
            {
                // One reader per scale: Docnet fixes the scale when the document is opened.
                if (this.reader == null || this.readerScale != scale)
                {
                    if (this.reader != null)
                    {
                        this.reader.Dispose();
                    }
                    this.reader = DocLib.Instance.GetDocReader(this.bytes, new PageDimensions(scale));
                    this.readerScale = scale;
                }
                using (IPageReader pageReader = this.reader.GetPageReader(number - 1))
                {
                    int width = Math.Max(1, pageReader.GetPageWidth());
                    int height = Math.Max(1, pageReader.GetPageHeight());
                    byte[] bgra = pageReader.GetImage();
                    using (Bitmap transparent = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                    {
                        BitmapData data = transparent.LockBits(new Rectangle(0, 0, width, height),
                            ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                        for (int row = 0; row < height; row++)
                        {
                            Marshal.Copy(bgra, row * width * 4, data.Scan0 + row * data.Stride, Math.Min(width * 4, bgra.Length - row * width * 4));
                        }
                        transparent.UnlockBits(data);
                        // PDFium leaves the paper transparent; it is painted white here.
                        Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                        using (Graphics g = Graphics.FromImage(result))
                        {
                            g.Clear(Color.White);
                            g.DrawImageUnscaled(transparent, 0, 0);
                        }
                        return result;
                    }
                }
            }
            catch (Exception ex) when (!(ex is PDFNetException))
            {
                throw new PDFNetException(ex.Message, ex);
            }
        }
    }

    public class Page
    {
        public enum Box
        {
            e_crop
        }

        #region Member variables

        private PDFDoc document;
        private int index;
        private Rect fileBox;
        private Rect cropBox;

        #endregion Member variables

        internal Page(PDFDoc document, int index, Rect fileBox)
        {
            this.document = document;
            this.index = index;
            this.fileBox = fileBox.Normalized();
            this.cropBox = this.fileBox;
        }

        internal PDFDoc Document
        {
            get { return this.document; }
        }

        /// <summary>
        /// The crop box in the file, which PDFium renders; SetCropBox does not change it.
        /// </summary>
        internal Rect FileBox
        {
            get { return this.fileBox; }
        }

        public int GetIndex()
        {
            return this.index;
        }

        public Rect GetCropBox()
        {
            return this.cropBox.Normalized();
        }

        public Rect GetBox(Box type)
        {
            return this.GetCropBox();
        }

        /// <summary>
        /// Changes the crop box in memory only (PDFDraw renders it).
        /// </summary>
        public void SetCropBox(Rect box)
        {
            this.cropBox = box.Normalized();
        }
    }

    public class PageIterator
    {
        #region Member variables

        private PDFDoc document;
        private int number;

        #endregion Member variables

        internal PageIterator(PDFDoc document, int number)
        {
            this.document = document;
            this.number = number;
        }

        /// <summary>
        /// True while the position is a page.
        /// </summary>
        public bool HasNext()
        {
            return this.number >= 1 && this.number <= this.document.PageCount;
        }

        public void Next()
        {
            this.number++;
        }

        public Page Current()
        {
            return this.document.GetPage(this.number);
        }

        public int GetPageNumber()
        {
            return this.number;
        }

        public static bool operator ==(PageIterator a, PageIterator b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.document == b.document && a.number == b.number;
        }

        public static bool operator !=(PageIterator a, PageIterator b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as PageIterator;
        }

        public override int GetHashCode()
        {
            return this.number;
        }
    }
}
