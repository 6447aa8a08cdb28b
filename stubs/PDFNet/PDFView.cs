// Stands for the PDF SDK's viewer control pdftron.PDF.PDFView, done with PDFium through Docnet.Core:
// one page or two facing pages (the current one on the left), fitted or zoomed, panned with the mouse.
//
// Coordinates: page space is the PDF's (points, origin at the lower left, y up); screen space is the
// control's client pixels (y down); canvas space is pixels from the upper left corner of the area that
// holds the shown pages plus a margin. Zoom is pixels per point.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pdftron.Common;

namespace pdftron.PDF
{
    public class PDFView : Control
    {
        public enum PagePresentationMode
        {
            e_single_page,
            e_facing
        }

        public enum PageViewMode
        {
            e_fit_page,
            e_zoom
        }

        public enum ToolMode
        {
            e_pan,
            e_annot_edit,
            e_custom
        }

        public delegate void CurrentPageProc(int current_page, int num_pages, object data);

        /// <summary>
        /// Canvas margin around the pages in pixels.
        /// </summary>
        private const double CanvasMargin = 8;

        /// <summary>
        /// Larger side of a rendered page in pixels; higher zooms stretch the image.
        /// </summary>
        private const double MaxRenderSize = 4000;

        #region Member variables

        private PDFDoc document;
        private int currentPage;
        private PagePresentationMode presentationMode = PagePresentationMode.e_single_page;
        private PageViewMode viewMode = PageViewMode.e_fit_page;
        private ToolMode toolMode = ToolMode.e_pan;
        private double zoom = 1;
        private double hScroll;
        private double vScroll;
        private double canvasWidth;
        private double canvasHeight;
        private double spreadHeight;
        private double originX;
        private double originY;
        private CurrentPageProc currentPageProc;
        private object currentPageData;
        private Dictionary<int, Bitmap> pageImages = new Dictionary<int, Bitmap>();
        private Point? panStart;
        private double panStartH;
        private double panStartV;

        #endregion Member variables

        public PDFView()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        #region Document and pages

        public void SetDoc(PDFDoc doc)
        {
            this.ClearImages();
            this.document = doc;
            this.hScroll = 0;
            this.vScroll = 0;
            this.ChangePage(doc != null && doc.PageCount > 0 ? 1 : 0);
        }

        public PDFDoc GetDoc()
        {
            return this.document;
        }

        public void Close()
        {
            this.ClearImages();
            this.document = null;
            this.currentPage = 0;
            this.Invalidate();
        }

        public void SetRasterizerType(PDFRasterizer.Type type)
        {
        }

        public void SetCurrentPageProc(CurrentPageProc proc, object data)
        {
            this.currentPageProc = proc;
            this.currentPageData = data;
        }

        /// <summary>
        /// The page shown first (on the left in facing mode); 0 without a document.
        /// </summary>
        public int GetCurrentPage()
        {
            return this.currentPage;
        }

        public bool SetCurrentPage(int page)
        {
            if (this.document == null || page < 1 || page > this.document.PageCount)
            {
                return false;
            }
            this.ChangePage(page);
            return true;
        }

        public bool GotoFirstPage()
        {
            return this.SetCurrentPage(1);
        }

        /// <summary>
        /// One page on, or one spread on in facing mode.
        /// </summary>
        public bool GotoNextPage()
        {
            return this.SetCurrentPage(this.currentPage + this.PageStep);
        }

        public bool GotoPreviousPage()
        {
            return this.currentPage > 1 && this.SetCurrentPage(Math.Max(1, this.currentPage - this.PageStep));
        }

        private int PageStep
        {
            get { return this.presentationMode == PagePresentationMode.e_facing ? 2 : 1; }
        }

        private void ChangePage(int page)
        {
            bool changed = page != this.currentPage;
            this.currentPage = page;
            this.Invalidate();
            if (changed && this.currentPageProc != null)
            {
                this.currentPageProc(page, this.document == null ? 0 : this.document.PageCount, this.currentPageData);
            }
        }

        #endregion Document and pages

        #region Modes and zoom

        public void SetPagePresentationMode(PagePresentationMode mode)
        {
            this.presentationMode = mode;
            this.Invalidate();
        }

        public PagePresentationMode GetPagePresentationMode()
        {
            return this.presentationMode;
        }

        public void SetPageViewMode(PageViewMode mode)
        {
            this.Arrange();
            this.viewMode = mode;
            this.hScroll = 0;
            this.vScroll = 0;
            this.Invalidate();
        }

        public PageViewMode GetPageViewMode()
        {
            return this.viewMode;
        }

        public void SetToolMode(ToolMode mode)
        {
            this.toolMode = mode;
        }

