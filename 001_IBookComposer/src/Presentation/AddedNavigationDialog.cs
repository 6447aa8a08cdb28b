/*
 * Collects a navigation link target from the user: a page number, a 13-digit EAN that must pass a
 * checksum, an optional PDF and a free text. The two TextChanged handlers and the PDF button each
 * update a set of flags (EAN valid, page parsed, PDF chosen) and enable OK when those flags allow
 * it. The book's own EAN needs only a page; another EAN also needs a PDF. On OK, by click or by
 * Enter, any chosen PDF is copied into the opened book's Media folder for this dialog's layer. The
 * results are left in fields exposed through the PageNR, LinkEan, PdfPath and TextInfo properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;




namespace IBookComposer.Presentation
{
    partial class AddedNavigationDialog : Form
    {
        /// <summary>
        /// Starts true, but the constructor's writes to eanTxtBox.Text raise eanTxtBox_TextChanged
        /// whenever they change the text, and that handler then recomputes this flag from the shown
        /// value.
        /// </summary>
        private bool isEanSet = true;
        private bool isPageNrSet;
        private bool isExternalPdfSet;
        private int pageNR;
        private string linkEan;
        /// <summary>
        /// Full path of the PDF picked through externalPdfBtn, where empty means none; it is not
        /// cleared when the EAN changes back to the book's own, so OK still copies it.
        /// </summary>
        private string pdfToCopy = "";
        /// <summary>
        /// Set only when OK finds the chosen PDF on disk, ending up relative to the book folder;
        /// otherwise it stays null.
        /// </summary>
        private string pdfPath;
        private int layerID;
        private string textInfo = "";
       
        internal AddedNavigationDialog(int layerID, bool displayEan)
        {
            this.layerID = layerID;
            InitializeComponent();
            // Filling the box before the displayEan choice lets the TextChanged handler validate
            // the book EAN and, if it passes, hide the PDF button; the branch below then keeps or
            // clears the text.
            this.eanTxtBox.Text = IBsettings.BookEan;
            if (displayEan)
            {
                linkEan = IBsettings.BookEan;
                eanTxtBox.Text = this.linkEan;
                
            }
            else
            {
                // When this changes the text, the handler marks the EAN unset and disables OK
                // until a valid 13-digit EAN is typed.
                linkEan = "";
                eanTxtBox.Text = this.linkEan;
            }
            this.pageNrTxtBox.Focus();
            this.pageNrTxtBox.SelectAll();

        }

        private void eanTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Any other length, including partial input while typing, counts as invalid and
            // disables OK.
            if (eanTxtBox.Text.Length == 13)
            {


                string ean = eanTxtBox.Text;
                // A 13-character string with a letter or a space is rejected here, before any
                // digit is parsed.
                if (Regex.Match(ean, @"^\d*$").Success)
                {
                    int d1, d2, d3, d4, d5, d6, d7, d8, d9, d10, d11, d12, d13;
                    d1 = Int32.Parse(ean[0].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d2 = Int32.Parse(ean[1].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d3 = Int32.Parse(ean[2].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d4 = Int32.Parse(ean[3].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d5 = Int32.Parse(ean[4].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d6 = Int32.Parse(ean[5].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d7 = Int32.Parse(ean[6].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d8 = Int32.Parse(ean[7].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d9 = Int32.Parse(ean[8].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d10 = Int32.Parse(ean[9].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d11 = Int32.Parse(ean[10].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d12 = Int32.Parse(ean[11].ToString(), System.Globalization.CultureInfo.CurrentCulture);
                    d13 = Int32.Parse(ean[12].ToString(), System.Globalization.CultureInfo.CurrentCulture);

                    // EAN-13 check: weights alternate 1 and 3 from the first digit, the check
                    // digit counts with weight 1, and a valid code sums to a multiple of 10.
                    // Example: 1000000000009 gives 1 + 9 = 10, which is valid; 1000000000008 gives
                    // 9, which is invalid.
                    int sum = (d1) + (3 * d2) + (d3) + (3 * d4) + (d5) + (3 * d6) + (d7) + (3 * d8) + (d9) + (3 * d10) + (d11) + (3 * d12) + (d13);

                    if (sum % 10 == 0)
                    {
                        this.isEanSet = true;
                        this.linkEan = eanTxtBox.Text;
                        // The PDF button is shown only for links to another EAN, where a PDF is
                        // required before OK can be enabled.
                        if (linkEan == IBsettings.BookEan)
                        {
                            externalPdfBtn.Visible = false;
                        }
                        else
                        {
                            externalPdfBtn.Visible = true;
                        }
                        // OK is decided here only once a page is parsed; otherwise it keeps its
                        // current state until the page box changes.
                        if (isPageNrSet)
                        {
                            if (linkEan == IBsettings.BookEan)
                            {
                                okBtn.Enabled = true;
                            }
                            else if (isExternalPdfSet)
                            {
                                okBtn.Enabled = true;
                            }
                            else
                            {
                                okBtn.Enabled = false;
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

        /// <summary>
        /// Parses with the current culture; Int32.Parse accepts surrounding spaces and a sign, so "
        /// 12" and "-3" both count as a set page.
        /// </summary>
        private void pageNrTxtBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(pageNrTxtBox.Text))
                {
                    pageNR = Int32.Parse(pageNrTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    isPageNrSet = true;
                    // Copies the page number into the info box, replacing whatever was typed
                    // there, because the box's content at OK time becomes TextInfo.
                    textInfoTxtBox.Text = pageNR.ToString();
                    // Enables OK when the EAN is valid and either is the book's own or already has
                    // a PDF chosen.
                    if (isEanSet)
                    {
                        if (linkEan == IBsettings.BookEan)
                        {
                            okBtn.Enabled = true;
                        }
                        else if (isExternalPdfSet)
                        {
                            okBtn.Enabled = true;
                        }
                    }
                }
                else
                {
                    isPageNrSet = false;
                    okBtn.Enabled = false;

                }
            }

            catch (ArgumentException)
            {
                isPageNrSet = false;
                okBtn.Enabled = false;
            }
            catch (FormatException)
            {
                isPageNrSet = false;
                okBtn.Enabled = false;
            }
            catch (OverflowException)
            {
                isPageNrSet = false;
                okBtn.Enabled = false;
            }
        }

        private void externalPdfBtn_Click(object sender, EventArgs e)
        {
            if (pdfOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The file dialog can change the process working directory, so this puts it back
                // to the application folder for later relative paths.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                FileInfo pdfFileToCopy = new FileInfo(pdfOpenFileDialog.FileName);
                if (pdfFileToCopy.Exists)
                {
                    pdfToCopy = pdfFileToCopy.FullName;
                    isExternalPdfSet = true;
                    // A picked PDF completes the input only when the EAN and the page are already
                    // valid.
                    if (isEanSet && isPageNrSet)
                    {
                        okBtn.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// okBtn has DialogResult OK, so the form closes with OK after this runs; an exception from
        /// Create or CopyTo is not caught here.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(pdfToCopy))
            { 
                FileInfo pdfFileToCopy = new FileInfo(pdfToCopy);
                if (pdfFileToCopy.Exists)
                {
                    pdfPath = pdfFileToCopy.FullName;
                    // The PDF goes to Media\L{layerID}\PDF under the opened book and is
                    // overwritten if a file with that name exists; one picked from that folder
                    // itself is already in place, and copying it onto itself fails.
                    DirectoryInfo pdfToCopyDir = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + layerID + @"\PDF");
                    if(!pdfToCopyDir.Exists)
                    {
                        pdfToCopyDir.Create();
                    }
                    if (!String.Equals(pdfFileToCopy.DirectoryName, pdfToCopyDir.FullName, StringComparison.OrdinalIgnoreCase))
                    {
                        pdfFileToCopy.CopyTo(pdfToCopyDir.FullName + "\\" + pdfFileToCopy.Name, true);
                    }
                    // Replaces the absolute path set above with one relative to the book folder;
                    // for example, layer 2 and a.pdf give Media\L2\PDF\a.pdf.
                    this.pdfPath = @"Media\L" + layerID + @"\PDF\" + pdfFileToCopy.Name;
                }    
            }
            // Read on every OK, whether or not a PDF was chosen.
            textInfo = this.textInfoTxtBox.Text;
        }

        /// <summary>
        /// KeyPreview lets the form see Enter from any child control. While OK is enabled this
        /// repeats the OK steps and closes with OK, so changes to the copy logic must be made in
        /// both handlers.
        /// </summary>
        private void NavigationDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the KeyChar for Enter; while OK is disabled, Enter does nothing here.
            if (e.KeyChar == '\r' && okBtn.Enabled)
            {
                if (!String.IsNullOrEmpty(pdfToCopy))
                {
                    FileInfo pdfFileToCopy = new FileInfo(pdfToCopy);
                    if (pdfFileToCopy.Exists)
                    {
                        pdfPath = pdfFileToCopy.FullName;
                        DirectoryInfo pdfToCopyDir = new DirectoryInfo(IBsettings.OpenedBookDir + @"\Media\L" + layerID + @"\PDF");
                        if (!pdfToCopyDir.Exists)
                        {
                            pdfToCopyDir.Create();
                        }
                        if (!String.Equals(pdfFileToCopy.DirectoryName, pdfToCopyDir.FullName, StringComparison.OrdinalIgnoreCase))
                        {
                            pdfFileToCopy.CopyTo(pdfToCopyDir.FullName + "\\" + pdfFileToCopy.Name, true);
                        }
                        this.pdfPath = @"Media\L" + layerID + @"\PDF\" + pdfFileToCopy.Name;
                    }
                }
                textInfo = this.textInfoTxtBox.Text;
                // On a modal form this closes it with OK, as the OK button's own DialogResult does
                // on a click.
                this.DialogResult = DialogResult.OK;

            }
        }

    }
}
