using System.Drawing;
using System.Windows.Forms;

using IBookComposer.Data;
using pdftron.PDF;

namespace IBookComposer.Presentation
{
    /// <summary>
    /// Tlačítko, které se umisťuje na stránku.
    /// </summary>
    class LinkButton: Button
    {
        /// <summary>
        /// Odkaz, který zastupuje button.
        /// </summary>
        private Link btnLink;
        /// <summary>
        /// Gets the BtnLink.
        /// </summary>
        internal Link BtnLink
        {
            get { return btnLink; }
        }

        /// <summary>
        /// X-Souřadnice tlačítka v PDF.
        /// </summary>
        private double xPDFLocation;
        /// <summary>
        /// Gets or sets the X-Location of control in PDF.
        /// </summary>
        internal double XPDFLocation
        {
            get
            {
                return xPDFLocation;
            }

            set
            {
                xPDFLocation = value;
            }
        }

        /// <summary>
        /// Y-Souřadnice tlačítka v PDF.
        /// </summary>
        private double yPDFLocation;
        /// <summary>
        /// Gets or sets the Y-location of control in PDF.
        /// </summary>
        internal double YPDFLocation
        {
            get
            {
                return yPDFLocation;
            }

            set
            {
                yPDFLocation = value;
            }
        }

        /// <summary>
        /// Inicializuje novou instanci třídy  <see cref="LinkButton"/>
        /// Metoda, která tvoří tlačítko (LinkButton) tak,
        /// aby reprezentovalo odkaz ve vstupních parametrech.
        /// </summary>
        /// <param name="buttonNumber">Číslo (id) tlačítka.</param>
        /// <param name="buttonLayer">Vrstva tlačítka.</param>
        /// <param name="buttonType">Typ tlačítka</param>
        /// <param name="buttonPage">Stránka, na které tlačítko bude.</param>
        /// <param name="xPDFLocation">X- Souřadnice tlačítka v PDF.</param>
        /// <param name="yPDFLocation">Y- Souřadnice tlačítka v PDF.</param>
        /// <param name="path">Relativní cesta k souboru.</param>
        /// <param name="ean">Ean knihy. Využívá se u knihy formátu 2.0.</param>
        /// <param name="linkToPage">Cílová stránka pro navigaci.</param>
        /// <param name="textInfo">Textová informace u tlačítka.</param>
        internal LinkButton(int buttonNumber, int buttonLayer, LinkTypeEnum buttonType, int buttonPage, double xPDFLocation, double yPDFLocation, string path, string ean, int linkToPage, string textInfo)
        {
            // Only the PDF position is kept; the screen location is worked out again from the view
            // in SetNewLocation.
            btnLink = new Link(buttonNumber, buttonPage, buttonLayer, buttonType, path, string.Empty, linkToPage, ean, xPDFLocation, yPDFLocation, textInfo);
            this.xPDFLocation = xPDFLocation;
            this.yPDFLocation = yPDFLocation;
        }

        /// <summary>
        /// Inicializuje novou instanci třídy  <see cref="LinkButton"/>
        /// Metoda, která tvoří tlačítko (LinkButton) tak,
        /// aby reprezentovalo odkaz v parametru.
        /// </summary>
        /// <param name="link">Odkaz.</param>
        /// <param name="xPDFLocation">X- Souřadnice tlačítka v PDF.</param>
        /// <param name="yPDFLocation">Y- Souřadnice tlačítka v PDF.</param>
        internal LinkButton(Link link, double xPDFLocation, double yPDFLocation)
        {
            btnLink = link;
            this.xPDFLocation = xPDFLocation;
            this.yPDFLocation = yPDFLocation;
        }

        /// <summary>
        /// Metoda, která posune tlačítko na novou pozici.
        /// </summary>
        /// <param name="pdfView">Výkonný PDF kontrol.</param>
        internal void SetNewLocation(PDFView pdfView)
        {
            // Local copies keep the stored PDF coordinates unchanged, because ConvPagePtToScreenPt
            // overwrites its ref arguments with screen coordinates for the button's page.
            double x = xPDFLocation;
            double y = yPDFLocation;
            pdfView.ConvPagePtToScreenPt(ref x, ref y, btnLink.Page);
            // The cast truncates toward zero, so a converted x of 120.9 becomes 120.
            this.Location = new Point((int)x, (int)y);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="pevent">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // Navigation buttons draw their target page number on top of the normal button face.
            if (btnLink.LinkType == LinkTypeEnum.Navigation)
            {
                float x;
                float y;
                if (btnLink.Ean == IBsettings.BookEan)
                {
                    // Width and Height are ints, so these divisions truncate before the float
                    // assignment: Width 25 gives x = 8, Height 22 gives y = 22 / 5 - 1 = 3.
                    x = this.Width / 3;
                    y = (this.Height / 5) - 1;
                    using (Font font = new Font("Arial Narrow", this.Font.Size, FontStyle.Bold, GraphicsUnit.Point))
                        pevent.Graphics.DrawString(btnLink.LinkToPageNr.ToString(), font, Brushes.Black, x, y);
                }
                else
                {
                    // A target in another book uses a different text offset: Width 25 gives x = 25
                    // / 4 + 2 = 8, Height 22 gives y = 5 - 1.5 = 3.5.
                    x = (this.Width / 4) + 2;
                    y = (this.Height / 4) - 1.5f;
                    using (Font font = new Font("Arial Narrow", this.Font.Size, FontStyle.Bold, GraphicsUnit.Point))
                        pevent.Graphics.DrawString(btnLink.LinkToPageNr.ToString(), font, Brushes.Black,x, y);
                }
                }
            // In edit mode a red frame marks buttons that have no TextInfo yet. Null and empty
            // text count the same.
            if (IBookComposerForm.behaviourMode == IBookComposerForm.BehaviourMode.Edit && string.IsNullOrEmpty(this.BtnLink.TextInfo))
            {
                pevent.Graphics.DrawRectangle(Pens.Red, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
