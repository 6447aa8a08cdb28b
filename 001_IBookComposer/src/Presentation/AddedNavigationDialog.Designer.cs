using System;
using System.Windows.Forms;
using System.Globalization;

using System.ComponentModel;
using System.Drawing;


namespace IBookComposer.Presentation
{
    partial class AddedNavigationDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private Label label1;
        private TextBox eanTxtBox;
        private Label label2;
        private TextBox pageNrTxtBox;
        private Button okBtn;
        private Button cancelBtn;
        private Button externalPdfBtn;
        private OpenFileDialog pdfOpenFileDialog;
        private TextBox textInfoTxtBox;
       
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddedNavigationDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.eanTxtBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pageNrTxtBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.externalPdfBtn = new System.Windows.Forms.Button();
            this.pdfOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.textInfoTxtBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // eanTxtBox
            // 
            resources.ApplyResources(this.eanTxtBox, "eanTxtBox");
            this.eanTxtBox.Name = "eanTxtBox";
            this.eanTxtBox.TextChanged += new System.EventHandler(this.eanTxtBox_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pageNrTxtBox
            // 
            resources.ApplyResources(this.pageNrTxtBox, "pageNrTxtBox");
            this.pageNrTxtBox.Name = "pageNrTxtBox";
            this.pageNrTxtBox.TextChanged += new System.EventHandler(this.pageNrTxtBox_TextChanged);
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // externalPdfBtn
            // 
            this.externalPdfBtn.BackgroundImage = global::IBookComposer.Properties.Resources.pdf_ico;
            resources.ApplyResources(this.externalPdfBtn, "externalPdfBtn");
            this.externalPdfBtn.Name = "externalPdfBtn";
            this.externalPdfBtn.UseVisualStyleBackColor = true;
            this.externalPdfBtn.Click += new System.EventHandler(this.externalPdfBtn_Click);
            // 
            // pdfOpenFileDialog
            // 
            this.pdfOpenFileDialog.DefaultExt = "pdf";
            resources.ApplyResources(this.pdfOpenFileDialog, "pdfOpenFileDialog");
            // 
            // textInfoTxtBox
            // 
            resources.ApplyResources(this.textInfoTxtBox, "textInfoTxtBox");
            this.textInfoTxtBox.Name = "textInfoTxtBox";
            // 
            // AddedNavigationDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textInfoTxtBox);
            this.Controls.Add(this.externalPdfBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.pageNrTxtBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.eanTxtBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "AddedNavigationDialog";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NavigationDialog_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        internal int PageNR { get { return pageNR; } }
        internal string LinkEan { get { return linkEan; } }
        internal string PdfPath { get { return pdfPath; } }
        internal string TextInfo { get { return textInfo; } }
    }
}
