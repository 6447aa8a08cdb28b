namespace IBookComposer.Presentation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Windows.Forms;

    partial class NavigationDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox eanTxtBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox pageNrTxtBox;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button externalPdfBtn;
        private System.Windows.Forms.OpenFileDialog pdfOpenFileDialog;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(NavigationDialog));

            this.label1 = new System.Windows.Forms.Label();
            this.eanTxtBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pageNrTxtBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.externalPdfBtn = new System.Windows.Forms.Button();
            this.pdfOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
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
            this.externalPdfBtn.BackgroundImage =
                global::IBookComposer.Properties.Resources.pdf_ico;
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
            // NavigationDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.externalPdfBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.pageNrTxtBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.eanTxtBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "NavigationDialog";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NavigationDialog_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
