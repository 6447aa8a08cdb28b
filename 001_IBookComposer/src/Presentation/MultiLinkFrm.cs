using System;
using System.Windows.Forms;
using System.Drawing;
using IBookComposer.Data;
using IBookComposer.Properties;

namespace IBookComposer.Presentation
{
    /// <summary>
    /// Okno s nabídkou interakcí, které patří k jednomu odkazu.
    /// </summary>
    internal partial class MultiLinkFrm : Form
    {
        /// <summary>
        /// Šířka formu
        /// </summary>
        private readonly int MultiLinkFrmWidth = 302;
        /// <summary>
        /// Šířka rámečku formu
        /// </summary>
        private readonly int BorderWidth = 1;
        /// <summary>
        /// Šířka panelu
        /// </summary>
        private readonly int PanelWidth = 300;
        /// <summary>
        /// Výška panelu
        /// </summary>
        private readonly int PanelHeight = 26;
        /// <summary>
        /// Šířka pole pro obrázek
        /// </summary>
        private readonly int PictureBoxWidth = 36;
        /// <summary>
        /// Výška pole pro obrázek
        /// </summary>
        private readonly int PictureBoxHeight = 26;
        /// <summary>
        /// Šířka pole pro text
        /// </summary>
        private readonly int LabelWidth = 264;
        /// <summary>
        /// Výška pole pro text
        /// </summary>
        private readonly int LabelHeight = 26;
        /// <summary>
        /// Souřadnice X textového pole
        /// </summary>
        private readonly int LabelXLocation = 36;

        /// <summary>
        /// Hlavní interakce
        /// </summary>
        private Link mainLink;

        /// <summary>
        /// Gets the MainLink.
        /// </summary>
        internal Link MainLink
        {
            get
            {
                return this.mainLink;
            }
        }

        /// <summary>
        /// Událost reagující na kliknutí na daný element
        /// </summary>
        internal event EventHandler<InteractivityEventArgs> InteractivityHit;

        /// <summary>
        /// Vyvolá událost InteractivityHit.
        /// </summary>
        /// <param name="e">parametry události</param>
        protected virtual void OnInteractivityHit(InteractivityEventArgs e)
        {
            if (this.InteractivityHit != null)
            {
                this.InteractivityHit(this, e);
            }
        }

        /// <summary>
        /// Inicializuje novou instanci třídy  <see cref="MultiLinkFrm"/> .
        /// </summary>
        /// <param name="mainLink">Hlavní interakce.</param>
        internal MultiLinkFrm(Link mainLink)
        {
            InitializeComponent();
            this.mainLink = mainLink;
            this.CreateMenuItems();
        }

        /// <summary>
        /// Metoda, která vytváří nabídku možných interakcí
        /// </summary>
        private void CreateMenuItems()
        {
            // Index 0 is always the main link, and added links follow in AddedLinks order, so
            // panelCounter is also the row index passed to CreatePanel.
            int panelCounter = 0;
            if (this.mainLink.LinkType == LinkTypeEnum.Web)
            {
                Panel panel = this.CreateMainPanel();
                this.Controls.Add(panel);
                panelCounter++;
            }
            else
            {
                Panel panel = this.CreateMainPanel();
                this.Controls.Add(panel);
                panelCounter++;
            }

            foreach (AddedLink addedLink in this.mainLink.AddedLinks)
            {
                if (addedLink.LinkType == LinkTypeEnum.Web)
                {
                    Panel internetPanel = this.CreatePanel(addedLink, panelCounter);
                    this.Controls.Add(internetPanel);
                    panelCounter++;
                }
                else
                {
                    Panel panel = this.CreatePanel(addedLink, panelCounter);
                    this.Controls.Add(panel);
                    panelCounter++;
                }
            }

            // Each row takes 26 pixels plus a 1-pixel gap, with one more gap at the bottom: three
            // panels give 27 * 3 + 1 = 82. Width 302 is the 300-pixel panel plus a gap on each
            // side, and the red form background shows through these gaps as a frame.
            this.ClientSize = new Size(this.MultiLinkFrmWidth, ((this.PanelHeight + this.BorderWidth) * panelCounter) + this.BorderWidth);
        }

        /// <summary>
        /// Metoda, která vytvoří první, hlavní panel s informacemi o interakci.
        /// </summary>
        /// <returns>Objekt třídy Panel</returns>
        private Panel CreateMainPanel()
        {
            Panel panel = new Panel();
            // The main panel is named by the plain LinkID. panel_MouseClick compares against this
            // exact string to recognise the main row.
            panel.Name = this.mainLink.LinkID.ToString();
            panel.Size = new Size(this.PanelWidth, this.PanelHeight);
            // Row 0 sits at (1, 1), just inside the 1-pixel frame.
            panel.Location = new System.Drawing.Point(this.BorderWidth, this.BorderWidth);
            panel.BackColor = Color.White;

            PictureBox pictureBox = this.CreatePictureBox(this.mainLink.LinkType, this.mainLink.Ean, this.mainLink.LinkToPageNr);
            panel.Controls.Add(pictureBox);
            Label label = this.CreateLbl(this.mainLink.TextInfo);
            panel.Controls.Add(label);

            return panel;
        }

