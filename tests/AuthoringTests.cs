/*
 * Drives the composer's authoring screens inside the test process and checks what they store. Each
 * test opens a test book at page 10 and raises key, mouse and menu events on the PDF view
 * component. It fills LinkSettingsForm and the values windows, and answers modal dialogs from a
 * timer. It then checks the view's link list, the media files under the book directory and, after
 * Reopen, the links read back. Mouse positions are given as page points on page 10 and turned into
 * screen points, so rectangle coordinates in the asserts are in page space with y growing upward.
 * Tests share the "UI" xUnit collection, so they run one at a time, and forms such as
 * LinkSettingsForm are found through Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IBookComposer;
using IBookComposer.Data;
using IBookComposer.Logic;
using IBookComposer.Presentation;
using pdftron.PDF;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 11, authoring in the composer: area links drawn with Ctrl+I and saved through
    /// LinkSettingsForm, links edited with Ctrl+M, the context menus, E and the values windows,
    /// links deleted; each checked in the database and on disk after the book is opened again.
    /// </summary>
    [Collection("UI")]
    public class AuthoringTests
    {
        /// <summary>
        /// The view's pdfView component, fetched by name; every key and mouse event in these tests
        /// goes to it.
        /// </summary>
        static PDFViewComponent Pdf(PDFViewForm view)
        {
            return Priv.Get<PDFViewComponent>(view, "pdfView");
        }

        /// <summary>
        /// The live list of the view's linkManager: read before Reopen it shows the state in
        /// memory, and after Reopen it shows what was stored.
        /// </summary>
        static List<Link> Links(PDFViewForm view)
        {
            return Priv.Get<LinkManager>(view, "linkManager").LinkList;
        }

        /// <summary>
        /// Shortcuts such as Ctrl+I, Ctrl+M and E reach the component only as a key-up event, with
        /// no key-down before it.
        /// </summary>
        static void Key(PDFViewForm view, Keys keys)
        {
            Priv.Call(Pdf(view), "OnKeyUp", new KeyEventArgs(keys));
        }

        /// <summary>
        /// A mouse event of the view at a point of the page.
        /// </summary>
        static void Mouse(PDFViewForm view, string handler, MouseButtons button, double x, double y, int page = 10)
        {
            // x and y are passed by ref and overwritten with screen coordinates, then truncated to
            // int on the next line, so a point can shift by up to one pixel. The page argument
            // defaults to 10, the page every test opens.
            Pdf(view).ConvPagePtToScreenPt(ref x, ref y, page);
            Priv.Call(Pdf(view), handler, new MouseEventArgs(button, 1, (int)x, (int)y, 0));
        }

        static void Drag(PDFViewForm view, double x1, double y1, double x2, double y2)
        {
            // A single move event goes straight to the end point, so the handlers see no positions
            // in between.
            Mouse(view, "OnMouseDown", MouseButtons.Left, x1, y1);
            Mouse(view, "OnMouseMove", MouseButtons.Left, x2, y2);
            Mouse(view, "OnMouseUp", MouseButtons.Left, x2, y2);
        }

        static void RightClick(PDFViewForm view, double x, double y)
        {
            Mouse(view, "OnMouseDown", MouseButtons.Right, x, y);
            Mouse(view, "OnMouseUp", MouseButtons.Right, x, y);
        }

        /// <summary>
        /// Ctrl+I, each rectangle dragged on page 10 and left with a right click (precise mode),
        /// then a right click hands the shape to LinkSettingsForm.
        /// </summary>
        static LinkSettingsForm DrawArea(PDFViewForm view, params double[][] rects)
        {
            Key(view, Keys.Control | Keys.I);
            foreach (double[] r in rects)
            {
                Drag(view, r[0], r[1], r[2], r[3]);
                RightClick(view, r[0], r[1]);
            }
            // The last right click at page point (300, 300) lies outside every rectangle the tests
            // draw, for example (90..200, 690..720). It ends the shape, and Single below throws
            // unless exactly one undisposed LinkSettingsForm is open.
            RightClick(view, 300, 300);
            return Application.OpenForms.OfType<LinkSettingsForm>().Single(f => !f.IsDisposed);
        }

        /// <summary>
        /// A text cut-out link over the pictures of page 10, made with Ctrl+I, then Ctrl+M.
        /// </summary>
        static void AreaLinkInCtrlM(PDFViewForm view)
        {
            // The rectangle 90..280 by 590..660 covers both pictures of PicturesPdf (x 100..260, y
            // 600..645). Create saves it, and Ctrl+M then enters editing, where later tests
            // right-click at (185, 625), inside this rectangle.
            Priv.Get<Button>(DrawArea(view, new[] { 90.0, 660, 280, 590 }), "createBtn").PerformClick();
            Key(view, Keys.Control | Keys.M);
        }

        static void Menu(PDFViewForm view, string item)
        {
            // PerformClick runs the item's handler without the context menu being shown.
            Priv.Get<ToolStripMenuItem>(Pdf(view), item).PerformClick();
        }

        /// <summary>
        /// A value typed into a box of a values window and Enter.
        /// </summary>
        static void Type<T>(string box, string value) where T : Form
        {
            // The handler called is named box + "_KeyPress", so a box named hTxtBox needs a method
            // hTxtBox_KeyPress on the form. The '\r' key press stands for Enter.
            Form form = Application.OpenForms.OfType<T>().Single(f => !f.IsDisposed);
            TextBox textBox = Priv.Get<TextBox>(form, box);
            textBox.Text = value;
            Priv.Call(form, box + "_KeyPress", textBox, new KeyPressEventArgs('\r'));
        }

        static PDFViewForm Reopen(Book book, int page)
        {
            // Disposing Main closes the composer. The three DatabaseConnection instances are
            // cleared so that the next Open builds its connections anew and the asserts see the
            // stored links.
            book.Main.Dispose();
            DatabaseConnection.FirstInstance = DatabaseConnection.SecondInstance = DatabaseConnection.ThirdInstance = null;
            return book.Open(page);
        }

        /// <summary>
        /// Answers each modal dialog with the action, as a user would, after the given time (Mono's
        /// file dialog hangs when closed while it still makes its thumbnails).
        /// </summary>
        static Timer Answer(Action<Form> answer, int wait = 100)
        {
            // A Windows Forms timer ticks on the UI thread, so it still runs while the code under
            // test sits in ShowDialog's message loop. The using around each call disposes the
            // timer, which stops it.
            var timer = new Timer { Interval = wait };
            timer.Tick += (s, e) =>
            {
                // Every visible modal form is answered on every tick, so an answer may run more
                // than once for the same dialog. ToList copies the list first, because answering
                // can close forms and change OpenForms while it is being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    answer(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The file dialog takes the file name it was given, with its Open button.
        /// </summary>
        static void Open(Form dialog)
        {
            // First button of the dialog whose text is exactly "Open"; First throws if there is
            // none.
            dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
        }

        /// <summary>
        /// A page number typed into a navigation dialog and Enter.
        /// </summary>
        static void EnterPage(Form dialog, string page)
        {
            // The page goes into pageNrTxtBox. The Enter key press is then sent to
            // NavigationDialog_KeyPress with the dialog itself as sender.
            Priv.Get<TextBox>(dialog, "pageNrTxtBox").Text = page;
            Priv.Call(dialog, "NavigationDialog_KeyPress", dialog, new KeyPressEventArgs('\r'));
        }

        /// <summary>
        /// A 12-page book whose page 10 holds a red and a blue picture side by side.
        /// </summary>
        static byte[] PicturesPdf()
        {
            // Twelve A4 pages, so navigation to pages beyond 10 stays within the book.
            var builder = new PdfDocumentBuilder();
            for (int i = 1; i <= 12; i++)
            {
                var page = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
                if (i == 10)
                {
                    // Each 40×30 PNG is stretched over 60×45 points. The red one spans x 100..160
                    // and the blue one x 200..260, both over y 600..645.
                    page.AddPng(Png(Color.Red), new PdfRectangle(100, 600, 160, 645));
                    page.AddPng(Png(Color.Blue), new PdfRectangle(200, 600, 260, 645));
                }
            }
            return builder.Build();
        }

        static byte[] Png(Color color)
        {
            // A 40×30 bitmap filled with one colour; its centre pixel (20, 15) is what the image
            // asserts sample.
            using (var bitmap = new Bitmap(40, 30))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(color);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void AreaLinkDrawnWithCtrlISavesATextCutoutWithItsStripeAndIsSeenAfterReopening()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                LinkSettingsForm settings = DrawArea(view, new[] { 90.0, 720, 200, 690 });
                Priv.Get<Button>(settings, "createBtn").PerformClick();

                // The text cut-out is stored as T000.fro in a folder named after page 10, padded
                // to four digits.
                string file = Path.Combine(book.Dir, "Media", "L1", "0010", "T000.fro");
                using (var image = new Bitmap(file))
                    Assert.Equal(Color.FromArgb(255, 255, 255), image.GetPixel(image.Width / 2, image.Height - 2));

                view = Reopen(book, 10);
                Link link = Links(view).Single();
                Assert.Equal(LinkTypeEnum.CustomShape, link.LinkType);
                Assert.Equal(@"Media\L1\0010\T000.fro", link.Path);
                Assert.True(link.WhiteStripe);
                Assert.Single(link.CustomShapeRectangles);
                // The corners of the one rectangle are kept as upper-left and then lower-right.
                Assert.Equal(new[] { CornerTypes.UpperLeft, CornerTypes.LowerRight }, link.CornersList.Select(c => c.CornerType).ToArray());
            }
        }

        [Fact]
        public void PreciseModeClickAfterTheWheelTurnedThePageIsIgnored()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                Key(view, Keys.Control | Keys.I);
                Drag(view, 90, 720, 200, 690);
                // A wheel delta of -120 is one notch down and turns the page. The next click is
                // raised in screen coordinates directly, since no page conversion applies after
                // the turn.
                Priv.Call(Pdf(view), "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
                Priv.Call(Pdf(view), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, 300, 0));
                Priv.Call(Pdf(view), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 300, 300, 0));
                // The click after the turn does not end the rectangle, so the tool mode stays
                // Precise.
                Assert.Equal(IBsettings.CustomToolMode.Precise, IBsettings.toolMode);
            }
        }

        [Fact]
        public void NavigationAreaLinkWithTwoRectanglesReloadsWithBothAndAClickNavigates()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                LinkSettingsForm settings = DrawArea(view, new[] { 90.0, 720, 200, 690 }, new[] { 90.0, 500, 200, 450 });
                Priv.Get<TextBox>(settings, "textInfoTxtBox").Text = "Strana 42";
                // Clicking the navigation radio button opens a page dialog. The timer types 42
                // there, and the settings form closes once the link is saved.
                using (Answer(d => EnterPage(d, "42")))
                    Priv.Get<RadioButton>(settings, "navigationRadioBtn").PerformClick();
                Assert.True(settings.IsDisposed);

                view = Reopen(book, 10);
                Link link = Links(view).Single();
                Assert.Equal(LinkTypeEnum.CustomShapeNavigation, link.LinkType);
                Assert.Equal(42, link.LinkToPageNr);
                Assert.Equal("Strana 42", link.TextInfo);
                Assert.Equal(2, link.CustomShapeRectangles.Count);
                // Page point (150, 470) lies inside the second rectangle (90..200, 450..500), so
                // clicking it follows the link.
                Mouse(view, "OnMouseDown", MouseButtons.Left, 150, 470);
                // After navigation to page 42 the view reports 41, one less than the number typed.
                Assert.Equal(41, view.GetCurrentPage());
            }
        }

        [Fact]
        public void NavigationAreaLinkToThePdfOfAnotherBookTakesThatBooksEan()
        {
            using (var book = new Book())
            {
                string pdf = Path.Combine(book.Root, "ina.pdf");
                File.WriteAllBytes(pdf, Book.Pdf(3));
                PDFViewForm view = book.Open(10);
                LinkSettingsForm settings = DrawArea(view, new[] { 90.0, 720, 200, 690 });
                bool picked = false;
                // The timer answers the still-open navigation dialog again on each tick. The
                // picked flag makes sure its fields are filled and the file dialog started only
                // once.
                using (Answer(d =>
                {
                    if (!picked)
                    {
                        picked = true;
                        Priv.Get<TextBox>(d, "eanTxtBox").Text = "4006381333931";
                        Priv.Get<OpenFileDialog>(d, "pdfOpenFileDialog").FileName = pdf;
                        // The inner timer waits 1000 ms and skips d, which is still modal and
                        // visible, so only the file dialog gets Open.
                        using (Answer(f => { if (f != d) Open(f); }, 1000))
                            Priv.Get<Button>(d, "externalPdfBtn").PerformClick();
                        // Entering page 2 closes the navigation dialog and saves the link.
                        EnterPage(d, "2");
                    }
                }))
                    Priv.Get<RadioButton>(settings, "navigationRadioBtn").PerformClick();

                Link link = Links(view).Single();
                // The other book's PDF is copied under Media\L1\PDF, and the EAN typed is kept on
                // the link.
                Assert.Equal(@"Media\L1\PDF\ina.pdf", link.Path);
                Assert.Equal("4006381333931", link.Ean);
            }
        }

        [Fact]
        public void ImageCutoutAndAPictureOfThePageChosenInImageSelectionForm()
        {
            using (var book = new Book())
            {
                // The book's PDF is replaced with the pictures document before it is opened.
                File.WriteAllBytes(book.Wcp, PicturesPdf());
                PDFViewForm view = book.Open(10);
                LinkSettingsForm settings = DrawArea(view, new[] { 90.0, 660, 280, 590 });
                int textWidth = settings.selectedImage.Width;
                Priv.Get<RadioButton>(settings, "imageCutBtn").PerformClick();
                // The image cut-out is rendered at ImageDPI instead of TextDPI, so its width
                // scales by their ratio within one pixel. For a text width of 100, the image width
                // times TextDPI must lie between 99 and 101 times ImageDPI.
                Assert.InRange(settings.selectedImage.Width * IBsettings.TextDPI, (textWidth - 1) * IBsettings.ImageDPI, (textWidth + 1) * IBsettings.ImageDPI);
                // A block dragged from lower right to upper left holds both pictures.
                Priv.Get<Button>(settings, "rectangleSelectBtn").PerformClick();
                // The selection form's first picture box is clicked, and the red picture is
                // expected to be taken from it. The drag runs from the lower right corner to the
                // upper left one.
                using (Answer(f => Priv.Call(f, "pictureBox_Click", f.Controls[0], EventArgs.Empty)))
                    Drag(view, 280, 590, 90, 660);
                Color picked = ((Bitmap)settings.selectedImage).GetPixel(20, 15);
                Assert.True(picked.R > 200 && picked.B < 50);
                // The second picture box gives the blue picture, taken with image extraction.
                using (Answer(f => Priv.Call(f, "pictureBox_Click", f.Controls[1], EventArgs.Empty)))
                    Priv.Get<RadioButton>(settings, "imageExtractBtn").PerformClick();
                Priv.Get<Button>(settings, "createBtn").PerformClick();

                // An image link file takes the # prefix instead of T, and it has no white stripe.
                using (var image = new Bitmap(Path.Combine(book.Dir, "Media", "L1", "0010", "#000.fro")))
                    Assert.True(image.GetPixel(20, 15).B > 200 && image.GetPixel(20, 15).R < 50);
                Link link = Links(Reopen(book, 10)).Single();
                Assert.Equal(@"Media\L1\0010\#000.fro", link.Path);
                Assert.False(link.WhiteStripe);
            }
        }

        [Fact]
        public void PictureAndOtherFileFromDiskAndAddedLinksAreCopiedIntoTheBook()
        {
            using (var book = new Book())
            {
                string png = Path.Combine(book.Root, "foto.png"), mp3 = Path.Combine(book.Root, "zvuk.mp3");
                File.WriteAllBytes(png, Png(Color.Green));
                File.WriteAllBytes(mp3, new byte[] { 1, 2, 3 });
                PDFViewForm view = book.Open(10);
                LinkSettingsForm settings = DrawArea(view, new[] { 90.0, 720, 200, 690 });
                // One timer with a 1000 ms wait presses Open in both file dialogs.
                using (Answer(Open, 1000))
                {
                    Priv.Get<OpenFileDialog>(settings, "externalLinkOpenFileDialog").FileName = png;
                    Priv.Get<RadioButton>(settings, "externalLinkBtn").PerformClick();
                    // The picture taken from disk keeps its pixel width of 40.
                    Assert.Equal(40, settings.selectedImage.Width);
                    Priv.Get<OpenFileDialog>(settings, "generalExternalOpenFileDialog").FileName = mp3;
                    Priv.Get<RadioButton>(settings, "generalExternalDataBtn").PerformClick();
                }
                ComboBox kind = Priv.Get<ComboBox>(settings, "nextLinkTypeComboBox");
                // Added link type 0 gives a navigation entry, stored with path "NavLink" and its
                // page number as text info. Type 3 adds the picture file.
                kind.SelectedIndex = 0;
                using (Answer(d => EnterPage(d, "42")))
                    Priv.Get<Button>(settings, "addNextLinkBtn").PerformClick();
                kind.SelectedIndex = 3;
                Priv.Get<OpenFileDialog>(settings, "linkFileOpenFileDialog").FileName = png;
                // The text info dialog is confirmed unchanged, so the added link's text info
                // becomes the file name, foto.fro.
                using (Answer(d => { if (d is TextInfoAddDialog) Priv.Get<Button>(d, "okBtn").PerformClick(); else Open(d); }, 1000))
                    Priv.Get<Button>(settings, "addNextLinkBtn").PerformClick();
                Priv.Get<TextBox>(settings, "textInfoTxtBox").Text = "Zvuk";
                Priv.Get<Button>(settings, "createBtn").PerformClick();

                // The mp3 is copied byte for byte, three bytes long, under the custom name
                // #000-zvuk.frz. The added picture goes into Obrazky as foto.fro.
                Assert.Equal(3, File.ReadAllBytes(Path.Combine(book.Dir, "Media", "L1", "0010", "#000-zvuk.frz")).Length);
                Assert.True(File.Exists(Path.Combine(book.Dir, "Media", "L1", "Obrazky", "foto.fro")));
                view = Reopen(book, 10);
                Link link = Links(view).Single();
                Assert.Equal(@"Media\L1\0010\#000-zvuk.frz", link.Path);
                Assert.Equal(new[] { "NavLink", @"Media\L1\Obrazky\foto.fro" }, link.AddedLinks.Select(a => a.Path).ToArray());
                Assert.Equal(new[] { "42", "foto.fro" }, link.AddedLinks.Select(a => a.TextInfo).ToArray());

                // Cancel on the link edited leaves the files of its saved added links.
                Key(view, Keys.Control | Keys.M);
                // Page point (150, 705) lies inside the drawn rectangle (90..200, 690..720).
                RightClick(view, 150, 705);
                Menu(view, "editLinkToolStripMenuItem");
                Priv.Get<Button>(Application.OpenForms.OfType<LinkSettingsForm>().Single(f => !f.IsDisposed), "cancelBtn").PerformClick();
                Assert.True(File.Exists(Path.Combine(book.Dir, "Media", "L1", "Obrazky", "foto.fro")));
            }
        }

        [Fact]
        public void CtrlMDragsRectanglesCornersAndButtonsAndSnapsToAGuide()
        {
            using (var book = new Book())
            {
                // The link is stored before the book opens, so the view shows it as a button at
                // (300, 300).
                LinkManager.WriteLink(new Link(0, 10, 1, LinkTypeEnum.Document, @"Media\L1\Dokument\a.pdf", "", 0, Book.Ean, 300, 300, "dok"));
                PDFViewForm view = book.Open(10);
                Key(view, Keys.Control | Keys.M);
                LinkButton button = view.Controls.OfType<LinkButton>().Single();
                // The button is dragged 60 pixels right and 40 down in its own coordinates. The
                // asserts below expect X to grow to about 340..370 and Y to fall to about
                // 250..275, since page y grows upward.
                Priv.Call(view, "btn_MouseDown", button, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Priv.Call(view, "btn_MouseMove", button, new MouseEventArgs(MouseButtons.Left, 0, 65, 45, 0));
                Priv.Call(view, "btn_MouseUp", button, new MouseEventArgs(MouseButtons.Left, 1, 65, 45, 0));
                AreaLinkInCtrlM(view);
                // A vertical drag at x 300 outside the area link; the guide is read afterwards
                // from leadingLinkEvenY.
                Drag(view, 300, 30, 300, 700);
                // Dragging from inside the rectangle moves it 20 points right and 38 up. Its upper
                // edge is then expected to sit exactly on the guide, with x1 about 90 + 20 = 110
                // and its height unchanged.
                Drag(view, 185, 625, 205, 663);
                // Grabbing near the upper-left corner (90, 660) and moving it 20 left and 20 down
                // leaves that corner at an X of about 70.
                Drag(view, 92, 657, 72, 637);
                double guide = Priv.Get<double>(Pdf(view), "leadingLinkEvenY");
                Link drawn = Links(view).Single(l => l.LinkType == LinkTypeEnum.CustomShape);

                view = Reopen(book, 10);
                Link area = Links(view).Single(l => l.LinkType == LinkTypeEnum.CustomShape);
                Rect rect = area.CustomShapeRectangles.Single();
                Assert.Equal(guide, rect.y1, 6);
                Assert.InRange(rect.x1, 105, 115);
                Assert.Equal(drawn.CustomShapeRectangles[0].y1 - drawn.CustomShapeRectangles[0].y2, rect.y1 - rect.y2, 6);
                Assert.InRange(area.CornersList[0].X, 65, 75);
                Link moved = Links(view).Single(l => l.LinkType == LinkTypeEnum.Document);
                Assert.InRange(moved.XLocation, 340, 370);
                Assert.InRange(moved.YLocation, 250, 275);
            }
        }

        [Fact]
        public void CtrlMDragReleasedBesideThePagesKeepsTheRectangleWhereTheDragLeftIt()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                AreaLinkInCtrlM(view);
                Mouse(view, "OnMouseDown", MouseButtons.Left, 185, 625);
                Mouse(view, "OnMouseMove", MouseButtons.Left, 185, 525);
                // Released at screen point (1, 1), beside the pages, after a drag 100 points down.
                // The rectangle keeps the drag's last position: its top goes from 660 to about
                // 560, and the moving flag is cleared.
                Priv.Call(Pdf(view), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.False(Priv.Get<bool>(Pdf(view), "moving"));
                Assert.InRange(Links(Reopen(book, 10)).Single().CustomShapeRectangles.Single().y1, 555, 565);
            }
        }

        [Fact]
        public void ContextMenusEAndValuesWindowsEditRectanglesAndCorners()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                AreaLinkInCtrlM(view);
                // The values window for the rectangle is opened with E after the change-rectangle
                // menu item. A height of 50 typed there is expected as y1 - y2.
                RightClick(view, 185, 625);
                Menu(view, "changeRectToolStripMenuItem");
                Key(view, Keys.E);
                Type<SetRectangleParamsForm>("hTxtBox", "50");
                // The first right click leaves the rectangle's menu. The second, at (92, 657) near
                // the upper-left corner, picks that corner for its values window.
                RightClick(view, 185, 625);
                RightClick(view, 92, 657);
                Menu(view, "setCornerValuesToolStripMenuItem");
                Type<SetCornerParamsForm>("xTxtBox", "101");
                // A left click elsewhere after the corner's menu leaves the corner where it is.
                Mouse(view, "OnMouseDown", MouseButtons.Left, 450, 200);
                Mouse(view, "OnMouseUp", MouseButtons.Left, 450, 200);
                RightClick(view, 185, 625);
                // A second rectangle is added at 300..350 by 450..500 and closed with a right
                // click at its start corner.
                Menu(view, "addRectToolStripMenuItem");
                Drag(view, 300, 500, 350, 450);
                RightClick(view, 300, 500);
                Link link = Links(view).Single();
                Assert.Equal(101, link.CornersList[0].X);
                Assert.Equal(2, link.CustomShapeRectangles.Count);
                Rect first = link.CustomShapeRectangles[0];
                Assert.Equal(50, first.y1 - first.y2, 6);

                RightClick(view, 185, 640);
                // Dialogs answers the confirmation with Yes while the first rectangle, hit at
                // (185, 640), is removed.
                using (new Dialogs(DialogResult.Yes))
                    Menu(view, "removeRectToolStripMenuItem");
                // Reshape on the remaining rectangle (320, 470 lies inside it) resets the corners
                // to its own. The edit that follows keeps the current image selected.
                RightClick(view, 320, 470);
                Menu(view, "reshapeToolStripMenuItem");
                Menu(view, "editLinkToolStripMenuItem");
                LinkSettingsForm settings = Application.OpenForms.OfType<LinkSettingsForm>().Single(f => !f.IsDisposed);
                Assert.True(Priv.Get<RadioButton>(settings, "currentImageBtn").Checked);
                Priv.Get<TextBox>(settings, "textInfoTxtBox").Text = "upravene";
                Priv.Get<Button>(settings, "createBtn").PerformClick();

                link = Links(Reopen(book, 10)).Single();
                Assert.Equal("upravene", link.TextInfo);
                Rect added = link.CustomShapeRectangles.Single();
                Assert.InRange(added.x1, 295, 305);
                // After the reshape, the two corners hold exactly the rectangle's x1, y1 and x2,
                // y2.
                Assert.Equal(new[] { added.x1, added.y1, added.x2, added.y2 }, link.CornersList.SelectMany(c => new[] { c.X, c.Y }).ToArray());
            }
        }

        [Fact]
        public void ExternalEditOfAStripedLinkAddsNoSecondStripeAndAFailedUseKeepsTheEditedFile()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                AreaLinkInCtrlM(view);
                string fro = Path.Combine(book.Dir, "Media", "L1", "0010", "T000.fro");
                string temp = Path.Combine(book.Dir, "!Temp", "0010", "T000.jpg");
                int height;
                // The stored height already includes the white stripe added when the link was
                // created.
                using (var image = new Bitmap(fro))
                    height = image.Height;
                RightClick(view, 185, 625);
                Menu(view, "editLinkToolStripMenuItem");
                LinkSettingsForm settings = Application.OpenForms.OfType<LinkSettingsForm>().Single(f => !f.IsDisposed);
                Button edit = Priv.Get<Button>(settings, "externalEditBtn");
                CheckBox bar = Priv.Get<CheckBox>(settings, "autoWhiteBarCheckBox");
                // Ticking the white-bar box removes 30 rows from the cut-out shown, and the second
                // click restores it.
                Priv.Call(bar, "OnClick", EventArgs.Empty);
                Assert.Equal(height - 30, Priv.Get<PictureBox>(settings, "cutoutPictureBox").Image.Height);
                Priv.Call(bar, "OnClick", EventArgs.Empty);
                string editor = IBookComposer.Properties.Settings.Default.ExternalEditorPath;
                // /bin/true exits at once without changing the file. The settings value is shared,
                // so the finally block puts it back.
                IBookComposer.Properties.Settings.Default.ExternalEditorPath = "/bin/true";
                try
                {
                    // Editing a striped image does not add a second stripe, so the height stays
                    // the same.
                    edit.PerformClick();
                    Assert.Equal(height, settings.selectedImage.Height);
                    // With the .fro file locked, the edit cannot use the result, and the temporary
                    // JPG under !Temp is left behind. The next successful edit removes it, and
                    // Create stays enabled.
                    using (new FileStream(fro, FileMode.Open, FileAccess.Read, FileShare.None))
                        edit.PerformClick();
                    Assert.True(File.Exists(temp));
                    edit.PerformClick();
                    Assert.False(File.Exists(temp));
                    Assert.True(Priv.Get<Button>(settings, "createBtn").Enabled);
                    settings.Close();
                }
                finally
                {
                    IBookComposer.Properties.Settings.Default.ExternalEditorPath = editor;
                }
            }
        }

        [Fact]
        public void EditingALinkWhoseImageFileIsUnreadableOpensWithNoImage()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                AreaLinkInCtrlM(view);
                // The image file is overwritten with text, so it can no longer be read as a
                // picture, and the edit form opens with no selected image.
                File.WriteAllText(Path.Combine(book.Dir, "Media", "L1", "0010", "T000.fro"), "poskodeny");
                RightClick(view, 185, 625);
                Menu(view, "editLinkToolStripMenuItem");
                LinkSettingsForm settings = Application.OpenForms.OfType<LinkSettingsForm>().Single(f => !f.IsDisposed);
                Assert.Null(settings.selectedImage);
                settings.Close();
            }
        }

        [Fact]
        public void EditedLinkNameTakesThePrefixOfEachSourceChosen()
        {
            using (var book = new Book())
            {
                PDFViewForm view = book.Open(10);
                LinkSettingsForm settings = DrawArea(view, new[] { 90.0, 660, 280, 590 });
                // Two '-' in the name leave its fixed part empty when the link is edited.
                Priv.Get<TextBox>(settings, "fileNameCustomPartTxtBox").Text = "a-b";
                Priv.Get<Button>(settings, "createBtn").PerformClick();
                Key(view, Keys.Control | Keys.M);
                RightClick(view, 185, 625);
                Menu(view, "editLinkToolStripMenuItem");
                settings = Application.OpenForms.OfType<LinkSettingsForm>().Single(f => !f.IsDisposed);
                var names = new List<string>();
                // Switching between text and image sources twice must switch the fixed part
                // between T000 and #000 each time.
                foreach (string source in new[] { "textCutBtn", "imageCutBtn", "textCutBtn", "imageCutBtn" })
                {
                    Priv.Get<RadioButton>(settings, source).PerformClick();
                    names.Add(Priv.Get<TextBox>(settings, "fileNameFixPartTxtBox").Text);
                }
                Assert.Equal(new[] { "T000", "#000", "T000", "#000" }, names);
                settings.Close();
            }
        }

        [Fact]
        public void AddNextLinkOnAButtonsMenuStoresTheFileWithTheTextInfoGiven()
        {
            using (var book = new Book())
            {
                string doc = Path.Combine(book.Root, "clanok.txt");
                File.WriteAllText(doc, "text");
                LinkManager.WriteLink(new Link(0, 10, 1, LinkTypeEnum.Document, @"Media\L1\Dokument\a.pdf", "", 0, Book.Ean, 300, 300, "dok"));
                PDFViewForm view = book.Open(10);
                Key(view, Keys.Control | Keys.M);
                // A right mouse-down on the button opens its menu, with the file for the added
                // link already set in linkFileOpenFileDialog.
                Priv.Call(view, "btn_MouseDown", view.Controls.OfType<LinkButton>().Single(), new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Priv.Get<OpenFileDialog>(view, "linkFileOpenFileDialog").FileName = doc;
                using (Answer(d => { if (d is TextInfoAddDialog) Priv.Get<Button>(d, "okBtn").PerformClick(); else Open(d); }, 1000))
                    Priv.Get<ToolStripMenuItem>(view, "addNextToolStripMenuItem").PerformClick();
                // Adding a file to a button's menu must not create a second button.
                Assert.Single(view.Controls.OfType<LinkButton>());

                AddedLink added = Links(Reopen(book, 10)).Single().AddedLinks.Single();
                // The text file is copied under Media\L1\Dokument, and its text info is the file
                // name without its extension.
                Assert.Equal(@"Media\L1\Dokument\clanok.txt", added.Path);
                Assert.Equal("clanok", added.TextInfo);
            }
        }

        [Fact]
        public void AddNextVideoWhoseCopyCannotBeWrittenStoresNothing()
        {
            using (var book = new Book())
            {
                string video = Path.Combine(book.Root, "film.avi");
                File.WriteAllText(video, "avi");
                // The Video folder is created ahead of time so that the copy's target path can be
                // opened and locked.
                string copy = Path.Combine(Directory.CreateDirectory(Path.Combine(book.Dir, "Media", "L1", "Video")).FullName, "film.frv");
                LinkManager.WriteLink(new Link(0, 10, 1, LinkTypeEnum.Video, @"Media\L1\Video\a.frv", "", 0, Book.Ean, 300, 300, "video"));
                PDFViewForm view = book.Open(10);
                Key(view, Keys.Control | Keys.M);
                Priv.Call(view, "btn_MouseDown", view.Controls.OfType<LinkButton>().Single(), new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Priv.Get<OpenFileDialog>(view, "linkFileOpenFileDialog").FileName = video;
                // The copy is locked, as by a player that plays it.
                using (new FileStream(copy, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                using (Answer(d => { if (d is TextInfoAddDialog) Priv.Get<Button>(d, "okBtn").PerformClick(); else Open(d); }, 1000))
                    Priv.Get<ToolStripMenuItem>(view, "addNextToolStripMenuItem").PerformClick();

                // The failed copy leaves the link with no added links after reopening.
                Assert.Empty(Links(Reopen(book, 10)).Single().AddedLinks);
            }
        }

        [Fact]
        public void TextInfoEnterAndRemovingAnAddedLinkOnAButtonsMenuLeaveOneButton()
        {
            using (var book = new Book())
            {
                var link = new Link(0, 10, 1, LinkTypeEnum.Document, @"Media\L1\Dokument\a.pdf", "", 0, Book.Ean, 300, 300, "dok");
                // The link is written with one added navigation link, to page 21, which the test
                // later removes by its index 0.
                link.AddedLinks.Add(new AddedLink(LinkTypeEnum.Navigation, "NavLink", "", 21, null, "Strana 21"));
                LinkManager.WriteLink(link);
                PDFViewForm view = book.Open(10);
                Key(view, Keys.Control | Keys.M);
                Priv.Call(view, "btn_MouseDown", view.Controls.OfType<LinkButton>().Single(), new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Priv.Get<ToolStripTextBox>(view, "textInfoBtnTxtBox").Text = "dokument";
                // Enter in the menu's text info box, and then removal of the added link, must each
                // leave exactly one button.
                Priv.Call(view, "textInfoBtnTxtBox_KeyPress", null, new KeyPressEventArgs('\r'));
                Assert.Single(view.Controls.OfType<LinkButton>());
                Priv.Get<ToolStripComboBox>(view, "addedLinksToolStripComboBox").SelectedIndex = 0;
                Priv.Get<ToolStripMenuItem>(view, "removeAddedLinkToolStripMenuItem").PerformClick();
                Assert.Single(view.Controls.OfType<LinkButton>());
            }
        }

        [Fact]
        public void DeletingAnAreaLinkOrAButtonDeletesItsMediaFile()
        {
            using (var book = new Book())
            {
                string file = Path.Combine(book.Dir, "Media", "L1", "Dokument", "a.pdf");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "pdf");
                LinkManager.WriteLink(new Link(0, 10, 1, LinkTypeEnum.Document, @"Media\L1\Dokument\a.pdf", "", 0, Book.Ean, 300, 300, "dok"));
                PDFViewForm view = book.Open(10);
                AreaLinkInCtrlM(view);
                RightClick(view, 185, 625);
                // Both deletions ask for confirmation, and Dialogs answers each with Yes.
                using (new Dialogs(DialogResult.Yes))
                {
                    Menu(view, "removeLinkToolStripMenuItem");
                    LinkButton button = view.Controls.OfType<LinkButton>().Single();
                    Priv.Call(view, "btn_MouseDown", button, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                    Priv.Get<ToolStripMenuItem>(view, "deleteBtnToolStripMenuItem").PerformClick();
                }

                // The Document button's a.pdf and the area link's T000.fro are both deleted, and
                // no links remain after reopening.
                Assert.False(File.Exists(file));
                Assert.False(File.Exists(Path.Combine(book.Dir, "Media", "L1", "0010", "T000.fro")));
                Assert.Empty(Links(Reopen(book, 10)));
            }
        }
    }
}
