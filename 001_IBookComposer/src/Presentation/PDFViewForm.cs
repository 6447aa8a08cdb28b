/*
 * Shows one book PDF in an MDI child window, overlays it with clickable link buttons, and runs
 * each link's action when it is clicked or hit. OpenPDF loads the document into the hosted
 * PDFViewComponent; after each page change, RemoveButtons then RenewButtons reload the links of
 * the visible two-page spread from linkManager and rebuild one LinkButton per visible link. Clicks
 * on buttons or on custom shapes go by link type to executors that start external programs, play
 * audio, or jump to another page or book. In ControlMove mode the same buttons can instead be
 * dragged, edited and deleted through a context menu, and the changes are written back through the
 * static LinkManager calls. The static IBsettings values (tool mode, page limits, opened book
 * folder, book EAN) steer almost every branch, and events relay state changes to the main form.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using pdftron.PDF;
using pdftron.Common;
using IBookComposer.Data;
using IBookComposer.Logic;
using IBookComposer.Properties;
using Point = System.Drawing.Point;
using Font = System.Drawing.Font;


namespace IBookComposer.Presentation
{
    /// <summary>
    /// Show a document
    /// </summary>
    internal partial class PDFViewForm : Form
    {
        #region Fields

        /// <summary>
        /// Set by OpenPDF and read by search, page lookups and link creation, so those calls need a
        /// successful OpenPDF first; the designer's Dispose closes it.
        /// </summary>
        private PDFDoc pdfDoc;
        /// <summary>
        /// The same instance is passed to pdfView in the constructor, so both work on one LinkList
        /// and one LinkTypeInfoList; the static calls on the LinkManager type are what write
        /// changes to storage.
        /// </summary>
        private LinkManager linkManager = new LinkManager();
        /// <summary>
        /// Created in the constructor and shared with pdfView; its ActiveLayerID is stamped on
        /// every new link and names the Media\L&lt;id&gt; folder that added files are copied into.
        /// </summary>
        private LayerManager layerManager;

        private List<SearchedWordContext> alreadyFoundOnPage = new List<SearchedWordContext>();//for search

        /// <summary>
        /// Set on a right-click in ControlMove mode and read by every context-menu handler, so
        /// those handlers rely on the menu having been opened from a button.
        /// </summary>
        private LinkButton contextMenuLinkedBtn;
        /// <summary>
        /// Written by btn_MouseUp just before UpdateLink, which reads it as the dropped position;
        /// it holds no meaning between drags.
        /// </summary>
        private Point endPoint;
        /// <summary>
        /// True from a left press in ControlMove mode until the left button is released;
        /// btn_MouseMove moves the button only while it is set.
        /// </summary>
        private Boolean moving;

        /// <summary>
        /// Cursor position inside the button at the moment it was grabbed, so that during a drag
        /// the button keeps the same spot under the cursor instead of jumping so that its corner
        /// sits under it.
        /// </summary>
        private int x_offset_on_client_control;
        private int y_offset_on_client_control;

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the same instance that pdfView and the link buttons use; FirstPage and LastPage
        /// read its ActiveLayerID through this property.
        /// </summary>
        internal LayerManager LayerManager
        {
            get { return layerManager; }
        }

        #endregion

        #region Events

        internal event EventHandler<BookToOpenEventArgs> BookToOpen;
        /// <summary>
        /// Like every raiser below, it copies the delegate to a local before the null check so that
        /// an unsubscribe between check and call cannot leave a null to invoke.
        /// </summary>
        protected virtual void OnBookToOpen(BookToOpenEventArgs e)
        {
            EventHandler<BookToOpenEventArgs> handler = BookToOpen;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raised once from the Load handler with the link type list, so the main form can fill its
        /// icon type drop-down.
        /// </summary>
        internal event EventHandler<IconTypeDropDownEventArgs> IconTypesDropDownLoaded;
        protected virtual void OnIconTypeDropDownLoaded(IconTypeDropDownEventArgs e)
        {
            EventHandler<IconTypeDropDownEventArgs> handler = IconTypesDropDownLoaded;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raised once from the Load handler with the layer list, after LayerManager.GetLayers has
        /// loaded it.
        /// </summary>
        internal event EventHandler<LayerDropDownEventArgs> LayersDropDownLoaded;
        protected virtual void OnLayersDropDownLoaded(LayerDropDownEventArgs e)
        {
            EventHandler<LayerDropDownEventArgs> handler = LayersDropDownLoaded;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raised after every page change in this form (navigation, search hits, opening a file,
        /// renewing controls); the arguments carry no data, so listeners ask GetCurrentPage.
        /// </summary>
        internal event EventHandler<EventArgs> PageChanged;
        protected virtual void OnPageChanged(EventArgs e)
        {
            EventHandler<EventArgs> handler = PageChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Forwarded unchanged from the layer manager dialog opened by OpenLayerManager.
        /// </summary>
        internal event EventHandler<LayerChangeEventArgs> LayerIsSelected;
        protected virtual void OnLayerIsSelected(LayerChangeEventArgs e)
        {
            EventHandler<LayerChangeEventArgs> handler = LayerIsSelected;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// This event and the next three are raised only by relaying the same-named events of
        /// pdfView through the handlers below the constructor.
        /// </summary>
        internal event EventHandler<EventArgs> ToolByShortcutSelected;
        internal virtual void OnToolByShortcutSelected(EventArgs e)
        {
            EventHandler<EventArgs> handler = ToolByShortcutSelected;
            
            if (handler != null)
                handler(this, e);
        }

        internal event EventHandler<EventArgs> MainIconsToolStripVisibilityChange;
        internal virtual void OnMainIconsToolStripVisibilityChange(EventArgs e)
        {
            EventHandler<EventArgs> handler = MainIconsToolStripVisibilityChange;

            if (handler != null)
                handler(this, e);
        }

        internal event EventHandler<EventArgs> MainMenuStripVisibilityChange;
        internal virtual void OnMainMenuStripVisibilityChange(EventArgs e)
        {
            EventHandler<EventArgs> handler = MainMenuStripVisibilityChange;

            if (handler != null)
                handler(this, e);
        }

        internal event EventHandler<EventArgs> TextStructSelected;
        internal virtual void OnTextStructSelected(EventArgs e)
        {
            EventHandler<EventArgs> handler = TextStructSelected;

            if (handler != null)
                handler(this, e);
        }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Builds and wires the viewer before InitializeComponent so the viewer is the first
        /// control on the form; the later link buttons are added on top of it.
        /// </summary>
        internal PDFViewForm(IBookComposerForm main_form)
        {
            MdiParent = main_form;
            layerManager = new LayerManager();
            //Creating the component  and setting options before it get's added to the form.  Doing things
            //this way makes the startup of the program look more fluid.
            pdfView = new PDFViewComponent(linkManager, layerManager);
            // OpenPDF sets the same rasterizer again once a document is loaded.
            pdfView.SetRasterizerType(PDFRasterizer.Type.e_BuiltIn);
            //component will resize with its container.
            pdfView.Location = new Point(0, 0);
            pdfView.Dock = System.Windows.Forms.DockStyle.Fill;
            // UpdateStatusBar has an empty body, so page changes reported by the viewer through
            // this callback do nothing here; the PageChanged event is raised by this form's own
            // navigation methods instead.
            pdfView.SetCurrentPageProc(UpdateStatusBar, main_form);
            pdfView.SizeChanged += new EventHandler(pdfView_SizeChanged);

            // Docked to fill the form, so the form's client area and the viewer's area match;
            // GetMultiLinkLocation and the drag code mix the two coordinate spaces on that basis.
            Controls.Add(pdfView);

            //EVENTS
            //buttons events
            pdfView.ButtonToAdd += new EventHandler<InteractivityEventArgs>(pdfView_ButtonToAdd);
            //shapes events
            pdfView.CustomShapeLinkToAdd += new EventHandler<InteractivityEventArgs>(pdfView_CustomShapeLinkToAdd);
            // Editing an existing shape opens the settings dialog in edit mode; adding one (above)
            // opens it in create mode.
            pdfView.CustomShapeLinkToEdit += new EventHandler<InteractivityEventArgs>(pdfView_CustomShapeLinkToEdit);
            // A click on a drawn shape and a pick in the multilink dialog both end in
            // pdfView_CustomShapeHit, which runs the link's action by type.
            pdfView.CustomShapeHit += new EventHandler<InteractivityEventArgs>(pdfView_CustomShapeHit);
            // Scrolling or zooming in the viewer moves the page, so buttons are placed again and
            // resized without being rebuilt.
            pdfView.PositionsRefresh += new EventHandler(pdfView_PositionsRefresh);
            // The viewer asks for a full rebuild of the buttons, for example when its shown pages
            // change.
            pdfView.ControlsRenew += new EventHandler(pdfView_ControlsRenew);
            pdfView.ToolByShortcutSelected += new EventHandler<EventArgs>(pdfView_ToolByShortcutSelected);
            pdfView.MainIconsToolStripVisibilityChange += new EventHandler<EventArgs>(pdfView_MainIconsToolStripVisibilityChange);
            pdfView.MainMenuStripVisibilityChange += new EventHandler<EventArgs>(pdfView_MainMenuStripVisibilityChange);
            pdfView.TextStructSelected += new EventHandler<EventArgs>(pdfView_TextStructSelected);
            // Fired by the viewer to go on to the next search hit; it does nothing unless an
            // earlier search left hits behind.
            pdfView.NextToSearch += new EventHandler<EventArgs>(pdfView_NextToSearch);

            // Creates the button context menu, the file dialog and the circle timer; every handler
            // that uses them needs this call to have run.
            InitializeComponent();//designer generated
        }

        #endregion

        //EVENTS

        void pdfView_TextStructSelected(object sender, EventArgs e)
        {
            // Each of these four handlers only passes the viewer's event on through this form's
            // own event with the same arguments.
            OnTextStructSelected(e);
        }

        private void pdfView_MainMenuStripVisibilityChange(object sender, EventArgs e)
        {
            OnMainMenuStripVisibilityChange(e);
        }

        private void pdfView_MainIconsToolStripVisibilityChange(object sender, EventArgs e)
        {
            OnMainIconsToolStripVisibilityChange(e);
        }

        private void pdfView_ToolByShortcutSelected(object sender, EventArgs e)
        {
            OnToolByShortcutSelected(e);
        }

        /// <summary>
        /// Searches for text in the book pages and selects the found words.
        /// </summary>
        internal bool SearchText(string text)
        {
            // Returns true and shows the first page with hits, or false after showing the
            // not-found dialog; the search range comes from settings and may be narrowed by the
            // first letter of the text.
            TextExtract textExtract = new TextExtract();

            // Default range for any text whose first letter has no range of its own in
            // GetSearchStartAndEndPage.
            int searchStartPage = IBsettings.SearchStartPage;
            int searchEndPage = IBsettings.SearchEndPage;

            // May overwrite both bounds; text must not be empty, because its first character is
            // read without a check.
            GetSearchStartAndEndPage(ref searchStartPage, ref searchEndPage, text);

            // A null or empty result both count as not found.
            List<SearchedWordContext> searchedWordsContext = textExtract.FindTextBox(pdfDoc, searchStartPage, searchEndPage, text);
            if (searchedWordsContext != null && searchedWordsContext.Count > 0)//text was found
            {
                // Switches to the page of the first hit and starts the circle animation around the
                // hits.
                SelectTextInRectangle(searchedWordsContext);
                return true;
            }

            //draw nothing
            pdfView.searchedWordsContext = null;
            //not found
            NotFoundDialog nfd = new NotFoundDialog();
            // Show, not ShowDialog: the dialog is modeless and the method returns false at once.
            nfd.Show(this);
            return false;
        }

        /// <summary>
        /// F3: shows the hits on the next page after the shown hits, like SearchText shows the
        /// first ones, or the not-found dialog.
        /// </summary>
        private void pdfView_NextToSearch(object sender, EventArgs e)
        {
            // Runs only while hits from an earlier search are kept in
            // pdfView.searchedWordsContext; otherwise F3 is ignored.
            if (pdfView.searchedWordsContext != null && pdfView.searchedWordsContext.Count > 0)
            {
                TextExtract textExtract = new TextExtract();
                // The search goes on from the page of the first hit now shown, and the current
                // hits are passed so the next set can follow them.
                List<SearchedWordContext> searchedWordsContext = textExtract.FindNextTextBox(pdfDoc, pdfView.searchedWordsContext[0].Page, pdfView.searchedWordsContext, false);
                // Only null counts as not found here; the result is shown like the first search
                // result.
                if (searchedWordsContext != null)
                {
                    SelectTextInRectangle(searchedWordsContext);
                    return;
                }

                // Clearing the hits means a later F3 does nothing until a new search succeeds.
                pdfView.searchedWordsContext = null;
                NotFoundDialog nfd = new NotFoundDialog();
                nfd.Show(this);
            }
        }

        private void GetSearchStartAndEndPage(ref int searchStartPage, ref int searchEndPage, string text)
        {
            // The text is lowered with the current culture, so 'Chata' and 'chata' pick the same
            // range.
            char firstChar = text.ToLower()[0];
            char secondChar = firstChar;
            // A one-letter text takes its first letter as the second, so "c" alone can never match
            // the 'h' test and uses the C range.
            if (text.Length > 1)
                secondChar = text.ToLower()[1];

            // Picks a page range per first letter of the alphabet, with separate ranges for
            // letters with diacritics; any other first character, such as a digit, leaves the
            // passed-in range unchanged.
            switch (firstChar)
            {
                case 'a': searchStartPage = IBsettings.ASearchStartPage;
                    searchEndPage = IBsettings.ASearchEndPage;
                    break;
                case 'b': searchStartPage = IBsettings.BSearchStartPage;
                    searchEndPage = IBsettings.BSearchEndPage;
                    break;
                // "ch" is treated as its own letter: "chata" uses the CH range, while "cesta" uses
                // the C range.
                case 'c': if (secondChar == 'h')
                    {
                        searchStartPage = IBsettings.CHSearchStartPage;
                        searchEndPage = IBsettings.CHSearchEndPage;
                    }
                    else
                    {
                        searchStartPage = IBsettings.CSearchStartPage;
                        searchEndPage = IBsettings.CSearchEndPage;
                    }
                    break;
                // Each accented letter has its own range, apart from its plain letter; 'č' does
                // not fall back to 'c'.
                case 'č': searchStartPage = IBsettings.CCSearchStartPage;
                    searchEndPage = IBsettings.CCSearchEndPage;
                    break;
                case 'd': searchStartPage = IBsettings.DSearchStartPage;
                    searchEndPage = IBsettings.DSearchEndPage;
                    break;
                case 'ď': searchStartPage = IBsettings.DDSearchStartPage;
                    searchEndPage = IBsettings.DDSearchEndPage;
                    break;
                case 'e': searchStartPage = IBsettings.ESearchStartPage;
                    searchEndPage = IBsettings.ESearchEndPage;
                    break;
                case 'f': searchStartPage = IBsettings.FSearchStartPage;
                    searchEndPage = IBsettings.FSearchEndPage;
                    break;
                case 'g': searchStartPage = IBsettings.GSearchStartPage;
                    searchEndPage = IBsettings.GSearchEndPage;
                    break;
                case 'h': searchStartPage = IBsettings.HSearchStartPage;
                    searchEndPage = IBsettings.HSearchEndPage;
                    break;
                case 'i': searchStartPage = IBsettings.ISearchStartPage;
                    searchEndPage = IBsettings.ISearchEndPage;
                    break;
                case 'j': searchStartPage = IBsettings.JSearchStartPage;
                    searchEndPage = IBsettings.JSearchEndPage;
                    break;
                case 'k': searchStartPage = IBsettings.KSearchStartPage;
                    searchEndPage = IBsettings.KSearchEndPage;
                    break;
                case 'l': searchStartPage = IBsettings.LSearchStartPage;
                    searchEndPage = IBsettings.LSearchEndPage;
                    break;
                case 'ľ': searchStartPage = IBsettings.LLSearchStartPage;
                    searchEndPage = IBsettings.LLSearchEndPage;
                    break;
                case 'm': searchStartPage = IBsettings.MSearchStartPage;
                    searchEndPage = IBsettings.MSearchEndPage;
                    break;
                case 'n': searchStartPage = IBsettings.NSearchStartPage;
                    searchEndPage = IBsettings.NSearchEndPage;
                    break;
                case 'ň': searchStartPage = IBsettings.NNSearchStartPage;
                    searchEndPage = IBsettings.NNSearchEndPage;
                    break;
                case 'o': searchStartPage = IBsettings.OSearchStartPage;
                    searchEndPage = IBsettings.OSearchEndPage;
                    break;
                case 'p': searchStartPage = IBsettings.PSearchStartPage;
                    searchEndPage = IBsettings.PSearchEndPage;
                    break;
                case 'q': searchStartPage = IBsettings.QSearchStartPage;
                    searchEndPage = IBsettings.QSearchEndPage;
                    break;
                case 'r': searchStartPage = IBsettings.RSearchStartPage;
                    searchEndPage = IBsettings.RSearchEndPage;
                    break;
                case 's': searchStartPage = IBsettings.SSearchStartPage;
                    searchEndPage = IBsettings.SSearchEndPage;
                    break;
                case 'š': searchStartPage = IBsettings.SSSearchStartPage;
                    searchEndPage = IBsettings.SSSearchEndPage;
                    break;
                case 't': searchStartPage = IBsettings.TSearchStartPage;
                    searchEndPage = IBsettings.TSearchEndPage;
                    break;
                case 'u': searchStartPage = IBsettings.USearchStartPage;
                    searchEndPage = IBsettings.USearchEndPage;
                    break;
                case 'v': searchStartPage = IBsettings.VSearchStartPage;
                    searchEndPage = IBsettings.VSearchEndPage;
                    break;
                case 'w': searchStartPage = IBsettings.WSearchStartPage;
                    searchEndPage = IBsettings.WSearchEndPage;
                    break;
                case 'x': searchStartPage = IBsettings.XSearchStartPage;
                    searchEndPage = IBsettings.XSearchEndPage;
                    break;
                case 'y': searchStartPage = IBsettings.YSearchStartPage;
                    searchEndPage = IBsettings.YSearchEndPage;
                    break;
                case 'z': searchStartPage = IBsettings.ZSearchStartPage;
                    searchEndPage = IBsettings.ZSearchEndPage;
                    break;
                case 'ž': searchStartPage = IBsettings.ZZSearchStartPage;
                    searchEndPage = IBsettings.ZZSearchEndPage;
                    break;
            }
        }

        /// <summary>
        /// Order matters: GetLayers must fill the layer list before the layer drop-down event and
        /// before RenewButtons, which shows a button only if its layer is found and visible.
        /// </summary>
        private void PDFViewFrm_Load(object sender, EventArgs e)
        {
            //iconTypes dropDown load to main form
            layerManager.GetLayers();
            IconTypeDropDownEventArgs args = new IconTypeDropDownEventArgs(linkManager.LinkTypeInfoList);
            OnIconTypeDropDownLoaded(args);

            //layers dropdown load to main form
            LayerDropDownEventArgs lArgs = new LayerDropDownEventArgs(layerManager.LayersEvidence);
            // Listeners get the same list object the layer manager holds, not a copy made here.
            OnLayersDropDownLoaded(lArgs);

            // Builds buttons for whatever page the viewer shows at load time.
            RenewButtons();
        }

        /// <summary>
        /// True only when every bit of right is also set in the rule's rights.
        /// </summary>
        private bool MContains(System.Security.AccessControl.FileSystemRights right, System.Security.AccessControl.FileSystemAccessRule rule)
        {
            // A combined right such as ReadAndExecute passes only if the rule grants all its
            // parts; a rule with just Read gives false for it.
            return (right & rule.FileSystemRights) == right;
        }

        /// <summary>
        /// Open and show a specified file.
        /// </summary>
        /// <param name="filename">File name of document to be open.</param>
        internal bool OpenPDF(string filename, string pdfCaption, string userName, int page)
        {
            //catch file opening errors
            try
            {
                // Any later failure still leaves pdfDoc set to this document; the method just
                // returns false.
                pdfDoc = new PDFDoc(filename);
                // A document whose security handler cannot be set up is refused with no message;
                // the caller only sees false.
                if (!pdfDoc.InitSecurityHandler())
                    return false;

                //rendering options
                pdfView.SetRasterizerType(PDFRasterizer.Type.e_BuiltIn);

                //book presentation mode and first book page setting
                pdfView.SetPagePresentationMode(PDFView.PagePresentationMode.e_facing);
                // Shown two pages side by side, fitted to the window; this is why links are loaded
                // for the current page and the page after it.
                pdfView.SetPageViewMode(PDFView.PageViewMode.e_fit_page);

                //document link
                pdfView.SetDoc(pdfDoc);

                // Moves the requested page to the page that starts a spread. With IsOddFirstPage,
                // an even page moves up: 4 becomes 5. Without it, an even page moves down: 4
                // becomes 3. Odd pages stay.
                if (IBsettings.IsOddFirstPage)
                {
                    if (page % 2 == 0)
                    {
                        page++;
                    }
                }
                else
                {
                    if (page % 2 == 0)
                    {
                        page--;
                    }

                }

                //first page to view
                pdfView.SetCurrentPage(page);

                //login to settings
                pdfView.UserName = userName;

                // Raised before the caption is set and before the tool mode is reset.
                OnPageChanged(new EventArgs());

                Text = pdfCaption;

                // Every opened book starts in Pan mode, which maps to the viewer's annotation edit
                // mode.
                SetToolMode(IBsettings.CustomToolMode.Pan);
            }
            catch (PDFNetException ex)
            {
                // Only errors of the PDF library are reported to the user; the other caught
                // exceptions fail quietly.
                MessageBox.Show(this, ex.Message, IBookComposer.Properties.Messages.PDFViewErr, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(this));
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
            catch (ArgumentNullException)
            {
                return false;
            }
            catch (PathTooLongException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                // Must stay after the ArgumentNullException catch, because a catch for a base type
                // before its derived type does not compile.
                return false;
            }

            // Reached only when the file opened, its security handler was set up and no listed
            // exception was thrown.
            return true;
        }

        #region LinkButtonEvents

        //LinkButtons
        private void pdfView_ButtonToAdd(object sender, InteractivityEventArgs e)
        {
            // New buttons go to the active layer; the link is written first so that the rebuild
            // below reads it back from storage.
            e.InteractivityLink.LayerID = layerManager.ActiveLayerID;
            LinkManager.WriteLink(e.InteractivityLink);

            // Remove then renew: RenewButtons only adds controls, so skipping the removal would
            // show every old button twice.
            RemoveButtons();
            RenewButtons();
        }

        private void btn_MouseClick(object sender, MouseEventArgs e)
        {
            // In ControlMove mode a click is part of dragging or editing and must not run the
            // link.
            if (IBsettings.toolMode != IBsettings.CustomToolMode.ControlMove)
            {
                LinkButton btn = (LinkButton)sender;
                // A link with added links opens all of its targets at once (images) or a picker
                // dialog (any other type); a plain link runs its single action below.
                if (btn.BtnLink.AddedLinks != null && btn.BtnLink.AddedLinks.Count > 0)
                {
                    // Images are shown by starting a separate viewer process once per image.
                    if (btn.BtnLink.LinkType == LinkTypeEnum.Image)
                    {
                        // Arguments are the quoted full path, the total image count and this
                        // image's index. With 2 added links the main image gets "... 3 1", and the
                        // loop below gives "... 3 2" and "... 3 3".
                        string param = "\"" + IBsettings.OpenedBookDir + @"\" + btn.BtnLink.Path + "\" " + (btn.BtnLink.AddedLinks.Count + 1).ToString() + " 1";
                        try
                        {
                            ProcessStartInfo startInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + @"Illustration.exe", param);
                            startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            Process.Start(startInfo);
                        }
                        catch (ObjectDisposedException) { }
                        catch (System.ComponentModel.Win32Exception) { }
                        catch (ArgumentException) { }
                        catch (InvalidOperationException) { }

                        //number of link within the multilink
                        int linkNr = 1;

                        //for added Links
                        foreach (AddedLink addedLink in btn.BtnLink.AddedLinks)
                        {
                            //file name to view in viewer
                            string path = addedLink.Path;

                            // The pre-increment makes the first added link index 2, after the main
                            // image's 1.
                            param = "\"" + IBsettings.OpenedBookDir + @"\" +path + "\" " + (btn.BtnLink.AddedLinks.Count + 1).ToString() + " " + (++linkNr).ToString();
                            try
                            {
                                ProcessStartInfo startInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + @"Illustration.exe", param);
                                startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                Process.Start(startInfo);
                            }
                            catch (ObjectDisposedException) { }
                            catch (System.ComponentModel.Win32Exception) { }
                            catch (ArgumentException) { }
                            catch (InvalidOperationException) { }
                        }
                    }
                    else//Other than Image Link Type
                    {
                        //check if second multilink form is open
                        MultiLinkFrm multiLinkForm = null;
                        // Only one multilink dialog is kept: any already owned by this form is
                        // closed before the new one opens.
                        foreach (Form ownedF in this.OwnedForms)
                        {
                            if (ownedF is MultiLinkFrm)
                            {
                                multiLinkForm = (MultiLinkFrm)ownedF;
                                multiLinkForm.Close();
                            }
                        }

                        multiLinkForm = new MultiLinkFrm(btn.BtnLink);
                        // A pick in the dialog runs through the same dispatch as a hit on a custom
                        // shape.
                        multiLinkForm.InteractivityHit += new EventHandler<InteractivityEventArgs>(pdfView_CustomShapeHit);
                        multiLinkForm.Owner = this;
                        // The location is set after Show, once the form's final size is known,
                        // because GetMultiLinkLocation uses that size.
                        multiLinkForm.Show();
                        multiLinkForm.Location = GetMultiLinkLocation(btn, multiLinkForm);
                    }
                }
                else
                    switch (btn.BtnLink.LinkType)
                    { 
                        // Navigation covers both jumps inside this book and jumps to another book.
                        case LinkTypeEnum.Document:
                            DocumentExecute(btn.BtnLink);
                            break;
                        case LinkTypeEnum.Navigation:
                            CustomShapeNavigationExecute(btn.BtnLink);
                            break;
                        case LinkTypeEnum.Web:
                            // Offline, the copy stored in OfflineFile is opened instead of the web
                            // address.
                            if (IBsettings.IsConnected)
                                WebExecute(btn.BtnLink);
                            else
                                OfflineWebExecute(btn.BtnLink);
                            break;
                        case LinkTypeEnum.Image:
                            ImageExecute(btn.BtnLink);
                            break;
                        default:
                            DefaultExecute(btn.BtnLink);
                            break;
                    }
            }
        }

        /// <summary>
        /// Get multilink dialog position.
        /// </summary>
        private Point GetMultiLinkLocation(LinkButton linkBtn, MultiLinkFrm multiLinkFrm)
        {
            // Starts from the button's page position, converted by the viewer for the button's
            // page.
            double linkX = linkBtn.XPDFLocation;
            double linkY = linkBtn.YPDFLocation;
            pdfView.ConvPagePtToScreenPt(ref linkX, ref linkY, linkBtn.BtnLink.Page);

            // Placed so the dialog sits above the button and starts left of it by the button width
            // plus 2.
            int multiX = (int)linkX;
            int multiY = (int)linkY;

            //if right multilink border out of screen, change x property
            if (multiX - linkBtn.Width - 2 + multiLinkFrm.Width > Screen.PrimaryScreen.WorkingArea.Width)
                multiX = (int)linkX + linkBtn.Width - multiLinkFrm.Width;
            // If the dialog would reach above the top, it is moved below. With linkY 100, button
            // height 40 and dialog height 150, multiY becomes 290 and the returned top is 290 -
            // 150 = 140, which is linkY plus the button height.
            if (multiY - multiLinkFrm.Height < 0) multiY = (int)linkY + linkBtn.Height + multiLinkFrm.Height;

            // The right-edge test above compares with the primary screen's working area. With
            // linkX 300, button width 40 and dialog width 200: 300 - 42 + 200 = 458, so x stays
            // and the left edge is 258.
            return PointToScreen(new Point(multiX - linkBtn.Width - 2, multiY - multiLinkFrm.Height));
        }

        private void backBtn_Click(object sender, EventArgs e)
        {
            // Back buttons keep the page to go back to in BtnLink.LinkToPageNr, set by
            // CreateBackBtn.
            LinkButton backBtn = (LinkButton)sender;
            // The back button is removed by the rebuild below like any other LinkButton, so it
            // lasts only until the next page change.
            pdfView.SetCurrentPage(backBtn.BtnLink.LinkToPageNr);
            OnPageChanged(new EventArgs());

            this.RemoveButtons();
            this.RenewButtons();
        }

        private void btn_MouseDown(object sender, MouseEventArgs e)
        {
            // Outside ControlMove mode a press does nothing here, and btn_MouseClick runs the link
            // instead.
            if (IBsettings.toolMode == IBsettings.CustomToolMode.ControlMove)
            {
                int absBtnX;
                int absBtnY;
                LinkButton linkedBtn = sender as LinkButton;

                if (e.Button == MouseButtons.Left)
                {
                    // The grab offset is kept for btn_MouseMove.
                    x_offset_on_client_control = e.X;
                    y_offset_on_client_control = e.Y;

                    absBtnX = x_offset_on_client_control + linkedBtn.Location.X;
                    absBtnY = y_offset_on_client_control + linkedBtn.Location.Y;

                    moving = true;
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // Null means the target file is missing; the menu then shows the link's raw
                    // path and leaves the item unchecked.
                    string btnFileInfo = GetBtnFileInfo(linkedBtn);
                    if(!string.IsNullOrEmpty(btnFileInfo))
                    {
                        this.fileNameToolStripMenuItem.Text = btnFileInfo;
                        this.fileNameToolStripMenuItem.Checked = true;
                    }
                    else
                    {
                        // The checked mark on the first menu item tells whether the link's target
                        // was found.
                        this.fileNameToolStripMenuItem.Text = "Chyba v: " + linkedBtn.BtnLink.Path;
                        this.fileNameToolStripMenuItem.Checked = false;
                    }
                    
                    this.textInfoBtnTxtBox.Text = linkedBtn.BtnLink.TextInfo;
                    // Fills the combo in the same order as AddedLinks, which
                    // removeAddedLinkToolStripMenuItem_Click relies on when it indexes by
                    // SelectedIndex.
                    RenewAddedLinksComboBox(linkedBtn.BtnLink.AddedLinks);

                    x_offset_on_client_control = e.X;
                    y_offset_on_client_control = e.Y;

                    absBtnX = x_offset_on_client_control + linkedBtn.Location.X;
                    absBtnY = y_offset_on_client_control + linkedBtn.Location.Y;

                    // Kept for the menu handlers, which run after this method has returned.
                    contextMenuLinkedBtn = linkedBtn;

                    // ContextMenuStrip.Show(Point) expects screen coordinates, so the button's
                    // client location plus the cursor offset is converted to the screen first.
                    btnContextMenuStrip.Show(PointToScreen(new Point(absBtnX, absBtnY)));
                }
            }
        }

        private void RenewAddedLinksComboBox(List<AddedLink> addedLinks)
        {
            // Items are link texts only; an item's index is the only tie back to its AddedLink.
            addedLinksToolStripComboBox.Items.Clear();
            foreach (AddedLink link in addedLinks)
                addedLinksToolStripComboBox.Items.Add(link.TextInfo);

            // No preselection, so remove does nothing until the user picks an entry.
            addedLinksToolStripComboBox.SelectedItem = null;
        }

        private string GetBtnFileInfo(LinkButton linkBtn)
        {
            // Builds the first context-menu line, or returns null when the target file is missing;
            // navigation inside this book needs no file.
            if (linkBtn.BtnLink.LinkType == LinkTypeEnum.Navigation)
            {
                // A link counts as inside this book when its Ean equals the open book's EAN.
                if (linkBtn.BtnLink.Ean == IBsettings.BookEan)
                    return "V rámci knihy navigace na str.: " + linkBtn.BtnLink.LinkToPageNr.ToString();
                else
                {
                    string fileName = IBsettings.OpenedBookDir + "\\" + linkBtn.BtnLink.Path;
                    FileInfo fileInfo = new FileInfo(fileName);
                    if (fileInfo.Exists)
                        return "Navigace do souboru: " + fileInfo.Name + " na str.: " + linkBtn.BtnLink.LinkToPageNr.ToString();
                    else return null;
                }
            }
            else if (linkBtn.BtnLink.LinkType == LinkTypeEnum.Web)
            {
                // Online, a web link is described by its address with no file check; offline, its
                // saved copy must exist.
                if (IBsettings.IsConnected)
                    return "Web: " + linkBtn.BtnLink.Path;
                else
                {
                    FileInfo fileInfo = new FileInfo(IBsettings.OpenedBookDir + "\\" + linkBtn.BtnLink.OfflineFile);
                    if (fileInfo.Exists)
                        return "Soubor: " + fileInfo.Name;
                    else return null;
                }
            }
            else 
            {
                // Every other type is a file under the opened book folder, checked by existence
                // only.
                FileInfo fileInfo = new FileInfo(IBsettings.OpenedBookDir + "\\" + linkBtn.BtnLink.Path);
                if (fileInfo.Exists)
                    return "Soubor: " + fileInfo.Name;
                else return null;
            }
        }
         

        private void deleteBtnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu's delete item asks for confirmation; only Yes deletes.
            if (MessageBox.Show(this, IBookComposer.Properties.Messages.DeleteButtonLong, IBookComposer.Properties.Messages.DeleteButtonShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender)) == DialogResult.Yes)
            {
                // Deletes the link shown when the menu was opened, with its files when no other
                // link uses them.
                DeleteLink(contextMenuLinkedBtn);
            }
        }

        private void addNextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The new entry is stored, then the combo and all buttons are reloaded so they show
            // it.
            LinkButton btn = contextMenuLinkedBtn;
            AddNextAddedLink(btn.BtnLink);
            RenewAddedLinksComboBox(btn.BtnLink.AddedLinks);
            RemoveButtons();
            RenewButtons();
        }

        private void removeAddedLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing unless an entry is picked in the combo.
            if (addedLinksToolStripComboBox.SelectedItem != null)
            {
                LinkButton btn = contextMenuLinkedBtn;
                // Works because the combo was filled from this same list in the same order; an
                // index into the list equals the combo index.
                AddedLink addedLink = btn.BtnLink.AddedLinks[addedLinksToolStripComboBox.SelectedIndex];
                DeleteAddedLink(addedLink);
                RenewAddedLinksComboBox(btn.BtnLink.AddedLinks);
                RemoveButtons();
                RenewButtons();
            }
        }

        private void textInfoBtnTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter saves the text typed into the menu's text box as the link's text.
            if (e.KeyChar == '\r') //enter
            {
                // The in-memory link is changed first, then stored; the rebuild after it reloads
                // buttons from storage.
                contextMenuLinkedBtn.BtnLink.TextInfo = textInfoBtnTxtBox.Text;
                LinkManager.UpdateTextInfo(contextMenuLinkedBtn.BtnLink);
                textInfoBtnTxtBox.SelectAll();
                RemoveButtons();
                RenewButtons();
            }
        }

        private void btn_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves only during a drag started by a left press in ControlMove mode.
            if (e.Button == MouseButtons.Left && moving)
            {
                LinkButton linkedBtn = sender as LinkButton;
                Point screenLocation = linkedBtn.PointToScreen(e.Location);

                int btnX;
                int btnY;
       
                // The cursor is taken to screen and back into this form's client space, so the
                // button's own moving does not disturb the position.
                Point clientPoint = PointToClient(screenLocation);
                btnX = clientPoint.X - x_offset_on_client_control;
                btnY = PointToClient(screenLocation).Y - y_offset_on_client_control;
                
                // With a grab offset of (5, 8) and the cursor at (200, 150) in the form, the
                // button's top-left goes to (195, 142).
                linkedBtn.Location = new Point(btnX, btnY);
            }
        }

        private void btn_MouseUp(object sender, MouseEventArgs e)
        {
            // The drop is saved only at the end of a drag started in ControlMove mode.
            LinkButton linkedBtn = sender as LinkButton;
            if (e.Button == MouseButtons.Left && moving)
            {
                int endX;
                int endY;

                // The last position set by btn_MouseMove becomes endPoint, which UpdateLink reads;
                // moving is cleared before saving.
                endX = linkedBtn.Location.X;
                endY = linkedBtn.Location.Y;

                this.endPoint = new Point(endX, endY);
                linkedBtn.Location = endPoint;
                moving = false;

                // Turns the new position into page coordinates and stores it.
                UpdateLink(linkedBtn);
            }    
        }

        private void btn_MouseEnter(object sender, EventArgs e)
        {
            // Cursor feedback is set on the form while the pointer is over any link button.
            this.Cursor = Cursors.Hand;
        }

        private void btn_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private void UpdateLink(LinkButton linkBtn)
        {
            // Uses endPoint from btn_MouseUp, so it is only called right after a drop.
            double pagePTX = endPoint.X;
            double pagePTY = endPoint.Y;

            // Converted for the page of the button's own link, since the two visible pages each
            // have their own coordinates.
            pdfView.ConvScreenPtToPagePt(ref pagePTX, ref pagePTY, linkBtn.BtnLink.Page);
            linkBtn.XPDFLocation = pagePTX;
            linkBtn.YPDFLocation = pagePTY;

            //find Link
            Link foundLink = null;
            // The loaded link with the same LinkID is found and updated; if none is loaded, only
            // the button keeps the new position and nothing is stored.
            foreach (Link link in linkManager.LinkList)
            {
                if (link.LinkID == linkBtn.BtnLink.LinkID)
                {
                    foundLink = link;
                    break;
                }
            }

            if (foundLink != null)//save new location to db
            {
                // The old coordinates are passed along with the new ones to the storage update.
                double oldX = foundLink.XLocation;
                double oldY = foundLink.YLocation;

                foundLink.XLocation = pagePTX;
                foundLink.YLocation = pagePTY;
                // Stored at once, so the position survives the next rebuild.
                LinkManager.UpdateLink(foundLink, oldX, oldY);
            }
        }

        //link and its data deletion
        private void DeleteLink(LinkButton linkBtn)
        {
            // The link is removed from storage before its files are checked, so DeleteLinkData's
            // usage count no longer counts this link.
            LinkManager.DeleteLink(linkBtn.BtnLink);
            string path = linkBtn.BtnLink.Path;
            // For a web link the file on disk is its offline copy, when one was set; otherwise
            // Path is passed on.
            if (linkBtn.BtnLink.LinkType == LinkTypeEnum.Web && !string.IsNullOrEmpty( linkBtn.BtnLink.OfflineFile))
                path = linkBtn.BtnLink.OfflineFile;
            DeleteLinkData(path);

            //delete all addedLink data
            foreach (AddedLink link in linkBtn.BtnLink.AddedLinks)
            {
                // Web added links always use their offline file path, even when it is empty.
                path = link.Path;
                if (link.LinkType == LinkTypeEnum.Web)
                    path = link.OfflineFile;
                DeleteLinkData(path);
            }


            // Rebuilds the buttons, then repaints, so the deleted button disappears at once.
            RemoveButtons();
            this.RenewButtons();

            this.Refresh();
        }

        private void DeleteAddedLink(AddedLink addedLink)
        {
            // Same order as DeleteLink: the storage row goes first, then its file if unused.
            LinkManager.DeleteAddedLink(addedLink);
            string path = addedLink.Path;
            if (addedLink.LinkType == LinkTypeEnum.Web)
                path = addedLink.OfflineFile;
            DeleteLinkData(path);


            RemoveButtons();
            this.RenewButtons();

            this.Refresh();
        }

        /// <summary>
        /// Delete data of a link. The file is deleted only if no other link uses it.
        /// </summary>
        private void DeleteLinkData(string path)
        {
            //delete data
            int linksUsingFile = LinkManager.GetLinksCountWithSameFile(path);
            // This check only works when the caller has already removed its own link from storage;
            // otherwise that link would still count.
            if (linksUsingFile == 0)//file can be deleted, there is no other link which use this file;
            {
                try
                {
                    // The path is relative to the opened book folder; a missing file or a failed
                    // delete is ignored.
                    FileInfo file = new FileInfo(IBsettings.OpenedBookDir + "\\" + path);
                    file.Delete();
                }
                catch (DirectoryNotFoundException) { }
                catch (UnauthorizedAccessException) { }
                catch (System.Security.SecurityException) { }
                catch (ArgumentNullException) { }
                catch (PathTooLongException) { }
                catch (NotSupportedException) { }
                catch (ArgumentException) { }
            }
        }

        #endregion

        #region PDFEvents

        //Shape required interactivity
        private void pdfView_CustomShapeLinkToAdd(object sender, InteractivityEventArgs e)
        {
            // Gets the page so the settings dialog can work with it.
            Page page = pdfDoc.GetPage(e.InteractivityLink.Page);
            e.InteractivityLink.LayerID = layerManager.ActiveLayerID;
            // Numbers links per page: with 3 links on the page the new one gets 4.
            e.InteractivityLink.OnPageLinkNr = LinkManager.GetPageMaxLinkNr(e.InteractivityLink.Page)+1;

            //exist already setings screen
            bool exist = false;
            // Only one settings dialog may be open; if one is, the request is dropped.
            foreach (Form ownedF in this.OwnedForms)
            {
                if (ownedF is LinkSettingsForm)
                    exist = true;
            }

            // The dialog writes nothing by itself: its events call back here to save the link,
            // fetch images or clear the window.
            if (!exist)
            {
                // The last argument false opens the dialog in create mode.
                LinkSettingsForm settings = new LinkSettingsForm(pdfView, e.InteractivityLink, page, false);
                settings.GetImagesFromRectangle += new EventHandler<RectangleSelectEventArgs>(settings_GetImagesFromRectangle);
                settings.FinishLinkCreation += new EventHandler<LinkCreateEventArgs>(settings_FinishLinkCreation);
                settings.ClearOnCancel += new EventHandler<EventArgs>(settings_ClearOnCancel);
                settings.Show(this);
            }
        }

        private void pdfView_CustomShapeLinkToEdit(object sender, InteractivityEventArgs e)
        {
            // Same one-dialog rule as for adding, but the dialog opens in edit mode and its save
            // goes to settings_FinishLinkEditation.
            Page page = pdfDoc.GetPage(e.InteractivityLink.Page);
            
            //exist already setings screen
            bool exist = false;
            foreach (Form ownedF in this.OwnedForms)
            {
                if (ownedF is LinkSettingsForm)
                    exist = true;
            }
            
            if (!exist)
            {

                // Edit mode also passes tool mode changes back through settings_ToolModeChanged.
                LinkSettingsForm settings = new LinkSettingsForm(pdfView, e.InteractivityLink, page, true);
                settings.GetImagesFromRectangle += new EventHandler<RectangleSelectEventArgs>(settings_GetImagesFromRectangle);
                settings.FinishLinkCreation += new EventHandler<LinkCreateEventArgs>(settings_FinishLinkEditation);
                settings.ToolModeChanged += new EventHandler<ToolModeEventArgs>(settings_ToolModeChanged);

                settings.Show(this);
            }
            // Runs even when a dialog was already open, so an edit request always leaves the
            // viewer in Pan mode.
            SetToolMode(IBsettings.CustomToolMode.Pan);
        }

        private void pdfView_CustomShapeHit(object sender, InteractivityEventArgs e)
        {
            // Also reached from a pick in the multilink dialog, which passes an added link's
            // target as a Link.
            Link link = e.InteractivityLink;
            switch (e.InteractivityLink.LinkType)
            { 
                // Plain shapes and any type not listed fall back to opening the target file with
                // the shell.
                case LinkTypeEnum.CustomShape:
                    DefaultExecute(link);
                    break;
                case LinkTypeEnum.Document:
                    DocumentExecute(link);
                    break;
                // Both navigation kinds share one handler, which tells a page in this book from
                // another book by Ean.
                case LinkTypeEnum.CustomShapeNavigation:
                    CustomShapeNavigationExecute(link);
                    break;
                case LinkTypeEnum.Navigation:
                    CustomShapeNavigationExecute(link);
                    break;
                case LinkTypeEnum.Web:
                    if (IBsettings.IsConnected)
                        WebExecute(link);
                    else                    
                        OfflineWebExecute(link);                        
                    break;
                case LinkTypeEnum.SoundToPlay:
                    // Audio plays inside this program instead of an external one.
                    SoundToPlayExecute(link);
                    break;
                default:
                    DefaultExecute(link);
                    break;
            }
        }
        
        private void ImageExecute(Link link)
        {
            // Same command line as the first image in btn_MouseClick: total count is added links
            // plus one, index 1. AddedLinks must not be null here, as its Count is read.
            string param = "\"" + IBsettings.OpenedBookDir + @"\" + link.Path + "\" " + (link.AddedLinks.Count + 1).ToString() + " 1";
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + @"Illustration.exe", param);
                startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Process.Start(startInfo);
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Opens the file with the program the shell links to its type; launch errors are ignored.
        /// </summary>
        private static void DefaultExecute(Link link)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(IBsettings.OpenedBookDir + @"\" + link.Path);
                startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Process.Start(startInfo);
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        private static void SoundToPlayExecute(Link link)
        {
            // Stops whatever is playing first, so only one sound plays at a time.
            MultimediaDataLoader md = MultimediaDataLoader.MultimediaDataLoaderInstance;
            md.StopAudio();
            md.PlayAudio(IBsettings.OpenedBookDir + @"\" + link.Path);
        }

        /// <summary>
        /// Existing PDFs open in the light viewer; anything else, or a missing file, goes to the
        /// shell.
        /// </summary>
        private static void DocumentExecute(Link link)
        {
            try
            {
                FileInfo fInfo = new FileInfo(IBsettings.OpenedBookDir + @"\" + link.Path);
                // The extension compare is exact: "file.PDF" does not match and goes to the shell
                // branch.
                if (fInfo.Exists && fInfo.Extension == ".pdf")
                {
                    // The quoted path is followed by a space; the viewer is named without a
                    // folder, so it is found by the normal process search rules, not through the
                    // working directory set below.
                    string param = "\"" + IBsettings.OpenedBookDir + @"\" + link.Path + "\" ";
                    ProcessStartInfo startInfo = new ProcessStartInfo("IBookLightViewer.exe", param);
                    startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    Process.Start(startInfo);
                }
                else
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(IBsettings.OpenedBookDir + @"\" + link.Path);
                    startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    Process.Start(startInfo);
                }
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Same as DocumentExecute but for the link's saved offline copy.
        /// </summary>
        private static void OfflineWebExecute(Link link)
        {
            try
            {
                FileInfo fInfo = new FileInfo(IBsettings.OpenedBookDir + @"\" + link.OfflineFile);
                if (fInfo.Exists && fInfo.Extension == ".pdf")
                {
                    string param = "\"" + IBsettings.OpenedBookDir + @"\" + link.OfflineFile + "\" ";
                    ProcessStartInfo startInfo = new ProcessStartInfo("IBookLightViewer.exe", param);
                    startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    Process.Start(startInfo);
                }
                else
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(IBsettings.OpenedBookDir + @"\" + link.OfflineFile);
                    startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    Process.Start(startInfo);
                }
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        private static void WebExecute(Link link)
        {
            try
            {   //if incorrect hiperlink
                // A path with no dot is treated as an id, not an address, and turned into a
                // redirect address from the book EAN and that id.
                if ( ! link.Path.Contains("."))
                {
                    // This writes into the link itself; the new path contains dots, so a second
                    // call uses it as it is.
                    link.Path = "http://www.publisher.example/redirect.php?ean=" + IBsettings.BookEan + "&id_odkazu=" + link.Path;
                }

                // The address is opened with the shell, which passes it to the default browser.
                ProcessStartInfo startInfo = new ProcessStartInfo(link.Path);
                startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Process.Start(startInfo);
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        private void CustomShapeNavigationExecute(Link link)
        {
            

            // Same EAN means a page in this book; any other EAN means another book.
            if (link.Ean == IBsettings.BookEan) //the same book, the same book type
            {
                // The page shown now is where the back button will return to.
                int backNavPage = pdfView.GetCurrentPage();
                int navPage = link.LinkToPageNr;
                int backBtnDisplayPage = navPage;

                // Turns the target into the page that starts its spread and picks the page the
                // back button is drawn on. With IsOddFirstPage and target 20, navPage and
                // backBtnDisplayPage both become 21. Without it, navPage becomes 19 and
                // backBtnDisplayPage stays 20.
                if (IBsettings.IsOddFirstPage)
                {
                    backBtnDisplayPage = backBtnDisplayPage + 1; //increment for backbtn display
                    if (navPage % 2 == 0)
                    {
                        navPage++;
                    }
                }
                else
                {
                    if (navPage % 2 == 0)
                    {
                        navPage--;
                    }
                }
                // Clears drawing on the viewer before the jump.
                pdfView.ClearWindow();
                pdfView.SetCurrentPage(navPage);
                OnPageChanged(new EventArgs());

                // The rebuild must come before the back button is added, because RemoveButtons
                // would remove it too.
                RemoveButtons();
                RenewButtons();

                //every nav link has back button
                CreateBackBtn(link, backBtnDisplayPage, backNavPage);

            }
            else
            {
                //search for book with a new ean
                string bookPath = XMLHandler.ReadPathOfBook(link.Ean);
                // A book found by EAN is opened through BookToOpen, with the link's target page.
                if (!string.IsNullOrEmpty(bookPath))//book was found
                {
                    // This form does not open the other book itself; the listener does.
                    BookToOpenEventArgs args = new BookToOpenEventArgs(bookPath, link.LinkToPageNr);
                    OnBookToOpen(args);
                }
                else //default link action 
                {
                    try
                    {
                        // With no known book for that EAN, the link's own file is opened in the
                        // light viewer instead.
                        string param = "\"" + IBsettings.OpenedBookDir + @"\" + link.Path + "\" ";
                        ProcessStartInfo startInfo = new ProcessStartInfo("IBookLightViewer.exe", param);
                        startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        Process.Start(startInfo);
                    }
                    catch (ObjectDisposedException) { }
                    catch (System.ComponentModel.Win32Exception) { }
                    catch (ArgumentException) { }
                    catch (InvalidOperationException) { }
                }
            } 
        }

        /// <summary>
        /// Adds a single back button at a fixed page position, chosen by page side: odd-first pages
        /// get 550, the others 68, always with 46.
        /// </summary>
        private void CreateBackBtn(Link link, int backBtnDisplayPage, int backNavPage)
        {
            LinkButton backLink;
            if (IBsettings.IsOddFirstPage)
            {
                // Page 1 is moved to 2. Then (page - 1) even means an odd page: 21 takes 550, and
                // 4 takes 68.
                if (backBtnDisplayPage == 1)
                {
                    backBtnDisplayPage++;
                }
                if ((backBtnDisplayPage-1) % 2 == 0)
                {
                    backLink = new LinkButton(link.LinkID, link.LayerID, LinkTypeEnum.BackNavigation, backBtnDisplayPage,
                        550, 46, link.Page.ToString(),
                         link.Ean, backNavPage, "");
                }
                else
                {
                    backLink = new LinkButton(link.LinkID, link.LayerID, LinkTypeEnum.BackNavigation, backBtnDisplayPage,
                        68,
                        46, link.Page.ToString(),
                         link.Ean, backNavPage, "");
                }
            }
            else
            {
                // Without odd-first, odd pages take 550 and even pages 68, as in the branch above.
                if (backBtnDisplayPage % 2 != 0)
                {
                    backLink = new LinkButton(link.LinkID, link.LayerID, LinkTypeEnum.BackNavigation, backBtnDisplayPage,
                        550, 46, link.Page.ToString(),
                         link.Ean, backNavPage, "");
                }
                else
                {
                    backLink = new LinkButton(link.LinkID, link.LayerID, LinkTypeEnum.BackNavigation, backBtnDisplayPage,
                        68, 46, link.Page.ToString(),
                         link.Ean, backNavPage, "");
                }
            }

            // Given the standard size and then resized for zoom and placed like any link button.
            backLink.Size = new Size(IBsettings.ImageLinkBtnWidth, IBsettings.ImageLinkBtnHeight);
            backLink.FlatStyle = FlatStyle.Flat;
            backLink.BackgroundImage = new Bitmap(Resources.skok_zpet);
            backLink.BackgroundImageLayout = ImageLayout.Stretch;
            // Only Click is wired, not the drag handlers, so a back button cannot be moved or
            // edited.
            backLink.Click += new EventHandler(backBtn_Click);
            // Resize before placement, so placement uses the zoomed size.
            UpdateBtnSize(backLink);
            backLink.SetNewLocation(pdfView);
            Controls.Add(backLink);
            backLink.BringToFront();
        }

        /// <summary>
        /// Opens the link's file with the shell, like DefaultExecute.
        /// </summary>
        private static void CustomShapeExecute(Link link)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(IBsettings.OpenedBookDir + @"\" + link.Path);
                startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                Process.Start(startInfo);
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Called by the settings dialog in create mode with the finished link.
        /// </summary>
        void settings_FinishLinkCreation(object sender, LinkCreateEventArgs e)
        {
            // Written first, then links reloaded for the current spread; buttons are not rebuilt
            // here.
            LinkManager.WriteLink(e.CreatedLink);
            RenewLinks();
            this.Refresh();
            this.BringToFront();
        }

        /// <summary>
        /// Called by the settings dialog in edit mode.
        /// </summary>
        void settings_FinishLinkEditation(object sender, LinkCreateEventArgs e)
        {
            LinkManager.UpdateLink(e.CreatedLink, 0, 0);//nové souřadnice se neaktualizují
            RenewLinks();
            // Brings the main window forward before this form.
            MdiParent.Activate();
            this.Refresh();
            this.BringToFront();
        }

        void settings_GetImagesFromRectangle(object sender, RectangleSelectEventArgs e)
        {
            // With a rectangle, images in it are extracted; without one, the user is put in block
            // select mode to draw one.
            if (e.SelectionRectangle != null)
                pdfView.ExtractImagesFromRectangle(e.SelectionRectangle);
            else
            {
                // The cross cursor marks the change to block select mode.
                IBsettings.toolMode = IBsettings.CustomToolMode.BlockSelect;
                pdfView.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Passes the dialog's chosen mode to SetToolMode, which also sets the viewer's tool.
        /// </summary>
        void settings_ToolModeChanged(object sender, ToolModeEventArgs e)
        {
            this.SetToolMode(e.CustomToolMode);
        }

        void settings_ClearOnCancel(object sender, EventArgs e)
        {
            // Clears what was drawn while the link was being set up.
            pdfView.ClearWindow();
            this.Refresh();
        }
        #endregion

        #region FormEvents

        /// <summary>
        /// Opens the layer dialog without blocking and listens for its changes.
        /// </summary>
        internal void OpenLayerManager()
        {
            LayerManagerForm layerManagerFrm = new LayerManagerForm(this.layerManager);
            // Handlers are added after Show; the dialog raises nothing during Show.
            layerManagerFrm.Show(this);

            //eventhendlers
            layerManagerFrm.LayerToChange += new EventHandler<LayerChangeEventArgs>(layerManagerFrm_LayerToChange);
            layerManagerFrm.LayerToSelect += new EventHandler<LayerChangeEventArgs>(layerManagerFrm_LayerToSelect);
            layerManagerFrm.LayerRemoved += new EventHandler<EventArgs>(layerManagerFrm_LayerRemoved);
        }

        /// <summary>
        /// After a layer is removed all buttons are rebuilt.
        /// </summary>
        private void layerManagerFrm_LayerRemoved(object sender, EventArgs e)
        {
            RemoveButtons();
            RenewButtons();
        }

        void layerManagerFrm_LayerToSelect(object sender, LayerChangeEventArgs e)
        {
            OnLayerIsSelected(e);
        }

        /// <summary>
        /// Hiding a layer removes only that layer's buttons. Showing one rebuilds all buttons
        /// after removing the old ones.
        /// </summary>
        void layerManagerFrm_LayerToChange(object sender, LayerChangeEventArgs e)
        {
            //set visibility/invisibility of buttons on the appropriate layers
            if (!e.LayerEvidenceArg.LayerVisibility)
            {
                // Only buttons of hidden layers are removed; the rest stay.
                RemoveInvisibleButtons();
                // Reloads the link list without adding buttons.
                RenewLinks();
                
            }
            else
            {
                // A full rebuild is used because RenewButtons would add duplicates of buttons that
                // are still shown.
                RemoveButtons();
                RenewButtons();
            }

            // Repaints the viewer under the changed buttons.
            pdfView.Refresh();
        }

        internal void ZoomIn()
        {
            // Each step multiplies zoom by 1.2: 1.0 becomes 1.2, then 1.44.
            pdfView.SetZoom(pdfView.GetZoom() * 1.2);
            pdfView.LastZoom = pdfView.GetZoom();

            RefreshButtons();
        }

        internal void ZoomOut()
        {
            // Dividing by the same 1.2 undoes one ZoomIn: 1.44 goes back to 1.2.
            pdfView.SetZoom(pdfView.GetZoom() / 1.2);
            pdfView.LastZoom = pdfView.GetZoom();

            RefreshButtons();
        }

        internal void ZoomToOnePageWidth()
        {
            // Sets zoom to page width, then stores the new zoom like the other zoom methods.
            pdfView.ZoomToPageWidth();
            pdfView.LastZoom = pdfView.GetZoom();

            RefreshButtons();
        }

        internal void FirstPage()
        {
            // Works in the main part, up to LastPage; pages above it are reached only through the
            // two part pages.
            if (GetCurrentPage() <= IBsettings.LastPage)
            {
                // The page before the jump is kept for the back button.
                int currPage = pdfView.GetCurrentPage();

                this.pdfView.ClearWindow();
                this.pdfView.GotoFirstPage();
                OnPageChanged(new EventArgs());
                this.RemoveButtons();
                this.RenewButtons();

                //create back button
                Link backToCp = new Link(0, currPage, LayerManager.ActiveLayerID,
                    LinkTypeEnum.Navigation, "NavPage", "", currPage, IBsettings.BookEan, 0, 0, "Zpět");
                // The back button uses a link made up here with id 0, pointing to the page before
                // the jump, and is drawn on the new current page.
                this.CreateBackBtn(backToCp, this.pdfView.GetCurrentPage(), currPage);
            }
            else if (GetCurrentPage() == IBsettings.SecondPartPage)
            {
                // From the second part's page, jumps to the first part's page.
                this.pdfView.ClearWindow();
                this.pdfView.SetCurrentPage(IBsettings.FirstPartPage);
                OnPageChanged(new EventArgs());
                this.RemoveButtons();
                this.RenewButtons();
            }
        }

        internal void PrevPage()
        {
            // Back is allowed inside the main part and from the second part's page.
            if (GetCurrentPage() <= IBsettings.LastPage || GetCurrentPage() == IBsettings.SecondPartPage)
            {
                this.pdfView.ClearWindow();
                this.pdfView.GotoPreviousPage();
                OnPageChanged(new EventArgs());
                this.RemoveButtons();
                this.RenewButtons();
            }
        }

        internal void NextPage()
        {
            // Forward is allowed while the next page is within LastPage, or from the first part's
            // page.
            if (pdfView.GetCurrentPage() + 1 <= IBsettings.LastPage || GetCurrentPage() == IBsettings.FirstPartPage)
            {
                this.pdfView.ClearWindow();
                this.pdfView.GotoNextPage();
                OnPageChanged(new EventArgs());
                this.RemoveButtons();
                this.RenewButtons();

            }
        }

        internal void LastPage()
        {
            // Jumps to LastPage only if the page after the current one is within LastPage.
            if (pdfView.GetCurrentPage() + 1 <= IBsettings.LastPage)
            {
                int currPage = pdfView.GetCurrentPage();

                this.pdfView.ClearWindow();
                this.pdfView.SetCurrentPage(IBsettings.LastPage);
                OnPageChanged(new EventArgs());
                this.RemoveButtons();
                this.RenewButtons();
                //create back button
                Link backToCp = new Link(0, currPage, LayerManager.ActiveLayerID,
                    LinkTypeEnum.Navigation, "NavPage", "", pdfView.GetCurrentPage(), IBsettings.BookEan, 0, 0, "Zpět");
                // The back button goes on the new page and returns to the page before the jump.
                this.CreateBackBtn(backToCp, this.pdfView.GetCurrentPage(), currPage);
            }
            else if (GetCurrentPage() == IBsettings.FirstPartPage)
            {
                this.pdfView.ClearWindow();
                // From the first part's page, goes to the second part's page.
                this.pdfView.SetCurrentPage(IBsettings.SecondPartPage);
                OnPageChanged(new EventArgs());
                this.RemoveButtons();
                this.RenewButtons();
            }
        }

        /// <summary>
        /// No range check or spread adjustment; the viewer receives the page as given.
        /// </summary>
        internal void SetPage(int pageNum)
        {
            this.pdfView.ClearWindow();
            this.pdfView.SetCurrentPage(pageNum);
            OnPageChanged(new EventArgs());
            this.RemoveButtons();
            this.RenewButtons();
        }

        internal int GetCurrentPage()
        {
            return pdfView.GetCurrentPage();
        }

        internal int GetNumberOfPages()
        {
            // Page count is the LastPage setting, not the document's page count.
            return IBsettings.LastPage;
        }

        internal void SetFitPage()
        {
            // Sets fit page mode and stores the new zoom like the zoom methods.
            pdfView.SetPageViewMode(PDFView.PageViewMode.e_fit_page);
            pdfView.LastZoom = pdfView.GetZoom();
        }

        private void BookmarkTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Expects each tree node's Tag to hold a Bookmark.
            Bookmark bm = (Bookmark)e.Node.Tag;
            pdftron.PDF.Action action = bm.GetAction();
            // Only valid GoTo actions move the page; other bookmark actions are ignored.
            if (action.IsValid() && action.GetType() == pdftron.PDF.Action.Type.e_GoTo)
            {
                pdftron.PDF.Destination dest = action.GetDest();
                Page page = dest.GetPage();
                // Page changes here do not raise PageChanged or rebuild buttons.
                pdfView.SetCurrentPage(page.GetIndex());
            }
        }

        /// <summary>
        /// Given to the viewer as its page-change callback; it does nothing.
        /// </summary>
        internal static void UpdateStatusBar(int current_page, int num_pages, object data)
        {
        }

        /// <summary>
        /// Overridden with no base call, so the Activated event of this form is never raised.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
        }

        internal void SetToolMode(IBsettings.CustomToolMode toolMode)
        {
            IBsettings.toolMode = toolMode;

            // Pan maps to the viewer's annotation edit tool; every other mode uses the viewer's
            // custom tool, with the exact mode kept in IBsettings.toolMode for the button
            // handlers.
            if (toolMode == IBsettings.CustomToolMode.Pan)
                pdfView.SetToolMode(PDFView.ToolMode.e_annot_edit);
            else
                pdfView.SetToolMode(PDFView.ToolMode.e_custom);
        }
        #endregion

        #region PDFView

        /// <summary>
        /// Size changes only move and resize existing buttons.
        /// </summary>
        private void pdfView_SizeChanged(object sender, EventArgs e)
        {
            RefreshButtons();
        }

        /// <summary>
        /// Repositions buttons when the viewer asks, without reloading links.
        /// </summary>
        private void pdfView_PositionsRefresh(object sender, EventArgs e)
        {
            RefreshButtons();
        }

        /// <summary>
        /// A full reload: listeners are told of the page change before the buttons are rebuilt.
        /// </summary>
        private void pdfView_ControlsRenew(object sender, EventArgs e)
        {
            OnPageChanged(new EventArgs());
            this.RemoveButtons();
            this.RenewButtons();
        }

        #endregion

        //helper methods

        #region ButtonMethods

        private void RenewLinks()
        {
            // Loads links for both pages of the facing spread: the current page and the next.
            int currPage = pdfView.GetCurrentPage();
            linkManager.GetLinks(currPage, true, layerManager);
            // The first call passes true and the second false; the flag is passed through to
            // GetLinks as given.
            linkManager.GetLinks(currPage + 1, false, layerManager);
        }

        internal void RenewButtons()
        {
            // The button list always comes from freshly loaded links.
            RenewLinks();

            //adding buttons for links
            LayerEvidence currLayerEvidence;
            // A link gets a button only if its type is listed in LinkTypeInfoList as visible, it
            // is not a custom shape type (those are drawn by the viewer), and its layer is known
            // and visible.
            foreach (Link link in linkManager.LinkList)
            {
                foreach (LinkTypeInfo linkInfo in linkManager.LinkTypeInfoList)
                {
                    if (link.LinkType != LinkTypeEnum.CustomShape && link.LinkType != LinkTypeEnum.CustomShapeNavigation
                        && linkInfo.Type == link.LinkType && linkInfo.Visible)
                    {
                        //find appropriate layer evidance of a link
                        currLayerEvidence = null;
                        // Layer lookup is linear; if two entries had the same id, the last one
                        // wins.
                        foreach (LayerEvidence layerEvidence in layerManager.LayersEvidence)
                        {
                            if (layerEvidence.LayerID == link.LayerID)
                                currLayerEvidence = layerEvidence;
                        }
                        // Links whose layer is not in the layer list get no button.
                        if (currLayerEvidence != null && currLayerEvidence.LayerVisibility)
                        {
                            // Each button is added on top so it sits above the viewer.
                            LinkButton linkBtn = CreateLinkButton(link);
                            this.Controls.Add(linkBtn);
                            linkBtn.BringToFront();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves and resizes every link button after zoom, scroll or size changes, keeping each
        /// button's link.
        /// </summary>
        internal void RefreshButtons()
        {
            foreach (Control ctrl in this.Controls)
            {
                LinkButton linkBtn = ctrl as LinkButton;
                if (linkBtn != null)
                {
                    // Placement first, then size for the current zoom.
                    linkBtn.SetNewLocation(pdfView);
                    UpdateBtnSize(linkBtn);
                }
            }
        }
        
        /// <summary>
        /// Removes and disposes every LinkButton on the form, back buttons included, and leaves
        /// other controls.
        /// </summary>
        internal void RemoveButtons()
        {
            bool delete = true;

            // The scan restarts after each removal, since removing a control while iterating the
            // control collection would break the loop.
            while (delete)
            {
                LinkButton foundBtn = null;
                // delete is reset for each control, so it ends true only when a LinkButton is
                // found.
                foreach (Control ctrl in this.Controls)
                {
                    LinkButton linkButton = ctrl as LinkButton;
                    delete = false;
                    if (linkButton != null)
                    {
                        foundBtn = linkButton;
                        delete = true;
                        break;
                    }
                }
                if (delete)
                {
                    // Removed from the form first, then disposed with its image and font.
                    this.Controls.Remove(foundBtn);
                    DisposeRemovedButton(foundBtn);
                }
            }

        }

        /// <summary>
        /// A removed button is never shown again: its picture, own font and window go with it;
        /// the shared default font of a button never sized stays.
        /// </summary>
        private static void DisposeRemovedButton(LinkButton button)
        {
            if (button.BackgroundImage != null)
                button.BackgroundImage.Dispose();
            if (button.Font != Control.DefaultFont)
                button.Font.Dispose();
            button.Dispose();
        }

        /// <summary>
        /// Set visibility/invisibility of buttons on the appropriate layers
        /// </summary>
        private void RemoveInvisibleButtons()
        {
            // Same restart loop as RemoveButtons, but a button is taken only if its layer is known
            // and hidden.
            bool delete = true;
            while (delete)
            {
                LinkButton foundBtn = null;
                foreach (Control ctrl in this.Controls)
                {
                    LinkButton linkButton = ctrl as LinkButton;
                    delete = false;
                    if (linkButton != null)
                    {
                        // Buttons of layers missing from the list stay.
                        LayerEvidence layerEvidence = GetLayerEvidence(linkButton.BtnLink.LayerID);
                        if (layerEvidence != null)
                        {
                            if (!layerEvidence.LayerVisibility)
                            {
                                foundBtn = linkButton;
                                delete = true;
                                break;
                            }
                        }
                    }
                }
                if (delete)
                {
                    this.Controls.Remove(foundBtn);
                    DisposeRemovedButton(foundBtn);
                }
            }
        }

        /// <summary>
        /// Find the specified layer ev.
        /// </summary>
        private LayerEvidence GetLayerEvidence(int layerID)
        {
            // Returns the first match, or null when no layer has that id.
            foreach (LayerEvidence layerEv in layerManager.LayersEvidence)
            {
                if (layerEv.LayerID == layerID)
                {
                    return layerEv;
                }
            }
            return null;
        }

        private LinkButton CreateLinkButton(Link link)
        {
            // The button takes its page position from the link.
            LinkButton btn = new LinkButton(link, link.XLocation, link.YLocation);

            // The name joins link id and page, for example link 12 on page 7 gives
            // "12_P_7LinkBtn".
            btn.Name = link.LinkID.ToString() + "_P_" + link.Page.ToString() + "LinkBtn";

            // A base size at zoom 1; UpdateBtnSize below sets the zoomed size.
            btn.Size = new Size(IBsettings.ImageLinkBtnWidth, IBsettings.ImageLinkBtnHeight);
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btn.FlatAppearance.MouseOverBackColor = Color.Transparent;

            //select icon
            switch (btn.BtnLink.LinkType)
            {
                // Each type gets its icon; any type without a case here keeps no background image.
                case LinkTypeEnum.Document:
                    btn.BackgroundImage = new Bitmap(Resources.dokument);
                    break;
                case LinkTypeEnum.ExcerciseBook:
                    btn.BackgroundImage = new Bitmap(Resources.cviceni_cervena);
                    break;
                case LinkTypeEnum.ExcerciseSheet:
                    btn.BackgroundImage = new Bitmap(Resources.cviceni_modra);
                    break;
                case LinkTypeEnum.ExcerciseOther:
                    btn.BackgroundImage = new Bitmap(Resources.cviceni_seda);
                    break;
                case LinkTypeEnum.Test:
                    btn.BackgroundImage = new Bitmap(Resources.test);
                    break;
                // The icon shows whether the web link will open online or use its offline copy.
                case LinkTypeEnum.Web:
                    if (IBsettings.IsConnected)
                        btn.BackgroundImage = new Bitmap(Resources.internet);
                    else
                        btn.BackgroundImage = new Bitmap(Resources.internet_offline);
                    break;
                // The icon tells a jump inside this book from a jump to another book by EAN.
                case LinkTypeEnum.Navigation:
                    if (btn.BtnLink.Ean == IBsettings.BookEan)
                        btn.BackgroundImage = new Bitmap(Resources.skok_mistni);
                    else
                        btn.BackgroundImage = new Bitmap(Resources.skok_pryc);
                    break;
                case LinkTypeEnum.Image:
                    btn.BackgroundImage = new Bitmap(Resources.obrazek);
                    break;
                case LinkTypeEnum.Audio:
                    btn.BackgroundImage = new Bitmap(Resources.audio);
                    break;
                case LinkTypeEnum.Video:
                    btn.BackgroundImage = new Bitmap(Resources.video);
                    break;
                case LinkTypeEnum.Animation:
                    btn.BackgroundImage = new Bitmap(Resources.animace);
                    break;
                case LinkTypeEnum.Interactive:
                    btn.BackgroundImage = new Bitmap(Resources.animace_interaktivni);
                    break;
            }

            // Stretched, so the icon fills the button at every zoom.
            btn.BackgroundImageLayout = ImageLayout.Stretch;
            // Every link button gets these six handlers; they tell run, drag and edit apart by
            // IBsettings.toolMode.
            btn.MouseClick += new MouseEventHandler(btn_MouseClick);
            btn.MouseDown += new MouseEventHandler(btn_MouseDown);
            btn.MouseMove += new MouseEventHandler(btn_MouseMove);
            btn.MouseUp += new MouseEventHandler(btn_MouseUp);
            btn.MouseEnter += new EventHandler(btn_MouseEnter);
            btn.MouseLeave += new EventHandler(btn_MouseLeave);

            // Sized before placement, like the back button.
            UpdateBtnSize(btn);
            btn.SetNewLocation(pdfView);

            return btn;
        }

        private void AddNextAddedLink(Link link)
        {
            // The link must have text first; otherwise only the error box is shown and nothing is
            // added.
            if (!string.IsNullOrEmpty(link.TextInfo))
            {
                AddedLink addedLink = null;
                string path = null;
                string ean = null;
                string textInfo = null;
                // -1 means no target page; only the navigation case sets it.
                int pageNr = -1;

                // Each file type copies the chosen file into Media\L<active layer>\<folder> of the
                // book and keeps the relative path; a failed copy leaves path null, so nothing is
                // written.
                switch (link.LinkType)
                {
                    case LinkTypeEnum.ExcerciseBook:
                    case LinkTypeEnum.ExcerciseSheet:
                    case LinkTypeEnum.ExcerciseOther:
                        // The filter shows all files for exercises.
                        linkFileOpenFileDialog.Filter = "Cvičení (*.*)|*.*;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            // The dialog can change the process's current directory, so it is set
                            // back to the application folder.
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4,4), true);
                                // The suggested text is the file name minus its last four
                                // characters, so "lesson.mp3" gives "lesson"; cancel adds nothing.
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    // The folder is created if it does not exist.
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + 
                                        layerManager.ActiveLayerID + @"\Cviceni");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        // Copies with overwrite, so a file with the same name in
                                        // that folder is replaced.
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + fInfo.Name, true);
                                        // Sets the attributes of the chosen source file.
                                        fInfo.Attributes = FileAttributes.Normal;
                                        // The stored path is relative to the book folder, as
                                        // DeleteLinkData and the executors expect.
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Cviceni\" + fInfo.Name;
                                    }
                                    catch (ArgumentException) { }
                                    catch(System.Security.SecurityException) { }
                                    catch(PathTooLongException) { }
                                    catch(IOException) { }
                                    catch(NotSupportedException) { }
                                    catch(UnauthorizedAccessException) { }
                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                    case LinkTypeEnum.Test:
                        linkFileOpenFileDialog.Filter = "Testy (*.*)|*.*;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4, 4), true);
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" +
                                        layerManager.ActiveLayerID + @"\Testy");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + fInfo.Name, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Testy\" + fInfo.Name;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                    
                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                    case LinkTypeEnum.Web:
                        {
                            // Web links are the only kind built inside the case; offlinePath stays
                            // empty if the PDF copy fails, and the link is still made.
                            string offlinePath = "";
                            AddedHyperlinkDialog hyperlinkDialog = new AddedHyperlinkDialog();
                            if (hyperlinkDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + layerManager.ActiveLayerID + @"\OfflineWeb");
                                if (!dirInfo.Exists) dirInfo.Create();
                                try
                                {
                                    textInfo = hyperlinkDialog.TextInfo;
                                    FileInfo fInfo = new FileInfo(hyperlinkDialog.PdfToCopy);
                                    fInfo.CopyTo(dirInfo.FullName + @"\" + fInfo.Name, true);
                                    offlinePath = @"Media\L" + layerManager.ActiveLayerID + @"\OfflineWeb\" + fInfo.Name;
                                }
                                catch (ArgumentException) { }
                                catch (System.Security.SecurityException) { }
                                catch (PathTooLongException) { }
                                catch (IOException) { }
                                catch (NotSupportedException) { }
                                catch (UnauthorizedAccessException) { }


                                // ean is always empty at this point, so the book EAN is used.
                                if (String.IsNullOrEmpty(ean))
                                    ean = IBsettings.BookEan;
                                path = hyperlinkDialog.Hyperlink;
                                // A link is made only if the dialog gave an address.
                                if (!String.IsNullOrEmpty(path))
                                {
                                    addedLink = new AddedLink(LinkTypeEnum.Web, path, offlinePath, pageNr, ean, textInfo);
                                }
                                // Cleared so the common code below does not build a second link
                                // from the address.
                                path = null;
                            }
                            break;
                        }
                    case LinkTypeEnum.Navigation:
                        // Navigation copies no file; the dialog gives the page, the EAN and an
                        // optional PDF path.
                        AddedNavigationDialog addedNavigationDialog = new AddedNavigationDialog(link.LayerID, true);

                        if (addedNavigationDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            textInfo = addedNavigationDialog.TextInfo;
                            pageNr = addedNavigationDialog.PageNR;
                            ean = addedNavigationDialog.LinkEan;
                            // When the PDF path is empty, the NavLink case below may still create
                            // the link.
                            path = addedNavigationDialog.PdfPath;
                        }
                        break;
                    case LinkTypeEnum.Document:
                        linkFileOpenFileDialog.Filter = "Dokument (*.*)|*.*;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4, 4), true);
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + 
                                        layerManager.ActiveLayerID + @"\Dokument");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + fInfo.Name, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Dokument\" + fInfo.Name;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }

                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                    case LinkTypeEnum.Image:
                        // Accepts common image types and files already stored as .fro.
                        linkFileOpenFileDialog.Filter = "Obrázky (*.bmp, *.gif, *.jpeg, *.png, *.tiff, *.fro)|*.bmp;*.gif;*.jpeg;*.png;*.tiff;*.fro;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(Path.GetFileNameWithoutExtension(fInfo.Name), true);
                                // Here the name is cut at the real extension, so ".jpeg" files are
                                // handled too.
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    // Every image is stored with the .fro extension, whatever its
                                    // source type.
                                    string destName = Path.GetFileNameWithoutExtension(fInfo.Name) + ".fro";
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + 
                                        layerManager.ActiveLayerID + @"\Obrazky");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + destName, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Obrazky\" + destName;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }

                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                    case LinkTypeEnum.Audio:
                        // Audio is stored with the .frz extension.
                        linkFileOpenFileDialog.Filter = "Audio soubory (*.mp3, *.wma, *.wav, *.frz)|*.mp3;*.wma;*.wav;*.frz";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4, 4), true);
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    // Cuts the last four characters before adding .frz, so
                                    // "song.mp3" becomes "song.frz".
                                    string destName = fInfo.Name.Remove(fInfo.Name.Length - 4) + ".frz";
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + 
                                        layerManager.ActiveLayerID + @"\Audio");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + destName, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Audio\" + destName;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }

                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                    case LinkTypeEnum.Video:
                        // Video is stored as .frv in the Video folder.
                        linkFileOpenFileDialog.Filter = "Video soubory (*.mpg, *.avi, *wma, *.mov, *.frv)|*.mpg;*.avi;*.wma;*.mov;*.frv;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4, 4), true);
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    // "clip.avi" becomes "clip.frv".
                                    string destName = fInfo.Name.Remove(fInfo.Name.Length - 4) + ".frv";
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" +
                                        layerManager.ActiveLayerID + @"\Video");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + destName, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Video\" + destName;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                        }
                        break;
                    case LinkTypeEnum.Animation:
                        // Animations take the same file types and .frv extension as video, but go
                        // to the Animace folder.
                        linkFileOpenFileDialog.Filter = "Video soubory (*.mpg, *.avi, *wma, *.mov, *.frv)|*.mpg;*.avi;*.wma;*.mov;*.frv;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4, 4), true);
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    string destName = fInfo.Name.Remove(fInfo.Name.Length - 4) + ".frv";
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + 
                                        layerManager.ActiveLayerID + @"\Animace");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + destName, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Animace\" + destName;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }

                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                    case LinkTypeEnum.Interactive:
                        // Interactive animations accept .swf files only.
                        linkFileOpenFileDialog.Filter = "Interaktivní animace (*.swf)|*.swf;";
                        if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            FileInfo fInfo = new FileInfo(linkFileOpenFileDialog.FileName);
                            if (fInfo.Exists)
                            {
                                //copy to destination
                                TextInfoAddDialog addDlg = new TextInfoAddDialog(fInfo.Name.Remove(fInfo.Name.Length - 4, 4), true);
                                if (addDlg.ShowDialog(this) == DialogResult.OK)
                                {
                                    textInfo = addDlg.TextInfo;
                                    DirectoryInfo dirInfo = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" +
                                        layerManager.ActiveLayerID + @"\Interaktivni");
                                    if (!dirInfo.Exists) dirInfo.Create();

                                    try
                                    {
                                        // Stored as .frf: "game.swf" becomes "game.frf".
                                        string destName = fInfo.Name.Remove(fInfo.Name.Length - 4) + ".frf";
                                        fInfo.CopyTo(dirInfo.FullName + @"\" + destName, true);
                                        path = @"Media\L" + layerManager.ActiveLayerID + @"\Interaktivni\" + destName;
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }

                                }//else nothing else - nothing change                            
                            }
                        }
                        break;
                }
                // A set path from any case leads to an added link with the link's own type and no
                // offline file.
                if (!string.IsNullOrEmpty(path))
                {
                    // An EAN from the navigation dialog is kept; every other type gets the open
                    // book's EAN.
                    if (string.IsNullOrEmpty(ean)) ean = IBsettings.BookEan;
                    addedLink = new AddedLink(link.LinkType, path, "", pageNr, ean, textInfo);
                }
                else if (pageNr != -1 && ean == IBsettings.BookEan)//navigation, pdf is empty, nav link to the same pdf file
                {
                    // A navigation target in this book with no PDF path gets the marker path
                    // "NavLink"; a navigation target in another book with no path gives no link.
                    path = "NavLink";
                    addedLink = new AddedLink(link.LinkType, path, "", pageNr, ean, textInfo);
                }

                if (addedLink != null)
                {
                    List<AddedLink> addList = new List<AddedLink>();
                    addList.Add(addedLink);
                    // Written as a one-item list under the parent's LinkID; the caller then
                    // reloads the combo and buttons.
                    LinkManager.WriteAddedLink(addList, link.LinkID);
                }

            }
            else
            {
                // The same message text is used for the box's caption and body.
                MessageBox.Show(this, IBookComposer.Properties.Messages.EmptyTextInfoLong, IBookComposer.Properties.Messages.EmptyTextInfoLong, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void UpdateBtnSize(LinkButton linkBtn)
        {
            //change button size
            double zoom = pdfView.GetZoom();

            // Scales the base size by zoom: 32 x 32 at zoom 1.5 becomes 48 x 48; the cast cuts
            // fractions.
            int width = (int)(IBsettings.ImageLinkBtnWidth * zoom);
            int height = (int)(IBsettings.ImageLinkBtnHeight * zoom);
            linkBtn.Size = new Size(width, height);

            //change button font size
            Font oldFont = linkBtn.Font;
            // The font scales with zoom as well; a new Font object is made on every call.
            linkBtn.Font = new Font("Courier", IBsettings.DefaultNavigationBtnFontSize * (float)zoom, FontStyle.Bold, GraphicsUnit.Point);
            // A new button still shows the shared default font, which stays; its own older font goes.
            if (oldFont != Control.DefaultFont)
                oldFont.Dispose();
            linkBtn.TextAlign = ContentAlignment.BottomCenter;
        }
        #endregion

        #region Search Methods

        //shows the page with the found words and starts drawing circles around them
        private void SelectTextInRectangle(List<SearchedWordContext> searchedWordsContext)
        {
            //clear window and selection first
            pdfView.ClearWindow();

            //set page and context
            int page = searchedWordsContext[0].Page;
            // An even hit page is moved back one, to the page that starts its spread; this ignores
            // IsOddFirstPage.
            if (page % 2 == 0)
                page--;

            // The page is set before the hits, so the first repaint can draw the hits on the right
            // page.
            pdfView.SetCurrentPage(page);
            OnPageChanged(new EventArgs());
            
            // Kept on the viewer for drawing and for F3, which continues from these hits.
            pdfView.searchedWordsContext = searchedWordsContext;
            pdfView.isTextSelected = true;

            this.RemoveButtons();
            this.RenewButtons();
            // Resets the animation: circles start from the setting's count and the iteration count
            // from 0.
            pdfView.CirclesCounter = IBsettings.StartCirclesCount;
            pdfView.IterationsCounter = 0;
            pdfView.Invalidate();
            // Ticks every 10 ms by the interval set in InitializeComponent.
            circlesDrawTimer.Start();
        }

        /// <summary>
        /// Circles around searched word drawing, maximal number of circles is set in settings.
        /// </summary>
        private void circlesDrawTimer_Tick(object sender, EventArgs e)
        {
            // While IterationsCounter is at most 2, each tick repaints the viewer and adds one
            // circle.
            if (pdfView.IterationsCounter <= 2)
            {
                this.pdfView.Invalidate();
                pdfView.CirclesCounter = pdfView.CirclesCounter + 1;
            }

            // The timer stops only when IterationsCounter is exactly 2 and the circle count is
            // above the set maximum; this method itself never changes IterationsCounter.
            if (pdfView.IterationsCounter == 2 && pdfView.CirclesCounter > IBsettings.MaxNumberOfCirclesAroundSearchedWord)
            {
                // Stops the timer and repaints the form so the animation ends.
                this.circlesDrawTimer.Stop();
                this.Invalidate();
                circlesDrawTimer.Enabled = false;
            }
        }
        #endregion
    }
}