        /// <summary>
        /// Metoda, která vytvoří panel s informacemi o interakci.
        /// </summary>
        /// <returns>Objekt třídy Panel</returns>
        private Panel CreatePanel(AddedLink addedLink, int linkNr)
        {
            Panel panel = new Panel();
            // The "added" prefix keeps added-link names from matching the main panel's name even
            // when the numeric IDs coincide.
            panel.Name = "added" + addedLink.AddedLinkID.ToString();
            panel.Size = new Size(this.PanelWidth, this.PanelHeight);
            // Row n starts at y = 26n + (n + 1), so row 1 is at 28 and row 2 at 55, leaving a
            // 1-pixel gap after each 26-pixel panel.
            panel.Location = new System.Drawing.Point(this.BorderWidth, (this.PanelHeight * linkNr) + (this.BorderWidth * (linkNr + 1)));
            panel.BackColor = Color.White;

            PictureBox pictureBox = CreatePictureBox(addedLink.LinkType, addedLink.Ean, addedLink.LinkToPageNr);
            panel.Controls.Add(pictureBox);
            Label label = CreateLbl(addedLink.TextInfo);
            panel.Controls.Add(label);

            return panel;
        }

        /// <summary>
        /// Metoda, která vytvoří obrázek v poli PictureBox.
        /// </summary>
        /// <param name="linkType">Typ interakce s obrázkem.</param>
        /// <param name="ean">Ean interakce s obrázkem.</param>
        /// <param name="navPage">Stránka, která je spojená s interakcí s obrázkem (u navigačních skoků).</param>
        /// <returns>Objekt třídy PictureBox</returns>
        private PictureBox CreatePictureBox(LinkTypeEnum linkType, string ean, int navPage)
        {
            // Navigation types replace the default box with one built from the target page and
            // EAN. All other types keep the plain IcoBox.
            IcoBox pictureBox = new IcoBox();

            if (linkType == LinkTypeEnum.CustomShapeNavigation || linkType == LinkTypeEnum.Navigation)
            {
                pictureBox = new IcoBox(navPage, ean);
            }

            pictureBox.Size = new Size(this.PictureBoxWidth, this.PictureBoxHeight);
            pictureBox.Location = new System.Drawing.Point(0, 0);
            pictureBox.BackColor = Color.White;
            pictureBox.BorderStyle = BorderStyle.None;
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            // A type without a case here gets no image from this switch.
            switch (linkType)
            {
                case LinkTypeEnum.Animation:
                    pictureBox.Image = Resources.animace;
                    break;
                case LinkTypeEnum.Audio:
                    pictureBox.Image = Resources.audio;
					break;
				case LinkTypeEnum.CustomShape:
					pictureBox.Image = Resources.obrazek;
					break;
                case LinkTypeEnum.CustomShapeNavigation:
                    // An EAN equal to the book's EAN gets Resources.skok_mistni, and any other EAN
                    // gets Resources.skok_pryc. The comparison is case-sensitive and
                    // culture-sensitive.
                    if (string.Compare(ean, IBsettings.BookEan) == 0)
                    {
                        pictureBox.Image = Resources.skok_mistni;
                    }
                    else
                    {
                        pictureBox.Image = Resources.skok_pryc;
                    }

                    break;
                case LinkTypeEnum.Document:
                    pictureBox.Image = Resources.dokument;
                    break;
                case LinkTypeEnum.ExcerciseBook:
                    pictureBox.Image = Resources.cviceni_cervena;
                    break;
                case LinkTypeEnum.ExcerciseOther:
                    pictureBox.Image = Resources.cviceni_seda;
                    break;
                case LinkTypeEnum.ExcerciseSheet:
                    pictureBox.Image = Resources.cviceni_modra;
                    break;
                case LinkTypeEnum.Image:
                    pictureBox.Image = Resources.obrazek;
                    break;
                case LinkTypeEnum.Interactive:
                    pictureBox.Image = Resources.animace_interaktivni;
                    break;
                case LinkTypeEnum.Navigation:
                    if (string.Compare(ean, IBsettings.BookEan) == 0)
                    {
                        pictureBox.Image = Resources.skok_mistni;
                    }
                    else
                    {
                        pictureBox.Image = Resources.skok_pryc;
                    }

                    break;
                case LinkTypeEnum.Test:
                    pictureBox.Image = Resources.test;
                    break;
                case LinkTypeEnum.Video:
                    pictureBox.Image = Resources.video;
                    break;
                case LinkTypeEnum.Web:
                    // The icon reflects IBsettings.IsConnected at the moment the menu is built and
                    // does not change while it is open.
                    if (IBsettings.IsConnected)
                    {
                        pictureBox.Image = Resources.internet;
                    }
                    else
                    {
                        pictureBox.Image = Resources.internet_offline;
                    }

                    break;
            }

            // Handlers go on the picture box and label rather than the panel, and reach the panel
            // through Parent. Together these children span the whole row (36 + 264 = 300).
            pictureBox.MouseEnter += new EventHandler(this.panel_MouseEnter);
            pictureBox.MouseLeave += new EventHandler(this.panel_MouseLeave);
            pictureBox.MouseClick += new MouseEventHandler(this.panel_MouseClick);

            return pictureBox;
        }

