/*
 * Checks the PDF layer under the viewer: text search through TextExtract, point conversion in the
 * PDF view, and OpenPDF on a path that does not exist. Each test builds and disposes its own Book.
 * Running in the UI collection keeps these tests from overlapping with the other form tests.
 */
using System.IO;
using System.Windows.Forms;
using IBookComposer;
using IBookComposer.Logic;
using IBookComposer.Presentation;
using pdftron.PDF;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class PdfTests
    {
        [Fact]
        public void FindTextBoxReturnsTheWordAndItsBox()
        {
            using (var book = new Book())
            {
                PDFDoc doc = new PDFDoc(book.Wcp);
                var found = new TextExtract().FindTextBox(doc, 85, 90, "SLON");
                Assert.Single(found);
                // Searching pages 85 to 90, the word is found on page 88. Its first box starts
                // near x 100, with a vertical centre of about 303.
                Assert.Equal(88, found[0].Page);
                Rect box = found[0].WordBoxes[0];
                Assert.InRange(box.x1, 99, 101);
                Assert.InRange((box.y1 + box.y2) / 2, 298, 308);
                // Searching pages 1 to 72, a range that leaves out page 88, gives null rather than
                // an empty list.
                Assert.Null(new TextExtract().FindTextBox(doc, 1, 72, "slon"));
            }
        }

        [Fact]
        public void ViewConvertsAPagePointToTheScreenAndBack()
        {
            using (var book = new Book())
            {
                PDFView view = Priv.Get<PDFViewComponent>(book.Open(1), "pdfView");
                double x = 100, y = 400;
                view.ConvPagePtToScreenPt(ref x, ref y, 2);
                Assert.Equal(2, view.GetPageNumberFromScreenPt(x, y));
                view.ConvScreenPtToPagePt(ref x, ref y, 2);
                // The 0.1 tolerance allows for rounding in the round trip.
                Assert.InRange(x, 99.9, 100.1);
                Assert.InRange(y, 399.9, 400.1);
            }
        }

        [Fact]
        public void MissingPdfIsNotOpened()
        {
            using (var book = new Book())
            using (var dialogs = new Dialogs(DialogResult.OK))
            {
                PDFViewForm view = book.Open(1);
                Assert.False(view.OpenPDF(book.Wcp + ".missing", "x", "", 1));
                // The failed open shows exactly one message.
                Assert.Single(dialogs.Seen);
            }
        }
    }
}
