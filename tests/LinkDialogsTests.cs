/*
 * Drives the link navigation dialogs through their private members. Priv reads the OK button and
 * the text boxes and calls the KeyPress handler directly, so no window has to take input. OK turns
 * on for the EAN held in IBsettings.BookEan and not for another one, so each test sets that value
 * first. Most tests then repeat the same steps on a NavigationDialog and an AddedNavigationDialog.
 * PickPdf acts for the user in the modal file dialog, using a timer that presses its Open button.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IBookComposer;
using IBookComposer.Presentation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The navigation dialogs of a link and of an added link: OK and Enter follow the EAN, the
    /// page and, for another book, its PDF.
    /// </summary>
    [Collection("UI")]
    public class LinkDialogsTests
    {
        /// <summary>
        /// An EAN other than Book.Ean. Once typed in, it keeps OK disabled until a PDF is picked,
        /// as the last test shows.
        /// </summary>
        const string OtherEan = "4006381333931";

        static bool Ok(Form dialog)
        {
            // OK counts as available when its button is enabled. Enter is checked separately,
            // through the dialog's DialogResult.
            return Priv.Get<Button>(dialog, "okBtn").Enabled;
        }

        static void Enter(Form dialog)
        {
            // The character '\r' is what the KeyPress handler receives when the user presses
            // Enter.
            Priv.Call(dialog, "NavigationDialog_KeyPress", dialog, new KeyPressEventArgs('\r'));
        }

        /// <summary>
        /// The PDF button, and the file dialog's Open button pressed on the given file.
        /// </summary>
        static void PickPdf(Form dialog, string pdf)
        {
            // Set beforehand so that the file dialog returns this path when the timer presses
            // Open.
            Priv.Get<OpenFileDialog>(dialog, "pdfOpenFileDialog").FileName = pdf;
            // A Windows Forms timer ticks on the UI thread inside the modal dialog's message loop.
            // That lets it press Open while the Click handler below is still blocked. The using
            // disposes the timer once that handler returns.
            using (var timer = new Timer { Interval = 1000 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matches first, because pressing Open closes the dialog and
                    // changes Application.OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                        form.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                };
                timer.Start();
                Priv.Click(dialog, "externalPdfBtn_Click");
            }
        }

        [Fact]
        public void EnterConfirmsOnlyWhileOkIsEnabled()
        {
            IBsettings.BookEan = Book.Ean;
            using (var navigation = new NavigationDialog(1))
            using (var added = new AddedNavigationDialog(1, true))
                foreach (Form dialog in new Form[] { navigation, added })
                {
                    Enter(dialog);
                    // With the page box still empty, Enter leaves the result at None.
                    Assert.Equal(DialogResult.None, dialog.DialogResult);
                    Priv.Get<TextBox>(dialog, "pageNrTxtBox").Text = "5";
                    Enter(dialog);
                    Assert.Equal(DialogResult.OK, dialog.DialogResult);
                }
        }

        [Fact]
        public void OkFollowsEachEditOfTheEan()
        {
            IBsettings.BookEan = Book.Ean;
            using (var dialog = new NavigationDialog(1))
            {
                TextBox ean = Priv.Get<TextBox>(dialog, "eanTxtBox");
                Priv.Get<TextBox>(dialog, "pageNrTxtBox").Text = "5";
                Assert.True(Ok(dialog));
                ean.Text = OtherEan;
                Assert.False(Ok(dialog));
                ean.Text = Book.Ean;
                Assert.True(Ok(dialog));
                // A value ending in a letter is refused, just as a different EAN is.
                ean.Text = "858000000001X";
                Assert.False(Ok(dialog));
            }
        }

        [Fact]
        public void PdfOfAnotherBookPickedAfterThePageEnablesOkAndOneInTheLayerFolderStays()
        {
            using (var book = new Book())
            {
                IBsettings.BookEan = Book.Ean;
                IBsettings.OpenedBookDir = book.Dir;
                string pdf = Path.Combine(book.Dir, "Media", "L1", "PDF", "ina.pdf");
                Directory.CreateDirectory(Path.GetDirectoryName(pdf));
                File.WriteAllBytes(pdf, Book.Pdf(3));
                using (var added = new AddedNavigationDialog(1, true))
                using (var navigation = new NavigationDialog(1))
                    foreach (Form dialog in new Form[] { added, navigation })
                    {
                        Priv.Get<TextBox>(dialog, "eanTxtBox").Text = OtherEan;
                        Priv.Get<TextBox>(dialog, "pageNrTxtBox").Text = "2";
                        PickPdf(dialog, pdf);
                        Assert.True(Ok(dialog));
                        Enter(dialog);
                        // The stored path is relative to IBsettings.OpenedBookDir and uses
                        // backslash separators.
                        Assert.Equal(@"Media\L1\PDF\ina.pdf", Priv.Get<string>(dialog, "pdfPath"));
                    }
            }
        }
    }
}
