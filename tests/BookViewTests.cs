using System.Windows.Forms;
using IBookComposer.Presentation;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class BookViewTests
    {
        [Fact]
        public void OpenedBookShowsFacingPagesAndTheCounter()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(4);
                Assert.NotNull(view);
                Assert.Equal(3, view.GetCurrentPage());
                Assert.Equal(95, view.GetNumberOfPages());
                Assert.Equal(" / 95", Priv.Get<Label>(book.Main, "numberOfPagesLbl").Text);
                Assert.Equal("3", Priv.Get<TextBox>(book.Main, "pageSetTxtBox").Text);
            }
        }
    }
}
