/*
 * Runs the main book window. It opens a book file, checks its licence when multilicence is on, and
 * hosts the book's PDFViewForm as an MDI child below a painted menu band of picture-box buttons.
 * The constructor and OpenBook read the book file. ValidateBook and WriteLicenseKey repeat until a
 * licence is accepted or the user cancels, and LoadPDF creates the view, wires its events and
 * registers the book. Toolbar clicks and key presses go to the active PDFViewForm and do nothing
 * when no book is open. WndProc paints the gradient band, the page counter and the hover outline,
 * using selectedPictureBox as the state it shares with the MouseEnter and MouseLeave handlers.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Security;
using pdftron;
using IBookComposer.Data;
using IBookComposer.Properties;

namespace IBookComposer.Presentation
{
    internal partial class IBookComposerForm : Form, IMDIClientNotify
    {
        /// <summary>
        /// The two ways the form can behave. The value is picked from IBsettings.IsViewerMode in
        /// Load and each time a book loads.
        /// </summary>
        internal enum BehaviourMode
        {
            Presentation,
            Edit
        }

        /// <summary>
        /// Static, so it holds one value for the whole process rather than one per form. Load and
        /// ValidateBook both set it.
        /// </summary>
        internal static BehaviourMode behaviourMode;
        /// <summary>
        /// When true, Load leaves behaviourMode as it is.
        /// </summary>
        private bool openedViaFile;
        /// <summary>
        /// True only between a mouse-down in Normal window state and the next mouse-up. While it is
        /// true, mouse moves drag the whole form.
        /// </summary>
        private bool movingWholeForm;

        private List<LinkTypeInfo> linkTypeInfoList = new List<LinkTypeInfo>();
        private List<LayerEvidence> layerEvidenceList = new List<LayerEvidence>();

        /// <summary>
        /// Cursor offset inside the pressed control at mouse-down. It is subtracted from the screen
        /// position so the form keeps the same grip point while dragged.
        /// </summary>
        private int distanceX = 0;
        private int distanceY = 0;
        /// <summary>
        /// Page count shown to the user: the PDF page count, or one less when IsOddFirstPage is
        /// set.
        /// </summary>
        private int numberOfPages = 0;
        private Point startMouseLocation = new Point(0, 0);
        private Graphics gfx;

        /// <summary>
        /// The toolbar picture box under the cursor, or null. DrawBoxAroundBtn outlines it on the
        /// next paint.
        /// </summary>
        private PictureBox selectedPictureBox = null;

        internal IBookComposerForm(string[] args)
        {
            InitializeComponent();

            // A single "first_part" or "second_part" argument opens the book at that section. Two
            // arguments, "<book.wcb>" <page>, open that book at that page, as pdfView_BookToOpen
            // starts a new instance. Any other argument list opens the default book at page 1.
            int page = 1;
            string book = IBsettings.BookName;
            if (args.Length == 2)
            {
                book = args[0];
                // int.Parse throws on a page argument that is not a whole number, and nothing in
                // the constructor catches it.
                page = int.Parse(args[1], CultureInfo.CurrentCulture);
            }
            if (args.Length == 1)
            {
                if (args[0] == "first_part")
                {
                    page = IBsettings.FirstPartPage;
                }
                else if (args[0] == "second_part")
                {
                    page = IBsettings.SecondPartPage;
                }
            }
            // OpenBook runs before Load, so a book opened here is laid out against the size the
            // form has after InitializeComponent. Load then resizes the form to the primary
            // screen's working area.
            OpenBook(book, page);
        }

        /// <summary>
        /// Receives window messages through IMDIClientNotify and acts only on copy-data, paint,
        /// erase-background and size messages. doDefault is changed only for background erase.
        /// </summary>
        public void WndProc(ref Message m, ref bool doDefault)
        {
            switch (m.Msg)
            {
                // Another process can send the text first_part or second_part to jump to that
                // section. Any other text is ignored, and the listed errors while reading the
                // message are swallowed.
                case MessageReceive.WM_COPYDATA:
                    try
                    {
                        int page = IBsettings.FirstPartPage;
                        string messageContent = MessageReceive.GetTextFromMessage(m);

                        switch (messageContent)
                        {
                            case "first_part":
                                page = IBsettings.FirstPartPage;
                                GotoPageViaSend(page);
                                break;
                            case "second_part":
                                page = IBsettings.SecondPartPage;
                                GotoPageViaSend(page);
                                break;
                        }
                    }
                    catch (ArgumentException) { }
                    catch (OverflowException) { }
                    catch (FormatException) { }
                    break;

                // The whole paint is done by hand between BeginPaint and EndPaint, which must stay
                // paired. Nothing is drawn while the form is minimized.
                case UnManagedMethods.WM_PAINT:
                    if (this.WindowState != FormWindowState.Minimized)
                    {
                        PAINTSTRUCT ps = new PAINTSTRUCT();
                        UnManagedMethods.BeginPaint(m.HWnd, ref ps);

                        RECT clientRect = new RECT();
                        UnManagedMethods.GetClientRect(m.HWnd, ref clientRect);

                        Graphics g = Graphics.FromHdc(ps.hdc);

                        // Set display bounds
                        RectangleF displayRect = new RectangleF(387.0f, 5.0f, 67.0f, 29.0f);

                        Rectangle invalidRect = new Rectangle(ps.rcPaint.left, ps.rcPaint.top, ps.rcPaint.right - ps.rcPaint.left, ps.rcPaint.bottom - ps.rcPaint.top);
                        SolidBrush whiteBrush = new SolidBrush(Color.White);
                        StringFormat format = new StringFormat();
                        format.FormatFlags = StringFormatFlags.NoWrap;
                        // Font, format and brush are created for each paint and disposed below.
                        Font arialFont = new Font("Arial CE", 18, FontStyle.Regular);
                        // The cast treats the active MDI child as a PDFViewForm. ActiveMdiChild is
                        // null when no book is open, and then only the hover outline is drawn.
                        PDFViewForm pdfViewFrm = (PDFViewForm)this.ActiveMdiChild;

                        if (pdfViewFrm != null)
                        {
                            // GetActualNumberOfPages returns the " / total" text drawn here. It
                            // also writes the current page into pageSetTxtBox, so each paint
                            // refreshes the page box.
                            g.DrawString(GetActualNumberOfPages(pdfViewFrm.GetCurrentPage()), arialFont, whiteBrush, displayRect, format);
                        }

                        arialFont.Dispose();
                        format.Dispose();
                        whiteBrush.Dispose();

                        // The hover outline is drawn after the text so it sits on top.
                        DrawBoxAroundBtn(g);

                        g.Dispose();

                        UnManagedMethods.EndPaint(m.HWnd, ref ps);
                    }
                    break;
                // Paints the menu band gradient from the IBsettings colours across the client
                // width and MenuHeight. The rest of the background is not filled here.
                case (int)Win32Lib.Win32.Msgs.WM_ERASEBKGND:
                    if (this.WindowState != FormWindowState.Minimized)
                    {
                        Graphics g = Graphics.FromHdc(m.WParam);
                        gfx = g;
                        RectangleF rect = new RectangleF(0.0f, 0.0f, ClientSize.Width, IBsettings.MenuHeight);
                        LinearGradientBrush gradientBrush = new LinearGradientBrush(rect, IBsettings.StartColor, IBsettings.EndColor, 270.0f);
                        g.FillRectangle(gradientBrush, rect);
                        gradientBrush.Dispose();

                        g.Dispose();

                        // A result of 1 reports the background as erased, and clearing doDefault
                        // keeps the default erase from painting over the gradient.
                        m.Result = (IntPtr)1;
                        doDefault = false;
                    }
                    break;
                // On resize the whole new client area is invalidated with erase set. The band is
                // then repainted at the new width, and the right-hand hover outlines move with the
                // edge.
                case (int)Win32Lib.Win32.Msgs.WM_SIZE:
                    {
                        if (this.WindowState != FormWindowState.Minimized)
                        {
                            RECT rcWin = new RECT();
                            rcWin.left = rcWin.top = 0;
                            // The low 16 bits of LParam are the new client width and the high 16
                            // bits the height. For 0x03000400 that gives width 1024 and height
                            // 768.
                            rcWin.right = ((int)(m.LParam)) & 0xffff;
                            rcWin.bottom = (int)((uint)(((int)(m.LParam)) & -65536) >> 16);

                            UnManagedMethods.InvalidateRect(m.HWnd, ref rcWin, 1);

                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
            }

        }


        /// <summary>
        /// Outlines the hovered button with a 2.5-pixel white rectangle. Positions are fixed pixel
        /// rectangles keyed by the control names set in InitializeComponent, so renaming or moving
        /// a button needs a matching change here. The help, minimize and close outlines are
        /// measured from the form width; with width 1280 the close outline starts at x 1230.
        /// </summary>
        private void DrawBoxAroundBtn(Graphics g)
        {
            if (selectedPictureBox != null)
            {
                // A name not listed below keeps this empty rectangle.
                Rectangle rect = new Rectangle(0,0,0,0);
                switch (selectedPictureBox.Name)
                {
                    case "themesPictureBox":
                        rect = new Rectangle(5, 2, 51, 37);
                        break;
                    case "abecedaPictureBox":
                        rect = new Rectangle(57, 2, 51, 37);
                        break;
                    case "gamesPictureBox":
                        rect = new Rectangle(108, 2, 51, 37);
                        break;
                    case "zoomInPictureBox":
                        rect = new Rectangle(167, 2, 39, 37);
                        break;
                    case "zoomOutPictureBox":
                        rect = new Rectangle(209, 2, 39, 38);
                        break;
                    case "fitPagePictureBox":
                        rect = new Rectangle(249, 2, 48, 38);
                        break;
                    case "firstPictureBox":
                        rect = new Rectangle(304, 2, 28, 38);
                        break;
                    case "prevPictureBox":
                        rect = new Rectangle(332, 0, 22, 38);
                        break;
                    case "nextPictureBox":
                        rect = new Rectangle(443, 0, 22, 38);
                        break;
                    case "lastPictureBox":
                        rect = new Rectangle(466, 0, 28, 38);
                        break;
                    case "searchPictureBox":
                        rect = new Rectangle(648, 0, 34, 38);
                        break;
                    case "helpPictureBox":
                        rect = new Rectangle(this.Width - 128, 0, 39, 38);
                        break;
                    case "minimizePictureBox":
                        rect = new Rectangle(this.Width - 90, 0, 39, 38);
                        break;
                    case "closePictureBox":
                        rect = new Rectangle(this.Width - 50, 0, 38, 38);
                        break;
                }

                using (Pen p = new Pen(Color.White, 2.5f))
                    g.DrawRectangle(p, rect);
            }
        }

        /// <summary>
        /// Moves the open book to the given page for a copy-data request. Setting TopMost to true
        /// and then back to false lifts the window above others without leaving it always on top.
        /// </summary>
        private void GotoPageViaSend(int page)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)this.ActiveMdiChild;
            if (pdfViewFrm != null)
            {
                pdfViewFrm.SetPage(page);
            }

            TopMost = true;
            TopMost = false;
        }



        /// <summary>
        /// Fills the client area with a vertical gradient from white to the given colour. It then
        /// paints the menu band, of height MenuHeight, over the top of it.
        /// </summary>
        private void DrawBackground(Graphics g)
        {
            LinearGradientBrush linGradientBrush = new LinearGradientBrush(new Point(0, 0),
            new Point(0, this.Height), Color.White, Color.FromArgb(255, 204, 0));

            g.FillRectangle(linGradientBrush, this.ClientRectangle);

            linGradientBrush.Dispose();

            Color topColor = Color.FromArgb(244, 202, 12);
            Color bottomColor = Color.FromArgb(248, 226, 13);
            RectangleF rectF = new RectangleF(0, 0, ClientSize.Width, IBsettings.MenuHeight);
            // The 270-degree angle runs the band gradient vertically between topColor and
            // bottomColor.
            LinearGradientBrush gradientBrush = new LinearGradientBrush(rectF, topColor, bottomColor, 270.0f);

            g.FillRectangle(gradientBrush, rectF);

            gradientBrush.Dispose();
        }

        /// <summary>
        /// Fills the primary screen's working area, so the borderless form covers the desktop
        /// except the taskbar.
        /// </summary>
        private void IBookComposer_Load(object sender, EventArgs e)
        {
            this.Icon = Resources.i_ucebnice;
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Location.X, Screen.PrimaryScreen.WorkingArea.Location.Y);
            this.Size = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);

            if (!openedViaFile)
            {
                behaviourMode = IBsettings.IsViewerMode ? BehaviourMode.Presentation : BehaviourMode.Edit;
            }

            // The MDIClientWindow is given this form, which implements IMDIClientNotify, together
            // with the form's window handle.
            new MDIClientWindow(this, this.Handle);
        }

        private void buttonLinkToolStripBtn_Click(object sender, EventArgs e)
        {
            // Only switches the shared IBsettings.toolMode to ButtonLink; no view is touched here.
            IBsettings.toolMode = IBsettings.CustomToolMode.ButtonLink;
        }

        private void openToolStripBtn_Click(object sender, EventArgs e)
        {
            // A chosen book opens at page 1. Cancelling leaves the current book open.
            if (bookOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string fileToOpen = bookOpenFileDialog.FileName;
                OpenBook(fileToOpen, 1);
            }

            // The file dialog can change the process's current directory, so it is set back to the
            // application folder for relative paths used later.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Reads the three header lines of a .wcb book file and looks for the book's data in a
        /// sibling folder named after the EAN. A missing .wcb, .wcp or .wcd file makes it return
        /// with no message and no book loaded. The IBsettings book fields are set as soon as the
        /// .wcb is found.
        /// </summary>
        private void OpenBook(string bookPath, int page)
        {
            FileInfo bookFileInfo = new FileInfo(bookPath);
            if (bookFileInfo.Exists)
            {
                using (FileStream bookStream = new FileStream(bookPath, FileMode.Open, FileAccess.Read))
                {
                    StreamReader bookStreamReader = new StreamReader(bookStream);

                    // Read ean and set book global setting
                    IBsettings.BookEan = bookStreamReader.ReadLine();
                    // The second line must read True or False. Other text makes bool.Parse throw,
                    // and no handler here catches it.
                    IBsettings.IsOddFirstPage = bool.Parse(bookStreamReader.ReadLine());

                    // Read book caption
                    string pdfCaption = bookStreamReader.ReadLine();
                    bookStreamReader.Close();
                    bookStream.Close();

                    // For Books\Math.wcb whose first line is E, the data folder is Books\E, and
                    // Math.wcp and Math.wcd are looked for there.
                    IBsettings.OpenedBookDir = bookFileInfo.DirectoryName + Path.DirectorySeparatorChar + IBsettings.BookEan;
                    IBsettings.OpenedBookPath = bookFileInfo.FullName;
                    IBsettings.OpenedBookName = bookFileInfo.Name;
                    // Replace works on the whole file name, so any earlier ".wcb" inside the name
                    // is replaced too.
                    string pdfPath = IBsettings.OpenedBookDir + "\\" + bookFileInfo.Name.Replace(".wcb", ".wcp");
                    string pelmetec = IBsettings.OpenedBookDir + "\\" + bookFileInfo.Name.Replace(".wcb", ".wcd");
                    FileInfo pdfFileInfo = new FileInfo(pdfPath);
                    FileInfo database = new FileInfo(pelmetec);

                    if (pdfFileInfo.Exists && database.Exists)
                    {
                        ValidateBook(page, pdfCaption, pdfPath, pelmetec);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the book only when licensing allows it. With multilicence on, the key file
        /// &lt;EAN&gt;.key in the data folder must decrypt to a licence whose Ean equals the book's
        /// and whose Id is not DEMO. Otherwise the user is asked for a key file: OK goes to
        /// WriteLicenseKey, which calls back here, so the prompt repeats until a key passes or the
        /// user cancels. Cancelling closes the form.
        /// </summary>
        private void ValidateBook(int page, string pdfCaption, string pdfPath, string dbName)
        {
            if (IBsettings.IsMultilicence)
            {
                LicenceData licence = DataDecrypt.DecryptBookLicenceFile(IBsettings.OpenedBookDir + "\\" + IBsettings.BookEan + ".key");

                if (licence != null)
                {
                    if (licence.Ean == IBsettings.BookEan && licence.Id != "DEMO")
                    {
                        // Load book
                        DatabaseConnection.PelmetecDatabasePath = dbName;
                        LoadPDF(pdfPath, pdfCaption, licence.Name, page);
                        behaviourMode = IBsettings.IsViewerMode ? BehaviourMode.Presentation : BehaviourMode.Edit;
                    }
                    else
                    {
                        // A key that decrypts but names another book, or carries the DEMO id,
                        // lands here.
                        if (MessageBox.Show(this, Messages.LicenseFileElseLong, Messages.LicenseFileElseShort, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                        {
                            WriteLicenseKey(page, pdfCaption, pdfPath, dbName);
                        }
                        else
                        {
                            this.Close();
                        }
                    }
                }
                else
                {
                    // Reached when DecryptBookLicenceFile returned null.
                    if (MessageBox.Show(this, Messages.LicenseFileWrongLong, Messages.LicenseFileWrongShort, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        WriteLicenseKey(page, pdfCaption, pdfPath, dbName);
                    }
                    else
                    {
                        this.Close();
                    }
                }
            }
            else
            {
                // Load book - not multilicence
                DatabaseConnection.PelmetecDatabasePath = dbName;
                // Without multilicence no key is read, and the user name passed to the view is
                // empty.
                LoadPDF(pdfPath, pdfCaption, "", page);
                behaviourMode = IBsettings.IsViewerMode ? BehaviourMode.Presentation : BehaviourMode.Edit;
            }
        }

        /// <summary>
        /// Lets the user pick a licence file, copies it into the book's data folder over any
        /// existing key, then validates again. Without write rights to that folder, or when the
        /// dialog is cancelled, the form closes. If the copy throws one of the listed exceptions,
        /// the error is swallowed and the form stays open with no book loaded.
        /// </summary>
        private void WriteLicenseKey(int page, string pdfCaption, string pdfPath, string dbName)
        {
            DirectoryInfo bookDirInfo = new DirectoryInfo(IBsettings.OpenedBookDir);
            if (Utils.TestDirectoryAccessRights(bookDirInfo.FullName, FileSystemRights.WriteData))
            {
                // The dialog is pre-filled with the expected name <EAN>.key. The copy keeps the
                // chosen file's own name, so a file under any other name is not the one
                // ValidateBook reads.
                licenseOpenFileDialog.FileName = IBsettings.BookEan + ".key";

                if (licenseOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    FileInfo licenseFileInfo = new FileInfo(licenseOpenFileDialog.FileName);

                    if (licenseFileInfo.Exists)
                    {
                        try
                        {
                            licenseFileInfo.CopyTo(IBsettings.OpenedBookDir + "\\" + licenseFileInfo.Name, true);
                            ValidateBook(page, pdfCaption, pdfPath, dbName);
                        }
                        catch (ArgumentException) { }
                        catch (SecurityException) { }
                        catch (PathTooLongException) { }
                        catch (IOException) { }
                        catch (NotSupportedException) { }
                        catch (UnauthorizedAccessException) { }
                    }

                    // Set back because the dialog can change the current directory.
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }
                else
                {
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show(this, "Na zapísanie licenčného súboru k učebnici nemáte dostatočné oprávnenie." + Environment.NewLine + "Na zapísanie  kontaktujte, prosím, administrátora.", Messages.LicenseKeyMustWriteAdminShort, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }

        /// <summary>
        /// Replaces any open book view with a new PDFViewForm placed under the menu band,
        /// subscribes to its events and opens the PDF. Only a successful OpenPDF shows the view and
        /// records the book in the registration file, which is created first if missing. The page
        /// count and its label are updated whether or not the open succeeded.
        /// </summary>
        private void LoadPDF(string path, string pdfCaption, string userName, int page)
        {
            PDFNet.SetResourcesPath(IBsettings.PDFNetResFile);

            // Only one book view exists at a time, so the previous one is closed and disposed
            // first. Its FormClosed handler resets the database instances before the new view is
            // built.
            if (this.ActiveMdiChild != null)
            {
                PDFViewForm frmHold = (PDFViewForm)ActiveMdiChild;
                frmHold.Close();
                frmHold.Dispose();
            }

            PDFViewForm pdfView = new PDFViewForm(this);

            pdfView.Location = new System.Drawing.Point(0, IBsettings.MenuHeight);
            // Leaves 5 pixels at the right and bottom edges.
            pdfView.Size = new System.Drawing.Size(this.ClientSize.Width - 5, this.ClientSize.Height - IBsettings.MenuHeight - 5);
            pdfView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pdfView.FormClosed += new FormClosedEventHandler(pdfView_FormClosed);
            pdfView.BookToOpen += new EventHandler<BookToOpenEventArgs>(pdfView_BookToOpen);
            pdfView.PageChanged += new EventHandler<EventArgs>(pdfViewFrm_PageChanged);
            pdfView.MainMenuStripVisibilityChange += new EventHandler<EventArgs>(pdfView_MainMenuStripVisibilityChange);

            if (pdfView.OpenPDF(path, pdfCaption, userName, page))
            {
                pdfView.Show();
                // The book is registered by its EAN, so links in other books can open it.
                if (!File.Exists(IBsettings.BooksRegFolder + "\\" + IBsettings.BooksRegFileName))
                {
                    XMLHandler.CreateBookRegFile();
                }
                XMLHandler.UpdateOrAppendBook();
            }

            // For example, a 121-page PDF with IsOddFirstPage shows " / 120".
            numberOfPages = pdfView.GetNumberOfPages();

            if (IBsettings.IsOddFirstPage)
            {
                numberOfPages--;
            }

            numberOfPagesLbl.Text = " / " + numberOfPages.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Called only for its side effect: GetActualNumberOfPages writes the current page into
        /// pageSetTxtBox, and the returned label text is dropped.
        /// </summary>
        private void pdfViewFrm_PageChanged(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)sender;
            int currentPageNr = pdfViewFrm.GetCurrentPage();
            GetActualNumberOfPages(currentPageNr);
        }

        /// <summary>
        /// Maps a PDF page number to the number shown in pageSetTxtBox and returns the " / total"
        /// text painted beside it. With IsOddFirstPage the number is one lower, so PDF pages 1 and
        /// 2 both show 1 and page 5 shows 4. Pages up to IBsettings.LastPage report a total of
        /// LastPage - 1. Beyond that the total reads " / 2": an adjusted number equal to
        /// FirstPartPage - 1 shows 1, one equal to SecondPartPage - 1 shows 2, and any other leaves
        /// the box unchanged.
        /// </summary>
        private string GetActualNumberOfPages(int pageNr)
        {
            if (IBsettings.IsOddFirstPage)
            {
                pageNr--;

                // Keeps the first PDF page from showing as 0.
                if (pageNr == 0)
                {
                    pageNr = 1;
                }
            }

            if (pageNr <= IBsettings.LastPage)
            {
                pageSetTxtBox.Text = pageNr.ToString(CultureInfo.CurrentCulture);
                return " / " + (IBsettings.LastPage - 1).ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                int count = 2;
                int first = 1;
                int second = 2;
                if (pageNr == IBsettings.FirstPartPage - 1)
                {
                    pageSetTxtBox.Text = first.ToString(CultureInfo.CurrentCulture);
                }
                if (pageNr == IBsettings.SecondPartPage - 1)
                {
                    pageSetTxtBox.Text = second.ToString(CultureInfo.CurrentCulture);
                }
                return " / " + count.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Starts a second instance instead of replacing this book. The path is quoted so spaces
        /// survive, which gives the two-argument form the constructor reads; "Books\X.wcb" 12 opens
        /// X.wcb at page 12.
        /// </summary>
        private void pdfView_BookToOpen(object sender, BookToOpenEventArgs e)
        {
            // Open new instance of IBOOK with new book
            string bookInfo = "\"" + e.BookPath + "\" " + e.Page.ToString(CultureInfo.CurrentCulture);
            ProcessStartInfo newInstance = new ProcessStartInfo(IBsettings.GetAppName(), bookInfo);
            newInstance.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Process.Start(newInstance);
        }

        /// <summary>
        /// Flips the menu strip, which InitializeComponent leaves hidden.
        /// </summary>
        private void pdfView_MainMenuStripVisibilityChange(object sender, EventArgs e)
        {
            menuStrip.Visible = !menuStrip.Visible;
        }

        private void IBookComposerForm_KeyUp(object sender, KeyEventArgs e)
        {
            // The book view handles F9 itself; with no book open, F9 reaches the menu here.
            if (e.KeyCode == Keys.F9 && this.ActiveMdiChild == null)
            {
                pdfView_MainMenuStripVisibilityChange(this, e);
            }
        }

        private void pdfView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Both DatabaseConnection instances are reset whenever a book view closes, including
            // when LoadPDF replaces it.
            DatabaseConnection.FirstInstance = null;
            DatabaseConnection.SecondInstance = null;
        }

        private void firstPartToolStripBtn_Click(object sender, EventArgs e)
        {
        }

        private void secondPartToolStripBtn_Click(object sender, EventArgs e)
        {
        }

        private void gamesToolStripBtn_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts the menu program from the application folder with paramToSend, but only when no
        /// process of that name is running. Start failures of the listed kinds are swallowed, and
        /// in either case the UI thread then blocks for 2 seconds.
        /// </summary>
        private void StartMenu(string paramToSend)
        {
            Process[] processes = Process.GetProcessesByName(IBsettings.MenuProcessName);
            if (processes.Length <= 0)
            {
                try
                {
                    string applicationToOpen = AppDomain.CurrentDomain.BaseDirectory + IBsettings.MenuProcessName + ".exe";
                    ProcessStartInfo pro = new ProcessStartInfo(applicationToOpen, paramToSend);
                    Process.Start(pro);
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }
                catch (ObjectDisposedException) { }
                catch (Win32Exception) { }
                catch (ArgumentException) { }
                catch (InvalidOperationException) { }

                System.Threading.Thread.Sleep(2000);
            }
        }

        private void newBookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the wizard closes. Only a created book is opened, at page 1,
            // from BookFolder\BookName.wcb.
            WizardDialog wizard = new WizardDialog();
            wizard.ShowDialog(this);
            if (wizard.BookIsCreated)
            {
                OpenBook(wizard.BookFolder + "\\" + wizard.BookName + ".wcb", 1);
            }
        }

        private void layersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.OpenLayerManager();
            }
        }

        private void closeBookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                this.ActiveMdiChild.Close();
            }
        }

        /// <summary>
        /// Returns the first layer whose LayerDepth equals depth, or null when none matches or the
        /// list is empty.
        /// </summary>
        private LayerEvidence GetSelectedLayer(int depth, List<LayerEvidence> layersEvidence)
        {            
            foreach (var item in layersEvidence)
	        {
		        if(item.LayerDepth == depth)
                {
                    return item;
                }
	        }
            
            return null;
        }

        /// <summary>
        /// Ends a drag and clears the grip offset.
        /// </summary>
        private void mainIconsToolStrip_MouseUp(object sender, MouseEventArgs e)
        {
            movingWholeForm = false;
            distanceX = 0;
            distanceY = 0;
        }

        /// <summary>
        /// Dragging starts only in Normal window state; a maximized or minimized form is not moved.
        /// </summary>
        private void mainIconsToolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                movingWholeForm = true;
                distanceX = e.X;
                distanceY = e.Y;
            }
            else
            {
                movingWholeForm = false;
                distanceX = 0;
                distanceY = 0;
            }
        }

        /// <summary>
        /// For example, a grip offset of (30, 10) and a cursor at screen (530, 210) put the form at
        /// (500, 200).
        /// </summary>
        private void mainIconsToolStrip_MouseMove(object sender, MouseEventArgs e)
        {
            if (movingWholeForm)
            {
                Point location = Control.MousePosition;
                int leftForm = location.X - distanceX;
                int topForm = location.Y - distanceY;

                Location = new Point(leftForm, topForm);
            }
        }

        private void closePictureBox_Click(object sender, EventArgs e)
        {
            //Send message into background to close illustration.
            MessageSend message = new MessageSend();
            message.SendEvent("Illustration", MessageSend.WM_CLOSE);

            this.Close();
        }

        /// <summary>
        /// Searches the active book for the first space-separated word only, so "cat dog" searches
        /// for cat. Text that starts with a space gives an empty first item, and then the whole
        /// text, spaces included, is searched. Calling SelectAll first lets the next typing replace
        /// the old query.
        /// </summary>
        private void searchPictureBox_Click(object sender, EventArgs e)
        {
            this.searchTxtBox.SelectAll();
            
            if (ActiveMdiChild != null)
            {
                PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

                if (!string.IsNullOrEmpty(this.searchTxtBox.Text))
                {
                    var items = this.searchTxtBox.Text.Split(' ');

                    if (!string.IsNullOrEmpty(items[0]))
                    {
                        pdfViewFrm.SearchText(items[0]);
                    }
                    else
                    {
                        pdfViewFrm.SearchText(searchTxtBox.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Enter in the search box runs the same search as the search button; other keys type
        /// normally.
        /// </summary>
        private void searchTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.searchTxtBox.SelectAll();

                if (ActiveMdiChild != null)
                {
                    PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

                    if (!string.IsNullOrEmpty(this.searchTxtBox.Text))
                    {
                        var items = this.searchTxtBox.Text.Split(' ');

                        if (!string.IsNullOrEmpty(items[0]))
                        {
                            pdfViewFrm.SearchText(items[0]);
                        }
                        else
                        {
                            pdfViewFrm.SearchText(searchTxtBox.Text);
                        }
                    }
                }
            }
        }

        private void minimizePictureBox_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Opens the help file with the shell's associated program. Start failures of the listed
        /// kinds are swallowed without a message.
        /// </summary>
        private void helpPictureBox_Click(object sender, EventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(IBsettings.HelpFilePath);
                Process.Start(startInfo);
            }
            catch (ObjectDisposedException) { }
            catch (Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Jumps to FirstPartPage; with no book open nothing happens.
        /// </summary>
        private void themesPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.SetPage(IBsettings.FirstPartPage);
            }
        }

        /// <summary>
        /// Jumps to SecondPartPage; with no book open nothing happens.
        /// </summary>
        private void abecedaPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.SetPage(IBsettings.SecondPartPage);
            }
        }

        /// <summary>
        /// Minimizes first, then either starts the menu program with GamesMainForm or, when it is
        /// already running, sends it that word. StartMenu checks the process list again before
        /// starting it.
        /// </summary>
        private void gamesPictureBox_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;

            Process[] processes = Process.GetProcessesByName(IBsettings.MenuProcessName);
            if (processes.Length <= 0)
            {
                StartMenu("GamesMainForm");
            }
            else
            {
                MessageSend message = new MessageSend();
                message.SendWord("GamesMainForm");
            }
        }

        /// <summary>
        /// The tool mode switches to Pan even when no book is open.
        /// </summary>
        private void zoomInPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.ZoomIn();
            }

            IBsettings.toolMode = IBsettings.CustomToolMode.Pan;
        }

        private void zoomOutPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.ZoomOut();
            }

            // As with zoom in, the tool mode becomes Pan whether or not a book is open.
            IBsettings.toolMode = IBsettings.CustomToolMode.Pan;
        }

        private void fitPagePictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.SetFitPage();
            }
        }

        private void firstPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.FirstPage();
            }
        }

        private void prevPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.PrevPage();
            }
        }

        private void nextPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.NextPage();
            }
        }

        private void lastPictureBox_Click(object sender, EventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                pdfViewFrm.LastPage();
            }
        }

        /// <summary>
        /// Filters keys typed into the page box and jumps to the page on Enter. A digit is kept
        /// only when the resulting number lies between 1 and the shown page count: with 100 shown
        /// pages, "9" then "9" gives 99 and is kept, while "10" then "1" gives 101 and is dropped.
        /// Backspace passes through. With no book open, every key is swallowed.
        /// </summary>
        private void pageSetTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            PDFViewForm pdfViewFrm = (PDFViewForm)ActiveMdiChild;

            if (pdfViewFrm != null)
            {
                // checking whether handled key is NOT Backspace
                // or Enter.
                if (e.KeyChar != (char)Keys.Back && e.KeyChar != '\r')
                {
                    //checking whether the entered charackter is digit
                    Regex regex = new Regex("^([0-9])[0-9]*$");
                    string keyPress = e.KeyChar.ToString();
                    // The pattern is tested on one character, so it accepts exactly one digit.
                    if (!regex.IsMatch(keyPress))
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(pageSetTxtBox.SelectedText))
                        {
                            // A typed digit replaces the selected text, so the selection is taken
                            // out first and the caret put at the end, where the digit is added.
                            // Otherwise a fully selected "12" followed by "3" would be checked as 123.
                            pageSetTxtBox.Text = pageSetTxtBox.Text.Remove(pageSetTxtBox.SelectionStart, pageSetTxtBox.SelectionLength);
                            pageSetTxtBox.SelectionStart = pageSetTxtBox.Text.Length;
                        }

                        // The new value is the box text plus the key, as it would read once the
                        // key is added at the end.
                        int setPage = int.Parse(pageSetTxtBox.Text + e.KeyChar.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
                        numberOfPages = pdfViewFrm.GetNumberOfPages();

                        if (IBsettings.IsOddFirstPage)
                        {
                            numberOfPages--;
                        }

                        // numberOfPages is re-read from the view on each key, so the limit follows
                        // the open book.
                        if (setPage < 1 || setPage > numberOfPages)
                        {
                            e.Handled = true;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(pageSetTxtBox.Text))
                {
                    if (e.KeyChar == '\r' || e.KeyChar == (char)Keys.Tab)
                    {
                        // The entry is turned into an odd PDF page. With IsOddFirstPage an even
                        // entry moves up, so 4 opens page 5; otherwise it moves down, so 4 opens
                        // page 3. Odd entries are used as they are.
                        int page = int.Parse(pageSetTxtBox.Text, CultureInfo.CurrentCulture);

                        if (IBsettings.IsOddFirstPage)
                        {
                            if (page % 2 == 0)
                            {
                                page += 1;
                            }
                        }
                        else
                        {
                            if (page % 2 == 0)
                            {
                                page = page - 1;
                            }
                        }

                        pdfViewFrm.SetPage(page);
                        // Selecting the text lets the next digits replace the number just used.
                        pageSetTxtBox.SelectAll();
                    }
                }

                // Runs after every key while a book is open, so the view is activated and focus
                // handed back to the box each time.
                pdfViewFrm.Activate();
                // Under Mono, Activate also takes the focus from the box; on Windows it stays there.
                pageSetTxtBox.Focus();
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Selecting on click lets a new page number be typed over the old one.
        /// </summary>
        private void pageSetTxtBox_Click(object sender, EventArgs e)
        {
            this.pageSetTxtBox.SelectAll();
        }

        /// <summary>
        /// selectedPictureBox decides which highlight DrawBoxAroundBtn draws. Refresh repaints at
        /// once so the box appears and disappears with the cursor.
        /// </summary>
        private void themesPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = themesPictureBox;
            this.Refresh();
        }
        /// <summary>
        /// Clearing the selection makes the next paint draw no outline; every button's MouseLeave
        /// does the same.
        /// </summary>
        private void themesPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void abecedaPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = abecedaPictureBox;
            this.Refresh();
        }
        private void abecedaPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void gamesPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = gamesPictureBox;
            this.Refresh();
        }
        private void gamesPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void zoomInPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = zoomInPictureBox;
            this.Refresh();
        }
        private void zoomInPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void zoomOutPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = zoomOutPictureBox;
            this.Refresh();
        }
        private void zoomOutPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        /// <summary>
        /// The close, minimize and help outlines are placed from the form width in
        /// DrawBoxAroundBtn, unlike the fixed left-hand buttons.
        /// </summary>
        private void closePictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = closePictureBox;
            this.Refresh();
        }
        private void closePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void fitPagePictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = fitPagePictureBox;
            this.Refresh();
        }

        private void fitPagePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void firstPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = firstPictureBox;
            this.Refresh();
        }
        private void firstPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void prevPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = prevPictureBox;
            this.Refresh();
        }
        private void prevPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void nextPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = nextPictureBox;
            this.Refresh();
        }
        private void nextPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void lastPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = lastPictureBox;
            this.Refresh();
        }
        private void lastPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void searchPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = searchPictureBox;
            this.Refresh();
        }
        private void searchPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void minimizePictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = minimizePictureBox;
            this.Refresh();
        }
        private void minimizePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }

        private void helpPictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            selectedPictureBox = helpPictureBox;
            this.Refresh();
        }
        /// <summary>
        /// Each button's MouseEnter and MouseLeave must stay wired in pairs in InitializeComponent.
        /// Without the Leave, the outline stays drawn until another button is hovered.
        /// </summary>
        private void helpPictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            selectedPictureBox = null;
            this.Refresh();
        }
    }
}
