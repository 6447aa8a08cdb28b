/*
 * Modal dialog that collects a hyperlink target, the text shown for it and an optional PDF file
 * path, and exposes them through read-only properties. Editing the link box stores the link,
 * copies it into the text box and enables or disables the Create button. The PDF button stores the
 * full path of the chosen file if it exists. Create copies the text box into TextInfo and closes
 * the dialog with OK, while Storno closes it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IBookComposer.Presentation
{
  internal class AddedHyperlinkDialog : Form
  {
    /// <summary>
    /// Hyperlinka pro vytvoření.
    /// </summary>
    private string hyperlink;

    /// <summary>
    /// Pdf ze kterého se vytvoří hyperlinka.
    /// </summary>
    private string pdfToCopy;

    /// <summary>
    /// Text, který obsahuje hyperlinka.
    /// </summary>
    private string textInfo;

    /// <summary>
    /// Informace o tom, zda byla nastavena hyperlinka, popřípadě její text.
    /// </summary>
    private bool isHyperlinkSet;

    private IContainer components;

    private TextBox hyperlinkTxtBox;

    private Button createBtn;

    private Button cancelBtn;

    private Button externalPdfBtn;

    private OpenFileDialog pdfOpenFileDialog;

    private TextBox textInfoTxtBox;

    /// <summary>
    /// Updated on every edit of the link box, so it keeps the last typed link even after Storno. It
    /// is null if the box was never edited, because the starting text is set before the handler is
    /// attached.
    /// </summary>
    internal string Hyperlink
    {
      get { return this.hyperlink; }
    }

    internal string PdfToCopy
    {
      get { return this.pdfToCopy; }
    }

    /// <summary>
    /// Set only when Create is clicked, so it stays null after Storno.
    /// </summary>
    internal string TextInfo
    {
      get { return this.textInfo; }
    }

    /// <summary>
    /// Konstruktor.
    /// </summary>
    internal AddedHyperlinkDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Nastavení hyperlinky. Zároveň se nastaví text.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void hyperlinkTxtBox_TextChanged(object sender, EventArgs e)
    {
      this.hyperlink = this.hyperlinkTxtBox.Text;
      if (!string.IsNullOrEmpty(this.hyperlink))
      {
        // Every non-empty link replaces the shown text, so the text must be edited after the link.
        // Clearing the link clears the flag again.
        this.textInfoTxtBox.Text = this.hyperlink;
        this.isHyperlinkSet = true;
      }
      else
        this.isHyperlinkSet = false;

      if (this.isHyperlinkSet && !string.IsNullOrEmpty(this.textInfoTxtBox.Text))
        this.createBtn.Enabled = true;
      else
        this.createBtn.Enabled = false;
    }

    /// <summary>
    /// Otevření nového dialogového okna pro nastavení pdf.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void externalPdfBtn_Click(object sender, EventArgs e)
    {
      if (this.pdfOpenFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        // The file dialog can leave the working directory at the browsed folder, so this sets it
        // back to the application folder.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

        FileInfo fi = new FileInfo(this.pdfOpenFileDialog.FileName);
        // If the file does not exist, any earlier path stays unchanged.
        if (fi.Exists)
          this.pdfToCopy = fi.FullName;
      }
    }

    private void createBtn_Click(object sender, EventArgs e)
    {
      this.textInfo = this.textInfoTxtBox.Text;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Inicializace komponentu.
    /// </summary>
    private void InitializeComponent()
    {
      this.hyperlinkTxtBox = new TextBox();
      this.createBtn = new Button();
      this.cancelBtn = new Button();
      this.externalPdfBtn = new Button();
      this.pdfOpenFileDialog = new OpenFileDialog();
      this.textInfoTxtBox = new TextBox();
      this.SuspendLayout();

    // 
    // hyperlinkTxtBox
    // 
      this.hyperlinkTxtBox.Location = new System.Drawing.Point(12, 12);
      this.hyperlinkTxtBox.Name = "hyperlinkTxtBox";
      this.hyperlinkTxtBox.Size = new System.Drawing.Size(427, 20);
      this.hyperlinkTxtBox.TabIndex = 4;
      this.hyperlinkTxtBox.Text = "http://";
      this.hyperlinkTxtBox.TextChanged += new System.EventHandler(this.hyperlinkTxtBox_TextChanged);
    //
    // createBtn
    //
      this.createBtn.DialogResult = DialogResult.OK;
      this.createBtn.Location = new System.Drawing.Point(280, 95);
      this.createBtn.Name = "createBtn";
      this.createBtn.Size = new System.Drawing.Size(75, 23);
      this.createBtn.TabIndex = 3;
      this.createBtn.Text = "Vytvořit";
      this.createBtn.UseVisualStyleBackColor = true;
      this.createBtn.Click += new System.EventHandler(this.createBtn_Click);
    //
    // cancelBtn
    //
      this.cancelBtn.DialogResult = DialogResult.Cancel;
      this.cancelBtn.Location = new System.Drawing.Point(361, 95);
      this.cancelBtn.Name = "cancelBtn";
      this.cancelBtn.Size = new System.Drawing.Size(75, 23);
      this.cancelBtn.TabIndex = 2;
      this.cancelBtn.Text = "Storno";
      this.cancelBtn.UseVisualStyleBackColor = true;
    //
    // externalPdfBtn
    // 
      this.externalPdfBtn.BackgroundImage = global::IBookComposer.Properties.Resources.pdf_ico;
      this.externalPdfBtn.BackgroundImageLayout = ImageLayout.None;
      this.externalPdfBtn.FlatStyle = FlatStyle.Popup;
      this.externalPdfBtn.Location = new Point(12, 80);
      this.externalPdfBtn.Name = "externalPdfBtn";
      this.externalPdfBtn.Size = new Size(37, 38);
      this.externalPdfBtn.TabIndex = 1;
      this.externalPdfBtn.UseVisualStyleBackColor = true;
      this.externalPdfBtn.Click += new EventHandler(this.externalPdfBtn_Click);
    //
    // pdfOpenFileDialog
    // 
      this.pdfOpenFileDialog.DefaultExt = "pdf";
    //
    // textInfoTxtBox
    // 
      this.textInfoTxtBox.Location = new System.Drawing.Point(12, 38);
      this.textInfoTxtBox.Name = "textInfoTxtBox";
      this.textInfoTxtBox.Size = new System.Drawing.Size(427, 20);
      this.textInfoTxtBox.TabIndex = 0;
      this.textInfoTxtBox.Text = "Odkaz na";

    // 
    // AddedHyperlinkDialog
    //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(450, 125);
      this.Controls.Add(this.textInfoTxtBox);
      this.Controls.Add(this.externalPdfBtn);
      this.Controls.Add(this.cancelBtn);
      this.Controls.Add(this.createBtn);
      this.Controls.Add(this.hyperlinkTxtBox);
      this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
      this.Name = "AddedHyperlinkDialog";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