        /// <summary>
        /// Pixels per point, also while the pages are fitted.
        /// </summary>
        public double GetZoom()
        {
            this.Arrange();
            return this.zoom;
        }

        /// <summary>
        /// Zooms about the centre of the view and leaves fit-page.
        /// </summary>
        public void SetZoom(double zoom)
        {
            this.SetZoom(this.ClientSize.Width / 2, this.ClientSize.Height / 2, zoom);
        }

        /// <summary>
        /// Zooms so that what is at the screen point (x, y) comes to the centre of the view (as far as
        /// the scroll range allows) and leaves fit-page.
        /// </summary>
        public void SetZoom(int x, int y, double zoom)
        {
            if (double.IsNaN(zoom))
            {
                return;
            }
            this.Arrange();
            // The point in unzoomed canvas units, without the margin.
            double pointX = (x - this.originX - CanvasMargin) / this.zoom;
            double pointY = (y - this.originY - CanvasMargin) / this.zoom;
            this.zoom = Math.Max(0.02, Math.Min(zoom, 50));
            this.viewMode = PageViewMode.e_zoom;
            this.hScroll = CanvasMargin + pointX * this.zoom - this.ClientSize.Width / 2.0;
            this.vScroll = CanvasMargin + pointY * this.zoom - this.ClientSize.Height / 2.0;
            this.Arrange();
            this.Invalidate();
        }

        public bool IsFinishedRendering()
        {
            return true;
        }

        #endregion Modes and zoom

        #region Layout and coordinates

        public int GetBufferWidth()
        {
            return this.ClientSize.Width;
        }

        public int GetBufferHeight()
        {
            return this.ClientSize.Height;
        }

        public double GetCanvasWidth()
        {
            this.Arrange();
            return this.canvasWidth;
        }

        public double GetCanvasHeight()
        {
            this.Arrange();
            return this.canvasHeight;
        }

        public double GetHScrollPos()
        {
            this.Arrange();
            return this.hScroll;
        }

        public double GetVScrollPos()
        {
            this.Arrange();
            return this.vScroll;
        }

        public void ConvCanvasPtToScreenPt(ref double x, ref double y)
        {
            this.Arrange();
            x += this.originX;
            y += this.originY;
        }

        public void ConvPagePtToScreenPt(ref double x, ref double y, int page)
        {
            double left, top;
            Rect box = this.PageOrigin(page, out left, out top);
            x = left + (x - box.x1) * this.zoom;
            y = top + (box.y2 - y) * this.zoom;
        }

        public void ConvScreenPtToPagePt(ref double x, ref double y, int page)
        {
            double left, top;
            Rect box = this.PageOrigin(page, out left, out top);
            x = box.x1 + (x - left) / this.zoom;
            y = box.y2 - (y - top) / this.zoom;
        }

        /// <summary>
        /// The shown page under the screen point, or 0.
        /// </summary>
        public int GetPageNumberFromScreenPt(double x, double y)
        {
            foreach (int page in this.ShownPages())
            {
                double left, top;
                Rect box = this.PageOrigin(page, out left, out top);
                if (x >= left && x < left + box.Width * this.zoom && y >= top && y < top + box.Height * this.zoom)
                {
                    return page;
                }
            }
            return 0;
        }

        private List<int> ShownPages()
        {
            List<int> pages = new List<int>();
            int count = this.document == null ? 0 : this.document.PageCount;
            if (this.currentPage >= 1 && this.currentPage <= count)
            {
                pages.Add(this.currentPage);
                if (this.presentationMode == PagePresentationMode.e_facing && this.currentPage + 1 <= count)
                {
                    pages.Add(this.currentPage + 1);
                }
            }
            return pages;
        }

        /// <summary>
        /// Crop box of the page as the file has it; a missing page takes the current page's size
        /// (Letter without a document).
        /// </summary>
        private Rect Box(int page)
        {
            if (this.document != null && page >= 1 && page <= this.document.PageCount)
            {
                return this.document.GetPage(page).FileBox;
            }
            if (this.document != null && page != this.currentPage)
            {
                return this.Box(this.currentPage);
            }
            return new Rect(0, 0, 612, 792);
        }

