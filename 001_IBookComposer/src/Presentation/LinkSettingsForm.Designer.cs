namespace IBookComposer.Presentation
{
    partial class LinkSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinkSettingsForm));
            this.cutoutPictureBox = new System.Windows.Forms.PictureBox();
            this.autoWhiteBarCheckBox = new System.Windows.Forms.CheckBox();
            this.upperLeftCornerCheckBox = new System.Windows.Forms.CheckBox();
            this.lowerRightCornerCheckBox = new System.Windows.Forms.CheckBox();
            this.createBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.textCutBtn = new System.Windows.Forms.RadioButton();
            this.imageCutBtn = new System.Windows.Forms.RadioButton();
            this.imageExtractBtn = new System.Windows.Forms.RadioButton();
            this.externalLinkBtn = new System.Windows.Forms.RadioButton();
            this.fileNameFixPartTxtBox = new System.Windows.Forms.TextBox();
            this.externalLinkOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.rectangleSelectBtn = new System.Windows.Forms.Button();
            this.separatorLbl = new System.Windows.Forms.Label();
            this.fileNameCustomPartTxtBox = new System.Windows.Forms.TextBox();
            this.externalEditBtn = new System.Windows.Forms.Button();
            this.currentImageBtn = new System.Windows.Forms.RadioButton();
            this.generalExternalDataBtn = new System.Windows.Forms.RadioButton();
            this.generalExternalOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.renameGeneralFileExtensionChckBox = new System.Windows.Forms.CheckBox();
            this.navigationRadioBtn = new System.Windows.Forms.RadioButton();
            this.textInfoTxtBox = new System.Windows.Forms.TextBox();
            this.textInfoLbl = new System.Windows.Forms.Label();
            this.addedLinksGroupBox = new System.Windows.Forms.GroupBox();
            this.linkToRemoveComboBox = new System.Windows.Forms.ComboBox();
            this.removeSelectedLinkBtn = new System.Windows.Forms.Button();
            this.nextLinkTypeComboBox = new System.Windows.Forms.ComboBox();
            this.addNextLinkBtn = new System.Windows.Forms.Button();
            this.linkFileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.cutoutPictureBox)).BeginInit();
            this.addedLinksGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // cutoutPictureBox
            // 
            this.cutoutPictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            this.cutoutPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.cutoutPictureBox, "cutoutPictureBox");
            this.cutoutPictureBox.Name = "cutoutPictureBox";
            this.cutoutPictureBox.TabStop = false;
            // 
            // autoWhiteBarCheckBox
            // 
            resources.ApplyResources(this.autoWhiteBarCheckBox, "autoWhiteBarCheckBox");
            this.autoWhiteBarCheckBox.Checked = true;
            this.autoWhiteBarCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoWhiteBarCheckBox.Name = "autoWhiteBarCheckBox";
            this.autoWhiteBarCheckBox.UseVisualStyleBackColor = true;
            this.autoWhiteBarCheckBox.CheckStateChanged += new System.EventHandler(this.autoWhiteBarCheckBox_CheckStateChanged);
            // 
            // upperLeftCornerCheckBox
            // 
            resources.ApplyResources(this.upperLeftCornerCheckBox, "upperLeftCornerCheckBox");
            this.upperLeftCornerCheckBox.Checked = true;
            this.upperLeftCornerCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.upperLeftCornerCheckBox.Name = "upperLeftCornerCheckBox";
            this.upperLeftCornerCheckBox.UseVisualStyleBackColor = true;
            // 
            // lowerRightCornerCheckBox
            // 
            resources.ApplyResources(this.lowerRightCornerCheckBox, "lowerRightCornerCheckBox");
            this.lowerRightCornerCheckBox.Checked = true;
            this.lowerRightCornerCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.lowerRightCornerCheckBox.Name = "lowerRightCornerCheckBox";
            this.lowerRightCornerCheckBox.UseVisualStyleBackColor = true;
            // 
            // createBtn
            // 
            this.createBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.createBtn, "createBtn");
            this.createBtn.Name = "createBtn";
            this.createBtn.UseVisualStyleBackColor = true;
            this.createBtn.Click += new System.EventHandler(this.createBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // textCutBtn
            // 
            resources.ApplyResources(this.textCutBtn, "textCutBtn");
            this.textCutBtn.Checked = true;
            this.textCutBtn.Name = "textCutBtn";
            this.textCutBtn.TabStop = true;
            this.textCutBtn.UseVisualStyleBackColor = true;
            this.textCutBtn.CheckedChanged += new System.EventHandler(this.textCutBtn_CheckedChanged);
            // 
            // imageCutBtn
            // 
            resources.ApplyResources(this.imageCutBtn, "imageCutBtn");
            this.imageCutBtn.Name = "imageCutBtn";
            this.imageCutBtn.UseVisualStyleBackColor = true;
            this.imageCutBtn.CheckedChanged += new System.EventHandler(this.imageCutBtn_CheckedChanged);
            // 
            // imageExtractBtn
            // 
            resources.ApplyResources(this.imageExtractBtn, "imageExtractBtn");
            this.imageExtractBtn.Name = "imageExtractBtn";
            this.imageExtractBtn.UseVisualStyleBackColor = true;
            this.imageExtractBtn.CheckedChanged += new System.EventHandler(this.imageExtractBtn_CheckedChanged);
            // 
            // externalLinkBtn
            // 
            resources.ApplyResources(this.externalLinkBtn, "externalLinkBtn");
            this.externalLinkBtn.Name = "externalLinkBtn";
            this.externalLinkBtn.CheckedChanged += new System.EventHandler(this.externalLinkBtn_CheckedChanged);
            // 
            // fileNameFixPartTxtBox
            // 
            resources.ApplyResources(this.fileNameFixPartTxtBox, "fileNameFixPartTxtBox");
            this.fileNameFixPartTxtBox.Name = "fileNameFixPartTxtBox";
            this.fileNameFixPartTxtBox.ReadOnly = true;
            // 
            // externalLinkOpenFileDialog
            // 
            resources.ApplyResources(this.externalLinkOpenFileDialog, "externalLinkOpenFileDialog");
            // 
            // rectangleSelectBtn
            // 
            this.rectangleSelectBtn.BackgroundImage = global::IBookComposer.Properties.Resources.rectangle_select;
            resources.ApplyResources(this.rectangleSelectBtn, "rectangleSelectBtn");
            this.rectangleSelectBtn.ForeColor = System.Drawing.Color.Transparent;
            this.rectangleSelectBtn.Name = "rectangleSelectBtn";
            this.rectangleSelectBtn.UseVisualStyleBackColor = true;
            this.rectangleSelectBtn.Click += new System.EventHandler(this.rectangleSelectBtn_Click);
            // 
            // separatorLbl
            // 
            resources.ApplyResources(this.separatorLbl, "separatorLbl");
            this.separatorLbl.Name = "separatorLbl";
            // 
            // fileNameCustomPartTxtBox
            // 
            resources.ApplyResources(this.fileNameCustomPartTxtBox, "fileNameCustomPartTxtBox");
            this.fileNameCustomPartTxtBox.Name = "fileNameCustomPartTxtBox";
            // 
            // externalEditBtn
            // 
            resources.ApplyResources(this.externalEditBtn, "externalEditBtn");
            this.externalEditBtn.Name = "externalEditBtn";
            this.externalEditBtn.UseVisualStyleBackColor = true;
            this.externalEditBtn.Click += new System.EventHandler(this.externalEditBtn_Click);
            // 
            // currentImageBtn
            // 
            resources.ApplyResources(this.currentImageBtn, "currentImageBtn");
            this.currentImageBtn.Name = "currentImageBtn";
            this.currentImageBtn.TabStop = true;
            this.currentImageBtn.UseVisualStyleBackColor = true;
            this.currentImageBtn.CheckedChanged += new System.EventHandler(this.currentImageBtn_CheckedChanged);
            // 
            // generalExternalDataBtn
            // 
            resources.ApplyResources(this.generalExternalDataBtn, "generalExternalDataBtn");
            this.generalExternalDataBtn.Name = "generalExternalDataBtn";
            this.generalExternalDataBtn.TabStop = true;
            this.generalExternalDataBtn.UseVisualStyleBackColor = true;
            this.generalExternalDataBtn.CheckedChanged += new System.EventHandler(this.generalExternalDataBtn_CheckedChanged);
            // 
            // renameGeneralFileExtensionChckBox
            // 
            resources.ApplyResources(this.renameGeneralFileExtensionChckBox, "renameGeneralFileExtensionChckBox");
            this.renameGeneralFileExtensionChckBox.Checked = true;
            this.renameGeneralFileExtensionChckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.renameGeneralFileExtensionChckBox.Name = "renameGeneralFileExtensionChckBox";
            this.renameGeneralFileExtensionChckBox.UseVisualStyleBackColor = true;
            // 
            // navigationRadioBtn
            // 
            resources.ApplyResources(this.navigationRadioBtn, "navigationRadioBtn");
            this.navigationRadioBtn.Name = "navigationRadioBtn";
            this.navigationRadioBtn.TabStop = true;
            this.navigationRadioBtn.UseVisualStyleBackColor = true;
            this.navigationRadioBtn.CheckedChanged += new System.EventHandler(this.navigationRadioBtn_CheckedChanged);
            // 
            // textInfoTxtBox
            // 
            resources.ApplyResources(this.textInfoTxtBox, "textInfoTxtBox");
            this.textInfoTxtBox.Name = "textInfoTxtBox";
            // 
            // textInfoLbl
            // 
            resources.ApplyResources(this.textInfoLbl, "textInfoLbl");
            this.textInfoLbl.Name = "textInfoLbl";
            // 
            // addedLinksGroupBox
            // 
            this.addedLinksGroupBox.Controls.Add(this.linkToRemoveComboBox);
            this.addedLinksGroupBox.Controls.Add(this.removeSelectedLinkBtn);
            this.addedLinksGroupBox.Controls.Add(this.nextLinkTypeComboBox);
            this.addedLinksGroupBox.Controls.Add(this.addNextLinkBtn);
            resources.ApplyResources(this.addedLinksGroupBox, "addedLinksGroupBox");
            this.addedLinksGroupBox.Name = "addedLinksGroupBox";
            this.addedLinksGroupBox.TabStop = false;
            // 
            // linkToRemoveComboBox
            // 
            this.linkToRemoveComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.linkToRemoveComboBox, "linkToRemoveComboBox");
            this.linkToRemoveComboBox.Name = "linkToRemoveComboBox";
            // 
            // removeSelectedLinkBtn
            // 
            resources.ApplyResources(this.removeSelectedLinkBtn, "removeSelectedLinkBtn");
            this.removeSelectedLinkBtn.Name = "removeSelectedLinkBtn";
            this.removeSelectedLinkBtn.UseVisualStyleBackColor = true;
            this.removeSelectedLinkBtn.Click += new System.EventHandler(this.removeSelectedLinkBtn_Click);
            // 
            // nextLinkTypeComboBox
            // 
            this.nextLinkTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nextLinkTypeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.nextLinkTypeComboBox, "nextLinkTypeComboBox");
            this.nextLinkTypeComboBox.Name = "nextLinkTypeComboBox";
            // 
            // addNextLinkBtn
            // 
            resources.ApplyResources(this.addNextLinkBtn, "addNextLinkBtn");
            this.addNextLinkBtn.Name = "addNextLinkBtn";
            this.addNextLinkBtn.UseVisualStyleBackColor = true;
            this.addNextLinkBtn.Click += new System.EventHandler(this.addNextLinkBtn_Click);
            // 
            // LinkSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addedLinksGroupBox);
            this.Controls.Add(this.textInfoLbl);
            this.Controls.Add(this.textInfoTxtBox);
            this.Controls.Add(this.navigationRadioBtn);
            this.Controls.Add(this.renameGeneralFileExtensionChckBox);
            this.Controls.Add(this.generalExternalDataBtn);
            this.Controls.Add(this.currentImageBtn);
            this.Controls.Add(this.externalEditBtn);
            this.Controls.Add(this.fileNameCustomPartTxtBox);
            this.Controls.Add(this.separatorLbl);
            this.Controls.Add(this.rectangleSelectBtn);
            this.Controls.Add(this.fileNameFixPartTxtBox);
            this.Controls.Add(this.externalLinkBtn);
            this.Controls.Add(this.imageExtractBtn);
            this.Controls.Add(this.imageCutBtn);
            this.Controls.Add(this.textCutBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.createBtn);
            this.Controls.Add(this.lowerRightCornerCheckBox);
            this.Controls.Add(this.upperLeftCornerCheckBox);
            this.Controls.Add(this.autoWhiteBarCheckBox);
            this.Controls.Add(this.cutoutPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "LinkSettingsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.LinkSettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cutoutPictureBox)).EndInit();
            this.addedLinksGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox cutoutPictureBox;
        private System.Windows.Forms.CheckBox autoWhiteBarCheckBox;
        private System.Windows.Forms.CheckBox upperLeftCornerCheckBox;
        private System.Windows.Forms.CheckBox lowerRightCornerCheckBox;
        private System.Windows.Forms.Button createBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.RadioButton textCutBtn;
        private System.Windows.Forms.RadioButton imageCutBtn;
        private System.Windows.Forms.RadioButton imageExtractBtn;
        private System.Windows.Forms.RadioButton externalLinkBtn;
        private System.Windows.Forms.TextBox fileNameFixPartTxtBox;
        private System.Windows.Forms.OpenFileDialog externalLinkOpenFileDialog;
        private System.Windows.Forms.Button rectangleSelectBtn;
        private System.Windows.Forms.Label separatorLbl;
        private System.Windows.Forms.TextBox fileNameCustomPartTxtBox;
        private System.Windows.Forms.Button externalEditBtn;
        private System.Windows.Forms.RadioButton currentImageBtn;
        private System.Windows.Forms.RadioButton generalExternalDataBtn;
        private System.Windows.Forms.OpenFileDialog generalExternalOpenFileDialog;
        private System.Windows.Forms.CheckBox renameGeneralFileExtensionChckBox;
        private System.Windows.Forms.RadioButton navigationRadioBtn;
        private System.Windows.Forms.TextBox textInfoTxtBox;
        private System.Windows.Forms.Label textInfoLbl;
        private System.Windows.Forms.GroupBox addedLinksGroupBox;
        private System.Windows.Forms.ComboBox nextLinkTypeComboBox;
        private System.Windows.Forms.Button addNextLinkBtn;
        private System.Windows.Forms.ComboBox linkToRemoveComboBox;
        private System.Windows.Forms.Button removeSelectedLinkBtn;
        private System.Windows.Forms.OpenFileDialog linkFileOpenFileDialog;
    }
}
