using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace IBookComposer.Presentation
{
    /// <summary>
    /// Slouží ke zobrazení více obrázků k výběru.
    /// </summary>
    internal partial class ImageSelectionForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Šířka pole pro obrázek.
        /// </summary>
        private const int PictureBoxSizeX = 100;

        /// <summary>
        /// Výška pole pro obrázek.
        /// </summary>
        private const int PictureBoxSizeY = 100;

        /// <summary>
        /// Vodorovná mezera mezi obrázky.
        /// </summary>
        private const int PictureBoxLocationIntervalX = 10;

        /// <summary>
        /// Svislá mezera mezi obrázky.
        /// </summary>
        private const int PictureBoxLocationIntervalY = 10;

        /// <summary>
        /// Okraj od hrany formu.
        /// </summary>
        private const int PictureBoxMargin = 5;

        /// <summary>
        /// Počet obrázků v jednom řádku.
        /// </summary>
        private const int PictureBoxesInOneLine = 3;

        /// <summary>
        /// Potomek objektu SelectedExtractedImageEventArgs, který se inicializuje v metodě <see cref="pictureBox_Click"/>
        /// </summary>
        internal event EventHandler<SelectedExtractedImageEventArgs> SelectedImageFromRectangle;
 
        /// <summary>
        /// Metoda volaná při výběru obrázku.
        /// </summary>
        /// <param name="e">Obrázek.</param>
        internal virtual void OnSelectedImageFromRectangle(SelectedExtractedImageEventArgs e)
        {
            if (SelectedImageFromRectangle != null)
            {
                SelectedImageFromRectangle(this, e);
            }
        }

        /// <summary>
        /// Sada obrázků k výběru.
        /// </summary>
        private Collection<Image> imagesList = new Collection<Image>();

        /// <summary>
        /// Inicializuje novou instanci třídy  <see cref="ImageSelectionForm"/> .
        /// </summary>
        /// <param name="imagesList">Sada obrázků k výběru.</param>
        internal ImageSelectionForm(Collection<Image> imagesList)
        {
            InitializeComponent();
            this.imagesList = imagesList;
            // Layout runs after InitializeComponent, so the computed client size replaces whatever
            // the designer resources set.
            ClientSize = this.DisplayImages();
        }

        /// <summary>
        /// Zobrazení všech obrázků, které jsou v imagesList
        /// </summary>
        /// <returns>Velikost formu podle velikosti a rozmístění obrázků.</returns>
        private Size DisplayImages()
        {
            int index = 0;
            int column = 0;

            int row = 0;
            // The first cell starts at the margin (5, 5). Later cells come from the formulas at
            // the end of the loop.
            int locationX = PictureBoxMargin;
            int locationY = PictureBoxMargin;
            // These hold a running maximum of the right and bottom edges plus spacing. With no
            // images the form stays 5 by 5.
            int sizeX = PictureBoxMargin;
            int sizeY = PictureBoxMargin;
            foreach (Image image in imagesList)
            {
                Point location = new Point(locationX, locationY);
                this.CreatePictureBox(image, location, index);

                // With four images the cells sit at (5,5), (115,5), (225,5) and (5,115), which
                // gives a client size of 335 by 225.
                if (locationX + PictureBoxSizeX + PictureBoxLocationIntervalX > sizeX)
                {
                    sizeX = locationX + PictureBoxSizeX + PictureBoxLocationIntervalX;
                }

                if (locationY + PictureBoxSizeY + PictureBoxLocationIntervalY > sizeY)
                {
                    sizeY = locationY + PictureBoxSizeY + PictureBoxLocationIntervalY;
                }

                index++;
                // The grid is filled row by row with three columns. After the increment, the
                // remainder picks the column and the quotient picks the row, and each step is 100
                // + 10 pixels.
                column = index % PictureBoxesInOneLine;
                row = index / PictureBoxesInOneLine;
                locationX = column * (PictureBoxSizeX + PictureBoxLocationIntervalX) + PictureBoxMargin;
                locationY = row * (PictureBoxSizeY + PictureBoxLocationIntervalY) + PictureBoxMargin;               
            }
            return new Size(sizeX,sizeY);
        }

        /// <summary>
        /// Create a new picture box with a image.
        /// </summary>
        /// <param name="image">Image.</param>
        /// <param name="location">Picture box location.</param>
        /// <param name="index">Index into imagesList.</param>
        private void CreatePictureBox(Image image, Point location, int index)
        {
            PictureBox pictureBox = new PictureBox();
            // The name holds the index into imagesList. pictureBox_Click parses it back with the
            // same culture, so the two must stay in step.
            pictureBox.Name = index.ToString(System.Globalization.CultureInfo.CurrentCulture);
            pictureBox.ClientSize = new Size(PictureBoxSizeX, PictureBoxSizeY);
            pictureBox.BackColor = Color.White;
            pictureBox.BorderStyle = BorderStyle.Fixed3D;
            // A new Bitmap copy is shown rather than the caller's Image instance.
            pictureBox.Image = new Bitmap(image);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.Click += new EventHandler(this.pictureBox_Click);
            pictureBox.MouseEnter += new EventHandler(this.pictureBox_MouseEnter);
            pictureBox.MouseLeave += new EventHandler(this.pictureBox_MouseLeave);

            this.Controls.Add(pictureBox);
            pictureBox.Location = location;
        }

        /// <summary>
        /// Metoda volaná při kliknutí na PictureBox.
        /// </summary>
        /// <param name="sender">Odesílatel metody.</param>
        /// <param name="e">Parametr, který obsahuje informace o události.</param>
        private void pictureBox_Click(object sender, EventArgs e)
        {
            PictureBox senderPictureBox = sender as PictureBox;
            if (senderPictureBox != null)
            {
                // The index refers to imagesList as it is now, so the collection must not be
                // reordered while the form is open.
                int imageIndex = int.Parse(senderPictureBox.Name, System.Globalization.CultureInfo.CurrentCulture);
                SelectedExtractedImageEventArgs selectedImageFromRectangle = new SelectedExtractedImageEventArgs(this.imagesList[imageIndex]);
                // The event is raised before Close, so handlers run while the form still exists.
                // The form closes even when no one is subscribed.
                this.OnSelectedImageFromRectangle(selectedImageFromRectangle);
                this.Close();
            }
        }

        /// <summary>
        /// Method which is called when mouse enters the picture box.
        /// </summary>
        /// <param name="sender">Sender of this method.</param>
        /// <param name="e">Parameter which provides information about the event.</param>
        private void pictureBox_MouseEnter(object sender, EventArgs e)
        {
            // The sender is always one of the picture boxes from CreatePictureBox, the only
            // controls given this handler.
            PictureBox senderPictureBox = sender as PictureBox;
            senderPictureBox.BackColor = Color.LightSteelBlue;
        }

        /// <summary>
        /// Method which is called when mouse leaves the picture box.
        /// </summary>
        /// <param name="sender">Sender of this method.</param>
        /// <param name="e">Parameter which provides information about the event.</param>
        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox senderPictureBox = sender as PictureBox;
            senderPictureBox.BackColor = Color.White;
        }
    }
}
