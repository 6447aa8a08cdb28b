namespace IBookComposer.Presentation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using System.Drawing;
    using IBookComposer.Properties;

    partial class NotFoundDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer closeTimer;
        private System.Windows.Forms.PictureBox closeRPictureBox;
        private System.Windows.Forms.PictureBox closeLPictureBox;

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
            this.components = new System.ComponentModel.Container();
            this.closeTimer = new System.Windows.Forms.Timer(this.components);
            this.closeRPictureBox = new System.Windows.Forms.PictureBox();
            this.closeLPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.closeRPictureBox))
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeLPictureBox))
                .BeginInit();
            this.SuspendLayout();

            // closeTimer
            this.closeTimer.Enabled = true;
            this.closeTimer.Interval = 12000;
            this.closeTimer.Tick +=
                new System.EventHandler(this.closeTimer_Tick);

            // closeRPictureBox
            this.closeRPictureBox.BackColor = Color.Transparent;
            this.closeRPictureBox.Image = Resources.close_white;
            this.closeRPictureBox.Location = new System.Drawing.Point(633, 162);
            this.closeRPictureBox.Name = "closeRPictureBox";
            this.closeRPictureBox.Size = new System.Drawing.Size(35, 34);
            this.closeRPictureBox.TabIndex = 1;
            this.closeRPictureBox.TabStop = false;
            this.closeRPictureBox.MouseLeave +=
                new System.EventHandler(this.closePictureBox_MouseLeave);
            this.closeRPictureBox.Click +=
                new System.EventHandler(this.closePictureBox_Click);
            this.closeRPictureBox.MouseEnter +=
                new System.EventHandler(this.closePictureBox_MouseEnter);

            // closeLPictureBox
            this.closeLPictureBox.BackColor = Color.Transparent;
            this.closeLPictureBox.Image = Resources.close_white;
            this.closeLPictureBox.Location = new System.Drawing.Point(4, 162);
            this.closeLPictureBox.Name = "closeLPictureBox";
            this.closeLPictureBox.Size = new System.Drawing.Size(35, 34);
            this.closeLPictureBox.TabIndex = 2;
            this.closeLPictureBox.TabStop = false;
            this.closeLPictureBox.MouseLeave +=
                new System.EventHandler(this.closePictureBox_MouseLeave);
            this.closeLPictureBox.Click +=
                new System.EventHandler(this.closePictureBox_Click);
            this.closeLPictureBox.MouseEnter +=
                new System.EventHandler(this.closePictureBox_MouseEnter);

            // NotFoundDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gold;
            this.ClientSize = new System.Drawing.Size(673, 200);
            this.ControlBox = false;
            this.Controls.Add(this.closeLPictureBox);
            this.Controls.Add(this.closeRPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotFoundDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NotFoundDialog";
            this.Shown += new System.EventHandler(this.NotFoundDialog_Shown);
            this.KeyPress +=
                new System.Windows.Forms.KeyPressEventHandler(
                    this.NotFoundDialog_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.closeRPictureBox))
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeLPictureBox))
                .EndInit();

            this.ResumeLayout(false);
        }
    }
}
