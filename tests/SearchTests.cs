/*
 * Runs searches from the main form's search box by setting its text and calling its KeyPress
 * handler with Enter. It then reads the view's current page and the hits kept in
 * searchedWordsContext. NotFoundShown both detects and closes the not-found dialog, so each check
 * sees only dialogs opened since the previous check.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IBookComposer.Presentation;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class SearchTests
    {
        static void Search(Book book, string text)
        {
            Priv.Get<TextBox>(book.Main, "searchTxtBox").Text = text;
            Priv.Call(book.Main, "searchTxtBox_KeyPress", book.Main, new KeyPressEventArgs('\r'));
        }

        static bool NotFoundShown()
        {
            var dialogs = Application.OpenForms.OfType<NotFoundDialog>().ToList();
            dialogs.ForEach(d => d.Close());
            return dialogs.Count > 0;
        }

        [Fact]
        public void FirstWordIsFoundMarkedAndF3GoesToTheNextHit()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(1);
                var pdfView = Priv.Get<PDFViewComponent>(view, "pdfView");
                Search(book, "slon ide");
                Assert.Equal(87, view.GetCurrentPage());
                Assert.Equal(88, pdfView.searchedWordsContext.Single().Page);
                Assert.True(Priv.Get<Timer>(view, "circlesDrawTimer").Enabled);

                // F3 is handled on key up and moves to the next hit, here on page 90.
                Priv.Call(pdfView, "OnKeyUp", new KeyEventArgs(Keys.F3));
                Assert.Equal(89, view.GetCurrentPage());
                Assert.Equal(90, pdfView.searchedWordsContext.Single().Page);
                Assert.False(NotFoundShown());
                Priv.Call(pdfView, "OnKeyUp", new KeyEventArgs(Keys.F3));
                // After the last hit, another F3 shows the not-found dialog.
                Assert.True(NotFoundShown());
            }
        }

        [Fact]
        public void WordOnTheLastPageOfItsLetterIsFoundAndAMissingWordIsNot()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(1);
                Search(book, "auto");
                Assert.Equal(73, view.GetCurrentPage());
                Search(book, "zebra");
                Assert.True(NotFoundShown());
                // A failed search leaves no hits behind.
                Assert.Null(Priv.Get<PDFViewComponent>(view, "pdfView").searchedWordsContext);
            }
        }
    }
}
