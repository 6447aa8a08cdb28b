/*
 * Runs a three-step wizard that collects a source PDF, a 13-digit barcode with a valid check
 * digit, a book name, a caption and a destination folder, then lays the new book out on disk. Each
 * step shows its own group of controls and hides the rest. The change and click handlers set
 * shared is…Set flags, and Next is enabled only when those flags say the visible step is valid.
 * The last Next calls CreateBook, which writes the files. On success BookIsCreated, BookFolder and
 * BookName let the caller read the result after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using IBookComposer.Properties;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;


namespace IBookComposer.Presentation
{
    /// <summary>
    /// Summary description for WizardDialog.
    /// </summary>
    internal class WizardDialog: System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox pdfSelectCheckBox;
		private System.Windows.Forms.CheckBox bookPathCheckBox;
        private System.Windows.Forms.Button nextBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button previouseBtn;
		private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label pdfSelectLbl;
		private System.Windows.Forms.TextBox selectedPDFPathTxtBox;
		private System.Windows.Forms.Button selectPDFBtn;
		private System.Windows.Forms.OpenFileDialog sourcePDFOpenFileDialog;
		private System.Windows.Forms.FolderBrowserDialog iBookPathFolderBrowserDialog;
		private System.Windows.Forms.Label bookNameLbl;
		private System.Windows.Forms.Label destinationFolderLbl;
		private System.Windows.Forms.TextBox bookNameTxtBox;
		private System.Windows.Forms.Button destinationFolderBtn;
		private System.Windows.Forms.TextBox destinationFolderTxtBox;
		private System.Windows.Forms.PictureBox pdfSelectPictureBox;
		private System.Windows.Forms.PictureBox bookPathPictureBox;
		private System.Windows.Forms.TextBox eanTxtBox;
		private System.Windows.Forms.Label eanLbl;
		private System.Windows.Forms.CheckBox oddFirstPage;
        private System.Windows.Forms.Label bookCaptionLbl;
		private System.Windows.Forms.TextBox bookCaptionTextBox;
        /// <summary>
        /// Step now shown; nextBtn_Click and previouseBtn_Click switch on it and move one state
        /// forward or back.
        /// </summary>
        private WizardState currentWizardState;
        /// <summary>
        /// Full path of the chosen PDF, set only if the file existed when picked; CreateBook copies
        /// from it.
        /// </summary>
        private string sourcePDFPath;
        /// <summary>
        /// Full path of the chosen destination; the barcode folder is created under it and the .wcb
        /// info file is written directly in it.
        /// </summary>
        private string destinationFolder;
        /// <summary>
        /// True once an existing PDF was picked; together with isEanSet it enables Next on the
        /// first step.
        /// </summary>
        private bool isSourcePDFSet= false;
		/// <summary>
		/// True only while the barcode box holds 13 digits whose weighted sum is a multiple of ten.
		/// </summary>
		private bool isEanSet = false;
		private bool isFolderSet = false;
		private bool isBookNameSet = false;
		/// <summary>
		/// Set only after CreateBook succeeds and read through BookIsCreated once the dialog has
		/// closed.
		/// </summary>
		private bool bookIsCreated = false;
		/// <summary>
		/// Set on success to destinationFolder itself, not to the barcode subfolder.
		/// </summary>
		private string bookFolder;
		private string bookName;
		/// <summary>
		/// Mirrors the odd-first-page checkbox and is written to the info file as "True" or
		/// "False".
		/// </summary>
		private bool isOddFirstPage = false;
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardDialog));
            this.pdfSelectCheckBox = new System.Windows.Forms.CheckBox();
            this.bookPathCheckBox = new System.Windows.Forms.CheckBox();
            this.nextBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.previouseBtn = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pdfSelectLbl = new System.Windows.Forms.Label();
            this.selectedPDFPathTxtBox = new System.Windows.Forms.TextBox();
            this.selectPDFBtn = new System.Windows.Forms.Button();
            this.sourcePDFOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.iBookPathFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.bookNameLbl = new System.Windows.Forms.Label();
            this.destinationFolderLbl = new System.Windows.Forms.Label();
            this.bookNameTxtBox = new System.Windows.Forms.TextBox();
            this.destinationFolderBtn = new System.Windows.Forms.Button();
            this.destinationFolderTxtBox = new System.Windows.Forms.TextBox();
            this.pdfSelectPictureBox = new System.Windows.Forms.PictureBox();
            this.bookPathPictureBox = new System.Windows.Forms.PictureBox();
            this.eanTxtBox = new System.Windows.Forms.TextBox();
            this.eanLbl = new System.Windows.Forms.Label();
            this.oddFirstPage = new System.Windows.Forms.CheckBox();
            this.bookCaptionLbl = new System.Windows.Forms.Label();
            this.bookCaptionTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pdfSelectPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bookPathPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pdfSelectCheckBox
            // 
            this.pdfSelectCheckBox.AutoCheck = false;
            resources.ApplyResources(this.pdfSelectCheckBox, "pdfSelectCheckBox");
            this.pdfSelectCheckBox.Name = "pdfSelectCheckBox";
            this.pdfSelectCheckBox.UseVisualStyleBackColor = true;
            // 
            // bookPathCheckBox
            // 
            this.bookPathCheckBox.AutoCheck = false;
            resources.ApplyResources(this.bookPathCheckBox, "bookPathCheckBox");
            this.bookPathCheckBox.Name = "bookPathCheckBox";
            this.bookPathCheckBox.UseVisualStyleBackColor = true;
            // 
            // nextBtn
            // 
            resources.ApplyResources(this.nextBtn, "nextBtn");
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.UseVisualStyleBackColor = true;
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // previouseBtn
            // 
            resources.ApplyResources(this.previouseBtn, "previouseBtn");
            this.previouseBtn.Name = "previouseBtn";
            this.previouseBtn.UseVisualStyleBackColor = true;
            this.previouseBtn.Click += new System.EventHandler(this.previouseBtn_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBox1.BackgroundImage = global::IBookComposer.Properties.Resources.i_ucebnice_wizard;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pdfSelectLbl
            // 
            resources.ApplyResources(this.pdfSelectLbl, "pdfSelectLbl");
            this.pdfSelectLbl.Name = "pdfSelectLbl";
            // 
            // selectedPDFPathTxtBox
            // 
            resources.ApplyResources(this.selectedPDFPathTxtBox, "selectedPDFPathTxtBox");
            this.selectedPDFPathTxtBox.Name = "selectedPDFPathTxtBox";
            this.selectedPDFPathTxtBox.ReadOnly = true;
            // 
            // selectPDFBtn
            // 
            this.selectPDFBtn.BackgroundImage = global::IBookComposer.Properties.Resources.fileopen;
            resources.ApplyResources(this.selectPDFBtn, "selectPDFBtn");
            this.selectPDFBtn.Name = "selectPDFBtn";
            this.selectPDFBtn.UseVisualStyleBackColor = true;
            this.selectPDFBtn.Click += new System.EventHandler(this.selectPDFBtn_Click);
            // 
            // sourcePDFOpenFileDialog
            // 
            this.sourcePDFOpenFileDialog.DefaultExt = "pdf";
            resources.ApplyResources(this.sourcePDFOpenFileDialog, "sourcePDFOpenFileDialog");
            // 
            // bookNameLbl
            // 
            resources.ApplyResources(this.bookNameLbl, "bookNameLbl");
            this.bookNameLbl.Name = "bookNameLbl";
            // 
            // destinationFolderLbl
            // 
            resources.ApplyResources(this.destinationFolderLbl, "destinationFolderLbl");
            this.destinationFolderLbl.Name = "destinationFolderLbl";
            // 
            // bookNameTxtBox
            // 
            resources.ApplyResources(this.bookNameTxtBox, "bookNameTxtBox");
            this.bookNameTxtBox.Name = "bookNameTxtBox";
            this.bookNameTxtBox.TextChanged += new System.EventHandler(this.bookNameTxtBox_TextChanged);
            // 
            // destinationFolderBtn
            // 
            this.destinationFolderBtn.BackgroundImage = global::IBookComposer.Properties.Resources.fileopen;
            resources.ApplyResources(this.destinationFolderBtn, "destinationFolderBtn");
            this.destinationFolderBtn.Name = "destinationFolderBtn";
            this.destinationFolderBtn.UseVisualStyleBackColor = true;
            this.destinationFolderBtn.Click += new System.EventHandler(this.destinationFolderBtn_Click);
            // 
            // destinationFolderTxtBox
            // 
            resources.ApplyResources(this.destinationFolderTxtBox, "destinationFolderTxtBox");
            this.destinationFolderTxtBox.Name = "destinationFolderTxtBox";
            this.destinationFolderTxtBox.ReadOnly = true;
            // 
            // pdfSelectPictureBox
            // 
            this.pdfSelectPictureBox.BackgroundImage = global::IBookComposer.Properties.Resources.arrow_right;
            resources.ApplyResources(this.pdfSelectPictureBox, "pdfSelectPictureBox");
            this.pdfSelectPictureBox.InitialImage = null;
            this.pdfSelectPictureBox.Name = "pdfSelectPictureBox";
            this.pdfSelectPictureBox.TabStop = false;
            // 
            // bookPathPictureBox
            // 
            this.bookPathPictureBox.BackgroundImage = global::IBookComposer.Properties.Resources.cancel;
            resources.ApplyResources(this.bookPathPictureBox, "bookPathPictureBox");
            this.bookPathPictureBox.Name = "bookPathPictureBox";
            this.bookPathPictureBox.TabStop = false;
            // 
            // eanTxtBox
            // 
            resources.ApplyResources(this.eanTxtBox, "eanTxtBox");
            this.eanTxtBox.Name = "eanTxtBox";
            this.eanTxtBox.TextChanged += new System.EventHandler(this.eanTxtBox_TextChanged);
            // 
            // eanLbl
            // 
            resources.ApplyResources(this.eanLbl, "eanLbl");
            this.eanLbl.Name = "eanLbl";
            // 
            // oddFirstPage
            // 
            resources.ApplyResources(this.oddFirstPage, "oddFirstPage");
            this.oddFirstPage.Name = "oddFirstPage";
            this.oddFirstPage.UseVisualStyleBackColor = true;
            this.oddFirstPage.CheckedChanged += new System.EventHandler(this.oddFirstPage_CheckedChanged);
            // 
            // bookCaptionLbl
            // 
            resources.ApplyResources(this.bookCaptionLbl, "bookCaptionLbl");
            this.bookCaptionLbl.Name = "bookCaptionLbl";
            // 
            // bookCaptionTextBox
            // 
            resources.ApplyResources(this.bookCaptionTextBox, "bookCaptionTextBox");
            this.bookCaptionTextBox.Name = "bookCaptionTextBox";
            // 
            // WizardDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bookCaptionTextBox);
            this.Controls.Add(this.bookCaptionLbl);
            this.Controls.Add(this.oddFirstPage);
            this.Controls.Add(this.eanLbl);
            this.Controls.Add(this.eanTxtBox);
            this.Controls.Add(this.bookPathPictureBox);
            this.Controls.Add(this.pdfSelectPictureBox);
            this.Controls.Add(this.destinationFolderTxtBox);
            this.Controls.Add(this.destinationFolderBtn);
            this.Controls.Add(this.bookNameTxtBox);
            this.Controls.Add(this.destinationFolderLbl);
            this.Controls.Add(this.bookNameLbl);
            this.Controls.Add(this.selectPDFBtn);
            this.Controls.Add(this.selectedPDFPathTxtBox);
            this.Controls.Add(this.pdfSelectLbl);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.previouseBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.nextBtn);
            this.Controls.Add(this.bookPathCheckBox);
            this.Controls.Add(this.pdfSelectCheckBox);
            this.Name = "WizardDialog";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pdfSelectPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bookPathPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Sensors

		/// <summary>
		/// Read by the owner after the dialog returns. BookFolder is set only on success, while
		/// BookName holds the last non-empty name typed even if no book was made.
		/// </summary>
		internal bool BookIsCreated
		{
			get
			{
				return bookIsCreated;
			}
		}

		internal string BookFolder
		{
			get
			{
				return bookFolder;
			}
		}

		internal string BookName
		{
			get
			{
				return bookName;
			}
		}

		#endregion
	
		internal WizardDialog()
		{	
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Next starts disabled until both PDF and barcode are valid. A bold caption marks the
			// current step throughout the wizard.
			this.nextBtn.Enabled = false;
			this.currentWizardState = WizardState.PDF;
			this.pdfSelectCheckBox.Font = new Font(this.pdfSelectCheckBox.Font.FontFamily, this.pdfSelectCheckBox.Font.Size, FontStyle.Bold);
		}

        #region WizardState enum

        /// <summary>
        /// The wizard's steps in order; the buttons only ever move one state at a time.
        /// </summary>
        private enum WizardState
        {
            PDF,
            PathAndName,
            Finish
        }
        #endregion

        #region Button events handlers

        private void nextBtn_Click(object sender, System.EventArgs e)
        {
            switch (currentWizardState)
            {
                case WizardState.PDF:
                    this.pdfSelectCheckBox.Font = new Font(this.pdfSelectCheckBox.Font.FontFamily, this.pdfSelectCheckBox.Font.Size, FontStyle.Regular);
                    this.pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
                    this.bookPathCheckBox.Font = new Font(this.bookPathCheckBox.Font.FontFamily, this.bookPathCheckBox.Font.Size, FontStyle.Bold);
                    this.bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;

                    this.pdfSelectLbl.Visible = false;
                    this.selectedPDFPathTxtBox.Visible = false;
                    this.selectPDFBtn.Visible = false;
					this.eanTxtBox.Visible = false;
					this.eanLbl.Visible = false;
					this.oddFirstPage.Visible = false;

                    this.bookNameLbl.Visible = true;
                    this.bookNameTxtBox.Visible = true;
                    this.destinationFolderLbl.Visible = true;
                    this.destinationFolderBtn.Visible = true;
                    this.destinationFolderTxtBox.Visible = true;
					this.bookCaptionLbl.Visible = true;
					this.bookCaptionTextBox.Visible = true;

					// The flags survive a trip back to the first step. If name and folder were
					// already checked, Next is enabled at once and the folder-existence check is
					// not run again.
					if(isFolderSet && isBookNameSet)
                    {
                        this.previouseBtn.Visible = true;
                        this.nextBtn.Text = Descriptions.NextBtnNext;
                        this.nextBtn.Enabled = true;
                        this.bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
                    }
                    else
                    {
                        this.previouseBtn.Visible = true;
                        this.nextBtn.Text = Descriptions.NextBtnNext;
                        this.nextBtn.Enabled = false;
                    }
                    this.currentWizardState = WizardState.PathAndName;
                    break; 
                // Next was enabled to leave the previous step, so it stays enabled and is
                // relabelled as the finish action.
                case WizardState.PathAndName:
                   this.pdfSelectCheckBox.Font = new Font(this.pdfSelectCheckBox.Font.FontFamily, this.pdfSelectCheckBox.Font.Size, FontStyle.Regular);
                    this.pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
                    this.bookPathCheckBox.Font = new Font(this.bookPathCheckBox.Font.FontFamily, this.bookPathCheckBox.Font.Size, FontStyle.Regular);
                    this.bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;

                    this.pdfSelectLbl.Visible = false;
                    this.selectedPDFPathTxtBox.Visible = false;
                    this.selectPDFBtn.Visible = false;
					this.eanTxtBox.Visible = false;
					this.eanLbl.Visible = false;
					this.oddFirstPage.Visible = false;

					this.bookNameLbl.Visible = false;
                    this.bookNameTxtBox.Visible = false;
                    this.destinationFolderLbl.Visible = false;
                    this.destinationFolderBtn.Visible = false;
                    this.destinationFolderTxtBox.Visible = false;
					this.bookCaptionLbl.Visible = false;
					this.bookCaptionTextBox.Visible = false;

					this.previouseBtn.Visible = true;
                    this.nextBtn.Text = Descriptions.NextBtnFinish;
                    this.currentWizardState = WizardState.Finish;
                    break; 
                // If creation fails, the user is told, the dialog stays open on Finish and
                // bookIsCreated stays false, so the user can go back or try again.
                case WizardState.Finish:
                    if (CreateBook())
                    {
                        this.bookIsCreated = true;
                        this.Close();
                    }
                    else
                    {
                        // CreateBook sets a busy cursor and returns early on a caught exception
                        // without resetting it, so it is reset here.
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show(this, Messages.BookNotCreatedLong, Messages.BookNotCreatedShort,
                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender));
                    }
                    break; 
            }// switch

        }

        private void previouseBtn_Click(object sender, System.EventArgs e)
        {
            switch (currentWizardState)
            {
                case WizardState.PathAndName:
                        this.pdfSelectCheckBox.Font = new Font(this.pdfSelectCheckBox.Font.FontFamily, this.pdfSelectCheckBox.Font.Size, FontStyle.Bold);
                        this.bookPathCheckBox.Font = new Font(this.bookPathCheckBox.Font.FontFamily, this.bookPathCheckBox.Font.Size, FontStyle.Regular);
                   
                        this.pdfSelectLbl.Visible = true;
                        this.selectedPDFPathTxtBox.Visible = true;
                        this.selectPDFBtn.Visible = true;
						this.eanTxtBox.Visible = true;
						this.eanLbl.Visible = true;
						this.oddFirstPage.Visible = true;

						this.bookNameLbl.Visible = false;
                        this.bookNameTxtBox.Visible = false;
                        this.destinationFolderLbl.Visible = false;
						this.destinationFolderBtn.Visible = false;
						this.destinationFolderTxtBox.Visible = false;
						this.bookCaptionLbl.Visible = false;
						this.bookCaptionTextBox.Visible = false; 
                        
                        this.previouseBtn.Visible = false;
                        this.nextBtn.Text = Descriptions.NextBtnNext;
						   
                        // The name and folder checks on the second step may have disabled Next.
                        // Because the barcode box is hidden there and cannot change, the PDF flag
                        // alone decides whether Next is enabled again.
                        if (isSourcePDFSet)
                        {
                            nextBtn.Enabled = true;
                        }
  
                        this.currentWizardState = WizardState.PDF;
                        break; 
                    // Goes back to the name and folder step; its inputs were valid to reach
                    // Finish, so Next keeps its enabled state.
                    case WizardState.Finish:
                        this.pdfSelectCheckBox.Font = new Font(this.pdfSelectCheckBox.Font.FontFamily, this.pdfSelectCheckBox.Font.Size, FontStyle.Regular);
                        this.bookPathCheckBox.Font = new Font(this.bookPathCheckBox.Font.FontFamily, this.bookPathCheckBox.Font.Size, FontStyle.Bold);
                   
                        this.pdfSelectLbl.Visible = false;
                        this.selectedPDFPathTxtBox.Visible = false;
                        this.selectPDFBtn.Visible = false;
						this.eanTxtBox.Visible = false;
						this.eanLbl.Visible = false;
						this.oddFirstPage.Visible = false;

                        this.bookNameLbl.Visible = true;
                        this.bookNameTxtBox.Visible = true;
                        this.destinationFolderLbl.Visible = true;
                        this.destinationFolderBtn.Visible = true;
                        this.destinationFolderTxtBox.Visible = true;
						this.bookCaptionLbl.Visible = true;
						this.bookCaptionTextBox.Visible = true;

						this.previouseBtn.Visible = true;
                        this.nextBtn.Text = Descriptions.NextBtnNext;
                        // With DialogResult None, clicking Next does not close the form by itself;
                        // closing happens only after CreateBook succeeds.
                        this.nextBtn.DialogResult = DialogResult.None;
                        this.currentWizardState = WizardState.PathAndName;
                        break;
           }// switch

        }

		private void selectPDFBtn_Click(object sender, System.EventArgs e)
		{
			if( sourcePDFOpenFileDialog.ShowDialog() == DialogResult.OK )
			{	
				FileInfo sourceFileInfo = new FileInfo(sourcePDFOpenFileDialog.FileName);
				if(sourceFileInfo.Exists)
				{
					sourcePDFPath = sourcePDFOpenFileDialog.FileName;
					selectedPDFPathTxtBox.Text = sourceFileInfo.Name;
					// Drops the last four characters, taken as the extension. For example, "My
					// Book.pdf" gives the caption "My Book" and the name "MyBook". Setting the
					// name box fires bookNameTxtBox_TextChanged, which stores the name and may run
					// the folder check.
					string sourceFileName = sourceFileInfo.Name.Remove(sourceFileInfo.Name.Length-4);
					this.bookCaptionTextBox.Text = sourceFileName;
					this.bookNameTxtBox.Text = sourceFileName.Replace(" ","");
                    isSourcePDFSet = true;
					// Next is enabled here only if the barcode is already valid; otherwise
					// eanTxtBox_TextChanged enables it once a valid barcode is typed.
					if (isEanSet)
					{
						this.pdfSelectCheckBox.Checked = true;
						this.pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
						nextBtn.Enabled = true;
					}
				}
				else
				{
					// A picked file that no longer exists clears the selection and disables Next.
					this.selectedPDFPathTxtBox.Text = null;
					this.pdfSelectCheckBox.Checked = false;
					this.pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
					isSourcePDFSet = false;
					nextBtn.Enabled = false;
				}
			}
			// Resets the working directory to the application folder after the file dialog.
			// CreateBook opens BaseDB.mdb by a relative path, so it depends on this.
			Environment.CurrentDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
		}
	

		/// <summary>
		/// Runs on every keystroke, so a blocking message box can appear while the user is still
		/// typing.
		/// </summary>
		private void bookNameTxtBox_TextChanged(object sender, System.EventArgs e)
		{
			if(!String.IsNullOrEmpty(bookNameTxtBox.Text))
			{
				this.bookName = bookNameTxtBox.Text;
				this.isBookNameSet = true;
				if(this.isFolderSet)
				{
					// The folder checked is the destination plus the barcode text, not the book
					// name, because that is the folder CreateBook creates.
					string bookPath = destinationFolder + @"\" + this.eanTxtBox.Text;
					try
					{
						DirectoryInfo destinationDirectoryInfo = new DirectoryInfo(bookPath);
						// Next is enabled only if the barcode folder does not exist yet, so an
						// existing book folder is not written into.
						if(!destinationDirectoryInfo.Exists)
						{
							bookPathCheckBox.Checked = true;
							bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
							nextBtn.Enabled = true;
						}
						else
						{
							MessageBox.Show(this, Messages.BookExistLong,
								Messages.BookExistShort, MessageBoxButtons.OK, MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender));
							nextBtn.Enabled = false;
							bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
							bookPathCheckBox.Checked = false;
						}

					}
					catch (ArgumentException)
					{
						MessageBox.Show(this, Messages.BookNameNotValidLong, Messages.BookNameNotValidShort,
							MessageBoxButtons.OK, MessageBoxIcon.Error,
							MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender));
						nextBtn.Enabled = false;
						bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
						bookPathCheckBox.Checked = false;
					}

				}
			}
			else
			{
				// An empty name clears the flag and disables Next whatever the folder state is.
				isBookNameSet = false;
				bookPathCheckBox.Checked = false;
				bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
				nextBtn.Enabled = false;
			}
		}

		/// <summary>
		/// Does the same check as the name handler from the folder side, so whichever of the two is
		/// set second runs the existence check.
		/// </summary>
		private void destinationFolderBtn_Click(object sender, System.EventArgs e)
		{
			if (iBookPathFolderBrowserDialog.ShowDialog() == DialogResult.OK)
			{	
				DirectoryInfo folderInfo = new DirectoryInfo(iBookPathFolderBrowserDialog.SelectedPath);
				if(folderInfo.Exists)
				{
					destinationFolder = iBookPathFolderBrowserDialog.SelectedPath;
					// Only the leaf folder name is shown; the full path is kept in
					// destinationFolder.
					this.destinationFolderTxtBox.Text = folderInfo.Name;
					this.isFolderSet = true;
					if(isBookNameSet)
					{
						string bookPath = destinationFolder + @"\" + this.eanTxtBox.Text;
						try
						{
							folderInfo = new DirectoryInfo(bookPath);
							if(!folderInfo.Exists)
							{
								bookPathCheckBox.Checked = true;
								bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
								nextBtn.Enabled = true;
							}
							else
							{
								MessageBox.Show(this, Messages.BookExistLong,
									Messages.BookExistShort, MessageBoxButtons.OK, MessageBoxIcon.Error,
									MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender));
								nextBtn.Enabled = false;
								bookPathCheckBox.Checked = false;
								bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
							}
						}
						catch (ArgumentException)
						{
							MessageBox.Show(this, Messages.BookNameNotValidLong, Messages.BookNameNotValidShort, 
								MessageBoxButtons.OK, MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1, Utils.GetMessageBoxOptions(sender));
							nextBtn.Enabled = false;
							bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
							bookPathCheckBox.Checked = false;
						}
					}
				}
				else
				{
					isFolderSet = false;
					destinationFolderTxtBox.Text = null;
					bookPathCheckBox.Checked = false;
					bookPathPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
					nextBtn.Enabled = false;
				}
			}
			// Restores the working directory after the folder dialog, as after the PDF dialog.
			Environment.CurrentDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
		}

        #endregion

        /// <summary>
        /// Creates destinationFolder\&lt;barcode&gt;, then copies the PDF into it as
        /// &lt;bookName&gt;.wcp, overwriting any existing file. Returns false on the caught
        /// exceptions, I/O errors among them; other exceptions reach the caller.
        /// </summary>
        private bool CreateBook()
        {
            try
            {
                // Busy cursor while copying; on a caught exception the caller resets it.
                this.Cursor = Cursors.AppStarting;
                string creationFolder = destinationFolder + @"\" + eanTxtBox.Text;
                DirectoryInfo directoryInfo = new DirectoryInfo(creationFolder);
                // Create does nothing if the folder already exists.
                directoryInfo.Create();
                FileInfo sourcePDF = new FileInfo(sourcePDFPath);
                sourcePDF.CopyTo(creationFolder + @"\" + bookName + @".wcp", true);
                // Relative path, resolved against the working directory that the dialog handlers
                // reset to the application folder.
                FileInfo baseDB = new FileInfo(@"BaseDB.mdb");
                // If the base database is missing it is skipped without an error, and the book is
                // made without a .wcd file.
                if (baseDB.Exists)
                    baseDB.CopyTo(creationFolder + @"\" + bookName + @".wcd", true);
                // The info file goes into destinationFolder next to the barcode folder. For
                // example, with D:\Books, barcode 4006381333931 and name MyBook, the result is
                // D:\Books\4006381333931\MyBook.wcp and MyBook.wcd, plus D:\Books\MyBook.wcb.
                CreateInfoFile(destinationFolder, bookName);
				bookFolder = destinationFolder;
                this.Cursor = Cursors.Arrow;
                return true;
            }
            catch (PathTooLongException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }

        }

		private void CreateInfoFile(string folder, string bookName)
		{
			// FileMode.Create overwrites an existing info file. Any I/O exception here propagates
			// to CreateBook's catch blocks.
			FileStream fs = new FileStream(folder + @"\" + bookName + @".wcb", FileMode.Create);
			// Encoding.UTF8 makes StreamWriter write a byte-order mark. The three lines are the
			// barcode, the odd-first-page flag and the caption, in that order.
			StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);
			writer.WriteLine(eanTxtBox.Text);
			writer.WriteLine(isOddFirstPage.ToString());
			writer.WriteLine(bookCaptionTextBox.Text);
			// Closing the writer also closes the underlying FileStream.
			writer.Close();
		}


		private void eanTxtBox_TextChanged(object sender, System.EventArgs e)
		{
			// Any length other than 13, including an empty box, clears the flag and disables Next.
			if(eanTxtBox.Text.Length == 13)
			{
				string eanString = eanTxtBox.Text;
				// Accepts only digits; the length is already fixed at 13.
				if(Regex.Match(eanString, @"^\d*$").Success)
				{
					int ean1, ean2, ean3, ean4, ean5, ean6, ean7, ean8, ean9, ean10, ean11, ean12, ean13, sum;
					ean1 = Int32.Parse(eanString[0].ToString(), CultureInfo.CurrentCulture);
					ean2 = Int32.Parse(eanString[1].ToString(), CultureInfo.CurrentCulture);
					ean3 = Int32.Parse(eanString[2].ToString(), CultureInfo.CurrentCulture);
					ean4 = Int32.Parse(eanString[3].ToString(), CultureInfo.CurrentCulture);
					ean5 = Int32.Parse(eanString[4].ToString(), CultureInfo.CurrentCulture);
					ean6 = Int32.Parse(eanString[5].ToString(), CultureInfo.CurrentCulture);
					ean7 = Int32.Parse(eanString[6].ToString(), CultureInfo.CurrentCulture);
					ean8 = Int32.Parse(eanString[7].ToString(), CultureInfo.CurrentCulture);
					ean9 = Int32.Parse(eanString[8].ToString(), CultureInfo.CurrentCulture);
					ean10 = Int32.Parse(eanString[9].ToString(), CultureInfo.CurrentCulture);
					ean11 = Int32.Parse(eanString[10].ToString(), CultureInfo.CurrentCulture);
					ean12 = Int32.Parse(eanString[11].ToString(), CultureInfo.CurrentCulture);
					ean13 = Int32.Parse(eanString[12].ToString(), CultureInfo.CurrentCulture);
					// Digits are weighted 1,3,1,3… from the left, including the check digit. For
					// 4006381333931 the sum is 4+0+0+18+3+24+1+9+3+9+9+9+1 = 90, a multiple of
					// ten, so it is accepted.
					sum = (ean1 + 3 * ean2 + ean3 + 3 * ean4 + ean5 + 3 * ean6 + ean7 + 3 * ean8 + ean9 + 3 * ean10 + ean11 + 3 * ean12 + ean13);
					if (sum % 10 == 0)
					{
						isEanSet = true;
						// A valid barcode enables Next only if a PDF has also been picked.
						if(isSourcePDFSet)
						{
							pdfSelectCheckBox.Checked = true;
							pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.accept;
							nextBtn.Enabled = true;
						}
					}
					else
					{
						pdfSelectCheckBox.Checked = false;
						pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
						isEanSet = false;
						nextBtn.Enabled = false;
					}
				}
				else
				{
					pdfSelectCheckBox.Checked = false;
					pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
					isEanSet = false;
					nextBtn.Enabled = false;
				}
			}
			else
			{
				pdfSelectCheckBox.Checked = false;
				pdfSelectPictureBox.BackgroundImage = IBookComposer.Properties.Resources.arrow_right;
				isEanSet = false;
				nextBtn.Enabled = false;
			}
		}

		private void oddFirstPage_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the flag in step with the checkbox for the info file.
			isOddFirstPage = oddFirstPage.Checked;
		}

	}
}
