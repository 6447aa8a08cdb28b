using IBookComposer.Logic;
using IBookComposer.Data;
using IBookComposer.Properties;
using System.Drawing.Text;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using pdftron.PDF;
using pdftron.Common;

namespace IBookComposer.Presentation
{
    partial class PDFViewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PDFViewComponent pdfView;
        private ContextMenuStrip btnContextMenuStrip;
        private ToolStripMenuItem fileNameToolStripMenuItem;
        private ToolStripMenuItem deleteBtnToolStripMenuItem;
        private ToolStripTextBox textInfoBtnTxtBox;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem addNextToolStripMenuItem;
        private OpenFileDialog linkFileOpenFileDialog;
        private ToolStripComboBox addedLinksToolStripComboBox;
        private ToolStripMenuItem removeAddedLinkToolStripMenuItem;
        private Timer circlesDrawTimer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try 
                {
                    pdfView.Close();
                    pdfDoc.Close();
                }
                catch (Exception) { }

                if (components != null)
                {
                    components.Dispose();
                }
                // Mono's ContextMenuStrip does not join components (see PDFViewComponent.Dispose).
                btnContextMenuStrip.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFViewForm));
            this.btnContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textInfoBtnTxtBox = new System.Windows.Forms.ToolStripTextBox();
            this.deleteBtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addNextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addedLinksToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.removeAddedLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkFileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.circlesDrawTimer = new System.Windows.Forms.Timer(this.components);
            this.btnContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnContextMenuStrip
            // 
            this.btnContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNameToolStripMenuItem,
            this.textInfoBtnTxtBox,
            this.deleteBtnToolStripMenuItem,
            this.toolStripSeparator1,
            this.addNextToolStripMenuItem,
            this.addedLinksToolStripComboBox,
            this.removeAddedLinkToolStripMenuItem});
            this.btnContextMenuStrip.Name = "btnContextMenuStrip";
            resources.ApplyResources(this.btnContextMenuStrip, "btnContextMenuStrip");
            // 
            // fileNameToolStripMenuItem
            // 
            this.fileNameToolStripMenuItem.Name = "fileNameToolStripMenuItem";
            resources.ApplyResources(this.fileNameToolStripMenuItem, "fileNameToolStripMenuItem");
            // 
            // textInfoBtnTxtBox
            // 
            this.textInfoBtnTxtBox.AutoToolTip = true;
            resources.ApplyResources(this.textInfoBtnTxtBox, "textInfoBtnTxtBox");
            this.textInfoBtnTxtBox.Name = "textInfoBtnTxtBox";
            this.textInfoBtnTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textInfoBtnTxtBox_KeyPress);
            // 
            // deleteBtnToolStripMenuItem
            // 
            this.deleteBtnToolStripMenuItem.Name = "deleteBtnToolStripMenuItem";
            resources.ApplyResources(this.deleteBtnToolStripMenuItem, "deleteBtnToolStripMenuItem");
            this.deleteBtnToolStripMenuItem.Click += new System.EventHandler(this.deleteBtnToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // addNextToolStripMenuItem
            // 
            this.addNextToolStripMenuItem.Name = "addNextToolStripMenuItem";
            resources.ApplyResources(this.addNextToolStripMenuItem, "addNextToolStripMenuItem");
            this.addNextToolStripMenuItem.Click += new System.EventHandler(this.addNextToolStripMenuItem_Click);
            // 
            // addedLinksToolStripComboBox
            // 
            this.addedLinksToolStripComboBox.Name = "addedLinksToolStripComboBox";
            resources.ApplyResources(this.addedLinksToolStripComboBox, "addedLinksToolStripComboBox");
            // 
            // removeAddedLinkToolStripMenuItem
            // 
            this.removeAddedLinkToolStripMenuItem.Name = "removeAddedLinkToolStripMenuItem";
            resources.ApplyResources(this.removeAddedLinkToolStripMenuItem, "removeAddedLinkToolStripMenuItem");
            this.removeAddedLinkToolStripMenuItem.Click += new System.EventHandler(this.removeAddedLinkToolStripMenuItem_Click);
            // 
            // circlesDrawTimer
            // 
            this.circlesDrawTimer.Interval = 10;
            this.circlesDrawTimer.Tick += new System.EventHandler(this.circlesDrawTimer_Tick);
            // 
            // PDFViewForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PDFViewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.PDFViewFrm_Load);
            this.btnContextMenuStrip.ResumeLayout(false);
            this.btnContextMenuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
