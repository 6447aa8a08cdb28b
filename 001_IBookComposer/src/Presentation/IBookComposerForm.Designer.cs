using Microsoft.Win32;
namespace IBookComposer.Presentation
{
    partial class IBookComposerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.OpenFileDialog bookOpenFileDialog;
        private System.Windows.Forms.OpenFileDialog licenseOpenFileDialog;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem newBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layersToolStripMenuItem;
        private MouseHookComponent mouseHook;
        private System.Windows.Forms.PictureBox themesPictureBox;
        private System.Windows.Forms.PictureBox abecedaPictureBox;
        private System.Windows.Forms.PictureBox gamesPictureBox;
        private System.Windows.Forms.PictureBox zoomInPictureBox;
        private System.Windows.Forms.PictureBox zoomOutPictureBox;
        private System.Windows.Forms.PictureBox fitPagePictureBox;
        private System.Windows.Forms.PictureBox firstPictureBox;
        private System.Windows.Forms.PictureBox prevPictureBox;
        private System.Windows.Forms.PictureBox nextPictureBox;
        private System.Windows.Forms.PictureBox lastPictureBox;
        private System.Windows.Forms.PictureBox searchPictureBox;
        private System.Windows.Forms.PictureBox closePictureBox;
        private System.Windows.Forms.TextBox searchTxtBox;
        private System.Windows.Forms.Label numberOfPagesLbl;
        private System.Windows.Forms.TextBox pageSetTxtBox;
        private System.Windows.Forms.PictureBox separator1PictureBox;
        private System.Windows.Forms.PictureBox separator2PictureBox;
        private System.Windows.Forms.PictureBox separator3PictureBox;
        private System.Windows.Forms.PictureBox minimizePictureBox;
        private System.Windows.Forms.ToolTip buttonsToolTip;        
        private System.Windows.Forms.PictureBox helpPictureBox;

        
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IBookComposerForm));
            this.mouseHook = new MouseHookComponent(this.components);
            this.bookOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.licenseOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.newBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.themesPictureBox = new System.Windows.Forms.PictureBox();
            this.abecedaPictureBox = new System.Windows.Forms.PictureBox();
            this.gamesPictureBox = new System.Windows.Forms.PictureBox();
            this.zoomInPictureBox = new System.Windows.Forms.PictureBox();
            this.zoomOutPictureBox = new System.Windows.Forms.PictureBox();
            this.fitPagePictureBox = new System.Windows.Forms.PictureBox();
            this.firstPictureBox = new System.Windows.Forms.PictureBox();
            this.prevPictureBox = new System.Windows.Forms.PictureBox();
            this.nextPictureBox = new System.Windows.Forms.PictureBox();
            this.lastPictureBox = new System.Windows.Forms.PictureBox();
            this.searchPictureBox = new System.Windows.Forms.PictureBox();
            this.closePictureBox = new System.Windows.Forms.PictureBox();
            this.searchTxtBox = new System.Windows.Forms.TextBox();
            this.numberOfPagesLbl = new System.Windows.Forms.Label();
            this.pageSetTxtBox = new System.Windows.Forms.TextBox();
            this.separator1PictureBox = new System.Windows.Forms.PictureBox();
            this.separator2PictureBox = new System.Windows.Forms.PictureBox();
            this.separator3PictureBox = new System.Windows.Forms.PictureBox();
            this.minimizePictureBox = new System.Windows.Forms.PictureBox();
            this.buttonsToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.themesPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.abecedaPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gamesPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomInPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomOutPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fitPagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prevPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.separator1PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.separator2PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.separator3PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimizePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bookOpenFileDialog
            // 
            this.bookOpenFileDialog.DefaultExt = "wcb";
            resources.ApplyResources(this.bookOpenFileDialog, "bookOpenFileDialog");
            // 
            // licenseOpenFileDialog
            // 
            resources.ApplyResources(this.licenseOpenFileDialog, "licenseOpenFileDialog");
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newBookToolStripMenuItem,
            this.openBookToolStripMenuItem,
            this.closeBookToolStripMenuItem,
            this.layersToolStripMenuItem});
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Visible = false;
            // 
            // newBookToolStripMenuItem
            // 
            this.newBookToolStripMenuItem.Name = "newBookToolStripMenuItem";
            this.newBookToolStripMenuItem.Text = "Nová učebnica...";
            this.newBookToolStripMenuItem.Click += new System.EventHandler(this.newBookToolStripMenuItem_Click);
            // 
            // openBookToolStripMenuItem
            // 
            this.openBookToolStripMenuItem.Name = "openBookToolStripMenuItem";
            this.openBookToolStripMenuItem.Text = "Otvoriť učebnicu...";
            this.openBookToolStripMenuItem.Click += new System.EventHandler(this.openToolStripBtn_Click);
            // 
            // closeBookToolStripMenuItem
            // 
            this.closeBookToolStripMenuItem.Name = "closeBookToolStripMenuItem";
            this.closeBookToolStripMenuItem.Text = "Zavrieť učebnicu";
            this.closeBookToolStripMenuItem.Click += new System.EventHandler(this.closeBookToolStripMenuItem_Click);
            // 
            // layersToolStripMenuItem
            // 
            this.layersToolStripMenuItem.Name = "layersToolStripMenuItem";
            this.layersToolStripMenuItem.Text = "Vrstvy...";
            this.layersToolStripMenuItem.Click += new System.EventHandler(this.layersToolStripMenuItem_Click);
            // 
            // themesPictureBox
            // 
            this.themesPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.themesPictureBox.Image = global::IBookComposer.Properties.Resources.tematicka_cast_navigace;
            resources.ApplyResources(this.themesPictureBox, "themesPictureBox");
            this.themesPictureBox.Name = "themesPictureBox";
            this.themesPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.themesPictureBox, resources.GetString("themesPictureBox.ToolTip"));
            this.themesPictureBox.MouseLeave += new System.EventHandler(this.themesPictureBox_MouseLeave);
            this.themesPictureBox.Click += new System.EventHandler(this.themesPictureBox_Click);
            this.themesPictureBox.MouseEnter += new System.EventHandler(this.themesPictureBox_MouseEnter);
            // 
            // abecedaPictureBox
            // 
            this.abecedaPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.abecedaPictureBox.Image = global::IBookComposer.Properties.Resources.abecedni_cast_navigace;
            resources.ApplyResources(this.abecedaPictureBox, "abecedaPictureBox");
            this.abecedaPictureBox.Name = "abecedaPictureBox";
            this.abecedaPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.abecedaPictureBox, resources.GetString("abecedaPictureBox.ToolTip"));
            this.abecedaPictureBox.MouseLeave += new System.EventHandler(this.abecedaPictureBox_MouseLeave);
            this.abecedaPictureBox.Click += new System.EventHandler(this.abecedaPictureBox_Click);
            this.abecedaPictureBox.MouseEnter += new System.EventHandler(this.abecedaPictureBox_MouseEnter);
            // 
            // gamesPictureBox
            // 
            this.gamesPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.gamesPictureBox.Image = global::IBookComposer.Properties.Resources.hry_navigace;
            resources.ApplyResources(this.gamesPictureBox, "gamesPictureBox");
            this.gamesPictureBox.Name = "gamesPictureBox";
            this.gamesPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.gamesPictureBox, resources.GetString("gamesPictureBox.ToolTip"));
            this.gamesPictureBox.MouseLeave += new System.EventHandler(this.gamesPictureBox_MouseLeave);
            this.gamesPictureBox.Click += new System.EventHandler(this.gamesPictureBox_Click);
            this.gamesPictureBox.MouseEnter += new System.EventHandler(this.gamesPictureBox_MouseEnter);
            // 
            // zoomInPictureBox
            // 
            this.zoomInPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.zoomInPictureBox.Image = global::IBookComposer.Properties.Resources.zoom_in;
            resources.ApplyResources(this.zoomInPictureBox, "zoomInPictureBox");
            this.zoomInPictureBox.Name = "zoomInPictureBox";
            this.zoomInPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.zoomInPictureBox, resources.GetString("zoomInPictureBox.ToolTip"));
            this.zoomInPictureBox.MouseLeave += new System.EventHandler(this.zoomInPictureBox_MouseLeave);
            this.zoomInPictureBox.Click += new System.EventHandler(this.zoomInPictureBox_Click);
            this.zoomInPictureBox.MouseEnter += new System.EventHandler(this.zoomInPictureBox_MouseEnter);
            // 
            // zoomOutPictureBox
            // 
            this.zoomOutPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.zoomOutPictureBox.Image = global::IBookComposer.Properties.Resources.zoom_out;
            resources.ApplyResources(this.zoomOutPictureBox, "zoomOutPictureBox");
            this.zoomOutPictureBox.Name = "zoomOutPictureBox";
            this.zoomOutPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.zoomOutPictureBox, resources.GetString("zoomOutPictureBox.ToolTip"));
            this.zoomOutPictureBox.MouseLeave += new System.EventHandler(this.zoomOutPictureBox_MouseLeave);
            this.zoomOutPictureBox.Click += new System.EventHandler(this.zoomOutPictureBox_Click);
            this.zoomOutPictureBox.MouseEnter += new System.EventHandler(this.zoomOutPictureBox_MouseEnter);
            // 
            // fitPagePictureBox
            // 
            this.fitPagePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.fitPagePictureBox.Image = global::IBookComposer.Properties.Resources.facing;
            resources.ApplyResources(this.fitPagePictureBox, "fitPagePictureBox");
            this.fitPagePictureBox.Name = "fitPagePictureBox";
            this.fitPagePictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.fitPagePictureBox, resources.GetString("fitPagePictureBox.ToolTip"));
            this.fitPagePictureBox.MouseLeave += new System.EventHandler(this.fitPagePictureBox_MouseLeave);
            this.fitPagePictureBox.Click += new System.EventHandler(this.fitPagePictureBox_Click);
            this.fitPagePictureBox.MouseEnter += new System.EventHandler(this.fitPagePictureBox_MouseEnter);
            // 
            // firstPictureBox
            // 
            this.firstPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.firstPictureBox.Image = global::IBookComposer.Properties.Resources.first;
            resources.ApplyResources(this.firstPictureBox, "firstPictureBox");
            this.firstPictureBox.Name = "firstPictureBox";
            this.firstPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.firstPictureBox, resources.GetString("firstPictureBox.ToolTip"));
            this.firstPictureBox.MouseLeave += new System.EventHandler(this.firstPictureBox_MouseLeave);
            this.firstPictureBox.Click += new System.EventHandler(this.firstPictureBox_Click);
            this.firstPictureBox.MouseEnter += new System.EventHandler(this.firstPictureBox_MouseEnter);
            // 
            // prevPictureBox
            // 
            this.prevPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.prevPictureBox.Image = global::IBookComposer.Properties.Resources.prev;
            resources.ApplyResources(this.prevPictureBox, "prevPictureBox");
            this.prevPictureBox.Name = "prevPictureBox";
            this.prevPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.prevPictureBox, resources.GetString("prevPictureBox.ToolTip"));
            this.prevPictureBox.MouseLeave += new System.EventHandler(this.prevPictureBox_MouseLeave);
            this.prevPictureBox.Click += new System.EventHandler(this.prevPictureBox_Click);
            this.prevPictureBox.MouseEnter += new System.EventHandler(this.prevPictureBox_MouseEnter);
            // 
            // nextPictureBox
            // 
            this.nextPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.nextPictureBox.Image = global::IBookComposer.Properties.Resources.next;
            resources.ApplyResources(this.nextPictureBox, "nextPictureBox");
            this.nextPictureBox.Name = "nextPictureBox";
            this.nextPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.nextPictureBox, resources.GetString("nextPictureBox.ToolTip"));
            this.nextPictureBox.MouseLeave += new System.EventHandler(this.nextPictureBox_MouseLeave);
            this.nextPictureBox.Click += new System.EventHandler(this.nextPictureBox_Click);
            this.nextPictureBox.MouseEnter += new System.EventHandler(this.nextPictureBox_MouseEnter);
            // 
            // lastPictureBox
            // 
            this.lastPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.lastPictureBox.Image = global::IBookComposer.Properties.Resources.last;
            resources.ApplyResources(this.lastPictureBox, "lastPictureBox");
            this.lastPictureBox.Name = "lastPictureBox";
            this.lastPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.lastPictureBox, resources.GetString("lastPictureBox.ToolTip"));
            this.lastPictureBox.MouseLeave += new System.EventHandler(this.lastPictureBox_MouseLeave);
            this.lastPictureBox.Click += new System.EventHandler(this.lastPictureBox_Click);
            this.lastPictureBox.MouseEnter += new System.EventHandler(this.lastPictureBox_MouseEnter);
            // 
            // searchPictureBox
            // 
            this.searchPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.searchPictureBox.Image = global::IBookComposer.Properties.Resources.search;
            resources.ApplyResources(this.searchPictureBox, "searchPictureBox");
            this.searchPictureBox.Name = "searchPictureBox";
            this.searchPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.searchPictureBox, resources.GetString("searchPictureBox.ToolTip"));
            this.searchPictureBox.MouseLeave += new System.EventHandler(this.searchPictureBox_MouseLeave);
            this.searchPictureBox.Click += new System.EventHandler(this.searchPictureBox_Click);
            this.searchPictureBox.MouseEnter += new System.EventHandler(this.searchPictureBox_MouseEnter);
            // 
            // closePictureBox
            // 
            resources.ApplyResources(this.closePictureBox, "closePictureBox");
            this.closePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.closePictureBox.Image = global::IBookComposer.Properties.Resources.close;
            this.closePictureBox.Name = "closePictureBox";
            this.closePictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.closePictureBox, resources.GetString("closePictureBox.ToolTip"));
            this.closePictureBox.MouseLeave += new System.EventHandler(this.closePictureBox_MouseLeave);
            this.closePictureBox.Click += new System.EventHandler(this.closePictureBox_Click);
            this.closePictureBox.MouseEnter += new System.EventHandler(this.closePictureBox_MouseEnter);
            // 
            // searchTxtBox
            // 
            resources.ApplyResources(this.searchTxtBox, "searchTxtBox");
            this.searchTxtBox.Name = "searchTxtBox";
            this.buttonsToolTip.SetToolTip(this.searchTxtBox, resources.GetString("searchTxtBox.ToolTip"));
            this.searchTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchTxtBox_KeyPress);
            // 
            // numberOfPagesLbl
            // 
            resources.ApplyResources(this.numberOfPagesLbl, "numberOfPagesLbl");
            this.numberOfPagesLbl.BackColor = System.Drawing.Color.Transparent;
            this.numberOfPagesLbl.ForeColor = System.Drawing.Color.White;
            this.numberOfPagesLbl.Name = "numberOfPagesLbl";
            // 
            // pageSetTxtBox
            // 
            resources.ApplyResources(this.pageSetTxtBox, "pageSetTxtBox");
            this.pageSetTxtBox.ForeColor = System.Drawing.Color.Black;
            this.pageSetTxtBox.Name = "pageSetTxtBox";
            this.buttonsToolTip.SetToolTip(this.pageSetTxtBox, resources.GetString("pageSetTxtBox.ToolTip"));
            this.pageSetTxtBox.Click += new System.EventHandler(this.pageSetTxtBox_Click);
            this.pageSetTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pageSetTxtBox_KeyPress);
            // 
            // separator1PictureBox
            // 
            this.separator1PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.separator1PictureBox.Image = global::IBookComposer.Properties.Resources.separator;
            resources.ApplyResources(this.separator1PictureBox, "separator1PictureBox");
            this.separator1PictureBox.Name = "separator1PictureBox";
            this.separator1PictureBox.TabStop = false;
            // 
            // separator2PictureBox
            // 
            this.separator2PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.separator2PictureBox.Image = global::IBookComposer.Properties.Resources.separator;
            resources.ApplyResources(this.separator2PictureBox, "separator2PictureBox");
            this.separator2PictureBox.Name = "separator2PictureBox";
            this.separator2PictureBox.TabStop = false;
            // 
            // separator3PictureBox
            // 
            this.separator3PictureBox.BackColor = System.Drawing.Color.Transparent;
            this.separator3PictureBox.Image = global::IBookComposer.Properties.Resources.separator;
            resources.ApplyResources(this.separator3PictureBox, "separator3PictureBox");
            this.separator3PictureBox.Name = "separator3PictureBox";
            this.separator3PictureBox.TabStop = false;
            // 
            // minimizePictureBox
            // 
            resources.ApplyResources(this.minimizePictureBox, "minimizePictureBox");
            this.minimizePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.minimizePictureBox.Image = global::IBookComposer.Properties.Resources.minimize;
            this.minimizePictureBox.Name = "minimizePictureBox";
            this.minimizePictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.minimizePictureBox, resources.GetString("minimizePictureBox.ToolTip"));
            this.minimizePictureBox.MouseLeave += new System.EventHandler(this.minimizePictureBox_MouseLeave);
            this.minimizePictureBox.Click += new System.EventHandler(this.minimizePictureBox_Click);
            this.minimizePictureBox.MouseEnter += new System.EventHandler(this.minimizePictureBox_MouseEnter);
            // 
            // buttonsToolTip
            // 
            this.buttonsToolTip.AutoPopDelay = 3000;
            this.buttonsToolTip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(202)))), ((int)(((byte)(12)))));
            this.buttonsToolTip.ForeColor = System.Drawing.Color.White;
            this.buttonsToolTip.InitialDelay = 1500;
            this.buttonsToolTip.IsBalloon = true;
            this.buttonsToolTip.ReshowDelay = 500;
            // 
            // helpPictureBox
            // 
            resources.ApplyResources(this.helpPictureBox, "helpPictureBox");
            this.helpPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.helpPictureBox.Image = global::IBookComposer.Properties.Resources.help;
            this.helpPictureBox.Name = "helpPictureBox";
            this.helpPictureBox.TabStop = false;
            this.buttonsToolTip.SetToolTip(this.helpPictureBox, resources.GetString("helpPictureBox.ToolTip"));
            this.helpPictureBox.MouseLeave += new System.EventHandler(this.helpPictureBox_MouseLeave);
            this.helpPictureBox.Click += new System.EventHandler(this.helpPictureBox_Click);
            this.helpPictureBox.MouseEnter += new System.EventHandler(this.helpPictureBox_MouseEnter);
            // 
            // IBookComposerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.helpPictureBox);
            this.Controls.Add(this.minimizePictureBox);
            this.Controls.Add(this.separator3PictureBox);
            this.Controls.Add(this.separator2PictureBox);
            this.Controls.Add(this.separator1PictureBox);
            this.Controls.Add(this.pageSetTxtBox);
            this.Controls.Add(this.numberOfPagesLbl);
            this.Controls.Add(this.searchTxtBox);
            this.Controls.Add(this.closePictureBox);
            this.Controls.Add(this.searchPictureBox);
            this.Controls.Add(this.lastPictureBox);
            this.Controls.Add(this.nextPictureBox);
            this.Controls.Add(this.prevPictureBox);
            this.Controls.Add(this.firstPictureBox);
            this.Controls.Add(this.fitPagePictureBox);
            this.Controls.Add(this.zoomOutPictureBox);
            this.Controls.Add(this.zoomInPictureBox);
            this.Controls.Add(this.gamesPictureBox);
            this.Controls.Add(this.abecedaPictureBox);
            this.Controls.Add(this.themesPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = "IBookComposerForm";
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Load += new System.EventHandler(this.IBookComposer_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.IBookComposerForm_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.themesPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.abecedaPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gamesPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomInPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomOutPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fitPagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prevPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.separator1PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.separator2PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.separator3PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimizePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
