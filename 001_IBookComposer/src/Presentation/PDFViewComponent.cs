/*
 * Draws editing overlays on top of a rendered PDF book page and turns mouse, wheel and key input
 * into link editing: drawing shape rectangles, dragging rectangles and corners, placing button
 * links, alignment lines, zooming and page turns. The static IBsettings.toolMode chooses which
 * MouseDown, MouseMove and MouseUp helper runs, and several helpers change that mode themselves,
 * so one gesture can start in one mode and end in another: a finished shape drag enters Precise
 * mode, and a press on an alignment line enters LeadYMove or LeadXMove. Mouse handlers write
 * shared fields such as customShapeRectangles, the precise-mode handles, rectToMove, cornerToMove
 * and the alignment coordinates, and OnPaint's Draw helpers read them. ClearWindow resets most of
 * that state on page turns. Existing links are read from the injected LinkManager's LinkList and
 * saved through static LinkManager calls, while new links and extracted images go out to listeners
 * through events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

using IBookComposer.Data;
using IBookComposer.Logic;
using pdftron.PDF;

using pdftron.SDF;
using pdftron.Common;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using pdftron;

using System.Threading;

namespace IBookComposer.Presentation
{
    internal class PDFViewComponent : PDFView
    {
        /// <summary>
        /// Multiplier for the radius of the rings drawn around found words. Nothing in this class
        /// increases it; callers step it through CirclesCounter, and DrawArcAroundSelectedText puts
        /// it back to the start count once it passes the configured maximum.
        /// </summary>
        int circlesCounter = IBsettings.StartCirclesCount;
        /// <summary>
        /// Rectangles of the shape being drawn, in page coordinates with y1 as the upper edge; the
        /// last one is the rectangle precise mode adjusts. After the list is handed to a new link,
        /// a new list is assigned instead of clearing this one, so the link keeps the rectangles it
        /// was given.
        /// </summary>
        private List<Rect> customShapeRectangles;
        /// <summary>
        /// Page on which customShapeRectangles and the precise-mode handle squares are drawn;
        /// DrawRectangles skips both for any other page. The handle list that follows holds four
        /// squares indexed 0 top, 1 bottom, 2 left and 3 right edge, and stays null until
        /// PreciseModeInitialize first fills it, so precise mode is entered through that method.
        /// </summary>
        private int drawedCustomShapesPage;
        //presné nastavení zvoleného obdélníka
        private List<Rect> preciseModeSquares;
        /// <summary>
        /// Edge chosen by the last left press on a handle in precise mode; MouseMovePrecise and
        /// MouseUpPrecise move only that edge, and MouseUpPrecise and ClearWindow set it back to
        /// None.
        /// </summary>
        private ResizeTypes actualResizeType;
        /// <summary>
        /// Owner of LinkList, which every hit test and Draw helper walks; removing a link in the
        /// menu handlers removes it from this same list, so it stops being drawn and hit at once.
        /// </summary>
        private LinkManager linkManager;
        /// <summary>
        /// Only its ActiveLayerID is read, to build the per-layer media folders and relative paths
        /// and to open the navigation dialog for the active layer.
        /// </summary>
        private LayerManager layerManager;
        private string userName = "";


        /// <summary>
        /// Client-pixel ends of the current drag box. OnPaint draws the box between them while
        /// Capture is set, and the MouseUp helpers turn them into a zoom box, an image block or a
        /// new rectangle.
        /// </summary>
        protected System.Drawing.PointF _start_pt;
        protected System.Drawing.PointF _end_pt;
        /// <summary>
        /// Page the current gesture belongs to. Zero means no gesture; OnPaint and the move
        /// handlers test for a value above zero, and the zoom handlers reset it to 0 when they
        /// finish.
        /// </summary>
        protected int _cur_page;

        /// <summary>
        /// Scroll positions at the last finished paint; OnPaint compares the new positions against
        /// them to decide whether to raise PositionsRefresh.
        /// </summary>
        private double hScrollPos;
        private double vScrollPos;

        /// <summary>
        /// Alignment lines: odd and even pages each have at most one vertical line (an X value) and
        /// one horizontal line (a Y value), in page coordinates, with a flag telling whether it
        /// exists. Dragged rectangles and corners snap to a line within 5 units, and ClearWindow
        /// leaves these fields untouched, so the lines survive page turns.
        /// </summary>
        private bool leadingLinkOddXExist;
        private double leadingLinkOddX;

        private bool leadingLinkEvenXExist;
        private double leadingLinkEvenX;

        private bool leadingLinkOddYExist;
        private double leadingLinkOddY;

        private bool leadingLinkEvenYExist;
        private double leadingLinkEvenY;

        /// <summary>
        /// Number of times the ring animation has restarted; DrawArcAroundSelectedText restarts it
        /// only while this is below 2.
        /// </summary>
        private int iterationsCounter;
        /// <summary>
        /// Parameter windows for a rectangle or a corner. They are kept between calls, recreated
        /// when null or disposed, and showing one closes the other, so at most one of them is open.
        /// </summary>
        private SetRectangleParamsForm setRectangleParamsForm;
        private SetCornerParamsForm setCornerParamsForm;

        /// <summary>
        /// Lets callers advance the ring radius between repaints; a value above the configured
        /// maximum makes the next paint restart the rings.
        /// </summary>
        internal int CirclesCounter
        {
            get { return circlesCounter; }
            set { circlesCounter = value; }
        }

        internal int IterationsCounter
        {
            get { return iterationsCounter; }
            set { iterationsCounter = value; }
        }
        /// <summary>
        /// When true, OnPaint highlights every word box in searchedWordsContext and draws rings
        /// around them; ClearWindow sets it back to false.
        /// </summary>
        internal bool isTextSelected;
        internal List<SearchedWordContext> searchedWordsContext;

        /// <summary>
        /// Zoom and zoom centre remembered after a box zoom or ZoomToPageWidth. A right click in
        /// precise mode returns to lastZoom, or to fit-page when it is still 0.
        /// </summary>
        private double lastZoom;
        private double lastZoomX;
        private double lastZoomY;
        internal double LastZoom
        {
            get { return lastZoom; }
            set { lastZoom = value; }
        }
        internal double LastZoomX
        {
            get { return lastZoomX; }
            set { lastZoomX = value; }
        }
        internal double LastZoomY
        {
            get { return lastZoomY; }
            set { lastZoomY = value; }
        }
        /// <summary>
        /// Database IDs of the moved and the edited rectangle, taken from the link's RectanglesID
        /// at the same index the rectangle has in CustomShapeRectangles; they are passed to
        /// UpdateRectangle and DeleteRectangle, and ClearWindow sets them to -1.
        /// </summary>
        private int movingRectID;
        private int editedRectID;
        /// <summary>
        /// The selected rectangle object from a link's own list. Drags, arrow keys and the
        /// parameter form change its coordinates in place, so the link sees the change before it is
        /// saved; DrawRectangles draws it green.
        /// </summary>
        private Rect rectToMove;
        private Rect rectToEdit;
        private Link linkToMove;
        private Link linkToEdit;
        /// <summary>
        /// Corner being dragged or nudged; its link is linkToMove, whose whole corner list is saved
        /// after each change.
        /// </summary>
        private Corner cornerToMove;
        /// <summary>
        /// Set from the context menu and consumed by the right click that ends precise mode: the
        /// first adds the newly drawn rectangle to linkToEdit, the second saves rectToEdit.
        /// </summary>
        private bool rectangleIsToAdd;
        private bool rectangleIsToEdit;
        /// <summary>
        /// True only between a left press on a corner and its release, a corner parameter change or
        /// an arrow nudge; while true, arrow keys move the corner instead of rectToMove.
        /// </summary>
        private bool cornerIsToMove;
        /// <summary>
        /// Set by the first left press in custom-shape mode; a right click turns the collected
        /// rectangles into a new link only when it is set.
        /// </summary>
        private bool linkRectsAreCreated;
        /// <summary>
        /// Screen-pixel size of the rectangle at the start of a drag, kept so every move rebuilds
        /// the rectangle from its new top-left corner with the same size.
        /// </summary>
        private double movingRectWidth;
        private double movingRectHeight;
        private bool moving;
        /// <summary>
        /// Pixel distance from the press point to the grabbed rectangle's top-left or to the
        /// grabbed corner. Later pointer positions minus this offset give the object's new screen
        /// position, so it does not jump to the cursor.
        /// </summary>
        private int x_offset_on_client_control;
        private int y_offset_on_client_control;

        /// <summary>
        /// Container for the designer components; MouseDownPan also adds the link window opened by
        /// a left click to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip linkEditContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem linkedFileMenuItem;
        private System.Windows.Forms.ToolStripTextBox textInfoTxtBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem editLinkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeLinkToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem addRectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeRectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeRectToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem reshapeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setValuesToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog linkFileOpenFileDialog;
        private System.Windows.Forms.ContextMenuStrip cornerEditContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem setCornerValuesToolStripMenuItem;

        /// <summary>
        /// Name printed on the page by DrawUserName in multi-licence mode.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        #region events

        /// <summary>
        /// Raised with a new button link built from a click; listeners must store it, because this
        /// class does not add it to LinkList. Each On method below raises its event only when a
        /// listener is attached.
        /// </summary>
        internal event EventHandler<InteractivityEventArgs> ButtonToAdd;
        protected virtual void OnButtonToAdd(InteractivityEventArgs e)
        {
            if (ButtonToAdd != null)
            {
                ButtonToAdd(this, e);
            }
        }

        /// <summary>
        /// Raised by a right click after drawing, with a new CustomShape link whose rectangle list
        /// is the collected customShapeRectangles list itself.
        /// </summary>
        internal event EventHandler<InteractivityEventArgs> CustomShapeLinkToAdd;
        protected virtual void OnCustomShapeLinkToAdd(InteractivityEventArgs e)
        {
            if (CustomShapeLinkToAdd != null)
            {
                CustomShapeLinkToAdd(this, e);
            }
        }

        /// <summary>
        /// Raised from the link menu's edit item; that handler invokes the delegate directly, so a
        /// listener must be attached before the menu is used.
        /// </summary>
        internal event EventHandler<InteractivityEventArgs> CustomShapeLinkToEdit;
        protected virtual void OnCustomShapeLinkToEdit(InteractivityEventArgs e)
        {
            if (CustomShapeLinkToEdit != null)
            {
                CustomShapeLinkToEdit(this, e);
            }
        }

        /// <summary>
        /// Raised when a pan-mode left click hits a link without added links, and when the link
        /// window reports a chosen link.
        /// </summary>
        internal event EventHandler<InteractivityEventArgs> CustomShapeHit;
        protected virtual void OnCustomShapeHit(InteractivityEventArgs e)
        {
            if (CustomShapeHit != null)
            {
                CustomShapeHit(this, e);
            }
        }

        /// <summary>
        /// Tells listeners to reposition anything tied to screen positions; raised after scrolling,
        /// zooming and shape edits.
        /// </summary>
        internal event EventHandler PositionsRefresh;
        protected virtual void OnPositionsRefresh(EventArgs e)
        {
            if (PositionsRefresh != null)
            {
                PositionsRefresh(this, e);
            }
        }

        /// <summary>
        /// Raised after a page turn by the wheel or the navigation area, once the view has moved.
        /// </summary>
        internal event EventHandler ControlsRenew;
        protected virtual void OnControlsRenew(EventArgs e)
        {
            if (ControlsRenew != null)
            {
                ControlsRenew(this, e);
            }
        }

        /// <summary>
        /// Raised when a block selection holds more than one image; one image or none goes through
        /// DirectImageFromRectangle instead.
        /// </summary>
        internal event EventHandler<ImagesExtractedEventArgs> ImagesExtracted;
        protected virtual void OnImagesExtracted(ImagesExtractedEventArgs e)
        {
            if (ImagesExtracted != null)
            {
                ImagesExtracted(this, e);
            }
        }

        /// <summary>
        /// Carries the single image found in a block, or null when none was found, so listeners
        /// must accept null.
        /// </summary>
        internal event EventHandler<SelectedExtractedImageEventArgs> DirectImageFromRectangle;
        internal virtual void OnDirectImageFromRectangle(SelectedExtractedImageEventArgs e)
        {
            if (DirectImageFromRectangle != null)
            {
                DirectImageFromRectangle(this, e);
            }
        }

        /// <summary>
        /// Raised on F3, in viewer mode as well.
        /// </summary>
        internal event EventHandler<EventArgs> NextToSearch;
        internal virtual void OnNextToSearch(EventArgs e)
        {
            if (NextToSearch != null)
            {
                NextToSearch(this, e);
            }
        }

        internal event EventHandler<EventArgs> ToolByShortcutSelected;
        internal virtual void OnToolByShortcutSelected(EventArgs e)
        {
            if (ToolByShortcutSelected != null)
            {
                ToolByShortcutSelected(this, e);
            }
        }

        /// <summary>
        /// Raised on F8, in viewer mode as well.
        /// </summary>
        internal event EventHandler<EventArgs> MainIconsToolStripVisibilityChange;
        internal virtual void OnMainIconsToolStripVisibilityChange(EventArgs e)
        {
            if (MainIconsToolStripVisibilityChange != null)
            {
                MainIconsToolStripVisibilityChange(this, e);
            }
        }

        /// <summary>
        /// Raised on F9, outside viewer mode only.
        /// </summary>
        internal event EventHandler<EventArgs> MainMenuStripVisibilityChange;
        internal virtual void OnMainMenuStripVisibilityChange(EventArgs e)
        {
            if (MainMenuStripVisibilityChange != null)
            {
                MainMenuStripVisibilityChange(this, e);
            }
        }

        /// <summary>
        /// Raised after the word under the cursor was sent out or searched.
        /// </summary>
        internal event EventHandler<EventArgs> TextStructSelected;
        internal virtual void OnTextStructSelected(EventArgs e)
        {
            if (TextStructSelected != null)
            {
                TextStructSelected(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Builds the two context menus: the link menu (linked file name, editable text info box,
        /// edit and remove link, add, change and remove rectangle, reshape, set values) and the
        /// corner menu with its single set-values item, takes their texts and layout from this
        /// type's resources, and wires the click and key handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFViewComponent));
            this.linkEditContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.linkedFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textInfoTxtBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.editLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.addRectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeRectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeRectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.reshapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkFileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.cornerEditContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setCornerValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkEditContextMenuStrip.SuspendLayout();
            this.cornerEditContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkEditContextMenuStrip
            // 
            this.linkEditContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.linkedFileMenuItem,
            this.textInfoTxtBox,
            this.toolStripSeparator1,
            this.editLinkToolStripMenuItem,
            this.removeLinkToolStripMenuItem,
            this.toolStripSeparator2,
            this.addRectToolStripMenuItem,
            this.changeRectToolStripMenuItem,
            this.removeRectToolStripMenuItem,
            this.toolStripSeparator3,
            this.reshapeToolStripMenuItem,
            this.setValuesToolStripMenuItem});
            this.linkEditContextMenuStrip.Name = "linkEditContextMenuStrip";
            resources.ApplyResources(this.linkEditContextMenuStrip, "linkEditContextMenuStrip");
            // 
            // linkedFileMenuItem
            // 
            this.linkedFileMenuItem.Name = "linkedFileMenuItem";
            resources.ApplyResources(this.linkedFileMenuItem, "linkedFileMenuItem");
            // 
            // textInfoTxtBox
            // 
            resources.ApplyResources(this.textInfoTxtBox, "textInfoTxtBox");
            this.textInfoTxtBox.Name = "textInfoTxtBox";
            this.textInfoTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textInfoTxtBox_KeyPress);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // editLinkToolStripMenuItem
            // 
            this.editLinkToolStripMenuItem.Name = "editLinkToolStripMenuItem";
            resources.ApplyResources(this.editLinkToolStripMenuItem, "editLinkToolStripMenuItem");
            this.editLinkToolStripMenuItem.Click += new System.EventHandler(this.editLinkToolStripMenuItem_Click);
            // 
            // removeLinkToolStripMenuItem
            // 
            this.removeLinkToolStripMenuItem.Name = "removeLinkToolStripMenuItem";
            resources.ApplyResources(this.removeLinkToolStripMenuItem, "removeLinkToolStripMenuItem");
            this.removeLinkToolStripMenuItem.Click += new System.EventHandler(this.removeLinkToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // addRectToolStripMenuItem
            // 
            this.addRectToolStripMenuItem.Name = "addRectToolStripMenuItem";
            resources.ApplyResources(this.addRectToolStripMenuItem, "addRectToolStripMenuItem");
            this.addRectToolStripMenuItem.Click += new System.EventHandler(this.addRectToolStripMenuItem_Click);
            // 
            // changeRectToolStripMenuItem
            // 
            this.changeRectToolStripMenuItem.Name = "changeRectToolStripMenuItem";
            resources.ApplyResources(this.changeRectToolStripMenuItem, "changeRectToolStripMenuItem");
            this.changeRectToolStripMenuItem.Click += new System.EventHandler(this.changeRectToolStripMenuItem_Click);
            // 
            // removeRectToolStripMenuItem
            // 
            this.removeRectToolStripMenuItem.Name = "removeRectToolStripMenuItem";
            resources.ApplyResources(this.removeRectToolStripMenuItem, "removeRectToolStripMenuItem");
            this.removeRectToolStripMenuItem.Click += new System.EventHandler(this.removeRectToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // reshapeToolStripMenuItem
            // 
            this.reshapeToolStripMenuItem.Name = "reshapeToolStripMenuItem";
            resources.ApplyResources(this.reshapeToolStripMenuItem, "reshapeToolStripMenuItem");
            this.reshapeToolStripMenuItem.Click += new System.EventHandler(this.reshapeToolStripMenuItem_Click);
            // 
            // setValuesToolStripMenuItem
            // 
            this.setValuesToolStripMenuItem.Name = "setValuesToolStripMenuItem";
            resources.ApplyResources(this.setValuesToolStripMenuItem, "setValuesToolStripMenuItem");
            this.setValuesToolStripMenuItem.Click += new System.EventHandler(this.setValuesToolStripMenuItem_Click);
            // 
            // cornerEditContextMenuStrip
            // 
            this.cornerEditContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setCornerValuesToolStripMenuItem});
            this.cornerEditContextMenuStrip.Name = "cornerEditContextMenuStrip";
            resources.ApplyResources(this.cornerEditContextMenuStrip, "cornerEditContextMenuStrip");
            // 
            // setCornerValuesToolStripMenuItem
            // 
            this.setCornerValuesToolStripMenuItem.Name = "setCornerValuesToolStripMenuItem";
            resources.ApplyResources(this.setCornerValuesToolStripMenuItem, "setCornerValuesToolStripMenuItem");
            this.setCornerValuesToolStripMenuItem.Click += new System.EventHandler(this.setCornerValuesToolStripMenuItem_Click);
            // 
            // PDFViewComponent
            // 
            resources.ApplyResources(this, "$this");
            this.linkEditContextMenuStrip.ResumeLayout(false);
            this.linkEditContextMenuStrip.PerformLayout();
            this.cornerEditContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs InitializeComponent first because the menu fields it creates are used by Dispose
        /// and the mouse handlers. Double buffering keeps the overlays, repainted on many mouse
        /// moves, from flickering. The scroll positions are read once so the first finished paint
        /// raises PositionsRefresh only if the view has scrolled since.
        /// </summary>
        internal PDFViewComponent(LinkManager linkManager, LayerManager layerManager)
        {
            InitializeComponent();
            this.DoubleBuffered = true;

			this.layerManager = layerManager;
            this.linkManager = linkManager;
            customShapeRectangles = new List<Rect>();
            hScrollPos = GetHScrollPos();
            vScrollPos = GetVScrollPos();
        }

        /// <summary>
        /// Disposes the context menus with the view. Mono's ContextMenuStrip does not join the
        /// components container, and a menu text box left to its finalizer ends the process there.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                linkEditContextMenuStrip.Dispose();
                cornerEditContextMenuStrip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Vykreslí pozadí, výběry a pomocné prvky nad dokumentem
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint renders the page first, so every overlay below is drawn over it; the
            // order of the calls decides what lies on top.
            base.OnPaint(e);
            //vykreslení pozadí
            DrawBackground(e.Graphics, GetPageViewMode(), GetPagePresentationMode());
            //vykresleni jmena uzivatele

            if (IBsettings.IsMultilicence)
            {
                // Multi-licence builds print the licence holder's name on the page.
                DrawUserName(e.Graphics, GetCurrentPage());
            }

            //vykreslení vybraných područí
            if (IBsettings.toolMode == IBsettings.CustomToolMode.LinkCreate
                || IBsettings.toolMode == IBsettings.CustomToolMode.ZoomIn
                || IBsettings.toolMode == IBsettings.CustomToolMode.ZoomOut
                || IBsettings.toolMode == IBsettings.CustomToolMode.CustomShapeLink
                || IBsettings.toolMode == IBsettings.CustomToolMode.BlockSelect
                || IBsettings.toolMode == IBsettings.CustomToolMode.CustomShapeNavigation)
            {
                //pokud je udělaný výběr 
                if (Capture && _cur_page > 0)
                {
                    //je nutné jej vykreslit
                    float upperBound, lowerBound;
                    // Orders the corners so a drag in any direction gives a positive size: start
                    // (200, 300) and end (100, 50) give left 100, top 50, width 100 and height
                    // 250.
                    if (_start_pt.Y < _end_pt.Y)
                    {
                        upperBound = _start_pt.Y;
                        lowerBound = _end_pt.Y;
                    }
                    else
                    {
                        lowerBound = _start_pt.Y;
                        upperBound = _end_pt.Y;
                    }
                    float left, right;
                    if (_start_pt.X < _end_pt.X)
                    {
                        left = _start_pt.X;
                        right = _end_pt.X;
                    }
                    else
                    {
                        right = _start_pt.X;
                        left = _end_pt.X;
                    }

                    e.Graphics.DrawRectangle(Pens.Red, left, upperBound, right - left, lowerBound - upperBound);
                }
            }

            //vykreslení voleb působení na obdélníky a rohy
            if (IBookComposerForm.behaviourMode == IBookComposerForm.BehaviourMode.Edit)
            {
                // Each overlay is drawn for the current page and the one after it, the second page
                // shown in facing mode; the helpers skip links of other pages.
                DrawLeadingLinks(e.Graphics, GetCurrentPage());
                DrawLeadingLinks(e.Graphics, GetCurrentPage() + 1);

                DrawRectangles(e.Graphics, GetCurrentPage());
                DrawRectangles(e.Graphics, GetCurrentPage() + 1);
            }

            //vykreslení podtržítek u navigačních linků
            DrawNavigationUnderline(e.Graphics, GetCurrentPage());
            DrawNavigationUnderline(e.Graphics, GetCurrentPage() + 1);

            //vykreslení rohů u architektonických linků
            DrawCorners(e.Graphics, GetCurrentPage());
            DrawCorners(e.Graphics, GetCurrentPage() + 1);

            //vykreslení viditelné výbery textu od textového vyhledávače
            if (isTextSelected)
            {
                DrawSelectedTextRect(e.Graphics, searchedWordsContext);
                DrawArcAroundSelectedText(e.Graphics, searchedWordsContext);
            }

            //vykresleni rychlolinku

            if (IBsettings.toolMode == IBsettings.CustomToolMode.ButtonLink)
            {

                DrawButton(e.Graphics);

            }



            // The scroll check waits until the page has finished rendering; when a scroll position
            // changed, listeners reposition their controls and the new positions become the
            // reference for the next paint.
            if (this.IsFinishedRendering())
            {
                //pokud došlo k posunu okna, je třeba obnovit umístění kontrolních prvků (ukazatelů zarovnávacích prostředků
                double newHScrollPos = GetHScrollPos();
                double newVScrollPos = GetVScrollPos();

                if (newHScrollPos != hScrollPos || newVScrollPos != vScrollPos)
                {
                    OnPositionsRefresh(new EventArgs());
                    hScrollPos = GetHScrollPos();
                    vScrollPos = GetVScrollPos();
                }
            }
        }







        /// <summary>
        /// Paints margins only in facing fit-page mode: four bands around the page area, a 6-pixel
        /// strip down the middle between the two pages, and a 2-pixel white line along the top.
        /// With Width 1000 and a page area 800 wide, each side band is 100 wide and the strip
        /// starts at 100 + (800 - 6) / 2 = 497.
        /// </summary>
        private void DrawBackground(Graphics g, PageViewMode pageViewMode, PagePresentationMode pagePresentationMode)
        {
            if (pagePresentationMode == PagePresentationMode.e_facing && pageViewMode == PageViewMode.e_fit_page)
            {
                System.Drawing.RectangleF PDFRect = GetPDFRectangle();

                float lineWidth = 6;


                System.Drawing.RectangleF rectL
                    = new RectangleF(0,
                        0,
                        (Width - PDFRect.Width) / 2,
                        Height);
                System.Drawing.RectangleF rectR
                    = new RectangleF(PDFRect.Width + (Width - PDFRect.Width) / 2,
                        0,
                        (Width - PDFRect.Width) / 2,
                        Height);
                System.Drawing.RectangleF rectT
                    = new RectangleF((Width - PDFRect.Width) / 2, 0, PDFRect.Width, (Height - PDFRect.Height) / 2);
                System.Drawing.RectangleF rectB
                    = new RectangleF((Width - PDFRect.Width) / 2,
                        PDFRect.Height + (Height - PDFRect.Height) / 2,
                        PDFRect.Width, (Height - PDFRect.Height) / 2);
                System.Drawing.RectangleF rectLine =
                new RectangleF(((Width - PDFRect.Width) / 2) + ((PDFRect.Width - lineWidth) / 2),
                        (Height - PDFRect.Height) / 2,
                        lineWidth,
                        PDFRect.Height);

                // One brush paints all five bands and is disposed once they are filled.
                System.Drawing.Color frameColor = System.Drawing.Color.FromArgb(252, 239, 126);
                System.Drawing.Brush fillBrush = new System.Drawing.SolidBrush(frameColor);

                g.FillRectangle(fillBrush, rectL);
                g.FillRectangle(fillBrush, rectR);
                g.FillRectangle(fillBrush, rectT);
                g.FillRectangle(fillBrush, rectB);
                g.FillRectangle(fillBrush, rectLine);
                fillBrush.Dispose();

                System.Drawing.RectangleF rectT2
                    = new RectangleF(0, 0, Width, 2);
                System.Drawing.Brush topLineBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);

                g.FillRectangle(topLineBrush, rectT2);
                topLineBrush.Dispose();
            }
        }


        /// <summary>
        /// Vykreslí na zadaný objekt grafiky obdélníky možných akcí
        /// </summary>
        /// <param name="g">Grafika pro vykreslení</param>
        /// <param name="page"></param>
        private void DrawRectangles(Graphics g, int page)
        {
            // Draws only CustomShape and CustomShapeNavigation rectangles of the given page. Each
            // rectangle's two corners are converted separately; y1 is the upper page edge, so
            // after conversion it gives the smaller screen y and the height comes out positive.
            foreach (Link link in linkManager.LinkList)
            {
                if (link.Page != page)
                {
                    continue;
                }
                // u navigačních linků se neukazují obdélníky
                if (link.LinkType != LinkTypeEnum.CustomShape
                    && link.LinkType != LinkTypeEnum.CustomShapeNavigation)
                {
                    continue;
                }

                foreach (Rect rect in link.CustomShapeRectangles)
                {
                    double rectLeftX = rect.x1;
                    double rectRightX = rect.x2;
                    double rectTopY = rect.y1;
                    double rectBottomY = rect.y2;
                    ConvPagePtToScreenPt(ref rectLeftX, ref rectTopY, page);
                    ConvPagePtToScreenPt(ref rectRightX, ref rectBottomY, page);
                    Rectangle drawedRect = new System.Drawing.Rectangle(
                        (int)rectLeftX,
                        (int)rectTopY,
                        (int)(rectRightX - rectLeftX),
                        (int)(rectBottomY - rectTopY)
                    );
                    // Green marks the selected rectangle, blue a link that has text info, red the
                    // rest.
                    if (rect.Equals(rectToMove))
                    {
                        g.DrawRectangle(Pens.Green, drawedRect);
                    }
                    else if (!string.IsNullOrEmpty(link.TextInfo))
                    {
                        g.DrawRectangle(Pens.Blue, drawedRect);
                    }
                    else
                    {
                        g.DrawRectangle(Pens.Red, drawedRect);
                    }
                }

            }
            // Rectangles still being drawn belong to one page only, the one recorded when their
            // drag started.
            if (drawedCustomShapesPage == page)
            {
                //a vytvárených obdélníků pro možný korespondující akci
                foreach (Rect rect in customShapeRectangles)
                {
                    double rectLeftX = rect.x1;
                    double rectRightX = rect.x2;
                    double rectTopY = rect.y1;
                    double rectBottomY = rect.y2;
                    ConvPagePtToScreenPt(ref rectLeftX, ref rectTopY, page);
                    ConvPagePtToScreenPt(ref rectRightX, ref rectBottomY, page);
                    Rectangle drawedRect = new Rectangle(
                        (int)rectLeftX,
                        (int)rectTopY,
                        (int)(rectRightX - rectLeftX),
                        (int)(rectBottomY - rectTopY)
                    );
                    g.DrawRectangle(Pens.Red, drawedRect);
                }
                //vykreslení čtverců v preciznějším režimu vytváření linků
                if (IBsettings.toolMode == IBsettings.CustomToolMode.Precise)
                {
                    // Precise-mode handles are drawn filled, so the small squares stay visible at
                    // any zoom.
                    foreach (Rect rect in preciseModeSquares)
                    {
                        double rectLeftX = rect.x1;
                        double rectRightX = rect.x2;
                        double rectTopY = rect.y1;
                        double rectBottomY = rect.y2;
                        ConvPagePtToScreenPt(ref rectLeftX, ref rectTopY, page);
                        ConvPagePtToScreenPt(ref rectRightX, ref rectBottomY, page);
                        Rectangle drawedRect = new Rectangle(
                            (int)rectLeftX,
                            (int)rectTopY,
                            (int)(rectRightX - rectLeftX),
                            (int)(rectBottomY - rectTopY)
                        );
                        g.DrawRectangle(Pens.Red, drawedRect);
                        g.FillRectangle(Brushes.Red, drawedRect);
                    }
                }
            }
        }

        /// <summary>
        /// Vykreslí na zadaný objekt grafiky podtržítka u navigačních linků
        /// </summary>
        /// <param name="g">Grafika pro vykreslení</param>
        /// <param name="page"></param>
        private void DrawNavigationUnderline(Graphics g, int page)
        {
            // Both pens are created once per call and disposed after the loop.
            float lineWidth = 1;
            Pen graySolid = new Pen(Color.FromArgb(81, 81, 81), lineWidth);
            Pen grayLight = new Pen(Color.FromArgb(221, 221, 221), lineWidth);

            foreach (Link link in linkManager.LinkList)
            {
                if (link.Page != page)
                {
                    continue;
                }
                // vykreslují se jen navigační linky
                if (link.LinkType != LinkTypeEnum.CustomShapeNavigation)
                {
                    continue;
                }

                // The underline spans the link's whole bounding rectangle, not each of its
                // rectangles.
                Rect wholeRect = link.GetWholeRectangle();
                double lowerX = wholeRect.x1;
                double upperX = wholeRect.x2;
                double topY = wholeRect.y1;
                double bottomY = wholeRect.y2;
                ConvPagePtToScreenPt(ref lowerX, ref topY, page);
                ConvPagePtToScreenPt(ref upperX, ref bottomY, page);
                // The underline runs along the lower page edge of the link, which is the lower
                // screen edge after conversion, with a darker line one pixel below.
                var leftPoint = new PointF((float)lowerX, (float)bottomY);
                var rightPoint = new PointF((float)upperX, (float)bottomY);
                // kreslí se šedé plný linky
                g.DrawLine(grayLight, leftPoint, rightPoint);

                leftPoint = new PointF((float)lowerX, (float)(bottomY + lineWidth));
                rightPoint = new PointF((float)upperX, (float)(bottomY + lineWidth));
                // kreslí se šedé plný linky
                g.DrawLine(graySolid, leftPoint, rightPoint);
            }
            graySolid.Dispose();
            grayLight.Dispose();
        }




        /// <summary>
        /// Vykreslí na zadaný objekt grafiky rohy architektonických linků
        /// </summary>
        /// <param name="g">Grafika pro vykreslení</param>
        /// <param name="page"></param>
        private void DrawCorners(Graphics g, int page)
        {
            // Only CustomShape links have corners drawn. Each corner is an L made of a dark line
            // and a light line one pixel inside it, with arms IBsettings.CornerLength pixels long.
            foreach (Link link in linkManager.LinkList)
            {
                if (link.Page != page)
                {
                    continue;
                }
                // vykreslují se jen architektonické linky
                if (link.LinkType != LinkTypeEnum.CustomShape)
                {
                    continue;
                }

                foreach (Corner corner in link.CornersList)
                {
                    double xCoor = corner.X;
                    double yCoor = corner.Y;
                    ConvPagePtToScreenPt(ref xCoor, ref yCoor, page);
                    float x = (float)xCoor;
                    float y = (float)yCoor;
                    float lineWidth = 1;
                    int cornerLength = IBsettings.CornerLength;
                    // Pens are created and disposed per corner.
                    Pen graySolid = new Pen(Color.FromArgb(81, 81, 81), lineWidth);
                    Pen grayLight = new Pen(Color.FromArgb(221, 221, 221), lineWidth);

                    // An upper-left corner's arms run right and down on screen. With CornerLength
                    // 10 at (100, 50), the dark arms run from (99.5, 50) to (110, 50) and from
                    // (100, 49.5) to (100, 60), and the light ones lie at y 51 and x 101.
                    if (corner.CornerType == CornerTypes.UpperLeft)
                    {
                        var rightPoint = new System.Drawing.PointF(x - lineWidth / 2, y);
                        var leftPoint = new System.Drawing.PointF(x + cornerLength, y);
                        // kreslí se tmavěšedé plný linky
                        g.DrawLine(graySolid, rightPoint, leftPoint);

                        var bottomPoint = new System.Drawing.PointF(x, y - lineWidth / 2);
                        var topPoint = new System.Drawing.PointF(x, y + cornerLength);
                        // kreslí se tmavěšedé plný linky
                        g.DrawLine(graySolid, bottomPoint, topPoint);

                        rightPoint = new System.Drawing.PointF(x + lineWidth / 2, y + lineWidth);
                        leftPoint = new System.Drawing.PointF(x + cornerLength, y + lineWidth);
                        // kreslí se světlešedé plný linky
                        g.DrawLine(grayLight, rightPoint, leftPoint);

                        bottomPoint = new System.Drawing.PointF(x + lineWidth, y + lineWidth);
                        topPoint = new System.Drawing.PointF(x + lineWidth, y + cornerLength);
                        // kreslí se světlešedé plný linky
                        g.DrawLine(grayLight, bottomPoint, topPoint);
                    }
                    // A lower-right corner mirrors the upper-left one: its arms run left and up,
                    // and the light lines lie one pixel up and to the left of the dark ones.
                    if (corner.CornerType == CornerTypes.LowerRight)
                    {
                        var rightPoint = new System.Drawing.PointF(x + lineWidth / 2, y);
                        var leftPoint = new System.Drawing.PointF(x - cornerLength, y);
                        // kreslí se tmavěšedé plný linky
                        g.DrawLine(graySolid, rightPoint, leftPoint);

                        var bottomPoint = new System.Drawing.PointF(x, y + lineWidth / 2);
                        var topPoint = new System.Drawing.PointF(x, y - cornerLength);
                        // kreslí se tmavěšedé plný linky
                        g.DrawLine(graySolid, bottomPoint, topPoint);

                        rightPoint = new System.Drawing.PointF(x - lineWidth / 2, y - lineWidth);
                        leftPoint = new System.Drawing.PointF(x - cornerLength, y - lineWidth);
                        // kreslí se světlešedé plný linky
                        g.DrawLine(grayLight, rightPoint, leftPoint);

                        bottomPoint = new System.Drawing.PointF(x - lineWidth, y - lineWidth);
                        topPoint = new System.Drawing.PointF(x - lineWidth, y - cornerLength);
                        // kreslí se světlešedé plný linky
                        g.DrawLine(grayLight, bottomPoint, topPoint);
                    }
                    graySolid.Dispose();
                    grayLight.Dispose();
                }
            }
        }



        /// <summary>
        /// zvýraznění vyhledaného slova
        /// </summary>
        /// <param name="g"></param>
        /// <param name="searchedWordsContext"></param>
        private void DrawSelectedTextRect(Graphics g, List<SearchedWordContext> searchedWordsContext)
        {
            // Returns at once for a null or empty list, which is what a search without hits
            // leaves.
            if (searchedWordsContext == null || searchedWordsContext.Count <= 0)
            {
                return;
            }

            // A found phrase can have several word boxes, all on the context's page.
            foreach (SearchedWordContext context in searchedWordsContext)
            {
                // A pen and a translucent brush of the same orange, alpha 50, are made per found
                // phrase and disposed after its boxes.
                Pen myPen = new Pen(Color.FromArgb(240, 136, 46), IBsettings.SelectedRectLineWidth);
                SolidBrush fillRectBrush = new SolidBrush(Color.FromArgb(50,  240, 136, 46));
                foreach (Rect rect in context.WordBoxes)
                {
                    // Widens each box by one page unit to the left and one upwards so the outline
                    // does not cover the glyphs.
                    double x1 = rect.x1 - 1;
                    double y1 = rect.y1 + 1;
                    double x2 = rect.x2;
                    double y2 = rect.y2;

                    ConvPagePtToScreenPt(ref x1, ref y1, context.Page);
                    ConvPagePtToScreenPt(ref x2, ref y2, context.Page);

                    // Min and max absorb the y flip of the conversion, so each rectangle is drawn
                    // with positive width and height.
                    double polygonLeftX = Math.Min(x1, x2);
                    double polygonTopY = Math.Min(y1, y2);
                    double polygonRightX = Math.Max(x1, x2);
                    double polygonBottomY = Math.Max(y1, y2);
                    g.FillRectangle(fillRectBrush, (float)polygonLeftX, (float)polygonTopY, (float) (polygonRightX - polygonLeftX), (float)(polygonBottomY - polygonTopY));
                    g.DrawRectangle(myPen, (float)polygonLeftX, (float)polygonTopY, (float)(polygonRightX - polygonLeftX), (float)(polygonBottomY - polygonTopY));
                }
                myPen.Dispose();
                fillRectBrush.Dispose();
            }
        }

        /// <summary>
        /// zvýraznění oblouku okolo vyhledaného slova
        /// </summary>
        /// <param name="g"></param>
        /// <param name="searchedWordsContext"></param>
        private void DrawArcAroundSelectedText(Graphics g, List<SearchedWordContext> searchedWordsContext)
        {
            if (searchedWordsContext == null || searchedWordsContext.Count <= 0)
            {
                return;
            }

            // While the counter is at or below the maximum, a ring of radius CircleStep ×
            // circlesCounter is drawn around the centre of every word box, with a pen 3 pixels
            // thicker than the box outline. Painting itself does not advance the counter.
            if (circlesCounter <= IBsettings.MaxNumberOfCirclesAroundSearchedWord)
            {
                // Same boxes and same widening as DrawSelectedTextRect, so the rings centre on the
                // highlighted rectangles.
                foreach (SearchedWordContext context in searchedWordsContext)
                {
                    Pen myPen = new Pen(Color.FromArgb(240, 136, 46), IBsettings.SelectedRectLineWidth + 3);
                        foreach (Rect rect in context.WordBoxes)
                        {
                            double x1 = rect.x1 - 1;
                            double y1 = rect.y1 + 1;
                            double x2 = rect.x2;
                            double y2 = rect.y2;

                            ConvPagePtToScreenPt(ref x1, ref y1, context.Page);
                            ConvPagePtToScreenPt(ref x2, ref y2, context.Page);

                            double polygonLeftX = Math.Min(x1, x2);
                            double polygonTopY = Math.Min(y1, y2);
                            double polygonRightX = Math.Max(x1, x2);
                            double polygonBottomY = Math.Max(y1, y2);

                            float circleCenterX = (float)((polygonLeftX + polygonRightX) / 2);
                            float circleCenterY = (float)((polygonTopY + polygonBottomY) / 2);
                            // This is half the side of the ellipse's bounding
                            // square. For example, a step of 2 with a counter of 5 gives 10, so
                            // the ring is 20 wide around the word's centre.
                            float circleRadius = IBsettings.CircleStep * (float)circlesCounter;

                            RectangleF ellipseRectF = new RectangleF(circleCenterX - circleRadius,
                                circleCenterY - circleRadius,
                                2 * circleRadius,
                                2 * circleRadius);

                            g.DrawEllipse(myPen, ellipseRectF);
                        }
                    myPen.Dispose();
                }
            }
            else if (iterationsCounter < 2)
            {
                // Past the maximum nothing is drawn; the counter goes back to the start count and
                // one iteration is counted, so the animation can run again until iterationsCounter
                // reaches 2.
                circlesCounter = IBsettings.StartCirclesCount;
                iterationsCounter++;
            }
        }

        private void DrawButton(Graphics g)
        {

            // Each Resources property already gives a new bitmap; the one taken is disposed after
            // drawing, because this runs on every paint.
            Bitmap buttonImage = null;

            // Picks the preview image for the link type chosen for button links; a type without
            // its own image shows the document image.
            switch (IBsettings.linkType)
            {
                case IBookComposer.Data.LinkTypeEnum.ExcerciseBook:

                    buttonImage = IBookComposer.Properties.Resources.cviceni_cervena;
                    break;

                case IBookComposer.Data.LinkTypeEnum.ExcerciseSheet:

                    buttonImage = IBookComposer.Properties.Resources.cviceni_modra;
                    break;

                case IBookComposer.Data.LinkTypeEnum.ExcerciseOther:

                    buttonImage = IBookComposer.Properties.Resources.cviceni_seda;
                    break;


                case IBookComposer.Data.LinkTypeEnum.Test:

                    buttonImage = IBookComposer.Properties.Resources.test;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Web:

                    // Web links show a different image when IBsettings.IsConnected is false.
                    if (IBsettings.IsConnected)
                        buttonImage = IBookComposer.Properties.Resources.internet;
                    else
                        buttonImage = IBookComposer.Properties.Resources.internet_offline;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Navigation:

                    buttonImage = IBookComposer.Properties.Resources.skok_mistni;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Document:

                    buttonImage = IBookComposer.Properties.Resources.dokument;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Image:

                    buttonImage = IBookComposer.Properties.Resources.obrazek;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Audio:

                    buttonImage = IBookComposer.Properties.Resources.audio;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Video:

                    buttonImage = IBookComposer.Properties.Resources.video;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Animation:

                    buttonImage = IBookComposer.Properties.Resources.animace;
                    break;

                case IBookComposer.Data.LinkTypeEnum.Interactive:

                    buttonImage = IBookComposer.Properties.Resources.animace_interaktivni;
                    break;

                default:
                    buttonImage = IBookComposer.Properties.Resources.dokument;
                    break;
            }
            
                
                // The preview scales with the page: a 32 × 24 button at zoom 1.5 is drawn 48 × 36
                // pixels.
                double zoom = this.GetZoom();

                int imgWidthResized = (int)(IBsettings.ImageLinkBtnWidth * zoom);
                int imgHeightResized = (int)(IBsettings.ImageLinkBtnHeight * zoom);

              // MousePosition is in screen coordinates, so it is converted to client coordinates;
              // the preview's top-left corner sits at the cursor.
              System.Drawing.Point cursorPoint = PointToClient(new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y));
                
                // Bicubic interpolation keeps the stretched preview smooth at high zoom.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The whole bitmap is the source and the zoomed button size the target, so the
                // image is stretched to the button size whatever its own size is.
                g.DrawImage(buttonImage, new Rectangle(cursorPoint.X, cursorPoint.Y, imgWidthResized, imgHeightResized), new Rectangle(0, 0, buttonImage.Width, buttonImage.Height), GraphicsUnit.Pixel);
                buttonImage.Dispose();
            
            
        }

        /// <summary>
        /// Vykreslí na zadaný objekt grafiky čáry zajišťující vyrovnání linků
        /// </summary>
        /// <param name="g">Grafika pro vykreslení</param>
        private void DrawLeadingLinks(Graphics g,  int page)
        {
            // Odd pages keep their lines in the left half of the control and even pages in the
            // right half. Only the coordinate across which a line lies is converted from the page;
            // its ends come from the client size.
            if (page % 2 != 0)
            {
                if (leadingLinkOddYExist)
                {

                    
                    // For the horizontal line only the converted y is used; its x runs from 0 to
                    // half the client width.
                    double leadLeftX = 0;
                    double leadLeftY = leadingLinkOddY;
                    ConvPagePtToScreenPt(ref leadLeftX, ref leadLeftY, page);

                    float leftX = 0;
                    float leftY = (float)leadLeftY;

                    double leadRightX = 0;
                    double leadRightY = leadingLinkOddY;
                    ConvPagePtToScreenPt(ref leadRightX, ref leadRightY, page);

                    // Integer division: a client width of 1001 gives a line ending at 500.
                    float rightX = ClientSize.Width / 2;
                    float rightY = (float)leadRightY;


                    PointF leftPoint = new PointF( leftX , leftY);
                    PointF rightPoint = new PointF(rightX ,rightY);

                    // kreslí se souvislá modrá čára označující nastavenou souřadnici vyrovnání
                    g.DrawLine(Pens.Cyan, leftPoint, rightPoint);
                }

                // The vertical line takes the converted x and runs from the top of the client area
                // to its bottom.
                if (leadingLinkOddXExist)
                {
                    double leadLeftX = leadingLinkOddX;
                    double leadLeftY = 0;
                    ConvPagePtToScreenPt(ref leadLeftX, ref leadLeftY, page);

                    float leftX = (float)leadLeftX;
                    float leftY = 0;

                    double leadRightX = leadingLinkOddX;
                    double leadRightY = 0;
                    ConvPagePtToScreenPt(ref leadRightX, ref leadRightY, page);

                    float rightX = (float)leadRightX;
                    float rightY = ClientSize.Height;


                    PointF topPoint = new PointF(leftX, leftY);
                    PointF bottomPoint = new PointF(rightX, rightY);

                    // kreslí se souvislá modrá čára označující nastavenou souřadnici vyrovnání
                    g.DrawLine(Pens.Cyan, topPoint, bottomPoint);
                }
            }
            else
            {
                // The even page's horizontal line runs from half the client width to the right
                // edge.
                if (leadingLinkEvenYExist)
                {

                    double leadLeftX = 0;
                    double leadLeftY = leadingLinkEvenY;
                    ConvPagePtToScreenPt(ref leadLeftX, ref leadLeftY, page);

                    float leftX = ClientSize.Width / 2;
                    float leftY = (float)leadLeftY;

                    double leadRightX = 0;
                    double leadRightY = leadingLinkEvenY;
                    ConvPagePtToScreenPt(ref leadRightX, ref leadRightY, page);

                    float rightX = ClientSize.Width;
                    float rightY = (float)leadRightY;

                    PointF leftPoint = new PointF(leftX, leftY);
                    PointF rightPoint = new PointF(rightX ,rightY);


                    // kreslí se souvislá modrá čára označující nastavenou souřadnici vyrovnání
                    g.DrawLine(Pens.Cyan, leftPoint, rightPoint);
                }

                if (leadingLinkEvenXExist)
                {
                    double leadLeftX = leadingLinkEvenX;
                    double leadLeftY = 0;
                    ConvPagePtToScreenPt(ref leadLeftX, ref leadLeftY, page);

                    float leftX = (float)leadLeftX;
                    float leftY = 0;

                    double leadRightX = leadingLinkEvenX;
                    double leadRightY = 0;
                    ConvPagePtToScreenPt(ref leadRightX, ref leadRightY, page);

                    float rightX = (float)leadRightX;
                    float rightY = ClientSize.Height;



                    
                    PointF topPoint = new PointF(leftX, leftY);
                    PointF bottomPoint = new PointF(rightX, rightY);
                    // kreslí se souvislá modrá čára označující nastavenou souřadnici vyrovnání
                    g.DrawLine(Pens.Cyan, topPoint, bottomPoint);
                }
            }
        }

        private void DrawUserName(Graphics g, int page)
        {
            // The font grows with the zoom: size 10 at zoom 1, 15 at zoom 1.5.
            float fontSize = 10 * (float)GetZoom();
            System.Drawing.Font drawFont = new System.Drawing.Font("Arial CE", fontSize);

            // Both strings sit at fixed page points of the page after the given one; the label at
            // page y 35 lies above the name at page y 20 because page y grows upward.
            double x1 = 15;
            double y1 = 35;
            ConvPagePtToScreenPt(ref x1, ref y1, page + 1);
            g.DrawString("Licencia pre:", drawFont, Brushes.Gray, new PointF((float) x1, (float) y1));

            x1 = 15;
            y1 = 20;
            ConvPagePtToScreenPt(ref x1, ref y1, page + 1);
            g.DrawString(UserName, drawFont, Brushes.Gray, new PointF((float)x1, (float)y1));
        }

        /// <summary>
        /// Returns the page area used by DrawBackground: the canvas origin converted to screen
        /// coordinates and moved 15 pixels in, with the canvas size reduced by 15.
        /// </summary>
        private RectangleF GetPDFRectangle()
        {
            double xCoor = 0;
            double yCoor = 0;
            float minimalSpace = 15;
            ConvCanvasPtToScreenPt(ref xCoor, ref yCoor);

            return
            new RectangleF((float)xCoor + minimalSpace, (float)yCoor + minimalSpace,
                (float)GetCanvasWidth() - minimalSpace, (float)GetCanvasHeight() - minimalSpace);
        }

        /// <summary>
        /// Obsluha události pro stisknutí tlačítka myši na oblasti pro vykreslení objektu PDFView
        /// </summary>
        /// <param name="e">Argumenty události</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {

            //při stisknutí tlačítka myši přebírá obsluhu vlastní nástroj
            SetToolMode(PDFView.ToolMode.e_custom);

            // Before this the base view is switched to its custom tool so it does no panning or
            // selecting of its own; LinkCreate shares the zoom handlers' drag start.
            switch (IBsettings.toolMode)
            {
                case IBsettings.CustomToolMode.LinkCreate:
                case IBsettings.CustomToolMode.ZoomIn:
                case IBsettings.CustomToolMode.ZoomOut:
                    MouseDownZoomInZoomOut(e);
                    break;
                case IBsettings.CustomToolMode.ButtonLink:
                    MouseDownButtonLink(e);
                    break;
                case IBsettings.CustomToolMode.CustomShapeLink:
                    MouseDownCustomShapeLink(e);
                    break;
                case IBsettings.CustomToolMode.MbeTextStructSelect:
                    MouseDownMbeTextStructSelect(e);
                    break;
                case IBsettings.CustomToolMode.GoogleTextStructSelect:
                    MouseDownGoogleTextStructSelect(e);
                    break;
                case IBsettings.CustomToolMode.Precise:
                    MouseDownPrecise(e);
                    break;
                case IBsettings.CustomToolMode.BlockSelect:
                    MouseDownBlockSelect(e);
                    break;
                case IBsettings.CustomToolMode.Pan:
                    MouseDownPan(e);
                    break;
                case IBsettings.CustomToolMode.ControlMove:
                    MouseDownControlMove(e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles a press in ControlMove mode in three stages: a corner hit, otherwise a rectangle
        /// hit, and when neither started a drag, creating, grabbing or removing alignment lines.
        /// </summary>
        private void MouseDownControlMove(MouseEventArgs e)
        {
            // Presses while the page is still rendering are ignored.
            if (!this.IsFinishedRendering())
            {
                return;
            }

            // A page number below 1 means the press was outside every page.
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }

            double xCoor = e.X;
            double yCoor = e.Y;

            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);

            Corner hittedCorner = null;
            // Looks for a corner of a CustomShape link under a left or right press; the first link
            // in LinkList with a hit corner wins.
            foreach (Link link in linkManager.LinkList)
            {
                if (link.Page != page)
                {
                    continue;
                }
                if (link.LinkType != LinkTypeEnum.CustomShape)
                {
                    continue;
                }
                if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
                {
                    continue;
                }
                if ((hittedCorner = link.GetHittedCorner(xCoor, yCoor)) == null)
                {
                    continue;
                }

                cornerToMove = hittedCorner;
                linkToMove = link;
                double xLoc = cornerToMove.X;
                double yLoc = cornerToMove.Y;
                ConvPagePtToScreenPt(ref xLoc, ref yLoc, page);
                // Example: a press at (120, 80) on a corner drawn at (100, 70) stores offsets 20
                // and 10, which MouseMoveControlMove subtracts from each later pointer position.
                x_offset_on_client_control = e.X - (int)xLoc;
                y_offset_on_client_control = e.Y - (int)yLoc;
                // Only a left press starts a corner move; a right press opens the corner's menu.
                cornerIsToMove = e.Button == MouseButtons.Left;
                if (e.Button == MouseButtons.Right)
                {
                    cornerEditContextMenuStrip.Show(this, e.Location);
                }
                break;
            }

            // Rectangles are checked only when no corner was hit; among overlapping links the one
            // with the smallest hit rectangle is taken.
            if (hittedCorner == null)
            {
                Link hittedLink = null;
                Rect hittedRect = null;
                foreach (Link link in linkManager.LinkList)
                {
                    if (link.Page != page)
                    {
                        continue;
                    }

                    if (link.LinkType != LinkTypeEnum.CustomShape
                   && link.LinkType != LinkTypeEnum.CustomShapeNavigation)
                    {
                        continue;
                    }

                    Rect rect;
                    if ((rect = link.GetHittedLink(xCoor, yCoor)) == null)
                    {
                        continue;
                    }

                    GetHittedLink(ref hittedLink, ref hittedRect, link, rect);
                }

                if (hittedLink != null)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // The hit rectangle's index in CustomShapeRectangles picks its ID from
                        // RectanglesID, so the two lists must stay in the same order.
                        rectToMove = hittedLink.GetHittedRectangle(xCoor, yCoor);
                        movingRectID = hittedLink.RectanglesID[hittedLink.CustomShapeRectangles.IndexOf(rectToMove)];
                        linkToMove = hittedLink;
                        double rectangleLeftX = rectToMove.x1;
                        double rectangleTopY = rectToMove.y1;
                        double rectangleRightX = rectToMove.x2;
                        double rectangleBottomY = rectToMove.y2;
                        ConvPagePtToScreenPt(ref rectangleLeftX, ref rectangleTopY, page);
                        ConvPagePtToScreenPt(ref rectangleRightX, ref rectangleBottomY, page);
                        // Screen size at the start of the drag; with y1 the upper edge the
                        // converted height is positive, e.g. page y 500 and 400 at zoom 1 give 100
                        // pixels.
                        movingRectWidth = rectangleRightX - rectangleLeftX;
                        movingRectHeight = rectangleBottomY - rectangleTopY;

                        // Offsets are measured to the rectangle's top-left screen corner, the
                        // point the move handler rebuilds the rectangle from.
                        x_offset_on_client_control = e.X - (int)rectangleLeftX;
                        y_offset_on_client_control = e.Y - (int)rectangleTopY;
                        // Marks the drag for MouseMoveControlMove and MouseUpControlMove, and
                        // keeps the alignment-line code below from running for this press.
                        moving = true;
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        // A right press selects the rectangle both for editing and for moving, so
                        // the menu, arrow keys, reshape and the parameter form all act on it, and
                        // sets the page used to draw and zoom precise mode.
                        _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                        drawedCustomShapesPage = _cur_page;
                        rectToEdit = hittedLink.GetHittedRectangle(xCoor, yCoor);
                        editedRectID = hittedLink.RectanglesID[hittedLink.CustomShapeRectangles.IndexOf(rectToEdit)];
                        rectToMove = hittedLink.GetHittedRectangle(xCoor, yCoor);
                        movingRectID = hittedLink.RectanglesID[hittedLink.CustomShapeRectangles.IndexOf(rectToMove)];
                        linkToEdit = hittedLink;
                        linkToMove = hittedLink;
                        // The menu's first item shows the linked path; a navigation link adds its
                        // target page, e.g. "file.pdf: 12".
                        linkedFileMenuItem.Text = hittedLink.Path;
                        textInfoTxtBox.Text = hittedLink.TextInfo;
                        if (hittedLink.LinkType == LinkTypeEnum.CustomShapeNavigation)
                        {
                            linkedFileMenuItem.Text += ": " + hittedLink.LinkToPageNr;
                        }
                        linkEditContextMenuStrip.Show(this, e.Location);
                    }
                }
            }

            // Runs when no rectangle drag or corner move started, including after a right press
            // that opened a menu, so a right press near an alignment line also removes that line.
            if (!moving && !cornerIsToMove)
            {
                double xCoorDown = e.X;
                double yCoorDown = e.Y;
                ConvScreenPtToPagePt(ref xCoorDown, ref yCoorDown, page);

                if (e.Button == MouseButtons.Left)
                {
                    // A left press with x above OnCanvasSpaceForLeadsX and y at or below
                    // OnCanvasSpaceForLeadsY creates the page's horizontal line at the press's y
                    // if that page has none; a press with y above the limit and x at or below it
                    // creates the vertical line at the press's x. The new line is then dragged in
                    // lead-move mode.
                    bool leadExist = false;
                    //pokud je zapínání a vypínání vyrovnávacích linků
                    if (xCoorDown > IBsettings.OnCanvasSpaceForLeadsX)
                    {
                        if (yCoorDown <= IBsettings.OnCanvasSpaceForLeadsY)
                        {
                            //pokud nastavuji sudou, resp. lichou stránu
                            if (page % 2 != 0)
                            {
                                //a ještě nebylo dříve tou myší vyrovnávací čára z tohoto panelu vytvořena
                                if (!leadingLinkOddYExist)
                                {
                                    // The line starts at the press and follows the pointer in
                                    // LeadYMove mode until the button is released.
                                    leadingLinkOddYExist = true;
                                    leadingLinkOddY = yCoorDown;

                                    IBsettings.toolMode = IBsettings.CustomToolMode.LeadYMove;
                                    this.Cursor = Cursors.SizeNS;
                                    this.Refresh();

                                    leadExist = true;
                                }
                            }
                            else
                            {
                                //a ještě nebylo dříve tou myší vyrovnávací čára z tohoto panelu vytvořena
                                if (!leadingLinkEvenYExist)
                                {
                                    leadingLinkEvenYExist = true;
                                    leadingLinkEvenY = yCoorDown;

                                    IBsettings.toolMode = IBsettings.CustomToolMode.LeadYMove;
                                    this.Cursor = Cursors.SizeNS;
                                    this.Refresh();

                                    leadExist = true;
                                }
                            }
                        }
                    }
                    else if (yCoorDown > IBsettings.OnCanvasSpaceForLeadsY)
                    {
                        if (xCoorDown <= IBsettings.OnCanvasSpaceForLeadsX)
                        {
                            //pokud nastavuji sudou, resp. lichou stránu
                            if (page % 2 != 0)
                            {
                                //a ještě nebylo dříve tou myší vyrovnávací čára z tohoto panelu vytvořena
                                if (!leadingLinkOddXExist)
                                {
                                    leadingLinkOddXExist = true;
                                    leadingLinkOddX = xCoorDown;

                                    IBsettings.toolMode = IBsettings.CustomToolMode.LeadXMove;
                                    this.Cursor = Cursors.SizeWE;
                                    this.Refresh();


                                    leadExist = true;
                                }
                            }
                            else
                            {
                                //a ještě nebylo dříve tou myší vyrovnávací čára z tohoto panelu vytvořena
                                if (!leadingLinkEvenXExist)
                                {
                                    leadingLinkEvenXExist = true;
                                    leadingLinkEvenX = xCoorDown;

                                    IBsettings.toolMode = IBsettings.CustomToolMode.LeadXMove;
                                    this.Cursor = Cursors.SizeWE;
                                    this.Refresh();


                                    leadExist = true;
                                }
                            }
                        }
                    }

                    //vyrovnávací čáry se nenaběhly a budou se pohybovat
                    if (!leadExist)
                    {
                        //pokud nastavuji sudou, resp. lichou stránu
                        if (page % 2 != 0)
                        {
                            //a už vyrovnávací čára existuje a myší se trefuji do ní
                            if (leadingLinkOddYExist && yCoorDown > (leadingLinkOddY - 5) && yCoorDown < (leadingLinkOddY + 5))
                            {
                                // A press within 5 page units of an existing line, e.g. y strictly
                                // between 395 and 405 for a line at 400, grabs it for dragging and
                                // ends the press handling.
                                IBsettings.toolMode = IBsettings.CustomToolMode.LeadYMove;
                                this.Cursor = Cursors.SizeNS;
                                return;
                            }
                            if (leadingLinkOddXExist && xCoorDown > (leadingLinkOddX - 5) && xCoorDown < (leadingLinkOddX + 5))
                            {
                                IBsettings.toolMode = IBsettings.CustomToolMode.LeadXMove;
                                this.Cursor = Cursors.SizeWE;
                                this.Refresh();
                                return;
                            }
                        }
                        else
                        {

                            //a už vyrovnávací čára existuje a myší se trefuji do ní
                            if (leadingLinkEvenYExist && yCoorDown > (leadingLinkEvenY - 5) && yCoorDown < (leadingLinkEvenY + 5))
                            {
                                IBsettings.toolMode = IBsettings.CustomToolMode.LeadYMove;
                                this.Cursor = Cursors.SizeNS;
                                return;
                            }
                            if (leadingLinkEvenXExist && xCoorDown > (leadingLinkEvenX - 5) && xCoorDown < (leadingLinkEvenX + 5))
                            {
                                IBsettings.toolMode = IBsettings.CustomToolMode.LeadXMove;
                                this.Cursor = Cursors.SizeWE;

                                this.Refresh();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    //odstranění vyrovnávací čáry, do které se myší trefuji
                    if (page % 2 != 0)
                    {
                        // Any other button within 5 units of a line removes it and returns to
                        // ControlMove; horizontal lines are tested before vertical ones, so one
                        // press removes one line.
                        if (leadingLinkOddYExist && yCoorDown > (leadingLinkOddY - 5) && yCoorDown < (leadingLinkOddY + 5))
                        {
                            IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                            leadingLinkOddYExist = false;
                            this.Cursor = Cursors.SizeAll;
                            this.Refresh();
                            return;
                        }
                        if (leadingLinkOddXExist && xCoorDown > (leadingLinkOddX - 5) && xCoorDown < (leadingLinkOddX + 5))
                        {
                            IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                            leadingLinkOddXExist = false;
                            this.Cursor = Cursors.SizeAll;
                            this.Refresh();
                            return;
                        }
                    }
                    else
                    {
                        if (leadingLinkEvenYExist && yCoorDown > (leadingLinkEvenY - 5) && yCoorDown < (leadingLinkEvenY + 5))
                        {
                            IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                            leadingLinkEvenYExist = false;
                            this.Cursor = Cursors.SizeAll;
                            this.Refresh();
                            return;
                        }
                        if (leadingLinkEvenXExist && xCoorDown > (leadingLinkEvenX - 5) && xCoorDown < (leadingLinkEvenX + 5))
                        {
                            IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                            leadingLinkEvenXExist = false;
                            this.Cursor = Cursors.SizeAll;
                            this.Refresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Obsluha kliknutí posouvacím nástrojem - listování stranami a spouštění linků
        /// </summary>
        /// <param name="e">Argumenty události</param>
        private void MouseDownPan(MouseEventArgs e)
        {
            // In pan mode a click turns pages inside the navigation area and otherwise opens a
            // link; with no link under the pointer the base view's pan tool takes over.
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }

            double xCoor = e.X;
            double yCoor = e.Y;
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);

            //kliknutí do navigační oblasti listuje stranami
            if (IBsettings.NavigationRect.Contains(xCoor, yCoor))
            {
                // On an even page the area turns forward, on an odd page back.
                if (page % 2 == 0)
                {
                    // Forward turns need the next page to be at most LastPage; back turns test the
                    // current page against it.
                    if (GetCurrentPage() + 1 <= IBsettings.LastPage)
                    {
                        ClearWindow();
                        GotoNextPage();
                        OnControlsRenew(new EventArgs());
                    }
                }
                else if (GetCurrentPage() <= IBsettings.LastPage)
                {
                    ClearWindow();
                    GotoPreviousPage();
                    OnControlsRenew(new EventArgs());
                }
                // A click in the navigation area never also opens a link.
                return;
            }

            if (!this.IsFinishedRendering())
            {
                return;
            }

            Link hittedLink = null;
            Rect hittedRect = null;
            foreach (Link link in linkManager.LinkList)
            {
                if (link.Page != page)
                {
                    continue;
                }
                // Only shape, shape-navigation and sound links respond to clicks; among
                // overlapping hits the smallest rectangle wins.
                if (link.LinkType != LinkTypeEnum.CustomShape
                    && link.LinkType != LinkTypeEnum.CustomShapeNavigation
                    && link.LinkType != LinkTypeEnum.SoundToPlay)
                {
                    continue;
                }

                Rect rect;
                if ((rect = link.GetHittedLink(xCoor, yCoor)) == null)
                {
                    continue;
                }
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    GetHittedLink(ref hittedLink, ref hittedRect, link, rect);
                }
            }

            if (hittedLink == null)
            {
                // With no link hit, the base pan tool is set so the same press can drag the page.
                SetToolMode(PDFView.ToolMode.e_pan);
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // A link with added links opens a window listing them, which reports the choice
                // through CustomShapeHit; a link without them is reported at once.
                if (hittedLink.AddedLinks != null && hittedLink.AddedLinks.Count > 0)
                {
                    MultiLinkFrm multiLinkFrm = ShowMultiLinkFrm(hittedLink, e.Location);
                    components.Add(multiLinkFrm);
                }
                else
                {
                    OnCustomShapeHit(new InteractivityEventArgs(hittedLink));
                }
            }

            // A right click shows the window only for links that have text info.
            if (e.Button == MouseButtons.Right && !string.IsNullOrEmpty(hittedLink.TextInfo))
            {
                ShowMultiLinkFrm(hittedLink, e.Location);
            }
        }

        /// <summary>
        /// Zavře dříve otevřené okno s nabídkou linků a zobrazí nové pod místem kliknutí
        /// </summary>
        /// <param name="link">Link, jehož nabídka se zobrazí</param>
        /// <param name="clickLocation">Místo kliknutí</param>
        /// <returns>Zobrazené okno</returns>
        private MultiLinkFrm ShowMultiLinkFrm(Link link, System.Drawing.Point clickLocation)
        {
            // Closes every link window already owned by this control's form, so one is open at a
            // time; the control must sit on a form.
            Form ownerForm = FindForm();
            foreach (Form ownedForm in ownerForm.OwnedForms)
            {
                if (ownedForm is MultiLinkFrm)
                {
                    ownedForm.Close();
                }
            }

            // The window's choices are forwarded as CustomShapeHit.
            MultiLinkFrm multiLinkFrm = new MultiLinkFrm(link);
            multiLinkFrm.InteractivityHit += new EventHandler<InteractivityEventArgs>(multiLinkFrm_InteractivityHit);
            multiLinkFrm.Owner = ownerForm;
            multiLinkFrm.Show();

            // The window opens 50 px below the click. It moves to the left of the click when it
            // would pass the control's right edge. An owned form is placed in screen coordinates.
            System.Drawing.Point formLocation = new System.Drawing.Point(clickLocation.X, clickLocation.Y + 50);
            // The window opens 50 pixels below the click and moves left of it when it would cross
            // the right edge. Example: a click at (700, 200) with a 300-wide window and an edge at
            // 900 gives (400, 250).
            if (formLocation.X + multiLinkFrm.Width > Location.X + Size.Width)
            {
                formLocation = new System.Drawing.Point(clickLocation.X - multiLinkFrm.Width, clickLocation.Y + 50);
            }
            multiLinkFrm.Location = PointToScreen(formLocation);
            return multiLinkFrm;
        }

        /// <summary>
        /// Passes a link chosen in the link window on as CustomShapeHit.
        /// </summary>
        private void multiLinkFrm_InteractivityHit(object sender, InteractivityEventArgs e)
        {
            OnCustomShapeHit(e);
        }

        /// <summary>
        /// Ze zasažených linků vybere ten s nejmenší plochou obdélníka
        /// </summary>
        private static void GetHittedLink(ref Link hittedLink, ref Rect hittedRect, Link link, Rect rect)
        {
            // The first hit is taken as it is; after that a later hit replaces it only when its
            // area is strictly smaller, so among equal areas the first stays.
            if (hittedRect == null)
            {
                hittedLink = link;
                hittedRect = rect;
                return;
            }

            // Absolute values make the area independent of corner order: a 100 × 50 hit (5000) is
            // replaced by a 40 × 40 one (1600).
            double hittedWidth = Math.Abs(hittedRect.x2 - hittedRect.x1);
            double hittedHeight = Math.Abs(hittedRect.y1 - hittedRect.y2);
            double rectWidth = Math.Abs(rect.x2 - rect.x1);
            double rectHeight = Math.Abs(rect.y1 - rect.y2);
            if (hittedWidth * hittedHeight > rectWidth * rectHeight)
            {
                hittedLink = link;
                hittedRect = rect;
            }
        }

        /// <summary>
        /// A left press starts the block drag; the page falls back to the current page when the
        /// press is outside every page.
        /// </summary>
        private void MouseDownBlockSelect(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (_cur_page < 1)
                {
                    _cur_page = GetCurrentPage();
                }
                // Later drawing of in-progress rectangles follows this page.
                drawedCustomShapesPage = _cur_page;
                _start_pt.X = e.X;
                _start_pt.Y = e.Y;
                Capture = true;
            }
        }

        /// <summary>
        /// In precise mode a left press on one of the four handles selects the edge to drag; a
        /// right press ends precise mode.
        /// </summary>
        private void MouseDownPrecise(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (_cur_page < 1)
                {
                    _cur_page = GetCurrentPage();
                }

                double xCoor = e.X;
                double yCoor = e.Y;
                ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);

                //zjištění, za který čtverec se bude obdélník upravovat
                for (int i = 0; i < preciseModeSquares.Count; i++)
                {
                    // Handle indices are fixed by PreciseModeInitialize: 0 top, 1 bottom, 2 left,
                    // 3 right.
                    if (!preciseModeSquares[i].Contains(xCoor, yCoor))
                    {
                        continue;
                    }

                    switch (i)
                    {
                        case 0:
                            this.Cursor = Cursors.SizeNS;
                            actualResizeType = ResizeTypes.Top;
                            break;
                        case 1:
                            this.Cursor = Cursors.SizeNS;
                            actualResizeType = ResizeTypes.Bottom;
                            break;
                        case 2:
                            this.Cursor = Cursors.SizeWE;
                            actualResizeType = ResizeTypes.Left;
                            break;
                        case 3:
                            this.Cursor = Cursors.SizeWE;
                            actualResizeType = ResizeTypes.Right;
                            break;
                    }
                    // Capture is set only when a handle was hit, and MouseMovePrecise resizes only
                    // while it is set.
                    Capture = true;
                    break;
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                Capture = false;
                // Goes back to the zoom saved by the last box zoom, or to fit-page if none was
                // saved.
                if (lastZoom != 0)
                {
                    SetZoom(lastZoom);
                }
                else
                {
                    SetPageViewMode(PageViewMode.e_fit_page);
                }

                //přidání obdélníku k existujícímu linku
                if (rectangleIsToAdd && customShapeRectangles.Count == 1)
                {
                    // Adding a rectangle to an existing link needs exactly one drawn rectangle; it
                    // is appended to the link, saved, and its new ID appended to RectanglesID at
                    // the same position.
                    rectangleIsToAdd = false;
                    IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                    linkToEdit.CustomShapeRectangles.Add(customShapeRectangles[0]);
                    int rectangleID = LinkManager.WriteRectangle(customShapeRectangles[0], linkToEdit.LinkID);
                    linkToEdit.RectanglesID.Add(rectangleID);
                    customShapeRectangles = new List<Rect>();
                    this.Refresh();
                    return;
                }

                //uložení upraveného obdélníku
                if (rectangleIsToEdit && customShapeRectangles.Count == 1)
                {
                    // rectToEdit was changed in place by the handle drags, since it is the same
                    // object as the single entry in customShapeRectangles, so saving it stores the
                    // adjusted edges.
                    Capture = false;
                    rectangleIsToEdit = false;
                    IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                    LinkManager.UpdateRectangle(rectToEdit, editedRectID);
                    customShapeRectangles = new List<Rect>();
                    this.Refresh();
                    return;
                }

                // Without a pending add or edit, the view returns to drawing so more rectangles
                // can join the same shape; they stay in customShapeRectangles until the right
                // click in that mode builds the link.
                IBsettings.toolMode = IBsettings.CustomToolMode.CustomShapeLink;
            }
        }

        private void MouseDownCustomShapeLink(MouseEventArgs e)
        {
            // A left press starts a rectangle drag and marks that drawing has begun.
            if (e.Button == MouseButtons.Left)
            {
                _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (_cur_page < 1)
                {
                    _cur_page = GetCurrentPage();
                }
                drawedCustomShapesPage = _cur_page;
                _start_pt.X = e.X;
                _start_pt.Y = e.Y;
                Capture = true;
                linkRectsAreCreated = true;
                return;
            }

            //pravým tlačítkem se vytvořené obdélníky předají jako nový architektonický link
            if (e.Button == MouseButtons.Right && linkRectsAreCreated)
            {
                // A right click hands all collected rectangles to a new CustomShape link on the
                // page of the last drag; listeners store it.
                linkRectsAreCreated = false;
                Capture = false;
                Link newLink = new Link(LinkTypeEnum.CustomShape, _cur_page);
                // The list object itself goes to the link and a new list replaces it right after,
                // so later drawing does not change the link.
                newLink.CustomShapeRectangles = customShapeRectangles;
                OnCustomShapeLinkToAdd(new InteractivityEventArgs(newLink));
                customShapeRectangles = new List<Rect>();
            }
        }

        /// <summary>
        /// Odešle slovo pod kurzorem do aplikace MultiBank Explorer
        /// </summary>
        private void MouseDownMbeTextStructSelect(MouseEventArgs e)
        {
            // Finds the text at the clicked page point and passes it to the external application.
            if (e.Button == MouseButtons.Left)
            {
                _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (_cur_page < 1)
                {
                    _cur_page = GetCurrentPage();
                }

                PDFDoc doc = GetDoc();
                double xCoor = e.X;
                double yCoor = e.Y;
                ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);
                // Same lookup as the web search tool: the text at the clicked page point.
                string selectedText = TextExtract.AdvancedPointTextSearch(doc, _cur_page, xCoor, yCoor);
                SendToMultiBank(selectedText);
                OnTextStructSelected(new EventArgs());
            }
        }

        /// <summary>
        /// Vyhledá slovo pod kurzorem ve webovém vyhledávači
        /// </summary>
        private void MouseDownGoogleTextStructSelect(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (_cur_page < 1)
                {
                    _cur_page = GetCurrentPage();
                }

                PDFDoc doc = GetDoc();
                double xCoor = e.X;
                double yCoor = e.Y;
                ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);
                string selectedText = TextExtract.AdvancedPointTextSearch(doc, _cur_page, xCoor, yCoor);
                // Null text becomes an empty query, and EscapeDataString encodes spaces and
                // symbols so the text stays one query value.
                string searchUrl = "http://www.google.com/search?q=" + Uri.EscapeDataString(selectedText ?? "");
                ProcessStartInfo startInfo = new ProcessStartInfo(searchUrl);
                startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // The search address is started as a process.
                Process.Start(startInfo);
                OnTextStructSelected(new EventArgs());
            }
        }

        private void SendToMultiBank(string wordToSend)
        {
            // With no running process of that name the application is started with the word as its
            // argument; otherwise the word is sent to the running one.
            Process[] processes = Process.GetProcessesByName("MultiBank Explorer");
            if (processes.Length <= 0)
            {
                StartMultiBank(wordToSend);
                return;
            }
            TextExtract.SendWord(wordToSend);
        }

        private void StartMultiBank(string wordToSend)
        {
            // Checks again so a second copy is never started.
            Process[] processes = Process.GetProcessesByName("MultiBank Explorer");
            if (processes.Length > 0)
            {
                return;
            }

            try
            {
                // Starts the executable from the configured folder only when the folder exists;
                // afterwards the working directory is set back to the program's own folder.
                DirectoryInfo appDir = new DirectoryInfo(IBsettings.MbeAppFolder);
                if (appDir.Exists)
                {
                    string appPath = appDir.FullName + "\\MultiBank Explorer.exe";
                    ProcessStartInfo startInfo = new ProcessStartInfo(appPath, wordToSend);
                    startInfo.WorkingDirectory = IBsettings.MbeAppFolder;
                    Process.Start(startInfo);
                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }
            }
            catch (ObjectDisposedException) { }
            catch (Win32Exception) { }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }

            // Then waits two seconds on the calling thread, whether or not the folder existed.
            Thread.Sleep(2000);
        }

        /// <summary>
        /// Vloží na místo kliknutí tlačítkový link zvoleného typu
        /// </summary>
        /// <param name="e">Argumenty události</param>
        private void MouseDownButtonLink(MouseEventArgs e)
        {
            // A left click places a button link of the chosen type: pick the file, copy it into
            // the book's media folder, then build the link at the click point. A right click
            // returns to panning.
            if (e.Button == MouseButtons.Left)
            {
                // path stays null unless a file was copied or a dialog supplied one; only a
                // non-empty path, or a same-book navigation target, leads to a link.
                string path = null;
                string linkEan = null;
                int pageNr = -1;
                string textInfo = "";

                switch (IBsettings.linkType)
                {
                    case LinkTypeEnum.ExcerciseBook:
                    case LinkTypeEnum.ExcerciseSheet:
                    case LinkTypeEnum.ExcerciseOther:
                        {
                            // Exercises accept any file; each file type below sets its own filter
                            // before showing the shared dialog.
                            linkFileOpenFileDialog.Filter = "Cvičení (*.*)|*.*;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                // The file dialog can change the process's working directory, so
                                // it is set back to the program folder.
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Cviceni");
                                    try
                                    {
                                        // The text info dialog is given true only for exercises.
                                        textInfo = AskTextInfo(sourceFile, true, textInfo);
                                        // Overwrites any file of the same name in the media
                                        // folder.
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + sourceFile.Name, true);
                                        sourceFile.Attributes = FileAttributes.Normal;
                                        // The stored path is relative to the book folder, e.g.
                                        // Media\L2\Cviceni\sheet.pdf for layer 2.
                                        path = GetMediaPath("Cviceni", sourceFile.Name);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Test:
                        {
                            linkFileOpenFileDialog.Filter = "Testy (*.*)|*.*;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Testy");
                                    try
                                    {
                                        textInfo = AskTextInfo(sourceFile, false, textInfo);
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + sourceFile.Name, true);
                                        path = GetMediaPath("Testy", sourceFile.Name);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Web:
                        {
                            // A web link carries its address and an optional offline copy, which
                            // is copied into the layer's OfflineWeb folder; a failed copy leaves
                            // the offline path empty.
                            string offlinePath = "";
                            AddedHyperlinkDialog hyperlinkDialog = new AddedHyperlinkDialog();
                            if (hyperlinkDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                DirectoryInfo mediaDir = CreateMediaDirectory("OfflineWeb");
                                try
                                {
                                    FileInfo offlineFile = new FileInfo(hyperlinkDialog.PdfToCopy);
                                    offlineFile.CopyTo(mediaDir.FullName + "\\" + offlineFile.Name, true);
                                    offlinePath = GetMediaPath("OfflineWeb", offlineFile.Name);
                                }
                                catch (ArgumentException) { }
                                catch (System.Security.SecurityException) { }
                                catch (PathTooLongException) { }
                                catch (IOException) { }
                                catch (NotSupportedException) { }
                                catch (UnauthorizedAccessException) { }

                                // linkEan is always null at this point, so web links use the
                                // book's EAN.
                                if (string.IsNullOrEmpty(linkEan))
                                {
                                    linkEan = IBsettings.BookEan;
                                }
                                _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
                                if (_cur_page < 1)
                                {
                                    _cur_page = GetCurrentPage();
                                }
                                double xCoor = e.X;
                                double yCoor = e.Y;
                                ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);

                                // Web links are built and raised here, with the dialog's own text
                                // info.
                                path = hyperlinkDialog.Hyperlink;
                                if (!string.IsNullOrEmpty(path))
                                {
                                    Link webLink = new Link(_cur_page, LinkTypeEnum.Web, path, offlinePath, pageNr, linkEan, xCoor, yCoor, hyperlinkDialog.TextInfo);
                                    OnButtonToAdd(new InteractivityEventArgs(webLink));
                                }
                                // Clearing path keeps the shared code after the switch from adding
                                // the web link a second time.
                                path = null;
                            }
                            break;
                        }
                    case LinkTypeEnum.Navigation:
                        {
                            // Navigation links take page number, EAN, target PDF path and text
                            // info from the dialog; no file is copied.
                            AddedNavigationDialog navigationDialog = new AddedNavigationDialog(layerManager.ActiveLayerID, true);
                            if (navigationDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                pageNr = navigationDialog.PageNR;
                                linkEan = navigationDialog.LinkEan;
                                path = navigationDialog.PdfPath;
                                textInfo = navigationDialog.TextInfo;
                            }
                            break;
                        }
                    case LinkTypeEnum.Document:
                        {
                            linkFileOpenFileDialog.Filter = "Dokument (*.*)|*.*;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Dokument");
                                    try
                                    {
                                        textInfo = AskTextInfo(sourceFile, false, textInfo);
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + sourceFile.Name, true);
                                        path = GetMediaPath("Dokument", sourceFile.Name);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Image:
                        {
                            linkFileOpenFileDialog.Filter = "Obrázky (*.bmp, *.gif, *.jpeg, *.png, *.tiff, *.fro)|*.bmp;*.gif;*.jpeg;*.png;*.tiff;*.fro;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    // The extension is replaced by the book's own. For example,
                                    // "pic.png" and "pic.jpeg" become "pic.fro".
                                    string targetName = Path.GetFileNameWithoutExtension(sourceFile.Name) + ".fro";
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Obrazky");
                                    try
                                    {
                                        textInfo = AskTextInfo(sourceFile, false, textInfo);
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + targetName, true);
                                        path = GetMediaPath("Obrazky", targetName);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Audio:
                        {
                            // Audio, video, animation and interactive files lose their last four
                            // characters and get a stored extension: "song.mp3" becomes
                            // "song.frz", "clip.mpg" becomes "clip.frv".
                            linkFileOpenFileDialog.Filter = "Audio soubory (*.mp3, *.wma, *.wav, *.frz)|*.mp3;*.wma;*.wav;*.frz";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    string targetName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frz";
                                    textInfo = AskTextInfo(sourceFile, false, textInfo);
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Audio");
                                    try
                                    {
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + targetName, true);
                                        path = GetMediaPath("Audio", targetName);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Video:
                        {
                            linkFileOpenFileDialog.Filter = "Video soubory (*.mpg, *.avi, *wma, *.mov, *.frv)|*.mpg;*.avi;*.wma;*.mov;*.frv;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    string targetName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frv";
                                    textInfo = AskTextInfo(sourceFile, false, textInfo);
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Video");
                                    try
                                    {
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + targetName, true);
                                        path = GetMediaPath("Video", targetName);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Animation:
                        {
                            linkFileOpenFileDialog.Filter = "Video soubory (*.mpg, *.avi, *wma, *.mov, *.frv)|*.mpg;*.avi;*.wma;*.mov;*.frv;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    string targetName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frv";
                                    textInfo = AskTextInfo(sourceFile, false, textInfo);
                                    // Animations share the video filter and extension but go to
                                    // their own folder.
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Animace");
                                    try
                                    {
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + targetName, true);
                                        path = GetMediaPath("Animace", targetName);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    case LinkTypeEnum.Interactive:
                        {
                            // Interactive animations are copied with the extension .frf.
                            linkFileOpenFileDialog.Filter = "Interaktivní animace (*.swf)|*.swf;";
                            if (linkFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                            {
                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                                FileInfo sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);
                                if (sourceFile.Exists)
                                {
                                    DirectoryInfo mediaDir = CreateMediaDirectory("Interaktivni");
                                    try
                                    {
                                        textInfo = AskTextInfo(sourceFile, false, textInfo);
                                        string targetName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frf";
                                        sourceFile.CopyTo(mediaDir.FullName + "\\" + targetName, true);
                                        path = GetMediaPath("Interaktivni", targetName);
                                    }
                                    catch (ArgumentException) { }
                                    catch (System.Security.SecurityException) { }
                                    catch (PathTooLongException) { }
                                    catch (IOException) { }
                                    catch (NotSupportedException) { }
                                    catch (UnauthorizedAccessException) { }
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }

                // A copied file or a dialog path becomes a link at the click point.
                if (!string.IsNullOrEmpty(path))
                {
                    // A missing EAN means the opened book.
                    if (string.IsNullOrEmpty(linkEan))
                    {
                        linkEan = IBsettings.BookEan;
                    }
                    AddButtonLink(e, path, pageNr, linkEan, textInfo);
                }
                else if (pageNr != -1 && linkEan == IBsettings.BookEan)
                {
                    //navigační link v rámci otevřené knihy
                    path = "NavLink";
                    // A navigation target in this same book has no file, so it gets the fixed
                    // marker assigned above as its path.
                    AddButtonLink(e, path, pageNr, linkEan, textInfo);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click ends button placement and hands panning to the base view.
                IBsettings.toolMode = IBsettings.CustomToolMode.Pan;
                SetToolMode(PDFView.ToolMode.e_pan);
            }
            // Repaints so the cursor preview is redrawn or removed.
            Invalidate();
        }

        /// <summary>
        /// Vytvoří tlačítkový link na místě kliknutí a předá jej k přidání
        /// </summary>
        private void AddButtonLink(MouseEventArgs e, string path, int pageNr, string linkEan, string textInfo)
        {
            // Converts the click to page coordinates on the page under it, or on the current page
            // when the click is outside every page; the link stores no offline path.
            _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (_cur_page < 1)
            {
                _cur_page = GetCurrentPage();
            }
            double xCoor = e.X;
            double yCoor = e.Y;
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);

            Link buttonLink = new Link(_cur_page, IBsettings.linkType, path, "", pageNr, linkEan, xCoor, yCoor, textInfo);
            OnButtonToAdd(new InteractivityEventArgs(buttonLink));
        }

        /// <summary>
        /// Vrátí složku médií aktivní vrstvy, případně ji vytvoří
        /// </summary>
        /// <param name="folderName">Název složky médií</param>
        private DirectoryInfo CreateMediaDirectory(string folderName)
        {
            // Media live under the opened book folder by layer and type, e.g. ...\Media\L2\Audio
            // for layer 2; the folder is created when missing.
            DirectoryInfo mediaDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + layerManager.ActiveLayerID + "\\" + folderName);
            if (!mediaDir.Exists)
            {
                mediaDir.Create();
            }
            return mediaDir;
        }

        /// <summary>
        /// Vrátí cestu k souboru média relativně ke složce knihy
        /// </summary>
        private string GetMediaPath(string folderName, string fileName)
        {
            // Builds the same path as CreateMediaDirectory but relative to the book folder, e.g.
            // Media\L2\Audio\song.frz.
            return "Media\\L" + layerManager.ActiveLayerID + "\\" + folderName + "\\" + fileName;
        }

        /// <summary>
        /// Nabídne zadání textové informace k linku
        /// </summary>
        /// <returns>Zadaný text nebo původní hodnota při zrušení</returns>
        private string AskTextInfo(FileInfo sourceFile, bool isExercise, string currentTextInfo)
        {
            // Offers the file name without its last four characters ("notes.pdf" gives "notes") as
            // the starting text.
            TextInfoAddDialog textInfoDialog = new TextInfoAddDialog(sourceFile.Name.Remove(sourceFile.Name.Length - 4, 4), isExercise);
            if (textInfoDialog.ShowDialog() == DialogResult.OK)
            {
                return textInfoDialog.TextInfo;
            }
            // Cancelling keeps the previous text info.
            return currentTextInfo;
        }

        /// <summary>
        /// Starts the box for zoom in, zoom out and link create; the page falls back to the current
        /// page outside every page.
        /// </summary>
        private void MouseDownZoomInZoomOut(MouseEventArgs e)
        {
            _cur_page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (_cur_page < 1)
            {
                _cur_page = GetCurrentPage();
            }
            _start_pt.X = e.X;
            _start_pt.Y = e.Y;
            Capture = true;
        }

        /// <summary>
        /// Obsluha události pro pohyb myši podle zvoleného nástroje
        /// </summary>
        /// <param name="e">Argumenty události</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Each tool has its own move handler; tools not listed ignore moves.
            switch (IBsettings.toolMode)
            {
                case IBsettings.CustomToolMode.CustomShapeLink:
                    MouseMoveCustomShapeLink(e);
                    break;
                case IBsettings.CustomToolMode.ControlMove:
                    MouseMoveControlMove(e);
                    break;
                case IBsettings.CustomToolMode.LeadYMove:
                    MouseMoveLeadYMove(e);
                    break;
                case IBsettings.CustomToolMode.LeadXMove:
                    MouseMoveLeadXMove(e);
                    break;
                case IBsettings.CustomToolMode.ZoomIn:
                    MouseMoveZoomIn(e);
                    break;
                case IBsettings.CustomToolMode.ZoomOut:
                    MouseMoveZoomOut(e);
                    break;
                case IBsettings.CustomToolMode.BlockSelect:
                    MouseMoveBlockSelect(e);
                    break;
                case IBsettings.CustomToolMode.Precise:
                    MouseMovePrecise(e);
                    break;
                case IBsettings.CustomToolMode.Pan:
                    MouseMovePan(e);
                    break;
                case IBsettings.CustomToolMode.ButtonLink:
                    MouseMoveButtonLink();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Repaints on every move so DrawButton draws the preview under the new cursor position.
        /// </summary>
        private void MouseMoveButtonLink()
        {
            this.Cursor = Cursors.Cross;
            Invalidate();
        }

        /// <summary>
        /// Gives cursor feedback only: pan arrows over the navigation area, a hand over a clickable
        /// link, otherwise an arrow.
        /// </summary>
        private void MouseMovePan(MouseEventArgs e)
        {
            if (!this.IsFinishedRendering())
            {
                return;
            }

            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }

            double xCoor = e.X;
            double yCoor = e.Y;
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);

            //nad navigační oblastí se ukazuje směr listování
            if (IBsettings.NavigationRect.Contains(xCoor, yCoor))
            {
                // East on even pages and west on odd ones, matching the direction MouseDownPan
                // turns.
                if (page % 2 == 0)
                {
                    this.Cursor = Cursors.PanEast;
                    return;
                }
                this.Cursor = Cursors.PanWest;
                return;
            }

            this.Cursor = Cursors.Arrow;
            foreach (Link link in linkManager.LinkList)
            {
                if (link.Page != page)
                {
                    continue;
                }
                if (link.LinkType != LinkTypeEnum.CustomShape
                    && link.LinkType != LinkTypeEnum.CustomShapeNavigation
                    && link.LinkType != LinkTypeEnum.SoundToPlay)
                {
                    continue;
                }
                // The hand stays once any link hits; later links in the list do not reset it.
                if (link.GetHitTest(xCoor, yCoor))
                {
                    this.Cursor = Cursors.Hand;
                }
            }
        }

        private void MouseMovePrecise(MouseEventArgs e)
        {
            // While a handle is held with the left button, the chosen edge follows the pointer and
            // the handles are placed again around the changed rectangle.
            if (Capture && _cur_page > 0)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                _end_pt.X = e.X;
                _end_pt.Y = e.Y;
                double xCoor = _end_pt.X;
                double yCoor = _end_pt.Y;
                ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);

                // The rectangle adjusted is always the last one drawn.
                Rect precisedRect = customShapeRectangles[customShapeRectangles.Count - 1];
                // Width and height are taken before the edge moves.
                double linkWidth = Math.Abs(precisedRect.x2 - precisedRect.x1);
                double linkHeight = Math.Abs(precisedRect.y1 - precisedRect.y2);

                switch (actualResizeType)
                {
                    case ResizeTypes.Top:
                        precisedRect.y1 = yCoor;
                        preciseModeSquares[0] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y1);
                        preciseModeSquares[2] = GetVerticalSquare(precisedRect.x1, precisedRect.y1 - linkHeight / 2);
                        preciseModeSquares[3] = GetVerticalSquare(precisedRect.x2, precisedRect.y1 - linkHeight / 2);
                        break;
                    case ResizeTypes.Bottom:
                        precisedRect.y2 = yCoor;
                        preciseModeSquares[1] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y2);
                        preciseModeSquares[2] = GetVerticalSquare(precisedRect.x1, precisedRect.y1 - linkHeight / 2);
                        preciseModeSquares[3] = GetVerticalSquare(precisedRect.x2, precisedRect.y1 - linkHeight / 2);
                        break;
                    case ResizeTypes.Left:
                        precisedRect.x1 = xCoor;
                        preciseModeSquares[2] = GetVerticalSquare(precisedRect.x1, precisedRect.y1 - linkHeight / 2);
                        preciseModeSquares[0] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y1);
                        preciseModeSquares[1] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y2);
                        break;
                    case ResizeTypes.Right:
                        precisedRect.x2 = xCoor;
                        preciseModeSquares[3] = GetVerticalSquare(precisedRect.x2, precisedRect.y1 - linkHeight / 2);
                        preciseModeSquares[0] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y1);
                        preciseModeSquares[1] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y2);
                        break;
                }
                // Repaints only; saving and PositionsRefresh happen on release.
                Invalidate();
                return;
            }

            // Without a held handle, the cursor only shows which handle lies under the pointer.
            this.Cursor = Cursors.Hand;
            double xHover = e.X;
            double yHover = e.Y;
            ConvScreenPtToPagePt(ref xHover, ref yHover, _cur_page);
            for (int i = 0; i < preciseModeSquares.Count; i++)
            {
                if (!preciseModeSquares[i].Contains(xHover, yHover))
                {
                    continue;
                }

                switch (i)
                {
                    case 0:
                    case 1:
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case 2:
                    case 3:
                        this.Cursor = Cursors.SizeWE;
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Vytvoří úchopový čtverec na horní nebo dolní hraně obdélníka
        /// </summary>
        private static Rect GetHorizontalSquare(double centerX, double y)
        {
            // A 2 × 2 page-unit square centred on an upper or lower edge, y1 above y2 as
            // elsewhere: centre (150, 500) gives (149, 501, 151, 499).
            return new Rect(centerX - 1, y + 1, centerX + 1, y - 1);
        }

        /// <summary>
        /// Vytvoří úchopový čtverec na levé nebo pravé hraně obdélníka
        /// </summary>
        private static Rect GetVerticalSquare(double x, double centerY)
        {
            // A 2 × 2 page-unit square centred on a left or right edge: (200, 450) gives (199,
            // 451, 201, 449).
            return new Rect(x - 1, centerY + 1, x + 1, centerY - 1);
        }

        /// <summary>
        /// The three box tools share one behaviour: while the drag is captured, the box end follows
        /// the pointer and the view repaints the box.
        /// </summary>
        private void MouseMoveZoomIn(MouseEventArgs e)
        {
            if (Capture && _cur_page > 0)
            {
                _end_pt.X = e.X;
                _end_pt.Y = e.Y;
                Invalidate();
            }
        }

        private void MouseMoveZoomOut(MouseEventArgs e)
        {
            if (Capture && _cur_page > 0)
            {
                _end_pt.X = e.X;
                _end_pt.Y = e.Y;
                Invalidate();
            }
        }

        private void MouseMoveBlockSelect(MouseEventArgs e)
        {
            if (Capture && _cur_page > 0)
            {
                _end_pt.X = e.X;
                _end_pt.Y = e.Y;
                Invalidate();
            }
        }

        /// <summary>
        /// The line of the page under the pointer follows its y; moving onto a page of the other
        /// parity moves that page's line instead. Release is handled by MouseUpLeadYMove.
        /// </summary>
        private void MouseMoveLeadYMove(MouseEventArgs e)
        {
            double xCoor = e.X;
            double yCoor = e.Y;
            // Outside every page the line stays where it was.
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);
            if (page % 2 != 0)
            {
                leadingLinkOddY = yCoor;
            }
            else
            {
                leadingLinkEvenY = yCoor;
            }
            this.Cursor = Cursors.SizeNS;
            // Refresh, not Invalidate, so the line is redrawn at once.
            this.Refresh();
        }

        /// <summary>
        /// Vertical-line counterpart of MouseMoveLeadYMove.
        /// </summary>
        private void MouseMoveLeadXMove(MouseEventArgs e)
        {
            double xCoor = e.X;
            double yCoor = e.Y;
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);
            if (page % 2 != 0)
            {
                leadingLinkOddX = xCoor;
            }
            else
            {
                leadingLinkEvenX = xCoor;
            }
            this.Cursor = Cursors.SizeWE;
            this.Refresh();
        }

        /// <summary>
        /// Drags the grabbed rectangle or corner and, when nothing is held, shows a resize cursor
        /// over alignment lines.
        /// </summary>
        private void MouseMoveControlMove(MouseEventArgs e)
        {
            this.Cursor = Cursors.SizeAll;
            double xCoor = e.X;
            double yCoor = e.Y;
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);

            //nad vyrovnávací čárou se mění kurzor
            if (!moving && !cornerIsToMove)
            {
                // Horizontal lines are checked before vertical ones; within 5 page units the
                // cursor shows which way the line would move.
                if (page % 2 != 0)
                {
                    if (leadingLinkOddYExist && yCoor > (leadingLinkOddY - 5) && yCoor < (leadingLinkOddY + 5))
                    {
                        this.Cursor = Cursors.SizeNS;
                    }
                    else if (leadingLinkOddXExist && xCoor > (leadingLinkOddX - 5) && xCoor < (leadingLinkOddX + 5))
                    {
                        this.Cursor = Cursors.SizeWE;
                    }
                }
                else if (leadingLinkEvenYExist && yCoor > (leadingLinkEvenY - 5) && yCoor < (leadingLinkEvenY + 5))
                {
                    this.Cursor = Cursors.SizeNS;
                }
                else if (leadingLinkEvenXExist && xCoor > (leadingLinkEvenX - 5) && xCoor < (leadingLinkEvenX + 5))
                {
                    this.Cursor = Cursors.SizeWE;
                }
            }

            // Dragging happens only with the left button held.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (moving)
            {
                // The pointer minus the press offset is the new top-left in pixels; adding the
                // stored size gives the bottom-right, so the rectangle keeps its size.
                double rectLeftX = e.X - x_offset_on_client_control;
                double rectTopY = e.Y - y_offset_on_client_control;
                double rectRightX = rectLeftX + movingRectWidth;
                double rectBottomY = rectTopY + movingRectHeight;
                ConvScreenPtToPagePt(ref rectLeftX, ref rectTopY, page);
                ConvScreenPtToPagePt(ref rectRightX, ref rectBottomY, page);

                //přichycení k vyrovnávacím čarám
                double deltaX = GetLeadXSnapDelta(page, rectLeftX);
                // Snapping moves the whole rectangle: with a vertical line at x 100 and the left
                // edge at 103, delta 3 gives left 100 and the right edge moves by 3 too. Only the
                // left and top edges snap.
                rectLeftX -= deltaX;
                rectRightX -= deltaX;
                double deltaY = GetLeadYSnapDelta(page, rectTopY);
                rectTopY -= deltaY;
                rectBottomY -= deltaY;

                // The link's rectangle object changes at once, so repaints show it; the database
                // is updated on release.
                rectToMove.x1 = rectLeftX;
                rectToMove.y1 = rectTopY;
                rectToMove.x2 = rectRightX;
                rectToMove.y2 = rectBottomY;
                this.Refresh();
                return;
            }

            if (cornerIsToMove)
            {
                // Corners snap the same way, each axis on its own.
                double cornerX = e.X - x_offset_on_client_control;
                double cornerY = e.Y - y_offset_on_client_control;
                ConvScreenPtToPagePt(ref cornerX, ref cornerY, page);

                //přichycení k vyrovnávacím čarám
                cornerX -= GetLeadXSnapDelta(page, cornerX);
                cornerY -= GetLeadYSnapDelta(page, cornerY);

                cornerToMove.X = cornerX;
                cornerToMove.Y = cornerY;
                this.Refresh();
            }
        }

        /// <summary>
        /// Vrátí posun, o který je nutné souřadnici X přichytit k vyrovnávací čáře stránky
        /// </summary>
        private double GetLeadXSnapDelta(int page, double xCoor)
        {
            // Odd pages use the odd lines, even pages the even ones.
            if (page % 2 != 0)
            {
                return GetLeadSnapDelta(leadingLinkOddXExist, leadingLinkOddX, xCoor);
            }
            return GetLeadSnapDelta(leadingLinkEvenXExist, leadingLinkEvenX, xCoor);
        }

        /// <summary>
        /// Vrátí posun, o který je nutné souřadnici Y přichytit k vyrovnávací čáře stránky
        /// </summary>
        private double GetLeadYSnapDelta(int page, double yCoor)
        {
            if (page % 2 != 0)
            {
                return GetLeadSnapDelta(leadingLinkOddYExist, leadingLinkOddY, yCoor);
            }
            return GetLeadSnapDelta(leadingLinkEvenYExist, leadingLinkEvenY, yCoor);
        }

        private static double GetLeadSnapDelta(bool leadExists, double lead, double coordinate)
        {
            if (leadExists && coordinate > (lead - 5) && coordinate < (lead + 5))
            {
                return coordinate - lead;
            }
            return 0;
        }

        private void MouseMoveCustomShapeLink(MouseEventArgs e)
        {
            this.Cursor = Cursors.Cross;
            // The box follows the pointer only after a left press started a drag in this mode.
            if (linkRectsAreCreated && Capture && _cur_page > 0)
            {
                _end_pt.X = e.X;
                _end_pt.Y = e.Y;
                Invalidate();
            }
        }

        /// <summary>
        /// Obsluha události pro uvolnění tlačítka myši podle zvoleného nástroje
        /// </summary>
        /// <param name="e">Argumenty události</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Custom-shape and zoom releases need a captured drag on a page; the other modes run
            // on any release.
            if (IBsettings.toolMode == IBsettings.CustomToolMode.CustomShapeLink && Capture && _cur_page > 0)
            {
                MouseUpCustomShapeLink(e);
            }
            else if (IBsettings.toolMode == IBsettings.CustomToolMode.Precise)
            {
                MouseUpPrecise(e);
            }
            else if (IBsettings.toolMode == IBsettings.CustomToolMode.BlockSelect)
            {
                MouseUpBlockSelect(e);
            }
            else if ((IBsettings.toolMode == IBsettings.CustomToolMode.ZoomIn || IBsettings.toolMode == IBsettings.CustomToolMode.ZoomOut)
                && Capture && _cur_page > 0)
            {
                MouseUpZoomInZoomOut(e);
            }
            else if (IBsettings.toolMode == IBsettings.CustomToolMode.ControlMove)
            {
                MouseUpControlMove(e);
            }
            else if (IBsettings.toolMode == IBsettings.CustomToolMode.LeadYMove)
            {
                MouseUpLeadYMove(e);
            }
            else if (IBsettings.toolMode == IBsettings.CustomToolMode.LeadXMove)
            {
                MouseUpLeadXMove(e);
            }
            // Capture is always released at the end, whatever handler ran.
            Capture = false;
        }

        /// <summary>
        /// Sets the line at the release point and returns to ControlMove; a release outside every
        /// page leaves the tool in lead-move mode.
        /// </summary>
        private void MouseUpLeadXMove(MouseEventArgs e)
        {
            double xCoor = e.X;
            double yCoor = e.Y;
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);
            if (page % 2 != 0)
            {
                leadingLinkOddX = xCoor;
            }
            else
            {
                leadingLinkEvenX = xCoor;
            }
            IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Horizontal-line counterpart of MouseUpLeadXMove.
        /// </summary>
        private void MouseUpLeadYMove(MouseEventArgs e)
        {
            double xCoor = e.X;
            double yCoor = e.Y;
            int page = GetPageNumberFromScreenPt(e.X, e.Y);
            if (page < 1)
            {
                return;
            }
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, page);
            if (page % 2 != 0)
            {
                leadingLinkOddY = yCoor;
            }
            else
            {
                leadingLinkEvenY = yCoor;
            }
            IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
            this.Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// Finishes a rectangle or corner drag with the same snapping as the move, saves it, and
        /// refreshes the parameter form if it is open.
        /// </summary>
        private void MouseUpControlMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (moving)
            {
                double rectLeftX = e.X - x_offset_on_client_control;
                double rectTopY = e.Y - y_offset_on_client_control;
                double rectRightX = rectLeftX + movingRectWidth;
                double rectBottomY = rectTopY + movingRectHeight;
                // The page under the release decides the conversion and the snapping.
                int page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (page < 1)
                {
                    // Released outside the pages: the rectangle stays where the drag last left it.
                    moving = false;
                    // Saves the rectangle as the last move left it.
                    LinkManager.UpdateRectangle(rectToMove, movingRectID);
                    UpdateRectangleValues();
                    return;
                }
                ConvScreenPtToPagePt(ref rectLeftX, ref rectTopY, page);
                ConvScreenPtToPagePt(ref rectRightX, ref rectBottomY, page);

                //přichycení k vyrovnávacím čarám
                double deltaX = GetLeadXSnapDelta(page, rectLeftX);
                rectLeftX -= deltaX;
                rectRightX -= deltaX;
                double deltaY = GetLeadYSnapDelta(page, rectTopY);
                rectTopY -= deltaY;
                rectBottomY -= deltaY;

                rectToMove.x1 = rectLeftX;
                rectToMove.y1 = rectTopY;
                rectToMove.x2 = rectRightX;
                rectToMove.y2 = rectBottomY;
                // The drag ends before saving; UpdateRectangle gets the rectangle with the ID
                // taken at the press.
                moving = false;
                this.Refresh();

                LinkManager.UpdateRectangle(rectToMove, movingRectID);
                UpdateRectangleValues();
                return;
            }

            if (cornerIsToMove)
            {
                double cornerX = e.X - x_offset_on_client_control;
                double cornerY = e.Y - y_offset_on_client_control;
                int page = GetPageNumberFromScreenPt(e.X, e.Y);
                if (page < 1)
                {
                    // Released outside the pages: the corner stays where the drag last left it.
                    cornerIsToMove = false;
                    // The whole corner list of the link is saved, not the single corner.
                    LinkManager.UpdateCorners(linkToMove.CornersList);
                    UpdateCornerValues();
                    return;
                }
                ConvScreenPtToPagePt(ref cornerX, ref cornerY, page);

                //přichycení k vyrovnávacím čarám
                cornerX -= GetLeadXSnapDelta(page, cornerX);
                cornerY -= GetLeadYSnapDelta(page, cornerY);

                cornerToMove.X = cornerX;
                cornerToMove.Y = cornerY;
                cornerIsToMove = false;

                LinkManager.UpdateCorners(linkToMove.CornersList);
                UpdateCornerValues();
            }
        }

        /// <summary>
        /// Zooms so the dragged box fills the view (zoom in) or the view fits into the box (zoom
        /// out), centred on the box.
        /// </summary>
        private void MouseUpZoomInZoomOut(MouseEventArgs e)
        {
            _end_pt.X = e.X;
            _end_pt.Y = e.Y;
            double deltaX = _end_pt.X - _start_pt.X;
            double deltaY = _end_pt.Y - _start_pt.Y;

            double x_factor;
            double y_factor;
            if (IBsettings.toolMode == IBsettings.CustomToolMode.ZoomIn)
            {
                // Zoom in: buffer size over box size, taking the smaller factor so the whole box
                // fits. A 200 × 100 box in an 800 × 600 buffer gives 4 and 6, so 4 × the current
                // zoom.
                x_factor = GetBufferWidth() / Math.Abs(deltaX);
                y_factor = GetBufferHeight() / Math.Abs(deltaY);
            }
            else
            {
                // Zoom out inverts this: the same box gives 0.25 and about 0.17, so about 0.17 ×
                // the current zoom.
                x_factor = Math.Abs(deltaX) / GetBufferWidth();
                y_factor = Math.Abs(deltaY) / GetBufferHeight();
            }

            double zoom_factor = Math.Min(x_factor, y_factor) * GetZoom();
            // A click without a drag (or a zoom-out drag along one axis only) gives no box to zoom
            // to, only an infinite or zero factor, so the zoom stays as it is.
            if (zoom_factor > 0 && !double.IsInfinity(zoom_factor))
            {
                // The centre is the middle of the box in client pixels.
                SetZoom((int)(_start_pt.X + deltaX / 2), (int)(_start_pt.Y + deltaY / 2), zoom_factor);
            }

            // The zoom and centre are recorded even when the zoom did not change.
            lastZoom = GetZoom();
            lastZoomX = (int)(_start_pt.X + deltaX / 2);
            lastZoomY = (int)(_start_pt.Y + deltaY / 2);

            Capture = false;
            // Page 0 ends the gesture, so OnPaint stops drawing the box.
            this._cur_page = 0;
            Invalidate();

            OnPositionsRefresh(new EventArgs());
        }

        /// <summary>
        /// The block is extracted from the page where the drag started.
        /// </summary>
        private void MouseUpBlockSelect(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _end_pt.X = e.X;
                _end_pt.Y = e.Y;
                double startX = _start_pt.X;
                double startY = _start_pt.Y;
                double endX = _end_pt.X;
                double endY = _end_pt.Y;
                ConvScreenPtToPagePt(ref startX, ref startY, _cur_page);
                ConvScreenPtToPagePt(ref endX, ref endY, _cur_page);
                // The block is dragged in any direction; y1 is its upper edge and y2 its lower.
                ExtractImagesFromRectangle(new Rect(Math.Min(startX, endX), Math.Max(startY, endY), Math.Max(startX, endX), Math.Min(startY, endY)));
            }
        }

        /// <summary>
        /// Sets the held edge to the release point, places its handle again, and ends the edge
        /// drag.
        /// </summary>
        private void MouseUpPrecise(MouseEventArgs e)
        {
            // A wheel page turn (ClearWindow) empties the rectangles but keeps precise mode, so
            // then there is no rectangle to adjust.
            if (e.Button != MouseButtons.Left || customShapeRectangles.Count == 0)
            {
                return;
            }

            Capture = false;
            _end_pt.X = e.X;
            _end_pt.Y = e.Y;
            double xCoor = _end_pt.X;
            double yCoor = _end_pt.Y;
            ConvScreenPtToPagePt(ref xCoor, ref yCoor, _cur_page);

            Rect precisedRect = customShapeRectangles[customShapeRectangles.Count - 1];
            // Signed sizes here: with y1 as the upper edge both are positive.
            double linkWidth = precisedRect.x2 - precisedRect.x1;
            double linkHeight = precisedRect.y1 - precisedRect.y2;

            switch (actualResizeType)
            {
                case ResizeTypes.Top:
                    precisedRect.y1 = yCoor;
                    preciseModeSquares[0] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y1);
                    break;
                case ResizeTypes.Bottom:
                    precisedRect.y2 = yCoor;
                    preciseModeSquares[1] = GetHorizontalSquare(precisedRect.x1 + linkWidth / 2, precisedRect.y2);
                    break;
                case ResizeTypes.Left:
                    precisedRect.x1 = xCoor;
                    preciseModeSquares[2] = GetVerticalSquare(precisedRect.x1, precisedRect.y1 - linkHeight / 2);
                    break;
                case ResizeTypes.Right:
                    precisedRect.x2 = xCoor;
                    preciseModeSquares[3] = GetVerticalSquare(precisedRect.x2, precisedRect.y1 - linkHeight / 2);
                    break;
            }

            // None keeps MouseMovePrecise from moving an edge until another handle is pressed.
            actualResizeType = ResizeTypes.None;
            OnPositionsRefresh(new EventArgs());
            // The rectangle parameter form is refreshed only when an existing rectangle is being
            // edited.
            if (rectangleIsToEdit)
            {
                UpdateRectangleValues();
            }
        }

        private void MouseUpCustomShapeLink(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A zero width or height leaves the sides at 0, but such boxes fail the 5-pixel
                // test below and are never used.
                double left = 0;
                double right = 0;
                double top = 0;
                double bottom = 0;
                _end_pt.X = e.X;
                _end_pt.Y = e.Y;

                if (_start_pt.X < _end_pt.X)
                {
                    left = _start_pt.X;
                    right = _end_pt.X;
                }
                if (_start_pt.X > _end_pt.X)
                {
                    left = _end_pt.X;
                    right = _start_pt.X;
                }
                if (_start_pt.Y < _end_pt.Y)
                {
                    top = _start_pt.Y;
                    bottom = _end_pt.Y;
                }
                if (_start_pt.Y > _end_pt.Y)
                {
                    top = _end_pt.Y;
                    bottom = _start_pt.Y;
                }

                // Boxes of 5 pixels or less on either side count as a click and are dropped.
                float selectionWidth = Math.Abs(_end_pt.X - _start_pt.X);
                float selectionHeight = Math.Abs(_end_pt.Y - _start_pt.Y);
                //příliš malé výběry se ignorují
                if (selectionWidth > 5 && selectionHeight > 5)
                {
                    // top becomes the larger page y, so y1 is the upper edge of the new rectangle.
                    ConvScreenPtToPagePt(ref left, ref top, _cur_page);
                    ConvScreenPtToPagePt(ref right, ref bottom, _cur_page);
                    Rect newRect = new Rect(left, top, right, bottom);
                    customShapeRectangles.Add(newRect);
                    // Every new rectangle goes straight into precise mode, which switches the tool
                    // and zooms onto it.
                    PreciseModeInitialize(newRect);
                }
                else
                {
                    Invalidate();
                }
            }
            // Raised on every left release in this mode, including dropped boxes.
            OnPositionsRefresh(new EventArgs());
        }

        /// <summary>
        /// Zooms so the current page's crop width plus a 50-unit margin fills the buffer width.
        /// </summary>
        internal void ZoomToPageWidth()
        {
            SetPageViewMode(PageViewMode.e_fit_page);
            PDFDoc doc = GetDoc();
            Page currPage = doc.GetPage(GetCurrentPage());
            Rect crop = currPage.GetBox(Page.Box.e_crop);

            // The crop box's page coordinates feed the factors directly; the y end is 1, so for a
            // crop box starting at y 0 the vertical span is 1 and the height factor is large
            // enough that the width factor decides. A 600-wide crop box gives a span of 650, and a
            // 1300-pixel buffer doubles the zoom.
            _start_pt.X = (float)crop.x1;
            _start_pt.Y = (float)crop.y1;
            _end_pt.X = (float)crop.x2;
            _end_pt.Y = 1;
            const float ZOOM_MARGIN = 50;
            double deltaX = _end_pt.X - _start_pt.X + ZOOM_MARGIN;
            double deltaY = _end_pt.Y - _start_pt.Y;

            double x_factor = GetBufferWidth() / Math.Abs(deltaX);
            double y_factor = GetBufferHeight() / Math.Abs(deltaY);

            double zoom_factor = Math.Min(x_factor, y_factor) * GetZoom();
            SetZoom((int)(_start_pt.X + deltaX / 2), (int)(_start_pt.Y + deltaY / 2), zoom_factor);

            // Saved like a box zoom, so precise mode returns to this zoom.
            lastZoom = GetZoom();
            lastZoomX = (int)(_start_pt.X + deltaX / 2);
            lastZoomY = (int)(_start_pt.Y + deltaY / 2);

            Capture = false;
            this._cur_page = 0;
            Invalidate();

            OnPositionsRefresh(new EventArgs());
        }

        /// <summary>
        /// Obsluha události pro kolečko myši, je obsluhována pro pohyb v dokumentu
        /// </summary>
        /// <param name="e">Argumenty události</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Clears all in-progress drawing and selections first, because they belong to the page
            // being left.
            ClearWindow();
            // A positive delta (wheel up) goes back a page, a negative one forward; zero only
            // clears.
            if (e.Delta > 0)
            {
                this.GotoPreviousPage();
            }
            else if (e.Delta < 0)
            {
                this.GotoNextPage();
            }
            OnControlsRenew(new EventArgs());

            
            
        }

        /// <summary>
        /// Obsluha události pro uvolnění klávesy
        /// </summary>
        /// <param name="e">Argumenty události</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Editing keys work only outside viewer mode; F3 and F8 below work in both.
            if (!IBsettings.IsViewerMode)
            {
                if (e.Modifiers != Keys.Control)
                {
                    //nastavení přesné pozice
                    if (e.KeyCode == Keys.E)
                    {
                        // E opens the parameter form of the held corner, or of the rectangle being
                        // edited, and fills it with the current values.
                        if (cornerIsToMove)
                        {
                            DisplayCornerValues();
                            UpdateCornerValues();
                        }
                        else if (rectangleIsToEdit)
                        {
                            DisplayRectangleValues();
                            UpdateRectangleValues();
                        }
                    }
                    //posouvání kót na obdélníku
                    if (cornerIsToMove)
                    {
                        // Arrow keys move the held corner by one page unit; left and down need a
                        // coordinate of at least 1, right and up one at most the canvas size minus
                        // 1. Each nudge saves and also clears cornerIsToMove, so the next arrow
                        // key moves rectToMove.
                        if (e.KeyCode == Keys.Left && cornerToMove != null && cornerToMove.X >= 1)
                        {
                            cornerToMove.X -= 1;
                            cornerIsToMove = false;

                            LinkManager.UpdateCorners(linkToMove.CornersList);
                            UpdateCornerValues();
                        }
                        if (e.KeyCode == Keys.Right && cornerToMove != null && cornerToMove.X <= GetCanvasWidth() - 1)
                        {
                            cornerToMove.X += 1;
                            cornerIsToMove = false;

                            LinkManager.UpdateCorners(linkToMove.CornersList);
                            UpdateCornerValues();
                        }
                        if (e.KeyCode == Keys.Down && cornerToMove != null && cornerToMove.Y >= 1)
                        {
                            cornerToMove.Y -= 1;
                            cornerIsToMove = false;

                            LinkManager.UpdateCorners(linkToMove.CornersList);
                            UpdateCornerValues();
                        }
                        // Up increases page y because page y grows upward.
                        if (e.KeyCode == Keys.Up && cornerToMove != null && cornerToMove.Y <= GetCanvasHeight() - 1)
                        {
                            cornerToMove.Y += 1;
                            cornerIsToMove = false;

                            LinkManager.UpdateCorners(linkToMove.CornersList);
                            UpdateCornerValues();
                        }
                    }
                    else //posouvání obdélníků
                    {
                        // Arrow keys move the whole selected rectangle by one unit under the same
                        // limits, saving after each step.
                        if (e.KeyCode == Keys.Left && rectToMove != null && rectToMove.x1 >= 1)
                        {
                            rectToMove.x1 -= 1;
                            rectToMove.x2 -= 1;

                            LinkManager.UpdateRectangle(rectToMove, movingRectID);
                            UpdateRectangleValues();
                        }
                        if (e.KeyCode == Keys.Right && rectToMove != null && rectToMove.x2 <= GetCanvasWidth() - 1)
                        {
                            rectToMove.x1 += 1;
                            rectToMove.x2 += 1;

                            LinkManager.UpdateRectangle(rectToMove, movingRectID);
                            UpdateRectangleValues();
                        }
                        // Down lowers both y values; y2 is the lower edge, so it is the one
                        // checked against 1.
                        if (e.KeyCode == Keys.Down && rectToMove != null && rectToMove.y2 >= 1)
                        {
                            rectToMove.y1 -= 1;
                            rectToMove.y2 -= 1;

                            LinkManager.UpdateRectangle(rectToMove, movingRectID);
                            UpdateRectangleValues();
                        }
                        if (e.KeyCode == Keys.Up && rectToMove != null && rectToMove.y1 <= GetCanvasHeight() - 1)
                        {
                            rectToMove.y1 += 1;
                            rectToMove.y2 += 1;

                            LinkManager.UpdateRectangle(rectToMove, movingRectID);
                            UpdateRectangleValues();
                        }
                    }
                }

                // Ctrl+0 fits the page; Ctrl with the numeric-pad plus or minus doubles or halves
                // the zoom.
                if (e.Modifiers == Keys.Control)
                {
                    // Keys.D0 is the '0' key on the main row, next to NumPad0.
                    if (e.KeyCode == Keys.NumPad0 || e.KeyCode == Keys.D0)
                    {
                        SetPageViewMode(PageViewMode.e_fit_page);
                    }

                    if (e.KeyCode == Keys.Add)
                    {
                        SetZoom(GetZoom() * 2);
                    }

                    if (e.KeyCode == Keys.Subtract)
                    {
                        SetZoom(GetZoom() * 0.5);
                    }
                    

                    //změna nástroje na posouvání linků
                    if (e.KeyCode == Keys.M)
                    {
                        // Tool shortcuts set the tool and the matching cursor and tell listeners.
                        IBsettings.toolMode = IBsettings.CustomToolMode.ControlMove;
                        this.Cursor = Cursors.SizeAll;
                        OnToolByShortcutSelected(new EventArgs());
                    }

                    //nastavení nástroje na vytváření architektonických linků
                    if (e.KeyCode == Keys.I)
                    {
                        IBsettings.toolMode = IBsettings.CustomToolMode.CustomShapeLink;
                        this.Cursor = Cursors.Cross;
                        OnToolByShortcutSelected(new EventArgs());
                    }

                    //nastavení posouvacího nástroje
                    if (e.KeyCode == Keys.P)
                    {
                        IBsettings.toolMode = IBsettings.CustomToolMode.Pan;
                        this.SetToolMode(PDFView.ToolMode.e_pan);
                        // Ctrl+P also hands panning to the base view.
                        this.Cursor = Cursors.Arrow;
                        OnToolByShortcutSelected(new EventArgs());
                    }

                }

                // F9 toggles the menu strip, outside viewer mode only.
                if (e.KeyCode == Keys.F9)
                {
                    OnMainMenuStripVisibilityChange(new EventArgs());
                }
            }

            //klávesa F3 --> hľadať ďalej
            if (e.KeyCode == Keys.F3)
            {
                OnNextToSearch(new EventArgs());
            }
            //skrýt lištu s hl. nástroji
            if (e.KeyCode == Keys.F8)
            {
                OnMainIconsToolStripVisibilityChange(new EventArgs());
            }

            // Every key release repaints, so changes made by any branch show at once.
            this.Refresh();
        }

        /// <summary>
        /// Obsluha události pro stisk znakové klávesy
        /// </summary>
        /// <param name="e">Argumenty události</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            //vyvolání vyrovnání architektonického linku podle rozsahu vymezeného obtažením
            if (e.KeyChar == 'r')
            {
                // Only a lowercase r works; the moved link is preferred over the edited one.
                if (linkToMove != null)
                {
                    ReshapeCorners(linkToMove);
                }
                else if (linkToEdit != null)
                {
                    ReshapeCorners(linkToEdit);
                }
            }
        }

        /// <summary>
        /// Replaces each upper-left and lower-right corner with the one the link computes from its
        /// rectangles, then saves the whole list.
        /// </summary>
        private void ReshapeCorners(Link reshapedLink)
        {
            for (int i = 0; i < reshapedLink.CornersList.Count; i++)
            {
                if (reshapedLink.CornersList[i].CornerType == CornerTypes.UpperLeft)
                {
                    // The ID is copied onto the new corner object so the saved list keeps the same
                    // IDs.
                    int currentID = reshapedLink.CornersList[i].ID;
                    reshapedLink.CornersList[i] = reshapedLink.GetUpperLeftCorner();
                    reshapedLink.CornersList[i].ID = currentID;
                }

                if (reshapedLink.CornersList[i].CornerType == CornerTypes.LowerRight)
                {
                    int currentID = reshapedLink.CornersList[i].ID;
                    reshapedLink.CornersList[i] = reshapedLink.GetLowerRightCorner();
                    reshapedLink.CornersList[i].ID = currentID;
                }
            }

            // UpdateCorners gets the entire list; Refresh redraws the corners at their new places.
            LinkManager.UpdateCorners(reshapedLink.CornersList);
            this.Refresh();
        }

        #region FormsControls

        private void editLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InteractivityEventArgs iea = new InteractivityEventArgs(linkToEdit);
            CustomShapeLinkToEdit(this, iea);
        }

        /// <summary>
        /// Enter in the menu's text box saves the text info of linkToMove, which a right click on a
        /// rectangle sets to the same link as linkToEdit; the text stays selected for another edit.
        /// </summary>
        private void textInfoTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') //Enter
            {
                linkToMove.TextInfo = textInfoTxtBox.Text;
                LinkManager.UpdateTextInfo(linkToMove);
                textInfoTxtBox.SelectAll();
            }
        }
        /// <summary>
        /// Přidání obdélníku k již existujícím obdélníkům architektonickému linku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addRectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The next rectangle drawn goes through precise mode, and the right click ending it
            // adds it to linkToEdit instead of starting a new link.
            rectangleIsToAdd = true;
            IBsettings.toolMode = IBsettings.CustomToolMode.CustomShapeLink;
        }

        /// <summary>
        /// Editace obdélníků architektonického linku
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void changeRectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Puts rectToEdit itself in the list, so handle drags in precise mode change the
            // link's rectangle directly.
            rectangleIsToEdit = true;
            customShapeRectangles = new List<Rect>();
            customShapeRectangles.Add(rectToEdit);
            PreciseModeInitialize(rectToEdit);
        }

        private void removeRectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deleting asks first; Yes is the default button.
            if (MessageBox.Show(this, "Smazat obdélník?", "Smazat obdélník", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender)) == DialogResult.Yes)
            {
                // With more than one rectangle only this one and its ID go; the last rectangle
                // takes the whole link with it, including its media file.
                if (linkToEdit.CustomShapeRectangles.Count > 1)
                {
                    linkToEdit.CustomShapeRectangles.Remove(rectToEdit);
                    linkToEdit.RectanglesID.Remove(editedRectID);

                    LinkManager.DeleteRectangle(editedRectID);
                    this.Refresh();
                }
                else
                {
                    // The file path is the link's relative path under the book folder; a failed
                    // delete is ignored and the link is removed anyway.
                    FileInfo deletedFile = new FileInfo(IBsettings.OpenedBookDir + "\\" + linkToEdit.Path);
                    try
                    {
                        deletedFile.Delete();
                    }
                    catch (DirectoryNotFoundException) {}
                    catch (UnauthorizedAccessException) {}
                    catch (System.Security.SecurityException) {}
                    catch (ArgumentNullException) {}
                    catch (PathTooLongException) {}
                    catch (NotSupportedException) {}
                    catch (ArgumentException) {}

                    // Removes the link from storage and from the shared list, so it stops being
                    // drawn and hit.
                    LinkManager.DeleteLink(linkToEdit);
                    linkManager.LinkList.Remove(linkToEdit);
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Odstranění odkazu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeLinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No is the default button here.
            if (MessageBox.Show(this, "Smazat odkaz?", "Smazat odkaz", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2, Utils.GetMessageBoxOptions(sender)) == DialogResult.Yes)
            {
                FileInfo deletedFile = new FileInfo(IBsettings.OpenedBookDir + "\\" + linkToEdit.Path);
                    try
                    {
                        deletedFile.Delete();
                    }
                    catch (DirectoryNotFoundException) { }
                    catch (UnauthorizedAccessException) { }
                    catch (System.Security.SecurityException) { }
                    catch (ArgumentNullException) { }
                    catch (PathTooLongException) { }
                    catch (NotSupportedException) { }
                    catch (ArgumentException) { }
                LinkManager.DeleteLink(linkToEdit);
                linkManager.LinkList.Remove(linkToEdit);
                this.Refresh();
            }
        }

        /// <summary>
        /// Same action as pressing r.
        /// </summary>
        private void reshapeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (linkToMove != null)
            {
                ReshapeCorners(linkToMove);
            }
            else if (linkToEdit != null)
            {
                ReshapeCorners(linkToEdit);
            }
        }

        /// <summary>
        /// Opens the rectangle form and fills it with the selected rectangle's values.
        /// </summary>
        private void setValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisplayRectangleValues();
            UpdateRectangleValues();
        }

        /// <summary>
        /// Closes the corner form first, then reuses the rectangle form if it is still open or
        /// creates a new one owned by this control.
        /// </summary>
        private void DisplayRectangleValues()
        {
            if (setCornerParamsForm != null && !setCornerParamsForm.IsDisposed)
            {
                setCornerParamsForm.Close();
            }

            if (setRectangleParamsForm == null)
            {
                setRectangleParamsForm = new SetRectangleParamsForm();
                setRectangleParamsForm.ValuesChanged += new EventHandler<RectangleValuesEventArgs>(setRectangleParamsForm_ValuesChanged);
                setRectangleParamsForm.Show(this);
            }
            else if (setRectangleParamsForm.IsDisposed)
            {
                setRectangleParamsForm = new SetRectangleParamsForm();
                setRectangleParamsForm.ValuesChanged += new EventHandler<RectangleValuesEventArgs>(setRectangleParamsForm_ValuesChanged);
                setRectangleParamsForm.Show(this);
            }
        }

        /// <summary>
        /// Sends x1 and y1 (the upper-left corner in page coordinates) and the absolute width and
        /// height to the form when it is open; rectToMove must be set.
        /// </summary>
        private void UpdateRectangleValues()
        {
            double xLoc = rectToMove.x1;
            double yLoc = rectToMove.y1;
            double rectWidth = Math.Abs(rectToMove.x2 - rectToMove.x1);
            double rectHeight = Math.Abs(rectToMove.y1 - rectToMove.y2);
            if (setRectangleParamsForm != null && !setRectangleParamsForm.IsDisposed)
            {
                setRectangleParamsForm.UpdateValues(xLoc, yLoc, rectWidth, rectHeight);
            }
        }

        /// <summary>
        /// The form gives the upper-left corner and size; y2 is y minus height because y1 is the
        /// upper edge. x 100, y 500, width 50, height 20 give (100, 500, 150, 480).
        /// </summary>
        private void setRectangleParamsForm_ValuesChanged(object sender, RectangleValuesEventArgs e)
        {
            rectToMove.x1 = e.XLocation;
            rectToMove.y1 = e.YLocation;
            rectToMove.x2 = e.XLocation + e.RectWidth;
            rectToMove.y2 = e.YLocation - e.RectHeight;

            LinkManager.UpdateRectangle(rectToMove, movingRectID);
            this.Refresh();
        }

        /// <summary>
        /// Opens the corner form and fills it with the held corner's position.
        /// </summary>
        private void setCornerValuesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisplayCornerValues();
            UpdateCornerValues();
        }

        /// <summary>
        /// Closes the rectangle form, then reuses or recreates the corner form the same way
        /// DisplayRectangleValues does.
        /// </summary>
        private void DisplayCornerValues()
        {
            if (setRectangleParamsForm != null && !setRectangleParamsForm.IsDisposed)
            {
                setRectangleParamsForm.Close();
            }

            if (setCornerParamsForm == null)
            {
                setCornerParamsForm = new SetCornerParamsForm();
                setCornerParamsForm.CornerValuesChanged += new EventHandler<CornerValuesEventArgs>(setCornerParamsForm_CornerValuesChanged);
                setCornerParamsForm.Show(this);
            }
            else if (setCornerParamsForm.IsDisposed)
            {
                setCornerParamsForm = new SetCornerParamsForm();
                setCornerParamsForm.CornerValuesChanged += new EventHandler<CornerValuesEventArgs>(setCornerParamsForm_CornerValuesChanged);
                setCornerParamsForm.Show(this);
            }
        }

        /// <summary>
        /// Sends the corner's page position to the corner form when it is open; cornerToMove must
        /// be set.
        /// </summary>
        private void UpdateCornerValues()
        {
            double xLoc = cornerToMove.X;
            double yLoc = cornerToMove.Y;

            if (setCornerParamsForm != null && !setCornerParamsForm.IsDisposed)
            {
                setCornerParamsForm.UpdateValues(xLoc, yLoc);
            }
        }

        /// <summary>
        /// Moves the corner to the entered position and saves the link's whole corner list.
        /// </summary>
        private void setCornerParamsForm_CornerValuesChanged(object sender, CornerValuesEventArgs e)
        {
            cornerToMove.X = e.XLocation;
            cornerToMove.Y = e.YLocation;

            LinkManager.UpdateCorners(linkToMove.CornersList);
            this.Refresh();
        }


        #endregion

        /// <summary>
        /// Přepne do preciznějšího režimu vykreslení obdélníků architektonických linků
        /// </summary>
        /// <param name="precisedRect">Obdélník k upřesnění</param>
        private void PreciseModeInitialize(Rect precisedRect)
        {
            // Switches the tool to Precise, builds four 2 × 2 handles at the midpoints of the
            // edges, and zooms onto the rectangle. For (100, 500, 200, 400): top (149, 501, 151,
            // 499), bottom (149, 401, 151, 399), left (99, 451, 101, 449), right (199, 451, 201,
            // 449).
            IBsettings.toolMode = IBsettings.CustomToolMode.Precise;
            // Both sizes are positive when y1 is the upper edge.
            double linkWidth = precisedRect.x2 - precisedRect.x1;
            double linkHeight = precisedRect.y1 - precisedRect.y2;
            // A new list each time, so handles of a previous rectangle do not remain.
            preciseModeSquares = new List<Rect>();

            this.Cursor = Cursors.SizeAll;
            //první obdélník - horní hrana

            double squareLeft = precisedRect.x1 + linkWidth / 2 - 1;
            double squareRight = precisedRect.x1 + linkWidth / 2 + 1;
            double squareTop = precisedRect.y1 + 1;
            double squareBottom = precisedRect.y1 - 1;
            Rect r = new Rect(squareLeft, squareTop, squareRight, squareBottom);
            preciseModeSquares.Add(r);
            //druhý obdélník - dolní hrana

            squareLeft = precisedRect.x1 + linkWidth / 2 - 1;
            squareRight = precisedRect.x1 + linkWidth / 2 + 1;
            squareTop = precisedRect.y2 + 1;
            squareBottom = precisedRect.y2 - 1;
            r = new Rect(squareLeft, squareTop, squareRight, squareBottom);
            preciseModeSquares.Add(r);
            //třetí obdélník - levá hrana

            squareLeft = precisedRect.x1 - 1;
            squareRight = precisedRect.x1 + 1;
            squareTop = precisedRect.y1 - linkHeight / 2 + 1;
            squareBottom = precisedRect.y1 - linkHeight / 2 - 1;
            r = new Rect(squareLeft, squareTop, squareRight, squareBottom);
            preciseModeSquares.Add(r);
            //čtvrtý obdélník - pravá hrana

            squareLeft = precisedRect.x2 - 1;
            squareRight = precisedRect.x2 + 1;
            squareTop = precisedRect.y1 - linkHeight / 2 + 1;
            squareBottom = precisedRect.y1 - linkHeight / 2 - 1;
            r = new Rect(squareLeft, squareTop, squareRight, squareBottom);
            preciseModeSquares.Add(r);

            //vycentrování na obdélník
            double rectLeftX = precisedRect.x1;
            double rectRightX = precisedRect.x2;
            double rectTopY = precisedRect.y1;
            double rectBottomY = precisedRect.y2;
            // Converts on _cur_page, so the caller must have set it to the rectangle's page.
            ConvPagePtToScreenPt(ref rectLeftX, ref rectTopY, _cur_page);
            ConvPagePtToScreenPt(ref rectRightX, ref rectBottomY, _cur_page);

            double x_factor;
            double y_factor;

            double rectWidth = rectRightX - rectLeftX;
            double rectHeight = rectBottomY - rectTopY;

            // Same factors as a box zoom, with 0.8 leaving a margin. A 100 × 50 pixel rectangle in
            // an 800 × 600 buffer at zoom 1 gives min(8, 12) × 0.8 = 6.4, then capped at MaxZoom.
            x_factor = GetBufferWidth() / Math.Abs(rectWidth);
            y_factor = GetBufferHeight() / Math.Abs(rectHeight);

            double zoom_factor = Math.Min(x_factor, y_factor) * GetZoom() * 0.8;
            if (zoom_factor > IBsettings.MaxZoom) { zoom_factor = IBsettings.MaxZoom; }

            double halfWidth = rectWidth / 2;
            double halfHeight = rectHeight / 2;

            // Centres the zoom on the rectangle's middle in client pixels.
            SetZoom((int)(rectLeftX + halfWidth), (int)(rectTopY + halfHeight), zoom_factor);


        }

        /// <summary>
        /// Extrahuje obrázky z obdélníka
        /// </summary>
        /// <param name="rect">Obdélník pro extrakci</param>
        internal void ExtractImagesFromRectangle(Rect rect)
        {
            // přepínám zpátky na posouvací nástroj
            IBsettings.toolMode = IBsettings.CustomToolMode.Pan;
            // The tool returns to panning before extraction, so a block selection is used once.
            SetToolMode(PDFView.ToolMode.e_pan);
            // Reads page _cur_page, the page where the block drag started.
            Collection<System.Drawing.Image> allRectImages = ExtractAllImagesInBlock(rect);

            // Several images go to a chooser, one directly, none as a null image.
            if (allRectImages.Count > 1)
            {
                ImagesExtractedEventArgs args = new ImagesExtractedEventArgs(allRectImages);
                OnImagesExtracted(args);
            }
            else if (allRectImages.Count > 0)
            {
                SelectedExtractedImageEventArgs args = new SelectedExtractedImageEventArgs(allRectImages[0]);
                OnDirectImageFromRectangle(args);
            }
            else
            {
                SelectedExtractedImageEventArgs args = new SelectedExtractedImageEventArgs(null);
                OnDirectImageFromRectangle(args);
            }
        }

        /// <summary>
        /// Projde vykreslené obsahy a obrázky vyřízne a uloží do seznamu
        /// </summary>
        /// <param name="rect">Obdélník oblastí</param>
        /// <returns>Seznam obrázků</returns>
        protected Collection<System.Drawing.Image> ExtractAllImagesInBlock(Rect rect)
        {
            // Walks every element of page _cur_page and keeps images lying wholly inside rect,
            // given in page coordinates with y1 as the upper edge.
            Collection<System.Drawing.Image> outputImages = new Collection<System.Drawing.Image>();
            ElementReader er = new ElementReader();
            PDFDoc doc = GetDoc();
            Page pg = doc.GetPage(_cur_page);
            // Begin and End bracket the read; End runs after the loop finishes.
            er.Begin(pg);

            for (Element element = er.Next(); element != null; element = er.Next())
            {
                // An image's transform maps the unit square onto the page: (m_h, m_v) is where (0,
                // 0) lands and Mult applied to (1, 1) gives the opposite corner.
                Matrix2D ctm = element.GetCTM();

                double x = 1, y = 1;
                ctm.Mult(ref x, ref y);

                // Strict tests on all four sides. A transform scaling by 100 × 50 and moving to
                // (200, 300) spans to (300, 350), which lies inside (150, 400, 350, 250).
                if (ctm.m_h > rect.x1 && ctm.m_v > rect.y2 && x < rect.x2 && y < rect.y1)
                {
                    // Only image elements go on; inline images pass this switch but are not added
                    // below.
                    switch (element.GetType())
                    {
                        case Element.Type.e_image:
                        case Element.Type.e_inline_image:
                            break;
                        default:
                            continue;
                    }

                    // Image
                    if (element.GetType() == Element.Type.e_image)
                    {
                        System.Drawing.Image bitmap = element.GetBitmap();
                        outputImages.Add(bitmap);
                    }
                }
            }
            er.End();
            return outputImages;
        }

        /// <summary>
        /// Vymaže všechny oblasti pro kurzor
        /// </summary>
        internal void ClearWindow()
        {
            // Resets all drawing, dragging and selection state; the alignment lines and the tool
            // mode stay.
            if (customShapeRectangles != null)
            {
                customShapeRectangles.Clear();
            }
            // Rectangles drawn later go to the page of the last gesture.
            drawedCustomShapesPage = _cur_page;

            if (preciseModeSquares!= null)
            {
                preciseModeSquares.Clear();
            }
            actualResizeType = ResizeTypes.None;
            _start_pt = new PointF(0, 0);
            _end_pt = new PointF(0, 0);
            x_offset_on_client_control = 0;
            y_offset_on_client_control = 0;


            // -1 is the no-rectangle value for both IDs.
            movingRectID = -1;
            editedRectID = -1;


            rectToMove = null;
            rectToEdit = null;
            linkToMove = null;
            linkToEdit = null;
            cornerToMove = null;


            rectangleIsToAdd = false;
            rectangleIsToEdit = false;
            cornerIsToMove = false;
            linkRectsAreCreated = false;

            movingRectWidth = 0;
            movingRectHeight = 0;
            moving = false;
            // Search highlights disappear with the page they were found on.
            isTextSelected = false;
        }

        /// <summary>
        /// Hrana obdélníka upravovaná v preciznějším režimu
        /// </summary>
        private enum ResizeTypes
        {
            /// <summary>
            /// Values do not match handle indices (handle 0 is the top edge); MouseDownPrecise maps
            /// indices to edges through its switch.
            /// </summary>
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3,
            None = 4,
        }
    }

}
