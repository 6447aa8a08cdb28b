/*
 * Exercises the main menu's book and layer commands through their handlers, while Run answers on a
 * timer each modal window they raise. The wizard tests preset the wizard's file and folder
 * dialogs, press its buttons in order, and then check the files written and the licence refusal
 * that follows. The open test checks the captions shown before the form closes. The layer test
 * renames, locks and exports a layer, then checks the exported media and the exported database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IBookComposer;
using IBookComposer.Data;
using IBookComposer.Logic;
using IBookComposer.Presentation;
using IBookComposer.Properties;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main menu (F9): new book, open book, close book and the layer window.
    /// </summary>
    [Collection("UI")]
    public class LayersTests
    {
        static void Press(Form form, string button)
        {
            Priv.Get<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// Runs a click and answers, in turn, each modal window it opens: OK presses the window's
        /// accept button (Open in a file dialog takes its preset file name, as the user's pick), another
        /// result closes it with that result, and an action drives the window through its own steps.
        /// A window beyond the answers is cancelled. Returns the captions seen.
        /// </summary>
        static List<string> Run(Action click, params object[] answers)
        {
            var seen = new List<string>();
            // Remembers the forms already answered, so a window still open on a later tick is not
            // answered twice.
            var handled = new HashSet<Form>();
            var queue = new Queue<object>(answers);
            using (var timer = new Timer { Interval = 100 })
            {
                // A modal window runs its own message loop on this thread, so the timer still
                // ticks while click is blocked inside ShowDialog. Each new window is therefore met
                // on the next tick.
                timer.Tick += (s, e) =>
                {
                    // The last visible modal form is the one opened most recently, so a message
                    // box raised from a dialog is answered before the dialog under it.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (form == null || !handled.Add(form))
                        return;
                    seen.Add(form.Text);
                    object answer = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
                    // BeginInvoke runs the driving action after this tick returns, so its steps
                    // can open further modal windows for later ticks to answer.
                    if (answer is Action<Form> drive)
                        form.BeginInvoke(drive, form);
                    else if ((DialogResult)answer == DialogResult.OK && form.AcceptButton != null)
                        form.AcceptButton.PerformClick();
                    else
                        form.DialogResult = (DialogResult)answer;
                };
                // The timer must start before the click, because the click returns only once every
                // window it opened has closed. Disposing the timer afterwards keeps it from
                // answering windows in later tests.
                timer.Start();
                click();
            }
            return seen;
        }

        [Fact]
        public void F9ShowsTheMenuOverTheToolbarAndCloseBookClosesTheView()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open();
                var pdfView = Priv.Get<PDFViewComponent>(view, "pdfView");
                var menu = Priv.Get<MenuStrip>(book.Main, "menuStrip");
                // F9 on the view toggles the menu. While shown, the menu must be the control at
                // 20, 10, over the toolbar.
                Priv.Call(pdfView, "OnKeyUp", new KeyEventArgs(Keys.F9));
                Assert.True(menu.Visible);
                Assert.Same(menu, book.Main.GetChildAtPoint(new Point(20, 10)));
                Priv.Call(pdfView, "OnKeyUp", new KeyEventArgs(Keys.F9));
                Assert.False(menu.Visible);

                Priv.Click(book.Main, "closeBookToolStripMenuItem_Click");
                Assert.True(view.IsDisposed);
                Assert.Null(book.Main.ActiveMdiChild);
                // With no book open, the main window takes F9.
                Priv.Call(book.Main, "OnKeyUp", new KeyEventArgs(Keys.F9));
                Assert.True(menu.Visible);
            }
        }

        [Fact]
        public void WizardWritesTheNewBooksFilesAndOpensItBehindTheLicenceCheck()
        {
            using (var book = new Book())
            {
                book.Open();
                string pdf = Path.Combine(book.Root, "Nova kniha.pdf"), dest = Path.Combine(book.Root, "Nove");
                File.WriteAllBytes(pdf, Book.Pdf(2));
                Directory.CreateDirectory(dest);
                // Picks the two-page PDF, enters EAN 8580000000023, sets the destination folder
                // and presses Next through the remaining pages. The OK and Cancel answers go to
                // the windows raised afterwards, and the last of those must be the licence
                // refusal.
                Action<Form> steps = w =>
                {
                    Priv.Get<OpenFileDialog>(w, "sourcePDFOpenFileDialog").FileName = pdf;
                    Press(w, "selectPDFBtn");
                    Priv.Get<TextBox>(w, "eanTxtBox").Text = "8580000000023";
                    Press(w, "nextBtn");
                    Priv.Get<FolderBrowserDialog>(w, "iBookPathFolderBrowserDialog").SelectedPath = dest;
                    Press(w, "destinationFolderBtn");
                    Press(w, "nextBtn");
                    Press(w, "nextBtn");
                };

                List<string> seen = Run(() => Priv.Click(book.Main, "newBookToolStripMenuItem_Click"),
                    steps, DialogResult.OK, DialogResult.OK, DialogResult.Cancel);

                Assert.Equal(Messages.LicenseFileWrongShort, seen.Last());
                // The .wcb holds the EAN, False and the name taken from the PDF's file name. The
                // file names drop the space, so Nova kniha gives Novakniha.wcb, plus .wcp and .wcd
                // in a folder named after the EAN. The .wcp is a byte copy of the PDF.
                Assert.Equal(new[] { "8580000000023", "False", "Nova kniha" }, File.ReadAllLines(Path.Combine(dest, "Novakniha.wcb")));
                Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(dest, "8580000000023", "Novakniha.wcp")));
                Assert.True(File.Exists(Path.Combine(dest, "8580000000023", "Novakniha.wcd")));
                Assert.True(book.Main.IsDisposed);
            }
        }

        [Fact]
        public void WizardRefusesAnExistingBookFolderAfterANameEditAndSaysWhenCreationFails()
        {
            using (var book = new Book())
            {
                book.Open();
                // A folder named after the wizard's EAN already exists in the destination, so the
                // book's folder is taken.
                string pdf = Path.Combine(book.Root, "Kniha.pdf"), taken = Path.Combine(book.Root, "8580000000023");
                File.WriteAllBytes(pdf, Book.Pdf(2));
                Directory.CreateDirectory(taken);
                // Starts true, so the assertion passes only if the name edit really disabled Next.
                bool nextAfterEdit = true;
                Action<Form> steps = w =>
                {
                    Priv.Get<OpenFileDialog>(w, "sourcePDFOpenFileDialog").FileName = pdf;
                    Press(w, "selectPDFBtn");
                    Priv.Get<TextBox>(w, "eanTxtBox").Text = "8580000000023";
                    Press(w, "nextBtn");
                    Priv.Get<FolderBrowserDialog>(w, "iBookPathFolderBrowserDialog").SelectedPath = book.Root;
                    Press(w, "destinationFolderBtn");
                    Priv.Get<TextBox>(w, "bookNameTxtBox").Text = "Ina";
                    nextAfterEdit = Priv.Get<Button>(w, "nextBtn").Enabled;
                    // Replacing the folder with a plain file of the same name makes creating the
                    // book folder fail after the next name edit.
                    Directory.Delete(taken);
                    File.WriteAllText(taken, "");
                    Priv.Get<TextBox>(w, "bookNameTxtBox").Text = "Ina2";
                    Press(w, "nextBtn");
                    Press(w, "nextBtn");
                    w.DialogResult = DialogResult.Cancel;
                };

                List<string> seen = Run(() => Priv.Click(book.Main, "newBookToolStripMenuItem_Click"),
                    steps, DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.OK, DialogResult.OK);

                Assert.False(nextAfterEdit);
                // After the first three windows, the taken folder is reported twice and the failed
                // creation once.
                Assert.Equal(new[] { Messages.BookExistShort, Messages.BookExistShort, Messages.BookNotCreatedShort }, seen.Skip(3));
            }
        }

        [Fact]
        public void OpenBookAsksForAKeyAndOpensNoViewWithoutOne()
        {
            using (var book = new Book())
            {
                book.Main = new IBookComposerForm(new string[0]);
                book.Main.Show();
                var open = Priv.Get<OpenFileDialog>(book.Main, "bookOpenFileDialog");
                string keyTitle = Priv.Get<OpenFileDialog>(book.Main, "licenseOpenFileDialog").Title;
                // Presetting the file name makes the OK answer open Test.wcb. The licence is then
                // refused and the key dialog is cancelled, so the main form closes without a view.
                open.FileName = book.Wcb;

                List<string> seen = Run(() => Priv.Click(book.Main, "openToolStripBtn_Click"),
                    DialogResult.OK, DialogResult.OK, DialogResult.Cancel);

                Assert.Equal(new[] { open.Title, Messages.LicenseFileWrongShort, keyTitle }, seen);
                Assert.True(book.Main.IsDisposed);
                Assert.Empty(Application.OpenForms.OfType<PDFViewForm>());
            }
        }

        [Fact]
        public void LayerWindowRenamesLocksAndExportsALayerWithItsMedia()
        {
            using (var book = new Book())
            {
                LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Web, "http://example.org", "", 0, Book.Ean, 200, 300, ""));
                // Media for layer 1 sits under Media/L1/Obrazky in the book folder. The export
                // must copy it to the same path under the destination's EAN folder.
                string media = Path.Combine(book.Dir, "Media", "L1", "Obrazky"), dest = Path.Combine(book.Root, "Export");
                Directory.CreateDirectory(media);
                Directory.CreateDirectory(dest);
                File.WriteAllText(Path.Combine(media, "a.png"), "png");
                PDFViewForm view = book.Open(3);
                Priv.Click(book.Main, "layersToolStripMenuItem_Click");
                LayerManagerForm window = Application.OpenForms.OfType<LayerManagerForm>().Single();
                var list = Priv.Get<CheckedListBox>(window, "layersEvidenceCheckedListBox");

                list.SelectedIndex = 0;
                // The driving action types the new name into the rename dialog and confirms it
                // from inside that modal window.
                Run(() => Press(window, "renameLayerBtn"), (Action<Form>)(f =>
                {
                    ((AddRenameLayerForm)f).layerNameTxtBox.Text = "Cvičenia";
                    Press(f, "okBtn");
                }));
                list.SelectedIndex = 0;
                Press(window, "lockLayerBtn");
                // The rename and the lock must reach both the view's layer list and the list box,
                // and the locked layer's button must stay shown.
                LayerEvidence layer = view.LayerManager.LayersEvidence.Single();
                Assert.Equal("Cvičenia", list.Items[0]);
                Assert.Equal("Cvičenia", layer.LayerName);
                Assert.True(layer.Locked);
                Assert.Single(view.Controls.OfType<LinkButton>());
                using (var form = new AddRenameLayerForm())
                    Assert.Equal(11, form.LayerID);

                list.SelectedIndex = 0;
                Run(() => Press(window, "exportLayerBtn"), (Action<Form>)(f =>
                {
                    // The export's folder dialog belongs to the layer window, so it is preset
                    // before the export dialog's accept button is pressed.
                    Priv.Get<FolderBrowserDialog>(window, "extractDestFolderBrowserDialog").SelectedPath = dest;
                    f.AcceptButton.PerformClick();
                }));
                Assert.Equal("png", File.ReadAllText(Path.Combine(dest, Book.Ean, "Media", "L1", "Obrazky", "a.png")));
                // Adding the exported folder as a layer must leave exactly one layer-1 link with
                // that path in the book's database.
                view.LayerManager.AddLayer(Path.Combine(dest, Book.Ean));
                Assert.Equal(1, (int)DatabaseConnection.FirstInstance.ScalarSqlQuerry("SELECT COUNT(*) FROM Link WHERE Layer=1 AND Path='http://example.org'"));
                LinkButton shown = view.Controls.OfType<LinkButton>().Single();
                // Turning a page and back rebuilds the buttons: the earlier button is disposed and
                // one new one is shown.
                Priv.Click(book.Main, "nextPictureBox_Click");
                Priv.Click(book.Main, "prevPictureBox_Click");
                Assert.Single(view.Controls.OfType<LinkButton>());
                Assert.True(shown.IsDisposed);
                // Pointing the path at the exported Default.wcd and clearing the instance reopens
                // against the export, which must hold the layer's link too.
                DatabaseConnection.PelmetecDatabasePath = Path.Combine(dest, Book.Ean, "Default.wcd");
                DatabaseConnection.FirstInstance = null;
                Assert.Equal(1, (int)DatabaseConnection.FirstInstance.ScalarSqlQuerry("SELECT COUNT(*) FROM Link WHERE Layer=1 AND Path='http://example.org'"));
            }
        }
    }
}