        /// <summary>
        /// Works out zoom, canvas size, scroll limits and the canvas origin on the screen.
        /// </summary>
        private void Arrange()
        {
            bool facing = this.presentationMode == PagePresentationMode.e_facing;
            Rect left = this.Box(this.currentPage);
            Rect right = facing ? this.Box(this.currentPage + 1) : new Rect();
            double spreadWidth = left.Width + right.Width;
            this.spreadHeight = Math.Max(left.Height, right.Height);
            if (this.viewMode == PageViewMode.e_fit_page)
            {
                this.zoom = Math.Max(0.02, Math.Min((this.ClientSize.Width - 2 * CanvasMargin) / spreadWidth,
                    (this.ClientSize.Height - 2 * CanvasMargin) / this.spreadHeight));
            }
            this.canvasWidth = spreadWidth * this.zoom + 2 * CanvasMargin;
            this.canvasHeight = this.spreadHeight * this.zoom + 2 * CanvasMargin;
            this.hScroll = Math.Max(0, Math.Min(this.hScroll, this.canvasWidth - this.ClientSize.Width));
            this.vScroll = Math.Max(0, Math.Min(this.vScroll, this.canvasHeight - this.ClientSize.Height));
            // A canvas smaller than the view is centred in it.
            this.originX = this.canvasWidth <= this.ClientSize.Width ? (this.ClientSize.Width - this.canvasWidth) / 2 : -this.hScroll;
            this.originY = this.canvasHeight <= this.ClientSize.Height ? (this.ClientSize.Height - this.canvasHeight) / 2 : -this.vScroll;
        }

        /// <summary>
        /// Screen position of the page's upper left corner: pages at an odd distance from the current one
        /// take the right place in facing mode, the others the left place; pages are centred vertically.
        /// </summary>
        private Rect PageOrigin(int page, out double left, out double top)
        {
            this.Arrange();
            Rect box = this.Box(page);
            bool right = this.presentationMode == PagePresentationMode.e_facing && ((page - this.currentPage) & 1) != 0;
            left = this.originX + CanvasMargin + (right ? this.Box(this.currentPage).Width * this.zoom : 0);
            top = this.originY + CanvasMargin + (this.spreadHeight - box.Height) / 2 * this.zoom;
            return box;
        }

        #endregion Layout and coordinates

        #region Painting and panning

        protected override void OnPaint(PaintEventArgs e)
        {
            List<int> shown = this.ShownPages();
            foreach (int page in shown)
            {
                double left, top;
                Rect box = this.PageOrigin(page, out left, out top);
                RectangleF target = new RectangleF((float)left, (float)top, (float)(box.Width * this.zoom), (float)(box.Height * this.zoom));
                e.Graphics.FillRectangle(Brushes.White, target);
                double scale = Math.Min(this.zoom, MaxRenderSize / Math.Max(box.Width, box.Height));
                Bitmap image = this.PageImage(page, scale);
                if (image == null)
                {
                    continue;
                }
                if (scale == this.zoom)
                {
                    e.Graphics.DrawImageUnscaled(image, (int)Math.Round(left), (int)Math.Round(top));
                }
                else
                {
                    e.Graphics.DrawImage(image, target);
                }
            }
            // Images of pages no longer shown are dropped.
            foreach (int page in new List<int>(this.pageImages.Keys))
            {
                if (!shown.Contains(page))
                {
                    this.pageImages[page].Dispose();
                    this.pageImages.Remove(page);
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// The page rendered at the scale, kept until the scale changes or the page goes out of view;
        /// null when PDFium fails.
        /// </summary>
        private Bitmap PageImage(int page, double scale)
        {
            Bitmap image;
            if (this.pageImages.TryGetValue(page, out image) && (double)image.Tag == scale)
            {
                return image;
            }
            if (image != null)
            {
                image.Dispose();
                this.pageImages.Remove(page);
            }
            try
            {
                image = this.document.Render(page, scale);
            }
            catch (PDFNetException)
            {
                return null;
            }
            image.Tag = scale;
            this.pageImages[page] = image;
            return image;
        }

        private void ClearImages()
        {
            foreach (Bitmap image in this.pageImages.Values)
            {
                image.Dispose();
            }
            this.pageImages.Clear();
        }

        /// <summary>
        /// The pan tool drags the pages; it is checked after the derived class handled the press, as it
        /// may switch the tool there.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;
            if (m.Msg == WM_LBUTTONDOWN)
            {
                // Keys reach the view after a click on it.
                this.Focus();
            }
            base.WndProc(ref m);
            long position = m.LParam.ToInt64();
            Point point = new Point((short)(position & 0xFFFF), (short)((position >> 16) & 0xFFFF));
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                    if (this.toolMode == ToolMode.e_pan)
                    {
                        this.panStart = point;
                        this.panStartH = this.GetHScrollPos();
                        this.panStartV = this.GetVScrollPos();
                    }
                    break;
                case WM_MOUSEMOVE:
                    if (this.panStart.HasValue && this.toolMode == ToolMode.e_pan)
                    {
                        this.hScroll = this.panStartH - (point.X - this.panStart.Value.X);
                        this.vScroll = this.panStartV - (point.Y - this.panStart.Value.Y);
                        this.Invalidate();
                    }
                    break;
                case WM_LBUTTONUP:
                    this.panStart = null;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ClearImages();
            }
            base.Dispose(disposing);
        }

        #endregion Painting and panning
    }
}
