/*
 * Runs the viewer's link behaviour end to end on a test Book. Links are written with LinkManager,
 * the view is opened, and buttons, areas and toolbar handlers are fired through Priv as a click
 * would fire them. ClickArea turns a page point into a screen point and feeds real left-button
 * messages to the PDF view, so the view's own hit test decides which area runs. Started finds
 * processes through /proc, which ties that check to Linux. The tests change shared static state
 * such as IBsettings, the books registry and MultimediaDataLoader's instance, and the UI
 * collection keeps them from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IBookComposer;
using IBookComposer.Data;
using IBookComposer.Logic;
using IBookComposer.Presentation;
using IBookComposer.Properties;
using pdftron.PDF;
using Xunit;

namespace Tests
{
    [Collection("UI")]
    public class LinkTests
    {
        /// <summary>
        /// An EAN other than Book.Ean. The area test opens the view under this EAN, so areas
        /// carrying it stay in the view, while areas with Book.Ean lead to another book.
        /// </summary>
        const string OtherEan = "9990000000011";

        static void Press(PDFViewForm view, string path)
        {
            // Single throws unless exactly one button has this path, so every path a test presses
            // must be unique on the page.
            LinkButton button = view.Controls.OfType<LinkButton>().Single(b => b.BtnLink.Path == path);
            // The handler gets the button as sender and a single left click, matching the event
            // the button raises itself.
            Priv.Call(view, "btn_MouseClick", button, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        /// <summary>
        /// Presses and releases the left button at a point of a page, as the user clicks an area.
        /// </summary>
        static void ClickArea(PDFViewForm view, int page, double x, double y)
        {
            var pdfView = Priv.Get<PDFViewComponent>(view, "pdfView");
            // Converts the point in place, so x and y now hold screen coordinates for the given
            // page.
            pdfView.ConvPagePtToScreenPt(ref x, ref y, page);
            // Packs the point the way a mouse message expects it: y in the high 16 bits and x in
            // the low 16. For x 300 and y 200, that is 200 * 65536 + 300 = 13107500.
            IntPtr point = (IntPtr)(((int)y << 16) | (int)x);
            // 0x201 and 0x202 are left button down and up, and wParam 1 marks the left button as
            // held during the press. Calling WndProc directly skips the message queue, so the
            // click is handled before this method returns.
            Priv.Call(pdfView, "WndProc", Message.Create(pdfView.Handle, 0x201, (IntPtr)1, point));
            Priv.Call(pdfView, "WndProc", Message.Create(pdfView.Handle, 0x202, IntPtr.Zero, point));
        }

        /// <summary>
        /// An area of 100 x 100 on page 5 with its upper left corner at x, y.
        /// </summary>
        static void Area(LinkTypeEnum type, string path, int toPage, string ean, double x, double y)
        {
            // The Rect is built from two corners. With y - 100, the area spans x to x + 100 and y
            // - 100 to y. So Area(..., 100, 500) covers 100..200 by 400..500, and a click at 150,
            // 450 lands inside it.
            var rects = new List<Rect> { new Rect(x, y, x + 100, y - 100) };
            int id = LinkManager.WriteLink(new Link(0, 5, 1, type, path, "", toPage, ean, rects, new List<int>(), ""));
            // Sound areas come from other tools: WriteLink stores them like buttons, without rectangles.
            if (type == LinkTypeEnum.SoundToPlay)
                LinkManager.WriteRectangle(rects[0], id);
        }

        /// <summary>
        /// The process started with this argument, once it has been started.
        /// </summary>
        static Process Started(string argument)
        {
            // Up to 50 tries with 100 ms between them, about 5 s in all, for the child process to
            // appear.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                foreach (Process process in Process.GetProcesses())
                {
                    // A process can exit between the listing and the read. Its IOException is
                    // ignored, and the search moves on to the next process.
                    try
                    {
                        // cmdline holds a process's arguments separated by NUL characters. That is
                        // why callers join the book file and the page with \0.
                        if (File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(argument))
                            return process;
                    }
                    catch (IOException) { }
                }
            return null;
        }

        [Fact]
        public void StartRunsTheLicenceCheckOfTheDefaultOrTheGivenBookAndCancelEndsTheProgram()
        {
            string folder = Environment.CurrentDirectory;
            // Main is not public, so it is reached by reflection. Invoke wraps anything Main
            // throws in a TargetInvocationException.
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            using (var book = new Book())
            using (var dialogs = new Dialogs(DialogResult.Cancel))
            {
                string kniha = Path.Combine(book.Root, "Kniha");
                // Renames the book files to one common name. The .wcb goes into the Kniha folder,
                // and the other two go into book.Dir.
                File.Move(book.Wcb, Path.Combine(kniha, "MojPrvySlovnikSJ.wcb"));
                File.Move(book.Wcp, Path.Combine(book.Dir, "MojPrvySlovnikSJ.wcp"));
                File.Move(book.Wcd, Path.Combine(book.Dir, "MojPrvySlovnikSJ.wcd"));
                // CurrentDirectory is process-wide, so the finally block restores it. Main without
                // arguments starts from this bin folder, next to Kniha.
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(book.Root, "bin")).FullName;
                try
                {
                    main.Invoke(null, new object[] { new string[0] });
                    // Main returns after a single licence message, because the Cancel answer ends
                    // the program.
                    Assert.Equal(new[] { Messages.LicenseFileWrongShort }, dialogs.Seen);
                    // Here ..\Kniha is missing, so only the book given opens.
                    Environment.CurrentDirectory = book.Dir;
                    // The book file and page 5 are passed as the two arguments.
                    main.Invoke(null, new object[] { new[] { Path.Combine(kniha, "MojPrvySlovnikSJ.wcb"), "5" } });
                    Assert.Equal(new[] { Messages.LicenseFileWrongShort, Messages.LicenseFileWrongShort }, dialogs.Seen);
                }
                finally
                {
                    // Restored even when an assertion fails, so later tests resolve relative paths
                    // from the usual folder.
                    Environment.CurrentDirectory = folder;
                }
            }
        }

        [Fact]
        public void LinkButtonsRunTheirLinkByTypeAndAddedLinksOpenThePopupOrTheViewers()
        {
            using (var book = new Book())
            {
                // Buttons on page 3 at different x positions. Press finds each button by its Path,
                // so every Path here is distinct.
                LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Document, "doc.txt", "", 0, Book.Ean, 100, 100, ""));
                LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Web, "42", "", 0, Book.Ean, 150, 100, ""));
                LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Video, "film.avi", "", 0, Book.Ean, 200, 100, ""));
                LinkManager.WriteLink(new Link(0, 3, 1, LinkTypeEnum.Navigation, "nav", "", 41, Book.Ean, 250, 100, ""));
                var images = new Link(0, 3, 1, LinkTypeEnum.Image, "obr.png", "", 0, Book.Ean, 300, 100, "");
                images.AddedLinks.Add(new AddedLink(LinkTypeEnum.Image, "obr2.png", "", 0, null, "Obrázok 2"));
                LinkManager.WriteLink(images);
                var multi = new Link(0, 3, 1, LinkTypeEnum.Document, "multi.txt", "", 0, Book.Ean, 350, 830, "Hlavný");
                multi.AddedLinks.Add(new AddedLink(LinkTypeEnum.Navigation, "", "", 21, null, "Strana 21"));
                LinkManager.WriteLink(multi);
                File.WriteAllText(Path.Combine(book.Dir, "doc.txt"), "dokument");
                PDFViewForm view = book.Open(3);

                Press(view, "doc.txt");
                Press(view, "film.avi");
                Press(view, "obr.png");
                // Pressing the document, video and image buttons opens no form owned by the view.
                Assert.Empty(view.OwnedForms);
                Press(view, "42");
                // Pressing the web button rewrites its Path from the id 42 into a redirect address
                // that carries the book's EAN.
                Assert.Equal("http://www.publisher.example/redirect.php?ean=" + Book.Ean + "&id_odkazu=42",
                    view.Controls.OfType<LinkButton>().Single(b => b.BtnLink.LinkType == LinkTypeEnum.Web).BtnLink.Path);

                Press(view, "multi.txt");
                MultiLinkFrm popup = view.OwnedForms.OfType<MultiLinkFrm>().Single();
                // No room above the button: the popup opens below it.
                LinkButton multiButton = view.Controls.OfType<LinkButton>().Single(b => b.BtnLink.Path == "multi.txt");
                Assert.Equal(multiButton.RectangleToScreen(multiButton.ClientRectangle).Bottom, popup.Top);
                // The added link's panel is found by its name prefix. Its second child is passed
                // as the sender to the popup's panel click handler.
                Control added = popup.Controls.Cast<Control>().Single(p => p.Name.StartsWith("added")).Controls[1];
                Priv.Call(popup, "panel_MouseClick", added, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // The added navigation link moves the view to page 21, and the popup disposes
                // itself.
                Assert.Equal(21, view.GetCurrentPage());
                Assert.True(popup.IsDisposed);

                // Back goes from page 21 to page 3 first, so the next navigation starts there.
                Priv.Call(view, "backBtn_Click", Book.BackButton(view), EventArgs.Empty);
                Press(view, "nav");
                Assert.Equal(41, view.GetCurrentPage());
                // The back button keeps the page that was left (3), not the page that was reached.
                Assert.Equal(3, Book.BackButton(view).BtnLink.LinkToPageNr);
            }
        }

        [Fact]
        public void AreaClicksOpenTheirFileNavigateWithABackButtonStartAnotherBookOrPlayTheSound()
        {
            using (var book = new Book())
            {
                // Five 100 x 100 areas on page 5. Each click below, at x 150, 350 or 550 and y 450
                // or 650, hits exactly one of them.
                Area(LinkTypeEnum.CustomShape, "obr.png", 0, null, 100, 700);
                Area(LinkTypeEnum.CustomShapeNavigation, "", 41, OtherEan, 300, 700);
                Area(LinkTypeEnum.CustomShapeNavigation, "", 7, Book.Ean, 300, 500);
                Area(LinkTypeEnum.CustomShapeNavigation, "", 7, "9990000000028", 500, 500);
                Area(LinkTypeEnum.SoundToPlay, "zvuk.mp3", 0, Book.Ean, 100, 500);
                File.WriteAllText(Path.Combine(book.Dir, "zvuk.mp3"), "ID3");
                File.WriteAllText(Path.Combine(book.Dir, "obr.png"), "PNG");
                // Path of the books registry file. It is deleted in the finally block so that a
                // later run starts with no book registered.
                string registry = IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName;
                // Removing the folder first makes the book opened below the only one registered.
                if (Directory.Exists(IBsettings.BooksRegFolder))
                    Directory.Delete(IBsettings.BooksRegFolder, true);
                // Once opened, the book is registered; opened as another book, its links find it.
                book.Open(1);
                // Opened under OtherEan, the view treats Book.Ean links as another book. That book
                // is found through the registry written by the Open above.
                PDFViewForm view = book.Open(5, OtherEan);
                // Cleared so that the check below sees the instance created by the sound click.
                MultimediaDataLoader.MultimediaDataLoaderInstance = null;
                try
                {
                    // Hits the sound area whose corner is at 100, 500.
                    ClickArea(view, 5, 150, 450);
                    Assert.NotNull(Priv.Get<object>(MultimediaDataLoader.MultimediaDataLoaderInstance, "mp3control"));
                    // Hits the image area. No assertion follows; the click must simply not throw.
                    ClickArea(view, 5, 150, 650);
                    // Hits the Book.Ean area for page 7. It starts another process whose command
                    // line holds the book file and 7.
                    ClickArea(view, 5, 350, 450);
                    Process other = Started(book.Wcb + "\0" + "7");
                    Assert.NotNull(other);
                    // Killed so that the started book does not outlive the test.
                    other.Kill();
                    // A book never opened falls back to the light viewer, which is absent here.
                    ClickArea(view, 5, 550, 450);
                    Assert.Equal(5, view.GetCurrentPage());

                    // The OtherEan area stays in this view and goes to page 41.
                    ClickArea(view, 5, 350, 650);
                    Assert.Equal(41, view.GetCurrentPage());
                    Priv.Call(view, "backBtn_Click", Book.BackButton(view), EventArgs.Empty);
                    // Back returns to page 5, where the area was clicked.
                    Assert.Equal(5, view.GetCurrentPage());
                }
                finally
                {
                    File.Delete(registry);
                }
            }
        }

        [Fact]
        public void GamesHelpMinimizeAndCloseWorkWithoutTheOtherPrograms()
        {
            using (var book = new Book())
            {
                book.Open(1);
                // Without a window manager the window is not minimized here. With no menu running,
                // the games button starts it and waits 2 s for it.
                Stopwatch watch = Stopwatch.StartNew();
                Priv.Click(book.Main, "gamesPictureBox_Click");
                // The lower bound of 1900 ms allows for timer slack around the 2 s wait. The 10 s
                // ceiling catches a hang.
                Assert.InRange(watch.ElapsedMilliseconds, 1900, 10000);
                Priv.Click(book.Main, "helpPictureBox_Click");
                Priv.Click(book.Main, "minimizePictureBox_Click");
                Priv.Click(book.Main, "closePictureBox_Click");
                // The close handler leaves the main form disposed.
                Assert.True(book.Main.IsDisposed);
            }
        }

        [Fact]
        public void LicenceFileOfAnotherMakerOrNoneGivesNoLicence()
        {
            IBsettings.BookEan = Book.Ean;
            // GetTempFileName creates the file, so key exists while key plus a suffix does not.
            string key = Path.GetTempFileName();
            File.WriteAllText(key, "cudzí kľúč");
            // A path that does not exist gives null instead of an exception.
            Assert.Null(DataDecrypt.DecryptBookLicenceFile(key + ".chyba"));
            // A file whose content the decryption does not accept also gives null.
            Assert.Null(DataDecrypt.DecryptBookLicenceFile(key));
            File.Delete(key);
        }

        [Fact]
        public void AudioReturnsForAMissingOrASoundFileAndStopsAfterwards()
        {
            // Uses the shared instance. The test passes as long as none of these calls throws.
            MultimediaDataLoader player = MultimediaDataLoader.MultimediaDataLoaderInstance;
            string sound = Path.GetTempFileName();
            // A path that does not exist, null and an empty string are each passed before the
            // existing file.
            player.PlayAudio(sound + ".chyba");
            player.PlayAudio(null);
            player.PlayAudio("");
            player.StopAudio();
            // The temp file exists but is empty.
            player.PlayAudio(sound);
            player.StopAudio();
            File.Delete(sound);
        }

        [Fact]
        public void MessagesToOtherProgramsReturnWhenNoneRuns()
        {
            // With no receiving program running, both sends must return without throwing.
            var message = new MessageSend();
            message.SendEvent("Illustration", MessageSend.WM_CLOSE);
            message.SendWord("GamesMainForm");
        }
    }
}