        /// <summary>
        /// Metoda, která vytvoří text na příslušném místě v panelu.
        /// </summary>
        /// <param name="text">Text interakce.</param>
        /// <returns>Objekt třídy Label</returns>
        private Label CreateLbl(string text)
        {
            Label label = new Label();
            label.Size = new Size(this.LabelWidth, this.LabelHeight);
            label.Location = new System.Drawing.Point(this.LabelXLocation, 0);
            label.Text = text;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label.MouseEnter += new EventHandler(this.panel_MouseEnter);
            label.MouseLeave += new EventHandler(this.panel_MouseLeave);
            label.MouseClick += new MouseEventHandler(this.panel_MouseClick);

            return label;
        }

        /// <summary>
        /// Metoda, která se spustí, jakmile se form zobrazí
        /// </summary>
        /// <param name="sender">rodič</param>
        /// <param name="e">parametry události</param>
        private void MultiLinkFrm_Shown(object sender, EventArgs e)
        {
            // The menu closes itself 5000 ms after being shown unless the pointer is over a row.
            this.displayedTimeTimer.Start();
        }

        /// <summary>
        /// Metoda, která se spustí po uplynutí časového limitu pro zobrazení formu
        /// </summary>
        /// <param name="sender">rodič</param>
        /// <param name="e">paramerty události</param>
        private void displayedTimeTimer_Tick(object sender, EventArgs e)
        {
            this.displayedTimeTimer.Stop();
            this.Close();
        }

        /// <summary>
        /// Metoda, která se spustí, jakmile se myš přiblíží k panelu
        /// </summary>
        /// <param name="sender">rodič</param>
        /// <param name="e">parametry události</param>
        private void panel_MouseEnter(object sender, EventArgs e)
        {
            // Hovering a row disables the auto-close timer, and leaving re-enables it, so the menu
            // stays open while the pointer is on it.
            this.displayedTimeTimer.Enabled = false;

            Control senderControl = (Control)sender;
            // The cast relies on sender being a direct child of a row panel, which holds for the
            // picture box and label built here.
            Panel rowPanel = (Panel)senderControl.Parent;

            rowPanel.BackColor = Color.FromArgb(255, 200, 200);
            this.Invalidate();
        }

        /// <summary>
        /// Metoda, která se spustí, jakmile se myš odpojí od panelu
        /// </summary>
        /// <param name="sender">rodič</param>
        /// <param name="e">parametry události</param>
        private void panel_MouseLeave(object sender, EventArgs e)
        {
            this.displayedTimeTimer.Enabled = true;

            Control senderControl = (Control)sender;
            Panel rowPanel = (Panel)senderControl.Parent;
            
            rowPanel.BackColor = Color.White;
            this.Invalidate();
        }

        /// <summary>
        /// Metoda, která se spustí, jakmile je kliknuto na daný panel
        /// </summary>
        /// <param name="sender">rodič</param>
        /// <param name="e">parametry události</param>
        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            Control senderControl = (Control)sender;
            Panel clickedPanel = (Panel)senderControl.Parent;
            // The main row is matched first. Otherwise every added link whose name matches raises
            // the event, so duplicate IDs would raise it more than once.
            if (string.Compare(clickedPanel.Name, this.mainLink.LinkID.ToString()) == 0)
            {
                InteractivityEventArgs args = new InteractivityEventArgs(this.mainLink);
                this.OnInteractivityHit(args);
            }
            else
            {
                foreach (AddedLink added in this.mainLink.AddedLinks)
                {
                    if (string.Compare("added" + added.AddedLinkID.ToString(), clickedPanel.Name) == 0)
                    {
                        // The hit carries the added link's type, path, file, target page, EAN and
                        // text, but the main link's ID, page, layer and shape rectangles.
                        Link hitLink = new Link(this.mainLink.LinkID, this.mainLink.Page, this.mainLink.LayerID, added.LinkType, added.Path, added.OfflineFile, added.LinkToPageNr, added.Ean, this.mainLink.CustomShapeRectangles, this.mainLink.RectanglesID, added.TextInfo);
                        InteractivityEventArgs args = new InteractivityEventArgs(hitLink);
                        this.OnInteractivityHit(args);
                    }
                }
            }

            // The menu closes after any click, even when no name matched and no event was raised.
            this.Close();
        }
    }
}
