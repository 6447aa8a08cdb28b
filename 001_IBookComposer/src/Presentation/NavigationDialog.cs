/*
 * Collects a link target for navigation: a 13-digit EAN code, a page number and, when the EAN is
 * not the open book's, an external PDF. One flag per input is updated by the text and button
 * handlers, and each handler decides whether OK may be enabled from its own input plus the other
 * flags. On confirmation by the OK button or Enter, a picked PDF is copied to
 * OpenedBookDir\Media\L<layerID>\PDF and PdfPath is set to the copy's path relative to the book
 * folder; the caller then reads PageNR, LinkEan and PdfPath.
 */
namespace IBookComposer.Presentation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.IO;
    using IBookComposer.Logic;
    using IBookComposer.Properties;

    /// <summary>
    /// Dialog to serve navigation inside book
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class NavigationDialog : Form
    {
        #region Properties
        /// <summary>
        /// True when the EAN box holds 13 digits that pass the checksum; starts true, and
        /// eanTxtBox_TextChanged recomputes it on every text change.
        /// </summary>
        private bool isEanSet = true;

        /// <summary>
        /// True once the page box parses as an int; cleared when the box is empty or fails to
        /// parse.
        /// </summary>
        private bool isPageNrSet;

        /// <summary>
        /// Set only by a successful PDF pick and never reset, so a later EAN change keeps the
        /// earlier pick.
        /// </summary>
        private bool isExternalPdfSet;

        /// <summary>
        /// Last successfully parsed page number; keeps its previous value when the box text fails
        /// to parse.
        /// </summary>
        private int pageNR;

        internal int PageNR
        {
            get { return this.pageNR; }
        }

        /// <summary>
        /// Starts as the open book's EAN and is replaced only by a code that passes the checksum,
        /// so an invalid entry leaves the last valid one.
        /// </summary>
        private string linkEan;

        internal string LinkEan
        {
            get { return this.linkEan; }
        }

        /// <summary>
        /// External pdf chosen to be set as new book to work with
        /// </summary>
        private string pdfToCopy = string.Empty;

        /// <summary>
        /// Null until a confirmation with a picked PDF; then the copy's path relative to the opened
        /// book directory.
        /// </summary>
        private string pdfPath;

        internal string PdfPath
        {
            get { return this.pdfPath; }
        }

        /// <summary>
        /// Selects the Media\L&lt;layerID&gt;\PDF subfolder the picked PDF is copied into.
        /// </summary>
        private int layerID;

        #endregion

        internal NavigationDialog(int layerID)
        {
            this.layerID = layerID;
            this.InitializeComponent();

            // Assigning Text raises TextChanged when the value differs, so the EAN handler runs
            // here and sets isEanSet and the PDF button's visibility for the book's own EAN.
            this.eanTxtBox.Text = IBsettings.BookEan;
            this.linkEan = IBsettings.BookEan;

            // Focus goes to the page box with its text selected, so typing replaces it.
            this.pageNrTxtBox.Focus();
            this.pageNrTxtBox.SelectAll();
        }

        #region Event handling

        private void eanTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Any length other than 13 marks the EAN unset and disables OK.
            if (this.eanTxtBox.Text.Length == 13)
            {
                string ean = this.eanTxtBox.Text;
                if (Regex.Match(ean, @"^\d*$").Success)
                {
                    int firstDigit = 0,
                        secondDigit = 0,
                        thirdDigit = 0,
                        fourthDigit = 0,
                        fifthDigit = 0,
                        sixthDigit = 0,
                        seventhDigit = 0,
                        eighthDigit = 0,
                        ninthDigit = 0,
                        tenthDigit = 0,
                        eleventhDigit = 0,
                        twelfthDigit = 0,
                        thirteenthDigit = 0;

                    firstDigit = int.Parse(ean[0].ToString(), CultureInfo.CurrentCulture);
                    secondDigit = int.Parse(ean[1].ToString(), CultureInfo.CurrentCulture);
                    thirdDigit = int.Parse(ean[2].ToString(), CultureInfo.CurrentCulture);
                    fourthDigit = int.Parse(ean[3].ToString(), CultureInfo.CurrentCulture);
                    fifthDigit = int.Parse(ean[4].ToString(), CultureInfo.CurrentCulture);
                    sixthDigit = int.Parse(ean[5].ToString(), CultureInfo.CurrentCulture);
                    seventhDigit = int.Parse(ean[6].ToString(), CultureInfo.CurrentCulture);
                    eighthDigit = int.Parse(ean[7].ToString(), CultureInfo.CurrentCulture);
                    ninthDigit = int.Parse(ean[8].ToString(), CultureInfo.CurrentCulture);
                    tenthDigit = int.Parse(ean[9].ToString(), CultureInfo.CurrentCulture);
                    eleventhDigit = int.Parse(ean[10].ToString(), CultureInfo.CurrentCulture);
                    twelfthDigit = int.Parse(ean[11].ToString(), CultureInfo.CurrentCulture);
                    thirteenthDigit = int.Parse(ean[12].ToString(), CultureInfo.CurrentCulture);

                    // EAN-13 checksum: positions 1, 3, 5… weigh 1 and positions 2, 4, 6… weigh 3,
                    // check digit included; the code is valid when the sum is a multiple of 10.
                    // Example 1234567890128: odd positions give 34, even positions 3×22 = 66,
                    // total 100, so it passes.
                    int weightedSum =
                        firstDigit +
                        (3 * secondDigit) +
                        thirdDigit +
                        (3 * fourthDigit) +
                        fifthDigit +
                        (3 * sixthDigit) +
                        seventhDigit +
                        (3 * eighthDigit) +
                        ninthDigit +
                        (3 * tenthDigit) +
                        eleventhDigit +
                        (3 * twelfthDigit) +
                        thirteenthDigit;

                    if (weightedSum % 10 == 0)
                    {
                        this.isEanSet = true;

                        this.linkEan = this.eanTxtBox.Text;

                        // The PDF button is offered only for a foreign EAN; the book's own EAN
                        // needs no external file.
                        if (this.linkEan == IBsettings.BookEan)
                        {
                            this.externalPdfBtn.Visible = false;
                        }
                        else
                        {
                            this.externalPdfBtn.Visible = true;
                        }

                        // OK also needs a page number, and for a foreign EAN a picked PDF; without
                        // a page number OK is left as it is.
                        if (this.isPageNrSet)
                        {
                            if (this.linkEan == IBsettings.BookEan)
                            {
                                this.okBtn.Enabled = true;
                            }
                            else if (this.isExternalPdfSet)
                            {
                                this.okBtn.Enabled = true;
                            }
                            else
                            {
                                this.okBtn.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        this.isEanSet = false;
                        this.okBtn.Enabled = false;
                    }
                }
                else
                {
                    this.isEanSet = false;
                    this.okBtn.Enabled = false;
                }
            }
            else
            {
                this.isEanSet = false;
                this.okBtn.Enabled = false;
            }
        }

        private void pageNrTxtBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty box clears the page flag; any text int.Parse accepts, including 0 or a
                // negative number, counts as set.
                if (!string.IsNullOrEmpty(this.pageNrTxtBox.Text))
                {
                    this.pageNR = int.Parse(this.pageNrTxtBox.Text, CultureInfo.CurrentCulture);
                    this.isPageNrSet = true;

                    // This branch only enables OK; with a foreign EAN and no picked PDF its state
                    // is left as other handlers set it.
                    if (this.isEanSet)
                    {
                        if (this.linkEan == IBsettings.BookEan)
                        {
                            this.okBtn.Enabled = true;
                        }
                        else if (this.isExternalPdfSet)
                        {
                            this.okBtn.Enabled = true;
                        }
                    }
                }
                else
                {
                    this.isPageNrSet = false;
                    this.okBtn.Enabled = false;
                }
            }
            catch (ArgumentException)
            {
                this.isPageNrSet = false;
                this.okBtn.Enabled = false;
            }
            catch (FormatException)
            {
                // Non-numeric text lands here; a number beyond the int range lands in the
                // OverflowException branch.
                this.isPageNrSet = false;
                this.okBtn.Enabled = false;
            }
            catch (OverflowException)
            {
                this.isPageNrSet = false;
                this.okBtn.Enabled = false;
            }
        }

        private void externalPdfBtn_Click(object sender, EventArgs e)
        {
            // Cancelling the file dialog changes nothing.
            if (this.pdfOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The file dialog may change the process working directory; this sets it back to
                // the application folder.
                Environment.CurrentDirectory =
                AppDomain.CurrentDomain.BaseDirectory;

                FileInfo pickedPdf = new FileInfo(this.pdfOpenFileDialog.FileName);
                // Only the full path is stored here; the copy happens on confirmation.
                if (pickedPdf.Exists)
                {
                    this.pdfToCopy = pickedPdf.FullName;

                    this.isExternalPdfSet = true;
                    // Enables OK only when the EAN and page number are valid too.
                    if (this.isEanSet && this.isPageNrSet)
                    {
                        this.okBtn.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before the button's DialogResult.OK closes the dialog; with no picked PDF nothing
        /// is copied and PdfPath keeps its value.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.pdfToCopy))
            {
                FileInfo fileInfo = new FileInfo(this.pdfToCopy);

                if (fileInfo.Exists)
                {
                    // Replaced below by the relative path once the copy step is done.
                    this.pdfPath = fileInfo.FullName;

                    // Example: layerID 2 targets <OpenedBookDir>\Media\L2\PDF.
                    DirectoryInfo targetFolderInfo =
                        new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + this.layerID + "\\PDF");

                    // DirectoryInfo.Create also creates any missing parent folders.
                    if (!targetFolderInfo.Exists)
                    {
                        targetFolderInfo.Create();
                    }

                    // Overwrites a file with the same name already in the layer folder; a PDF picked
                    // from that folder itself is already in place, and copying it onto itself fails.
                    if (!string.Equals(fileInfo.DirectoryName, targetFolderInfo.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        fileInfo.CopyTo(targetFolderInfo.FullName + @"\" + fileInfo.Name, true);
                    }

                    // Stored relative to the book directory, e.g. Media\L2\PDF\map.pdf for layer 2
                    // and a file named map.pdf.
                    this.pdfPath =
                        "Media\\L" + this.layerID + "\\PDF\\" + fileInfo.Name;
                }
            }
        }

        /// <summary>
        /// KeyPreview is on, so Enter reaches the form even while a text box has focus; while OK is
        /// enabled it runs the same copy as okBtn_Click.
        /// </summary>
        private void NavigationDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is ignored while OK is disabled, so incomplete input cannot be confirmed by
            // keyboard.
            if (e.KeyChar == '\r' && this.okBtn.Enabled)
            {
                if (!string.IsNullOrEmpty(this.pdfToCopy))
                {
                    FileInfo fileInfo = new FileInfo(this.pdfToCopy);

                    if (fileInfo.Exists)
                    {
                        this.pdfPath = fileInfo.FullName;

                        DirectoryInfo targetFolderInfo =
                            new DirectoryInfo(IBsettings.OpenedBookDir + "\\Media\\L" + this.layerID + "\\PDF");

                        if (!targetFolderInfo.Exists)
                        {
                            targetFolderInfo.Create();
                        }

                        if (!string.Equals(fileInfo.DirectoryName, targetFolderInfo.FullName, StringComparison.OrdinalIgnoreCase))
                        {
                            fileInfo.CopyTo(targetFolderInfo.FullName + @"\" + fileInfo.Name, true);
                        }

                        this.pdfPath =
                            "Media\\L" + this.layerID + "\\PDF\\" + fileInfo.Name;
                    }
                }

                // Setting DialogResult on a modal form closes it and reports OK to the caller.
                this.DialogResult = DialogResult.OK;
            }
        }
        #endregion
    }
}
