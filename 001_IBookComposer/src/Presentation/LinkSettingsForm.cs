/*
 * Lets the user set up one link area on a PDF page and decide what file backs it. The picture can
 * be a text or image cutout rendered from the page, an image pulled from the page through the
 * pdfView events, an image file from disk, or the current .fro image of an edited link. The link
 * can instead carry a general external file or a navigation target. selectedImage,
 * isWhiteStripeInImage, link.WhiteStripe, checkedImageType, useOriginalFileName and isEdited are
 * shared by the handlers. Only Create, Use or a confirmed navigation choice writes files under the
 * book's Media folder and raises FinishLinkCreation. Cancel deletes the files of entries added in
 * this window and raises ClearOnCancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using pdftron.PDF;

namespace IBookComposer.Presentation
{
    internal partial class LinkSettingsForm : Form
    {
        #region Private fields

        /// <summary>
        /// True when the form was opened on an existing link. Each image-source handler sets it to
        /// false, so that Create then builds a fresh Media path instead of reusing link.Path.
        /// </summary>
        private Boolean isEdited;

        //edited link
        private Data.Link link;

        /// <summary>
        /// The page the link lies on. GetImageCutout changes its crop box for a moment and then
        /// sets it back.
        /// </summary>
        private pdftron.PDF.Page page;

        /// <summary>
        /// True between the two presses of the edit button: after the image was exported to the
        /// editor and before Use copies it back.
        /// </summary>
        private Boolean isImageExternallyEdited = false;

        /// <summary>
        /// Full path of the temporary JPEG written by SaveImage. The second press of the edit
        /// button reads it back.
        /// </summary>
        private String externallyEditedImagePath = null;

        /// <summary>
        /// Set once Use has copied the edited image into the book. Create then skips its own JPEG
        /// save, so the edited file is not overwritten.
        /// </summary>
        private Boolean wasExternallyEdited = false;

        //zda se na dosavadni vybrane oblasti nachazi bila linka
        private Boolean isWhiteStripeInImage = false;

        //zda se pouzije puvodni nazev souboru vc. prefixu
        private Boolean useOriginalFileName = false;

        /// <summary>
        /// Holds link.Path as it was when editing of an existing link began.
        /// </summary>
        private String originalFileName;

        /// <summary>
        /// Records which image source was chosen last. The radio handlers read it to decide whether
        /// to render a new cutout. The cancel paths of the file dialogs read it to decide which
        /// option to check again.
        /// </summary>
        private enum CheckedImageType
        {
            /// <summary>
            /// A cutout rendered at the text DPI, with the white bar.
            /// </summary>
            Text,
            /// <summary>
            /// A cutout rendered at the image DPI, without the bar.
            /// </summary>
            Image,
            /// <summary>
            /// Images pulled from the link rectangle through GetImagesFromRectangle.
            /// </summary>
            Extract,
            /// <summary>
            /// An image file chosen from disk. The dialog-cancel paths also set this value for a
            /// moment, so that re-checking an earlier option does not render its cutout again.
            /// </summary>
            External,
            /// <summary>
            /// The .fro image an edited link already has.
            /// </summary>
            Current
        }

        //zapamatovaci pro tool modu - pred otevrenim formu se ptool mod nastavi na CustomLink.
        //Stejne tak, jako po prislusne akci v otevrenem okne, musi byt tool mode opet nastaven na CustomLink,
        // v globalni promenne si jej vsak pamatuju, takze kdyz se formular uzavre, na pdfview se opet nastavi puvodni tool mod
        private IBsettings.CustomToolMode toolModeBeforeWindow;

        //pripona souboru do ktereho se pozadovana binarni data ulozi
        private String destExtension;

        /// <summary>
        /// The general file chosen for the link, or the existing non-.fro file of an edited link.
        /// Create copies it into the book.
        /// </summary>
        private FileInfo externalGeneralFile;

        //indikace zda je pouzito tlacitko pripojit externi soubory
        private Boolean isExternalGeneralFile = false;

        //indikace ktery radiobutton je checknuty
        private CheckedImageType checkedImageType;

        #endregion

        /// <summary>
        /// The picture that Create saves, kept without the preview-only changes to the bar.
        /// isWhiteStripeInImage tells whether it already contains the bar.
        /// </summary>
        internal System.Drawing.Image selectedImage;

        #region Events

        /// <summary>
        /// Raised with the tool mode stored in toolModeBeforeWindow whenever the window finishes or
        /// cancels, so that the view goes back to it.
        /// </summary>
        internal event EventHandler<ToolModeEventArgs> ToolModeChanged;

        /// <summary>
        /// Checks for null because an event with no subscribers has no delegate to invoke.
        /// </summary>
        internal virtual void OnToolModeChanged(ToolModeEventArgs e)
        {
            if (ToolModeChanged != null)
                ToolModeChanged(this, e);
        }

        /// <summary>
        /// Asks for images in a rectangle. The extract option passes the link's corners, and the
        /// rectangle button passes null. The answer arrives through the pdfView events that the
        /// constructor subscribes to.
        /// </summary>
        internal event EventHandler<RectangleSelectEventArgs> GetImagesFromRectangle;

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        internal virtual void OnGetImagesFromRectangle(RectangleSelectEventArgs e)
        {
            if (GetImagesFromRectangle != null)
                GetImagesFromRectangle(this, e);
        }

        /// <summary>
        /// Carries the finished link to subscribers. Create and the navigation option invoke the
        /// delegate directly.
        /// </summary>
        internal event EventHandler<LinkCreateEventArgs> FinishLinkCreation;

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        internal virtual void OnFinishLinkCreation(LinkCreateEventArgs e)
        {
            if (FinishLinkCreation != null)
                FinishLinkCreation(this, e);
        }

        /// <summary>
        /// Raised by Cancel after the files of unsaved added links are deleted.
        /// </summary>
        internal event EventHandler<EventArgs> ClearOnCancel;

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        internal virtual void OnClearOnCancel(EventArgs e)
        {
            if (ClearOnCancel != null)
                ClearOnCancel(this, e);
        }

        #endregion

        /// <summary>
        /// Needs a non-null pdfView, because its events are subscribed here. Load and the handlers
        /// use link and page throughout.
        /// </summary>
        internal LinkSettingsForm(PDFViewComponent pdfView, Data.Link link, pdftron.PDF.Page page, Boolean isEdited)
        {
            // Creates the controls before any of them is used.
            InitializeComponent();

            // Extracted images from the view open the selection dialog handled in
            // pdfView_ImagesExtracted.
            pdfView.ImagesExtracted += new EventHandler<ImagesExtractedEventArgs>(pdfView_ImagesExtracted);

            // A single image from a rectangle goes straight to the same handler that the selection
            // dialog uses.
            pdfView.DirectImageFromRectangle += new EventHandler<SelectedExtractedImageEventArgs>(SelectedImageFromRectangle);

            this.link = link;

            this.isEdited = isEdited;

            this.page = page;
        }

        /// <summary>
        /// Sets up the form from isEdited. An existing link restores its text info, added links,
        /// corners, name parts and image, or disables the image controls when its file is not a
        /// .fro. A new link gets a text cutout with the bar and a default name.
        /// </summary>
        private void LinkSettingsForm_Load(object sender, EventArgs e)
        {
            // The order of the combo box entries follows AddedLinkType. addNextLinkBtn_Click maps
            // each entry back to its creator by that index.
            nextLinkTypeComboBox.Items.AddRange(Data.AddedLink.AddedLinkType);

            if (isEdited)
            {
                // An edited link keeps its name parts. The radio handlers then only swap the first
                // character of the fixed part instead of building a new name.
                useOriginalFileName = true;

                originalFileName = link.Path;
                
                // Edited links go back to ControlMove when the window closes. New links go back to
                // CustomShapeLink.
                toolModeBeforeWindow = IBsettings.CustomToolMode.ControlMove;

                textInfoTxtBox.Text = link.TextInfo;

                // Fills the removal list so that its indexes match link.AddedLinks.
                ReloadAddedLinks();

                // Both boxes start unchecked and are checked only if a corner of that type is in
                // link.CornersList. No handler is attached to them, so changing them here has no
                // side effects.
                upperLeftCornerCheckBox.CheckState = CheckState.Unchecked;

                lowerRightCornerCheckBox.CheckState = CheckState.Unchecked;

                // One corner of the type is enough to check the box, whatever the number of
                // matches.
                foreach (Data.Corner corner in link.CornersList)
                {
                    if (corner.CornerType == Data.CornerTypes.UpperLeft)
                        upperLeftCornerCheckBox.CheckState = CheckState.Checked;
                }

                foreach (Data.Corner corner in link.CornersList)
                {
                    if (corner.CornerType == Data.CornerTypes.LowerRight)
                        lowerRightCornerCheckBox.CheckState = CheckState.Checked;
                }
                
                // link.Path is relative to the opened book folder. A missing file leaves the name
                // boxes empty and the image controls as the designer set them.
                var obrazek = new FileInfo(IBsettings.OpenedBookDir + "\\" + link.Path);

                if (obrazek.Exists)
                {
                    //Note: file name is including the fixed part of the name and the prefix, current is prefixed with #, text is prefixed with T

                    var separator = new char[1];

                    separator[0] = '-';

                    // Drops the last four characters, which is the extension with its dot, and
                    // splits on '-'. For example, "#001-photo.fro" gives "#001-photo", then the
                    // fixed part "#001" and the custom part "photo". Three or more parts fill
                    // neither box.
                    string[] parts = obrazek.Name.Remove(obrazek.Name.Length - 4).Split(separator);

                    if (parts.Length == 1)
                        fileNameFixPartTxtBox.Text = parts[0];
                    else if (parts.Length == 2)
                    {
                        fileNameFixPartTxtBox.Text = parts[0];

                        fileNameCustomPartTxtBox.Text = parts[1];
                    }

                    // The comparison is case-sensitive, so ".FRO" takes the general-file branch.
                    if (obrazek.Extension == ".fro")
                    {
                        // The current-image option is shown only for an edited .fro link, and only
                        // until another source is chosen.
                        this.currentImageBtn.Visible = true;

                        // Checking this option unchecks the text option that the designer checked.
                        // The text handler then sees Checked false and does nothing.
                        this.currentImageBtn.Select();

                        // Windows checks a radio button that gets the focus; Mono does not.
                        this.currentImageBtn.Checked = true;

                        // Each failure listed below leaves selectedImage null, and the NoImage
                        // picture is shown.
                        try
                        {
                            // An image read from a stream needs that stream while it is used, so it
                            // reads from a copy of the file in memory and leaves no file open.
                            selectedImage = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(IBsettings.OpenedBookDir + "\\" + link.Path)));
                        }
                        catch (UnauthorizedAccessException) { }
                        catch (ArgumentOutOfRangeException) { }
                        catch (ArgumentException) { }
                        catch (System.Security.SecurityException) { }
                        catch (System.IO.IOException) { }

                        // A saved .fro already has the bar drawn in when link.WhiteStripe is true,
                        // so isWhiteStripeInImage follows the flag. Setting the box to the same
                        // state does not fire its handler. Unchecking it does fire the handler,
                        // but the handler does nothing because link.WhiteStripe is already false.
                        if (link.WhiteStripe)
                        {
                            autoWhiteBarCheckBox.CheckState = CheckState.Checked;

                            isWhiteStripeInImage = true;
                        }
                        else
                        {
                            autoWhiteBarCheckBox.CheckState = CheckState.Unchecked;

                            isWhiteStripeInImage = false;
                        }

                        // An unreadable file leaves no image to show.
                        if (selectedImage != null)
                            cutoutPictureBox.Image = new Bitmap(selectedImage);
                        else
                            cutoutPictureBox.Image = Properties.Resources.NoImage;
                    }
                    else
                    {
                        // A non-.fro file is treated as general external data. Create copies it
                        // again to a name built from the boxes, and image editing is switched off.
                        isExternalGeneralFile = true;

                        externalGeneralFile = obrazek;

                        // The image sources, the editor and the bar do not apply to a general
                        // file, so they are disabled.
                        externalEditBtn.Enabled = false;
                        cutoutPictureBox.Enabled = false;
                        autoWhiteBarCheckBox.Enabled = false;
                        textCutBtn.Enabled = false;
                        imageCutBtn.Enabled = false;
                        imageExtractBtn.Enabled = false;
                        externalLinkBtn.Enabled = false;

                        // Keeps the name parts parsed above when other handlers run.
                        this.useOriginalFileName = true;
                    }
                }
            }
            else
            {
                // This block repeats the work of textCutBtn_CheckedChanged. The designer checks
                // the text option before it attaches that handler, so the handler does not run at
                // start-up.
                try
                {
                    // A new link goes back to CustomShapeLink when the window closes.
                    toolModeBeforeWindow = IBsettings.CustomToolMode.CustomShapeLink;

                    // GetImageCutout returns null after a PDFNet error.
                    selectedImage = GetImageCutout(IBsettings.TextDPI);

                    // The picture box gets its own copy, so selectedImage keeps no bar. It is
                    // replaced two lines below by the copy with the bar.
                    cutoutPictureBox.Image = new Bitmap(selectedImage);

                    // The box is already checked by the designer, so its handler does not run
                    // here.
                    autoWhiteBarCheckBox.CheckState = CheckState.Checked;

                    // Shows the bar in the preview only. selectedImage stays without it and
                    // isWhiteStripeInImage stays false, so PrepareWhiteStripe adds the bar when
                    // Create saves.
                    cutoutPictureBox.Image = AddWhiteLineToImage(selectedImage);

                    // A NullReferenceException from any step here, for example from a null cutout
                    // or page, leaves the preview empty. The default name below is still set.
                    link.WhiteStripe = true;
                }
                catch (NullReferenceException) { }
            }
            
            // New links get the prefix followed by their number on the page in three digits. For
            // example, OnPageLinkNr 7 gives the prefix followed by "007".
            if (!isEdited)
                fileNameFixPartTxtBox.Text = Properties.Descriptions.TextImageNamePrefix + String.Format(CultureInfo.CurrentCulture, "{0:000}", link.OnPageLinkNr);
        }

        /// <summary>
        /// Renders only the link area by setting the page crop box to the link rectangle and
        /// rendering that box. The original crop box is put back before returning, also after a
        /// PDFNet error, which returns null.
        /// </summary>
        private System.Drawing.Image GetImageCutout(int dpi)
        {
            try
            {
                // Renders at whatever DPI the caller passes: TextDPI for text cutouts, ImageDPI
                // for image cutouts.
                var pdfImage = new PDFDraw();

                var cropBox = page.GetCropBox();
                // The crop box is set to the whole link rectangle, so only that area is drawn.
                page.SetCropBox(link.GetWholeRectangle());

                try
                {
                    // Draws the crop box rather than the full media box, which limits the bitmap
                    // to the link area.
                    pdfImage.SetPageBox(Page.Box.e_crop);
                    pdfImage.SetDPI(dpi);
                    // The finally block still runs after this return, so the page gets its crop
                    // box back before the caller sees the bitmap.
                    return pdfImage.GetBitmap(page);
                }
                finally
                {
                    page.SetCropBox(cropBox);
                }
            }
            catch (pdftron.Common.PDFNetException)
            {
                // Only PDFNet errors are turned into null. Other exceptions, such as a null page,
                // go to the caller.
                return null;
            }
        }

        //ShowDialog form on event from pdfViewComponent for image select
        private void pdfView_ImagesExtracted(object sender, ImagesExtractedEventArgs e)
        {
            // Extraction events that arrive after this form is disposed are ignored instead of
            // opening a dialog on it.
            if (!IsDisposed)
            {
                // The selection dialog is disposed when it closes. Its choice reaches this form
                // through SelectedImageFromRectangle while ShowDialog is running.
                using (var formSelectImage = new ImageSelectionForm(e.ImagesList))
                {
                    formSelectImage.SelectedImageFromRectangle += new EventHandler<SelectedExtractedImageEventArgs>(SelectedImageFromRectangle);

                    formSelectImage.ShowDialog(this);
                }
            }
        }

        //event after selection from dialog for image select
        private void SelectedImageFromRectangle(object sender, SelectedExtractedImageEventArgs e)
        {
            // Brings the window back after rectangleSelectBtn_Click minimized it.
            WindowState = FormWindowState.Normal;

            // A null choice shows NoImage but keeps the earlier selectedImage, so Create would
            // still save that one.
            if (e.SelectedImage != null)
            {
                selectedImage = e.SelectedImage;

                // The preview gets a copy, so selectedImage stays separate from what the picture
                // box shows.
                cutoutPictureBox.Image = new Bitmap(e.SelectedImage);
            }
            else
                cutoutPictureBox.Image = Properties.Resources.NoImage;
        }

        /// <summary>
        /// Stores the text info, refuses to go on when added links exist without it, updates
        /// corners and saves the image or copies the general file. It then hands the link on,
        /// restores the tool mode and closes.
        /// </summary>
        private void createBtn_Click(object sender, EventArgs e)
        {
            link.TextInfo = textInfoTxtBox.Text;

            // An empty text info is refused only when the link has added links. Without them it is
            // allowed.
            if (String.IsNullOrEmpty(link.TextInfo) && link.AddedLinks != null && link.AddedLinks.Count > 0)
            {
                MessageBox.Show(this, Properties.Messages.EmptyTextInfoLong, Properties.Messages.EmptyTextInfoShort, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                return;
            }

            // Corner changes are applied only to custom-shape links. Other link types keep
            // link.CornersList as it is.
            if (link.LinkType == Data.LinkTypeEnum.CustomShape)
                PrepareCorners();

            // An image link saves only when a picture exists and Use has not already copied the
            // edited file in. With no picture, the link is finished with its old path.
            if (!isExternalGeneralFile)
            {
                if (selectedImage != null && !wasExternallyEdited)
                {
                    // Makes selectedImage match the bar checkbox before the save.
                    PrepareWhiteStripe();

                    // A new path is built only when isEdited is still false. An edited link with
                    // an untouched source overwrites its file at the old link.Path.
                    if (!isEdited)
                    {
                        // A book whose first page is odd stores page N in folder N-1. For example,
                        // page 15 becomes folder "0014".
                        int pageNr = link.Page;

                        if (IBsettings.IsOddFirstPage)
                            pageNr--;

                        var directoryInfo = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr));

                        if (!directoryInfo.Exists)
                            directoryInfo.Create();

                        // The fixed part, then "-" and the custom part when there is one. For
                        // example, "T007" and "note" give "T007-note", and an empty custom part
                        // gives just "T007".
                        String fileName = fileNameFixPartTxtBox.Text;

                        if (!String.IsNullOrEmpty(fileNameCustomPartTxtBox.Text))
                            fileName = fileName + "-" + fileNameCustomPartTxtBox.Text;

                        // For example, layer 2 and folder 0014 give "Media\L2\0014\T007-note.fro".
                        // The path is relative to the book folder.
                        link.Path = "Media\\L" + link.LayerID + "\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr) + "\\" + fileName + ".fro";
                    }

                    // Writes JPEG data at quality 95 into the .fro file. A same-named file is
                    // replaced.
                    SaveJPGWithCompressionSetting(new Bitmap(selectedImage), IBsettings.OpenedBookDir + "\\" + link.Path, 95L);
                }
            }
            else
            {
                //general external data
                int pageNr = link.Page;

                // Uses the same page-to-folder shift as the image branch.
                if (IBsettings.IsOddFirstPage)
                    pageNr--;

                var directoryInfo = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr));

                if (!directoryInfo.Exists)
                    directoryInfo.Create();

                String fileName = fileNameFixPartTxtBox.Text;

                if (!String.IsNullOrEmpty(fileNameCustomPartTxtBox.Text))
                    fileName = fileName + "-" + fileNameCustomPartTxtBox.Text;

                // An empty destExtension, which is the case for files other than the video and
                // audio types in the switch, keeps the file's own extension. A visible but
                // unchecked rename box also keeps it. For example, "clip.avi" gets ".frv" with the
                // box checked and ".avi" without it.
                if (String.IsNullOrEmpty(destExtension))
                    destExtension = externalGeneralFile.Extension;
                else
                    if (renameGeneralFileExtensionChckBox.Visible && !renameGeneralFileExtensionChckBox.Checked)
                        destExtension = externalGeneralFile.Extension;

                // Built the same way as the image path, but with the chosen extension instead of
                // ".fro".
                link.Path = "Media\\L" + link.LayerID + "\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr) + "\\" + fileName + destExtension;

                // The copy replaces an existing file of that name. Its failures are swallowed, and
                // the link is still finished with the new path.
                try
                {
                    //musi se kopirovat soubor, jinak file se muze nahodit, kdyz by byl v jine destinaci
                    externalGeneralFile.CopyTo(IBsettings.OpenedBookDir + "\\" + link.Path, true);
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }
            }

            // Subscribers get the updated link before the tool mode is restored and the window
            // closes.
            FinishLinkCreation(this, new LinkCreateEventArgs(link));

            var toolModeEvent = new ToolModeEventArgs(toolModeBeforeWindow);

            // Goes back to the tool mode saved in Load.
            OnToolModeChanged(toolModeEvent);

            Close();

            // Gives the focus back to the owning window once this one has closed.
            if (Owner != null)
                Owner.Activate();
        }

        //prida nebo odebere bilou linku z vybrane oblasti a zaroven nastavi priznaky link.whitestripe - zda u linky je nebo neni priznak bile linky a jeji odchozi stav 
        private void PrepareWhiteStripe()
        {
            // The checkbox gives the wanted state and link.WhiteStripe follows it, while
            // isWhiteStripeInImage tells what selectedImage holds. For example, a new cutout (flag
            // true, not in the image) gains 30 white rows here. An edited image with the bar that
            // the user unchecked loses its bottom 30 rows.
            if (autoWhiteBarCheckBox.Checked)
            {
                if (link.WhiteStripe && !isWhiteStripeInImage)
                {
                    selectedImage = AddWhiteLineToImage(selectedImage);

                    // The picture changed, so useOriginalFileName is cleared.
                    useOriginalFileName = false;
                }
            }
            else
            {
                if (!link.WhiteStripe && isWhiteStripeInImage)
                {
                    selectedImage = RemoveWhiteLineFromImage(selectedImage);

                    useOriginalFileName = false;
                }
            }
        }

        /// <summary>
        /// Makes link.CornersList agree with the two corner boxes. A checked box adds the corner
        /// from the link's geometry if no corner of that type exists yet. An unchecked box removes
        /// the corner found for that type.
        /// </summary>
        private void PrepareCorners()
        {
            // Set only in the unchecked branches. It is tested after each half.
            Data.Corner foundCornerToRemove = null;

            if (upperLeftCornerCheckBox.Checked)
            {
                Boolean isUpperLeftCornerAdded = false;

                // Looks only at whether a corner of the type is there. The list is not changed
                // while it is walked.
                foreach (Data.Corner c in link.CornersList)
                {
                    if (c.CornerType == Data.CornerTypes.UpperLeft)
                        isUpperLeftCornerAdded = true;
                }

                // The corner comes from the link's own geometry, not from the earlier list.
                if (!isUpperLeftCornerAdded)
                    link.CornersList.Add(link.GetUpperLeftCorner());
            }
            else
            {
                foreach (Data.Corner c in link.CornersList)
                {
                    if (c.CornerType == Data.CornerTypes.UpperLeft)
                        foundCornerToRemove = c;
                }
            }

            if (foundCornerToRemove != null)
            {
                // The removal happens outside the loop that found the corner, because removing
                // during the foreach would break the enumeration.
                link.CornersList.Remove(foundCornerToRemove);

                useOriginalFileName = false;
            }

            if (lowerRightCornerCheckBox.Checked)
            {
                Boolean isLowerRightCornerAdded = false;

                // Looks only at whether a LowerRight corner is there, as for UpperLeft above.
                foreach (Data.Corner c in link.CornersList)
                {
                    if (c.CornerType == Data.CornerTypes.LowerRight)
                        isLowerRightCornerAdded = true;
                }

                if (!isLowerRightCornerAdded)
                    link.CornersList.Add(link.GetLowerRightCorner());
            }
            else
            {
                foreach (Data.Corner c in link.CornersList)
                {
                    if (c.CornerType == Data.CornerTypes.LowerRight)
                        foundCornerToRemove = c;
                }
            }

            if (foundCornerToRemove != null)
            {
                // A removed corner changes the link, so useOriginalFileName is cleared.
                link.CornersList.Remove(foundCornerToRemove);

                useOriginalFileName = false;
            }
        }

        // Save Image with Compression param
        private static void SaveJPGWithCompressionSetting(Bitmap image, string fileName, Int64 quality)
        {
            // A single parameter, the JPEG quality from 0 to 100. Both callers pass 95.
            var eps = new EncoderParameters(1);

            eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

            // Searches the installed encoders by MIME type.
            ImageCodecInfo ici = GetEncoderInfo("image/jpeg");

            // Saved through a stream: GDI+ on Mono would take the book path's '\' as part of the name.
            using (var stream = new FileStream(fileName, FileMode.Create))
                image.Save(stream, ici, eps);
        }

        // Save Image with Compression param for binary data stream
        private static void SaveJPGWithCompressionSetting(Bitmap image, FileStream stream, Int64 quality)
        {
            // Same encoding as the path overload. The caller owns the stream and closes it.
            var eps = new EncoderParameters(1);

            eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

            ImageCodecInfo ici = GetEncoderInfo("image/jpeg");

            image.Save(stream, ici, eps);
        }

        // Get Encoder
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            // Walks the installed encoders in order and returns the first one whose MIME type
            // matches exactly. It returns null when there is none.
            int j;

            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }

            return null;
        }

        #region auto white bar check box

        //checkbox - nastavovani jestli se konci bilou linkou
        private void autoWhiteBarCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Changes only the preview and link.WhiteStripe. selectedImage is left as it is until
            // PrepareWhiteStripe runs at Create.
            if (autoWhiteBarCheckBox.CheckState == CheckState.Checked)
            {
                // When the flag is already true, the preview is left alone. A new cutout has its
                // bar preview from the start.
                if (!link.WhiteStripe)
                {
                    if (selectedImage != null)
                        cutoutPictureBox.Image = AddWhiteLineToImage(selectedImage);

                    link.WhiteStripe = true;
                }
            }
            else
                if (autoWhiteBarCheckBox.CheckState == CheckState.Unchecked)
                {
                    if (link.WhiteStripe)
                    {
                        // Without the bar in the image, the preview becomes a plain copy. With the
                        // bar baked in, as for a saved .fro, the preview drops the bottom 30 rows.
                        if (!isWhiteStripeInImage)
                        {
                            if (selectedImage != null)
                                cutoutPictureBox.Image = ImageWithoutWhiteLine(selectedImage);

                            link.WhiteStripe = false;
                        }
                        else
                        {
                            if (selectedImage != null)
                                cutoutPictureBox.Image = RemoveWhiteLineFromImage(selectedImage);

                            link.WhiteStripe = false;
                        }
                    }
                }
        }

        /// <summary>
        /// Gives the copy the source's resolution. Under Mono a JPEG read from a .fro reports
        /// 0 dpi, which SetResolution refuses; the copy then keeps the default resolution.
        /// </summary>
        private static void CopyResolution(System.Drawing.Image source, Bitmap copy)
        {
            // Copies the DPI only when both axes are positive.
            if (source.HorizontalResolution > 0 && source.VerticalResolution > 0)
                copy.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        }

        /// <summary>
        /// Adds 30 white rows below the picture. For example, 200×100 becomes 200×130, with the
        /// source drawn unscaled at the top. The 24-bit format has no alpha, so transparent pixels
        /// end up white.
        /// </summary>
        private static Bitmap AddWhiteLineToImage(System.Drawing.Image bitmap)
        {
            // The height grows by the 30-pixel bar. RemoveWhiteLineFromImage takes the same 30
            // rows away.
            Bitmap temp = new Bitmap(bitmap.Width, bitmap.Height + 30, PixelFormat.Format24bppRgb);

            CopyResolution(bitmap, temp);

            Graphics graphics = Graphics.FromImage(temp);

            //solid fill with white color
            graphics.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height + 30);

            // Source and target rectangles are the same size, so the picture is not scaled.
            graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);

            graphics.Dispose();

            return temp;
        }

        /// <summary>
        /// Removes the bottom 30 rows. For example, 200×130 becomes 200×100. The whole source is
        /// drawn at the origin, and the rows beyond the new height fall outside the bitmap.
        /// </summary>
        private static Bitmap RemoveWhiteLineFromImage(System.Drawing.Image bitmap)
        {
            Bitmap temp = new Bitmap(bitmap.Width, bitmap.Height - 30, PixelFormat.Format24bppRgb);

            CopyResolution(bitmap, temp);

            Graphics graphics = Graphics.FromImage(temp);

            //solid fill with white color
            graphics.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height - 30);

            // The target rectangle keeps the source's full height, so the bottom 30 rows fall
            // outside the bitmap and are cut off.
            graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);

            graphics.Dispose();

            return temp;
        }

        /// <summary>
        /// A same-size copy laid over white in 24-bit format, used as the preview of a picture that
        /// has no bar.
        /// </summary>
        private static Bitmap ImageWithoutWhiteLine(System.Drawing.Image bitmap)
        {
            Bitmap temp = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);

            CopyResolution(bitmap, temp);

            Graphics graphics = Graphics.FromImage(temp);

            //solid fill with white color
            graphics.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height);

            graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);

            graphics.Dispose();

            return temp;
        }

        #endregion

        #region radio buttons

        /// <summary>
        /// Renders a new text cutout with the bar when the previous choice was not External, and
        /// gives the fixed name part the text prefix. After an external pick, or during the
        /// dialog-cancel path, the current picture and name stay.
        /// </summary>
        private void textCutBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (textCutBtn.Checked)
            {
                // Hides the current-image option once another source has been chosen.
                currentImageBtn.Visible = false;

                if (checkedImageType != CheckedImageType.External)
                {
                    // The text cutout is rendered at TextDPI.
                    selectedImage = GetImageCutout(IBsettings.TextDPI);

                    cutoutPictureBox.Image = new Bitmap(selectedImage);

                    // If the box was unchecked, its handler already adds the bar preview and sets
                    // the flag. The next lines do the same, so the result is alike either way.
                    autoWhiteBarCheckBox.CheckState = CheckState.Checked;

                    cutoutPictureBox.Image = AddWhiteLineToImage(selectedImage);

                    link.WhiteStripe = true;

                    //for save

                    // An original name whose fixed part is empty gets a new one; otherwise its first
                    // character, the prefix, is replaced.
                    if (!useOriginalFileName || fileNameFixPartTxtBox.Text.Length == 0)
                        fileNameFixPartTxtBox.Text = Properties.Descriptions.TextImageNamePrefix + String.Format(CultureInfo.CurrentCulture, "{0:000}", link.OnPageLinkNr);
                    else
                        if (fileNameFixPartTxtBox.Text[0] != 'T')
                            fileNameFixPartTxtBox.Text = 'T' + fileNameFixPartTxtBox.Text.Remove(0, 1);
                }

                // Records the choice after the External test above, which ends the suppression set
                // by a dialog-cancel path.
                checkedImageType = CheckedImageType.Text;

                // A changed source makes Create build a new path from the name boxes.
                isEdited = false;

                // The cutout here has no bar in its pixels.
                isWhiteStripeInImage = false;
            }
        }

        /// <summary>
        /// Renders a cutout at ImageDPI without the bar, and gives the fixed name part the image
        /// prefix or switches its first character to '#'.
        /// </summary>
        private void imageCutBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (imageCutBtn.Checked)
            {
                currentImageBtn.Visible = false;

                if (checkedImageType != CheckedImageType.External)
                {
                    // The cutout is rendered at ImageDPI, which may differ from TextDPI.
                    selectedImage = GetImageCutout(IBsettings.ImageDPI);

                    cutoutPictureBox.Image = new Bitmap(selectedImage);

                    // Unchecking the box fires its handler, which changes only the preview and
                    // link.WhiteStripe.
                    autoWhiteBarCheckBox.CheckState = CheckState.Unchecked;

                    //for save

                    if (!useOriginalFileName || fileNameFixPartTxtBox.Text.Length == 0)
                        fileNameFixPartTxtBox.Text = Properties.Descriptions.ImageNamePrefix + String.Format(CultureInfo.CurrentCulture, "{0:000}", link.OnPageLinkNr);
                    else
                        if (fileNameFixPartTxtBox.Text[0] != '#')
                            fileNameFixPartTxtBox.Text = '#' + fileNameFixPartTxtBox.Text.Remove(0, 1);
                }

                checkedImageType = CheckedImageType.Image;

                isEdited = false;

                isWhiteStripeInImage = false;
            }
        }

        /// <summary>
        /// Asks for the images inside the link rectangle. The image arrives later through
        /// ImagesExtracted or DirectImageFromRectangle.
        /// </summary>
        private void imageExtractBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (imageExtractBtn.Checked)
            {
                currentImageBtn.Visible = false;

                if (checkedImageType != CheckedImageType.External)
                {
                    // The two corners from the link's geometry give the rectangle to search.
                    var upperLeftCorner = link.GetUpperLeftCorner();
                    var lowerRightCorner = link.GetLowerRightCorner();

                    // Rect is built from two corner points: the upper-left corner's X and Y, then
                    // the lower-right corner's X and Y.
                    var rectangle = new Rect(upperLeftCorner.X, upperLeftCorner.Y, lowerRightCorner.X, lowerRightCorner.Y);

                    autoWhiteBarCheckBox.CheckState = CheckState.Unchecked;

                    //for save

                    if (!useOriginalFileName || fileNameFixPartTxtBox.Text.Length == 0)
                        fileNameFixPartTxtBox.Text = Properties.Descriptions.ImageNamePrefix + String.Format(CultureInfo.CurrentCulture, "{0:000}", link.OnPageLinkNr);
                    else
                        if (fileNameFixPartTxtBox.Text[0] != '#')
                            fileNameFixPartTxtBox.Text = '#' + fileNameFixPartTxtBox.Text.Remove(0, 1);

                    var param = new RectangleSelectEventArgs(rectangle);

                    // The image does not arrive here. It comes through ImagesExtracted or
                    // DirectImageFromRectangle.
                    OnGetImagesFromRectangle(param);
                }

                checkedImageType = CheckedImageType.Extract;

                isEdited = false;

                isWhiteStripeInImage = false;
            }
        }

        /// <summary>
        /// Loads an image file chosen by the user. A cancelled dialog checks the earlier option
        /// again.
        /// </summary>
        private void externalLinkBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (externalLinkBtn.Checked)
            {
                currentImageBtn.Visible = false;

                // The dialog opens each time the option becomes checked, including when the cancel
                // path of the general dialog re-checks it.
                var dialogResult = externalLinkOpenFileDialog.ShowDialog(this);

                if (dialogResult == DialogResult.OK)
                {
                    try
                    {
                        // The picture and the name change only when the file exists.
                        // checkedImageType is still set to External when it does not.
                        var fileTest = new FileInfo(externalLinkOpenFileDialog.FileName);

                        if (fileTest.Exists)
                        {
                            selectedImage = new Bitmap(externalLinkOpenFileDialog.FileName);

                            cutoutPictureBox.Image = new Bitmap(selectedImage);

                            autoWhiteBarCheckBox.CheckState = CheckState.Unchecked;

                            //for save

                            if (!useOriginalFileName || fileNameFixPartTxtBox.Text.Length == 0)
                                fileNameFixPartTxtBox.Text = Properties.Descriptions.ImageNamePrefix + String.Format(CultureInfo.CurrentCulture, "{0:000}", link.OnPageLinkNr);
                            else
                                if (fileNameFixPartTxtBox.Text[0] != '#')
                                    fileNameFixPartTxtBox.Text = '#' + fileNameFixPartTxtBox.Text.Remove(0, 1);

                            // Custom part is the chosen file name without its extension. For
                            // example, "photo.png" and "photo.jpeg" give "photo".
                            fileNameCustomPartTxtBox.Text = Path.GetFileNameWithoutExtension(fileTest.Name);
                        }

                        checkedImageType = CheckedImageType.External;

                        isEdited = false;

                        isWhiteStripeInImage = false;
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (System.Security.SecurityException) { }
                    catch (ArgumentNullException) { }
                    catch (System.IO.PathTooLongException) { }
                    catch (NotSupportedException) { }
                    catch (ArgumentException) { }
                }
                else
                {
                    // checkedImageType is set to External before the earlier option is re-checked,
                    // so that the option's handler does not render its cutout again. When the
                    // previous choice was External, no case matches, and this option stays checked
                    // with its earlier image.
                    switch (checkedImageType)
                    {
                        case CheckedImageType.Text:
                            checkedImageType = CheckedImageType.External;
                            textCutBtn.Checked = true;
                            break;
                        case CheckedImageType.Image:
                            checkedImageType = CheckedImageType.External;
                            imageCutBtn.Checked = true;
                            break;
                        case CheckedImageType.Extract:
                            checkedImageType = CheckedImageType.External;
                            imageExtractBtn.Checked = true;
                            break;
                        case CheckedImageType.Current:
                            currentImageBtn.Visible = true;
                            currentImageBtn.Checked = true;
                            break;
                    }
                }

                // The file dialog may change the process's current directory, so it is set back to
                // the application folder.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Only the checked transition is recorded. The image loaded in Load stays in
        /// selectedImage.
        /// </summary>
        private void currentImageBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (currentImageBtn.Checked)
            {
                checkedImageType = CheckedImageType.Current;
            }
        }

        /// <summary>
        /// Chooses a general file for the link and switches off the image controls. Its extension
        /// decides the target extension used by Create.
        /// </summary>
        private void generalExternalDataBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (generalExternalDataBtn.Checked)
            {
                currentImageBtn.Visible = false;

                var dialogResult = generalExternalOpenFileDialog.ShowDialog(this);

                if (dialogResult == DialogResult.OK)
                {
                    try
                    {
                        var fileTest = new FileInfo(generalExternalOpenFileDialog.FileName);

                        if (fileTest.Exists)
                        {
                            // From here on, Create copies this file instead of saving an image.
                            isExternalGeneralFile = true;

                            externalGeneralFile = fileTest;

                            // Once a general file is chosen, the image sources, the editor and the
                            // bar are disabled.
                            externalEditBtn.Enabled = false;
                            cutoutPictureBox.Enabled = false;
                            autoWhiteBarCheckBox.Enabled = false;
                            textCutBtn.Enabled = false;
                            imageCutBtn.Enabled = false;
                            imageExtractBtn.Enabled = false;
                            externalLinkBtn.Enabled = false;

                            //for save

                            if (!useOriginalFileName)
                                fileNameFixPartTxtBox.Text = Properties.Descriptions.ImageNamePrefix + String.Format(CultureInfo.CurrentCulture, "{0:000}", link.OnPageLinkNr);

                            fileNameCustomPartTxtBox.Text = Path.GetFileNameWithoutExtension(fileTest.Name);
                        }

                        // The switch is case-sensitive. For example, ".AVI" falls to the default
                        // case, keeps its own extension and hides the rename box.
                        switch (fileTest.Extension)
                        {
                            case ".avi":
                            case ".mpg":
                            case ".wmv":
                                // Video files get .frv, and the rename box lets the user keep the
                                // original extension instead.
                                destExtension = ".frv";
                                renameGeneralFileExtensionChckBox.Visible = true;
                                break;
                            case ".mp3":
                            case ".wav":
                                // Audio files get .frz, unless the rename box is unchecked.
                                destExtension = ".frz";
                                renameGeneralFileExtensionChckBox.Visible = true;
                                break;
                            default:
                                // An empty value tells Create to keep the file's own extension.
                                destExtension = "";
                                renameGeneralFileExtensionChckBox.Visible = false;
                                break;
                        }
                    }
                    catch (UnauthorizedAccessException) { }
                    catch (System.Security.SecurityException) { }
                    catch (ArgumentNullException) { }
                    catch (System.IO.PathTooLongException) { }
                    catch (NotSupportedException) { }
                    catch (ArgumentException) { }
                }
                else
                {
                    // Same re-check logic as in externalLinkBtn_CheckedChanged. A previous
                    // External choice leaves this option checked.
                    switch (checkedImageType)
                    {
                        case CheckedImageType.Text:
                            checkedImageType = CheckedImageType.External;
                            textCutBtn.Checked = true;
                            break;
                        case CheckedImageType.Image:
                            checkedImageType = CheckedImageType.External;
                            imageCutBtn.Checked = true;
                            break;
                        case CheckedImageType.Extract:
                            checkedImageType = CheckedImageType.External;
                            imageExtractBtn.Checked = true;
                            break;
                        case CheckedImageType.Current:
                            currentImageBtn.Visible = true;
                            currentImageBtn.Checked = true;
                            break;
                    }
                }

                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Makes the link point to a PDF or to a page of this book. After OK it finishes and closes
        /// the window just as Create does. A cancelled dialog leaves the option checked and the
        /// window open.
        /// </summary>
        private void navigationRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (navigationRadioBtn.Checked)
            {
                var dialog = new NavigationDialog(link.LayerID);

                DialogResult dialogResult = dialog.ShowDialog(this);

                if (dialogResult == DialogResult.OK)
                {
                    int pageNr = dialog.PageNR;

                    String ean = dialog.LinkEan;

                    var pdfPath = dialog.PdfPath;

                    // A PDF target uses the dialog's EAN, or the book's EAN when that is empty.
                    if (!String.IsNullOrEmpty(pdfPath))
                    {
                        if (ean == null || ean.Length == 0)
                            link.Ean = IBsettings.BookEan;
                        else
                            link.Ean = ean;

                        link.Path = pdfPath;

                        link.LinkToPageNr = pageNr;
                    }
                    else
                        if (pageNr != -1 && ean == IBsettings.BookEan)
                        {
                            // A page of this same book is stored with the fixed path "NavLink" and
                            // the page number.
                            link.Path = "NavLink";
                            link.Ean = ean;
                            link.LinkToPageNr = pageNr;
                        }

                    // The type is set and creation raised even when neither branch applied. The
                    // link is then finished as Create finishes one.
                    link.LinkType = Data.LinkTypeEnum.CustomShapeNavigation;
                    // Stores the text info here because this path does not go through
                    // createBtn_Click.
                    link.TextInfo = textInfoTxtBox.Text;

                    FinishLinkCreation(this, new LinkCreateEventArgs(link));

                    var toolModeEvent = new ToolModeEventArgs(toolModeBeforeWindow);

                    OnToolModeChanged(toolModeEvent);

                    // Closes the window just as Create does, without saving an image or changing
                    // corners.
                    Close();

                    if (Owner != null)
                        Owner.Activate();
                }
            }
        }

        #endregion

        //zrusi zavrit okno
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Deletes the file of every entry in link.AddedLinks added in this window, before the
            // other handlers run; entries already saved (with an ID) keep theirs.
            foreach (Data.AddedLink addedLink in link.AddedLinks)
            {
                // Each saved added link keeps its file. Only new ones are deleted.
                if (addedLink.AddedLinkID == 0)
                    ClearAddedLinkFile(addedLink);
            }            

            // Subscribers are told about the cancel before the tool mode is restored.
            OnClearOnCancel(new EventArgs());
            
            var toolModeEvent = new ToolModeEventArgs(toolModeBeforeWindow);

            OnToolModeChanged(toolModeEvent);

            Close();
        }

        #region rectangle select tool

        //tool pro vyber oblasti
        private void rectangleSelectBtn_Click(object sender, EventArgs e)
        {
            // Minimized so the user can draw on the view. SelectedImageFromRectangle restores it.
            WindowState = FormWindowState.Minimized;

            // Clears the bar through the checkbox handler, because a picture picked from a
            // rectangle starts without it.
            autoWhiteBarCheckBox.CheckState = CheckState.Unchecked;

            // A null rectangle, unlike the extract option, which passes the link corners.
            var param = new RectangleSelectEventArgs(null);

            OnGetImagesFromRectangle(param);
        }

        #endregion

        #region edit image well of thumb nail with external program

        private void externalEditBtn_Click(object sender, EventArgs e)
        {
            // The first press exports the picture and opens an editor, then switches the form to a
            // Use state. The second press copies the edited file into the book and shows it.
            if (!isImageExternallyEdited)
            {
                if (selectedImage != null)
                {
                    // With the bar wanted and not yet in the image, it is baked into selectedImage
                    // before export so the editor sees the final picture.
                    if (link.WhiteStripe && !isWhiteStripeInImage)
                    {
                        selectedImage = AddWhiteLineToImage(selectedImage);

                        isWhiteStripeInImage = true;
                    }

                    // Writes the picture as JPEG under the book's !Temp folder, named from the
                    // current name boxes.
                    externallyEditedImagePath = SaveImage(selectedImage, ".jpg");

                    try
                    {
                        // A configured editor gets the quoted temp path as its argument, so paths
                        // with spaces work. When no editor is configured, the shell opens the file
                        // with its associated program.
                        if (!String.IsNullOrEmpty(Properties.Settings.Default.ExternalEditorPath))
                        {
                            var externalEditorFile = new FileInfo(Properties.Settings.Default.ExternalEditorPath);

                            if (externalEditorFile.Exists)
                            {
                                var psi = new ProcessStartInfo(Properties.Settings.Default.ExternalEditorPath, "\"" + externallyEditedImagePath + "\"");

                                Process.Start(psi);

                                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                            }
                            else
                            {
                                // Both branches, including this message, go on to the Use state
                                // below.
                                MessageBox.Show(this, Properties.Messages.AppNotFoundLong, Properties.Messages.AppNotFoundShort, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender));
                            }
                        }
                        else
                        {
                            var psi = new ProcessStartInfo(externallyEditedImagePath);

                            psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

                            Process.Start(psi);
                        }

                        // Blocks every action that would change the picture or finish the link
                        // until Use is pressed.
                        textCutBtn.Enabled = false;
                        imageCutBtn.Enabled = false;
                        imageExtractBtn.Enabled = false;
                        externalLinkBtn.Enabled = false;
                        cutoutPictureBox.Enabled = false;
                        rectangleSelectBtn.Enabled = false;
                        upperLeftCornerCheckBox.Enabled = false;
                        lowerRightCornerCheckBox.Enabled = false;
                        autoWhiteBarCheckBox.Enabled = false;
                        renameGeneralFileExtensionChckBox.Enabled = false;
                        navigationRadioBtn.Enabled = false;
                        generalExternalDataBtn.Enabled = false;

                        createBtn.Enabled = false;        //prepnu tlacitko na use

                        // The next press takes the else branch. An exception from Process.Start
                        // skips these lines, and the form stays in its editing state.
                        isImageExternallyEdited = true;

                        externalEditBtn.Text = Properties.Descriptions.UseBtnText;
                    }
                    catch (ObjectDisposedException) { }
                    catch (System.ComponentModel.Win32Exception) { }
                    catch (ArgumentException) { }
                    catch (InvalidOperationException) { }
                }
            }
            else
            {
                // If the edited temp file is gone, nothing changes, and the button stays in the
                // Use state.
                var externallyEditedFile = new FileInfo(externallyEditedImagePath);

                if (externallyEditedFile.Exists)
                {

                    // Same page-to-folder shift as in Create.
                    int pageNr = link.Page;

                    if (IBsettings.IsOddFirstPage)
                        pageNr--;

                    var directoryInfo = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr));

                    if (!directoryInfo.Exists)
                        directoryInfo.Create();

                    String fileName = fileNameFixPartTxtBox.Text;

                    if (!String.IsNullOrEmpty(fileNameCustomPartTxtBox.Text))
                        fileName = fileName + "-" + fileNameCustomPartTxtBox.Text;

                    // Built like Create's path for a new image, so the edited file takes the place
                    // of the saved cutout.
                    var databaseFilePath = "Media\\L" + link.LayerID + "\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr) + "\\" + fileName + ".fro";

                    // The path is assigned before the copy, so a failed copy still leaves
                    // link.Path pointing at the target.
                    link.Path = databaseFilePath;

                    // soubor se byl nucen kopirovat, jinak se k nemu nenasel pristup
                    // A failed copy keeps the edited temp file and the Use state, so Use can be
                    // pressed again.
                    try
                    {
                        externallyEditedFile.CopyTo(IBsettings.OpenedBookDir + "\\" + databaseFilePath, true);
                    }
                    catch (ArgumentException) { return; }
                    catch (System.Security.SecurityException) { return; }
                    catch (System.IO.PathTooLongException) { return; }
                    catch (System.IO.IOException) { return; }
                    catch (NotSupportedException) { return; }
                    catch (UnauthorizedAccessException) { return; }

                    // The temp copy is removed after copying. Failures to delete it are swallowed.
                    try
                    {
                        externallyEditedFile.Delete();
                    }
                    catch (DirectoryNotFoundException) { }
                    catch (UnauthorizedAccessException) { }
                    catch (System.Security.SecurityException) { }
                    catch (ArgumentNullException) { }
                    catch (System.IO.PathTooLongException) { }
                    catch (NotSupportedException) { }
                    catch (ArgumentException) { }
                    
                    // The name can no longer change, because the file already exists under it.
                    fileNameCustomPartTxtBox.Enabled = false;

                    //reloading external saved file

                    var fileStream = new FileStream(IBsettings.OpenedBookDir + "\\" + link.Path, FileMode.Open, FileAccess.Read);

                    // Reads the copied file back from the book folder, not from the temp folder.
                    selectedImage = System.Drawing.Image.FromStream(fileStream);
                    
                    // The preview copy is made while the stream is still open.
                    cutoutPictureBox.Image = new Bitmap(selectedImage);
                    
                    fileStream.Close();

                    // Create now skips saving, so the edited file in the book stays as it is.
                    wasExternallyEdited = true;

                    // Create is available again, while the image controls stay disabled.
                    createBtn.Enabled = true;     //prepnu tlacitko na use

                    isImageExternallyEdited = false;

                    externalEditBtn.Text = Properties.Descriptions.EditBtnText;

                    // Only one external edit is allowed per window.
                    externalEditBtn.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Writes the image as JPEG at quality 95 to a temp file and returns its full path. For
        /// example, page 15 in a book with an odd first page gives
        /// "&lt;book&gt;\!Temp\0014\T007-note.jpg".
        /// </summary>
        private string SaveImage(System.Drawing.Image image, string extension)
        {
            int pageNr = link.Page;

            if (IBsettings.IsOddFirstPage)
                pageNr--;

            // The temp folder per page is created when missing.
            var directoryInfo = new DirectoryInfo(IBsettings.OpenedBookDir + "\\!Temp\\" + string.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr));

            if (!directoryInfo.Exists)
                directoryInfo.Create();

            String fileName = fileNameFixPartTxtBox.Text;

            if (!String.IsNullOrEmpty(fileNameCustomPartTxtBox.Text))
                fileName = fileName + "-" + fileNameCustomPartTxtBox.Text;

            var filePath = IBsettings.OpenedBookDir + "\\!Temp\\" + String.Format(CultureInfo.CurrentCulture, "{0:0000}", pageNr) + "\\" + fileName + extension;


            // A copy is encoded, so the caller's image is not touched.
            var tempImage = new Bitmap(image);
            var stream = new FileStream(filePath, FileMode.Create);
            // This overload leaves the stream open, and it is closed on the next line.
            SaveJPGWithCompressionSetting(tempImage, stream, 95L);
            stream.Close();

            return filePath;
        }

        #endregion

        /// <summary>
        /// Runs the creator that matches the selected entry. Nothing happens when no entry is
        /// selected.
        /// </summary>
        private void addNextLinkBtn_Click(object sender, EventArgs e)
        {
            if (nextLinkTypeComboBox.SelectedItem != null)
            {
                // The items are the AddedLinkType strings added in Load, so the cast holds.
                var option = (String) nextLinkTypeComboBox.SelectedItem;

                // Entries 0 and 1 both make a navigation link, with and without the EAN field.
                // Each comparison is checked on its own.
                if (String.Compare(option, Data.AddedLink.AddedLinkType[0]) == 0)
                {
                    CreateNextNavigationLink(true);
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[1]) == 0)
                {
                    CreateNextNavigationLink(false);
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[2]) == 0)
                {
                    // Entry 2 adds a web link.
                    CreateNextWebLink();
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[3]) == 0)
                {
                    // Entry 3 adds an image link.
                    CreateNextImageLink();
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[4]) == 0)
                {
                    // Entry 4 adds an audio link.
                    CreateNextAudioLink();
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[5]) == 0)
                {
                    // Entry 5 adds a video link.
                    CreateNextVideoLink();
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[6]) == 0)
                {
                    // Entry 6 adds an animation link.
                    CreateNextAnimationLink();
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[7]) == 0)
                {
                    // Entry 7 adds an interactive animation link.
                    CreateNextInteractiveAnimationLink();
                }

                if (String.Compare(option, Data.AddedLink.AddedLinkType[8]) == 0)
                {
                    // Entry 8 adds a document link.
                    CreateNextDocumentLink();
                }

            }
        }

        /// <summary>
        /// Asks for a navigation target and appends it to link.AddedLinks. The main link's own path
        /// and type stay as they are.
        /// </summary>
        private void CreateNextNavigationLink(Boolean displayEan)
        {
            var dialog = new AddedNavigationDialog(link.LayerID, displayEan);

            DialogResult dialogResult = dialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                int pageNr = dialog.PageNR;

                String ean = dialog.LinkEan;

                var pdfPath = dialog.PdfPath;

                var navLinkTxtInfo = dialog.TextInfo;

                // A PDF target with no EAN uses the book's EAN. A page of this book becomes
                // "NavLink". Otherwise the added link takes the dialog's values as they are.
                if (!String.IsNullOrEmpty(pdfPath))
                {
                    if (ean == null || ean.Length == 0)
                        ean = IBsettings.BookEan;
                }
                else
                    if (pageNr != -1 && ean == IBsettings.BookEan)
                    {
                        pdfPath = "NavLink";
                        link.LinkToPageNr = pageNr;
                    }

                // A new added link with no offline file.
                var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Navigation, pdfPath, "", pageNr, ean, navLinkTxtInfo);

                link.AddedLinks.Add(newAddedLink);

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Appends a web link. The link is added only when the dialog returns a hyperlink. An
        /// offline copy of the file named in the dialog is optional.
        /// </summary>
        private void CreateNextWebLink()
        {
            String ean = null;
            String hyperLink = null;
            String offlinePath = "";

            var dialog = new AddedHyperlinkDialog();

            DialogResult dialogResult = dialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                // Offline copies are kept per layer under OfflineWeb. The folder is created before
                // the copy is tried.
                var offlineDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\OfflineWeb");

                if (!offlineDir.Exists)
                    offlineDir.Create();

                try
                {
                    // A missing or empty file path ends in one of the caught exceptions and leaves
                    // offlinePath empty.
                    var offlineFile = new FileInfo(dialog.PdfToCopy);

                    offlineFile.CopyTo(offlineDir.FullName + "\\" + offlineFile.Name, true);

                    // Stored relative to the book folder, as ClearAddedLinkFile expects.
                    offlinePath = "Media\\L" + link.LayerID + "\\OfflineWeb\\" + offlineFile.Name;
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }

                hyperLink = dialog.Hyperlink;

                // Without a hyperlink, nothing is added, but an offline file that was copied stays
                // in place.
                if (!String.IsNullOrEmpty(hyperLink))
                {
                    // ean is still null here, and the main link's page is used.
                    var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Web, hyperLink, offlinePath, link.Page, ean, dialog.TextInfo);

                    link.AddedLinks.Add(newAddedLink);
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Copies an image into the layer's Obrazky folder as .fro, asks for its text info, and
        /// adds it when the dialog is confirmed.
        /// </summary>
        private void CreateNextImageLink()
        {
            linkFileOpenFileDialog.Filter = "Obrázky (*.bmp, *.gif, *.jpeg, *.png, *.tiff, *.fro)|*.bmp;*.gif;*.jpeg;*.png;*.tiff;*.fro;";

            var dialogResult = linkFileOpenFileDialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                // The file dialog may change the current directory, so it is set back to the
                // application folder.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                String destFilePath = null;
                String contentFileName = null;

                try
                {
                    var sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);

                    // A missing file leaves destFilePath null, and no added link is made.
                    if (sourceFile.Exists)
                    {
                        // The extension is replaced by .fro. For example, "pic.png" and "pic.jpeg"
                        // give "pic.fro". A same-named file is overwritten.
                        contentFileName = Path.GetFileNameWithoutExtension(sourceFile.Name) + ".fro";
                        
                        var imagesDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\Obrazky");
                        
                        // The images folder of the layer is created when missing.
                        if (!imagesDir.Exists)
                            imagesDir.Create();
                        
                        sourceFile.CopyTo(imagesDir.FullName + "\\" + contentFileName, true);
                        
                        destFilePath = "Media\\L" + link.LayerID + "\\Obrazky\\" + contentFileName;
                    }
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }

                // Only a successful copy goes on to the text dialog. A cancelled text dialog adds
                // no entry, and the copied file stays in the folder.
                if (!String.IsNullOrEmpty(destFilePath))
                {
                    var ean = IBsettings.BookEan;

                    var dialog = new TextInfoAddDialog(contentFileName, true);

                    dialogResult = dialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK)
                    {
                        var imageTxtInfo = dialog.TextInfo;

                        var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Image, destFilePath, "", link.Page, ean, imageTxtInfo);

                        link.AddedLinks.Add(newAddedLink);
                    }
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Same steps as for images, but with the Audio folder and .frz.
        /// </summary>
        private void CreateNextAudioLink()
        {
            linkFileOpenFileDialog.Filter = "Audio soubory (*.mp3, *.wma, *.wav, *.frz)|*.mp3;*.wma;*.wav;*.frz";

            var dialogResult = linkFileOpenFileDialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                String destFilePath = null;
                String contentFileName = null;

                try
                {
                    var sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);

                    if (sourceFile.Exists)
                    {
                        // Drops the last four characters, the dot and three letters like the
                        // filter's extensions, and appends .frz. For example, "song.mp3" gives
                        // "song.frz".
                        contentFileName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frz";
                        
                        var audioDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\Audio");
                        
                        if (!audioDir.Exists)
                            audioDir.Create();
                        
                        sourceFile.CopyTo(audioDir.FullName + "\\" + contentFileName, true);
                        
                        destFilePath = "Media\\L" + link.LayerID + "\\Audio\\" + contentFileName;
                    }
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }

                if (!String.IsNullOrEmpty(destFilePath))
                {
                    var ean = IBsettings.BookEan;

                    var dialog = new TextInfoAddDialog(contentFileName, true);

                    dialogResult = dialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK)
                    {
                        var audioTxtInfo = dialog.TextInfo;

                        // Stored with the Audio type and the path relative to the book folder.
                        var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Audio, destFilePath, "", link.Page, ean, audioTxtInfo);

                        link.AddedLinks.Add(newAddedLink);
                    }
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Same steps, but with the Video folder and .frv.
        /// </summary>
        private void CreateNextVideoLink()
        {
            linkFileOpenFileDialog.Filter = "Video soubory (*.mpg, *.avi, *wma, *.mov, *.frv)|*.mpg;*.avi;*.wma;*.mov;*.frv;";

            var dialogResult = linkFileOpenFileDialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                String destFilePath = null;
                String contentFileName = null;

                try
                {
                    var sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);

                    if (sourceFile.Exists)
                    {
                        // For example, "clip.avi" gives "clip.frv". A same-named file is
                        // overwritten.
                        contentFileName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frv";
                        
                        var videoDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\Video");
                        
                        if (!videoDir.Exists)
                            videoDir.Create();
                        
                        sourceFile.CopyTo(videoDir.FullName + "\\" + contentFileName, true);
                        
                        destFilePath = "Media\\L" + link.LayerID + "\\Video\\" + contentFileName;
                    }
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }

                if (!String.IsNullOrEmpty(destFilePath))
                {
                    var ean = IBsettings.BookEan;

                    var dialog = new TextInfoAddDialog(contentFileName, true);

                    dialogResult = dialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK)
                    {
                        var videoTxtInfo = dialog.TextInfo;

                        var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Image, destFilePath, "", link.Page, ean, videoTxtInfo);

                        link.AddedLinks.Add(newAddedLink);
                    }
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Same steps, but with the Animace folder and .frv.
        /// </summary>
        private void CreateNextAnimationLink()
        {
            linkFileOpenFileDialog.Filter = "Animace (*.mpg, *.avi, *wma, *.mov, *.frv)|*.mpg;*.avi;*.wma;*.mov;*.frv;";

            var dialogResult = linkFileOpenFileDialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                String destFilePath = null;
                String contentFileName = null;

                try
                {
                    var sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);

                    if (sourceFile.Exists)
                    {
                        // For example, "intro.mov" gives "intro.frv".
                        contentFileName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frv";
                        
                        var animationDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\Animace");
                        
                        if (!animationDir.Exists)
                            animationDir.Create();
                        
                        sourceFile.CopyTo(animationDir.FullName + "\\" + contentFileName, true);
                        
                        destFilePath = "Media\\L" + link.LayerID + "\\Animace\\" + contentFileName;
                    }
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }

                if (!String.IsNullOrEmpty(destFilePath))
                {
                    var ean = IBsettings.BookEan;

                    var dialog = new TextInfoAddDialog(contentFileName, true);

                    dialogResult = dialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK)
                    {
                        var animationTxtInfo = dialog.TextInfo;

                        var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Image, destFilePath, "", link.Page, ean, animationTxtInfo);

                        link.AddedLinks.Add(newAddedLink);
                    }
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Same steps, but with the Interaktivni folder. An .swf file becomes .frf.
        /// </summary>
        private void CreateNextInteractiveAnimationLink()
        {
            linkFileOpenFileDialog.Filter = "Interaktivní animace (*.swf)|*.swf;";
            
            var dialogResult = linkFileOpenFileDialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                String destFilePath = null;
                String contentFileName = null;

                try
                {
                    var sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);

                    if (sourceFile.Exists)
                    {
                        // For example, "game.swf" gives "game.frf".
                        contentFileName = sourceFile.Name.Remove(sourceFile.Name.Length - 4) + ".frf";
                        
                        var interactiveDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\Interaktivni");
                        
                        if (!interactiveDir.Exists)
                            interactiveDir.Create();
                        
                        sourceFile.CopyTo(interactiveDir.FullName + "\\" + contentFileName, true);
                        
                        destFilePath = "Media\\L" + link.LayerID + "\\Interaktivni\\" + contentFileName;
                    }
                }
                catch (ArgumentException) { }
                catch (System.Security.SecurityException) { }
                catch (System.IO.PathTooLongException) { }
                catch (System.IO.IOException) { }
                catch (NotSupportedException) { }
                catch (UnauthorizedAccessException) { }

                if (!String.IsNullOrEmpty(destFilePath))
                {
                    var ean = IBsettings.BookEan;

                    var dialog = new TextInfoAddDialog(contentFileName, true);

                    dialogResult = dialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK)
                    {
                        var animationTxtInfo = dialog.TextInfo;

                        var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Image, destFilePath, "", link.Page, ean, animationTxtInfo);

                        link.AddedLinks.Add(newAddedLink);
                    }
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Copies any file into the Dokument folder under its own name, without renaming it.
        /// </summary>
        private void CreateNextDocumentLink()
        {
            linkFileOpenFileDialog.Filter = "Dokument (*.*)|*.*;";
            
            var dialogResult = linkFileOpenFileDialog.ShowDialog(this);

            if (dialogResult == DialogResult.OK)
            {
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                String destFilePath = null;
                String contentFileName = null;

                // This path check is not inside the try, unlike in the other creators.
                var sourceFile = new FileInfo(linkFileOpenFileDialog.FileName);

                if (sourceFile.Exists)
                {
                    var documentDir = new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + link.LayerID + "\\Dokument");
                    
                    if (!documentDir.Exists)
                        documentDir.Create();

                    try
                    {
                        // The file keeps its full original name and extension. A same-named file
                        // is overwritten.
                        sourceFile.CopyTo(documentDir.FullName + "\\" + sourceFile.Name, true);

                        destFilePath = "Media\\L" + link.LayerID + "\\Dokument\\" + sourceFile.Name;
                    }
                    catch (ArgumentException) { }
                    catch (System.Security.SecurityException) { }
                    catch (System.IO.PathTooLongException) { }
                    catch (System.IO.IOException) { }
                    catch (NotSupportedException) { }
                    catch (UnauthorizedAccessException) { }
                }

                if (!String.IsNullOrEmpty(destFilePath))
                {
                    var ean = IBsettings.BookEan;

                    var dialog = new TextInfoAddDialog(contentFileName, true);

                    dialogResult = dialog.ShowDialog(this);

                    if (dialogResult == DialogResult.OK)
                    {
                        var documentTxtInfo = dialog.TextInfo;

                        var newAddedLink = new Data.AddedLink(Data.LinkTypeEnum.Image, destFilePath, "", link.Page, ean, documentTxtInfo);

                        link.AddedLinks.Add(newAddedLink);
                    }
                }

                ReloadAddedLinks();
            }
        }

        /// <summary>
        /// Rebuilds the removal list in the order of link.AddedLinks, so item index i always names
        /// entry i. The text info is only shown, so duplicate texts do not matter.
        /// </summary>
        private void ReloadAddedLinks()
        {
            linkToRemoveComboBox.Items.Clear();

            foreach (Data.AddedLink addedLink in link.AddedLinks)
            {
                linkToRemoveComboBox.Items.Add(addedLink.TextInfo);
            }
        }

        /// <summary>
        /// Removes by index, which relies on the list matching link.AddedLinks. The stored link is
        /// deleted first, then its file, then the list entry.
        /// </summary>
        private void removeSelectedLinkBtn_Click(object sender, EventArgs e)
        {
            if (linkToRemoveComboBox.SelectedItem != null)
            {
                // The entry is read by index before the list changes.
                var addedLink = link.AddedLinks[linkToRemoveComboBox.SelectedIndex];
                
                Logic.LinkManager.DeleteAddedLink(addedLink);
                
                ClearAddedLinkFile(addedLink);
                
                // The same index is still valid because the combo box has not been reloaded yet.
                link.AddedLinks.RemoveAt(linkToRemoveComboBox.SelectedIndex);
            }

            // Reloading clears the selection and rebuilds the list from the shortened collection.
            ReloadAddedLinks();
        }

        /// <summary>
        /// Deletes the file behind an added link, relative to the book folder. For web links the
        /// offline copy is deleted, not the hyperlink.
        /// </summary>
        private void ClearAddedLinkFile(Data.AddedLink addedLink)
        {
            String path = addedLink.Path;

            if (addedLink.LinkType == Data.LinkTypeEnum.Web)
            {
                path = addedLink.OfflineFile;
            }

            var fileInfo = new FileInfo(IBsettings.OpenedBookDir + "\\" + path);
            
            // A missing file is skipped, and delete failures are swallowed.
            if (fileInfo.Exists)
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (System.Security.SecurityException) { }
                catch (System.IO.IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
