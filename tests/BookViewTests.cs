/*
 * Drives the opened book view through the main form's own handlers, called by name with Priv, and
 * checks the page shown, the counter, link buttons, zoom and scrolling. Each test builds a fresh
 * Book, opens it at a page and then works on the PDFViewForm it returns and that form's pdfView
 * component. Pages move in pairs, so the current page is the left page of the spread. Mouse sends
 * raw window messages, so clicks and drags reach the component as real input would.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IBookComposer;
using IBookComposer.Data;
using IBookComposer.Logic;
using IBookComposer.Presentation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which these need because Book and the
    /// forms set static IBsettings and DatabaseConnection state.
    /// </summary>
    [Collection("UI")]
    public class BookViewTests
    {
        /// <summary>
        /// Hands a mouse message straight to the protected WndProc. A wParam of 1 marks the left
        /// button as held, and lParam packs y into the high word and x into the low one, so x 300,
        /// y 250 gives 250 × 65536 + 300.
        /// </summary>
        static void Mouse(Control control, int msg, int x, int y)
        {
            Priv.Call(control, "WndProc", Message.Create(control.Handle, msg, (IntPtr)1, (IntPtr)((y << 16) | x)));
        }

        [Fact]
        public void OpenedBookShowsFacingPagesTheCounterAndTheLinkButtons()
        {
            using (var book = new Book())
            {
                // A web link is written at page point 200, 300 on page 3 before the book opens. It
                // must come back as the only button, placed where the view maps that point on
                // screen.
                LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Web, "http://example.org", "", 0, Book.Ean, 200, 300, ""));
                // Opening at page 4 lands on 3, the left page of that spread, and both the view
                // and the page box report 3.
                PDFViewForm view = book.Open(4);
                Assert.Equal(new System.Drawing.Point(0, IBsettings.MenuHeight), view.Location);
                Assert.Equal(3, view.GetCurrentPage());
                Assert.Equal(" / 95", Priv.Get<Label>(book.Main, "numberOfPagesLbl").Text);
                Assert.Equal("3", Priv.Get<TextBox>(book.Main, "pageSetTxtBox").Text);
                LinkButton button = view.Controls.OfType<LinkButton>().Single();
                double x = 200, y = 300;
                Priv.Get<PDFViewComponent>(view, "pdfView").ConvPagePtToScreenPt(ref x, ref y, 3);
                Assert.Equal(new System.Drawing.Point((int)x, (int)y), button.Location);
            }
        }

        [Fact]
        public void PageButtonsWheelAndBottomBandTurnPages()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(11);
                var pdfView = Priv.Get<PDFViewComponent>(view, "pdfView");
                // From 11, Next moves two pages to 13. Previous and then one wheel notch down
                // (delta −120) must end on 13 again.
                Priv.Click(book.Main, "nextPictureBox_Click");
                Assert.Equal(13, view.GetCurrentPage());
                Priv.Click(book.Main, "prevPictureBox_Click");
                Priv.Call(pdfView, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
                Assert.Equal(13, view.GetCurrentPage());
                // Page point 300, 20 on page 14, the right page of the 13 spread, lies near the
                // bottom edge. A press and release there turns to 15.
                double x = 300, y = 20;
                pdfView.ConvPagePtToScreenPt(ref x, ref y, 14);
                Mouse(pdfView, 0x201, (int)x, (int)y);
                Mouse(pdfView, 0x202, (int)x, (int)y);
                Assert.Equal(15, view.GetCurrentPage());

                // First page stores the page being left, 15, in the back button, and the back
                // button returns there. Last then moves to 95 and leaves the back link at 15.
                Priv.Click(book.Main, "firstPictureBox_Click");
                Assert.Equal(1, view.GetCurrentPage());
                Priv.Call(view, "backBtn_Click", Book.BackButton(view), EventArgs.Empty);
                Assert.Equal(15, view.GetCurrentPage());
                Priv.Click(book.Main, "lastPictureBox_Click");
                Assert.Equal(95, view.GetCurrentPage());
                Assert.Equal(15, Book.BackButton(view).BtnLink.LinkToPageNr);
            }
        }

        [Fact]
        public void PageBoxTakesDigitsInRangeAndEnterGoesToTheLeftPage()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(1);
                TextBox box = Priv.Get<TextBox>(book.Main, "pageSetTxtBox");
                // Sends one key through the form's KeyPress handler. As the text box would, it
                // appends the character only if the handler left it unhandled, and never appends
                // Enter. It returns whether the key was accepted.
                Func<char, bool> type = c =>
                {
                    var e = new KeyPressEventArgs(c);
                    Priv.Call(book.Main, "pageSetTxtBox_KeyPress", box, e);
                    if (!e.Handled && c != '\r')
                        box.Text += c;
                    return !e.Handled;
                };
                box.Text = "";
                box.Focus();
                // Typing 1 then 6 gives 16. A further 0 would make 160, past the 95 pages, and
                // letters or a dot are refused. Enter on 16 goes to 15, and with 9 in the box
                // another 9 (99) is refused.
                Assert.True(type('1'));
                Assert.True(box.Focused);
                Assert.True(type('6'));
                Assert.False(type('0'));
                Assert.False(type('x'));
                Assert.False(type('.'));
                type('\r');
                Assert.Equal(15, view.GetCurrentPage());
                box.Text = "9";
                Assert.False(type('9'));
            }
        }

        [Fact]
        public void ThemesAndAlphabetJumpToTheirParts()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(1);
                Priv.Click(book.Main, "themesPictureBox_Click");
                Assert.Equal(IBsettings.FirstPartPage, view.GetCurrentPage());
                Priv.Click(book.Main, "abecedaPictureBox_Click");
                Assert.Equal(IBsettings.SecondPartPage, view.GetCurrentPage());
            }
        }

        [Fact]
        public void ZoomInOutFitAndDragPanWhenZoomed()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(1);
                var pdfView = Priv.Get<PDFViewComponent>(view, "pdfView");
                // Two zoom-ins and one zoom-out must leave the zoom strictly between the fit value
                // and the twice-zoomed value, with a 1% margin on each side.
                double fit = pdfView.GetZoom();
                Priv.Click(book.Main, "zoomInPictureBox_Click");
                Priv.Click(book.Main, "zoomInPictureBox_Click");
                double zoomed = pdfView.GetZoom();
                Assert.True(zoomed > fit);
                Priv.Click(book.Main, "zoomOutPictureBox_Click");
                Assert.InRange(pdfView.GetZoom(), fit * 1.01, zoomed * 0.99);

                // With the page zoomed, dragging the left button from 400, 400 to 300, 250 must
                // move both scroll positions.
                double h = pdfView.GetHScrollPos(), v = pdfView.GetVScrollPos();
                Mouse(pdfView, 0x201, 400, 400);
                Mouse(pdfView, 0x200, 300, 250);
                Mouse(pdfView, 0x202, 300, 250);
                Assert.NotEqual(h, pdfView.GetHScrollPos());
                Assert.NotEqual(v, pdfView.GetVScrollPos());

                Priv.Click(book.Main, "fitPagePictureBox_Click");
                Assert.Equal(fit, pdfView.GetZoom(), 3);

                // A click of the zoom tools without a drag leaves the zoom as it is.
                foreach (var tool in new[] { IBsettings.CustomToolMode.ZoomIn, IBsettings.CustomToolMode.ZoomOut })
                {
                    view.SetToolMode(tool);
                    Mouse(pdfView, 0x201, 400, 400);
                    Mouse(pdfView, 0x202, 400, 400);
                    Assert.Equal(fit, pdfView.GetZoom(), 3);
                }
            }
        }
    }
}
