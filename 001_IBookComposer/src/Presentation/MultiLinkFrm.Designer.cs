namespace IBookComposer.Presentation
{
    internal partial class MultiLinkFrm
    {
        /// <summary>
        /// Kontejner komponent formu.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Časovač, po jehož uplynutí se form zavře.
        /// </summary>
        private System.Windows.Forms.Timer displayedTimeTimer;

        /// <summary>
        /// Uvolní použité prostředky.
        /// </summary>
        /// <param name="disposing">true, pokud se mají uvolnit spravované prostředky.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicializace prvků formu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.displayedTimeTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // displayedTimeTimer
            // 
            this.displayedTimeTimer.Interval = 5000;
            this.displayedTimeTimer.Tick += new System.EventHandler(this.displayedTimeTimer_Tick);
            // 
            // MultiLinkFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Red;
            this.ClientSize = new System.Drawing.Size(250, 20);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(150, 20);
            this.Name = "MultiLinkFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "TextInfoFrm";
            this.Shown += new System.EventHandler(this.MultiLinkFrm_Shown);
            this.ResumeLayout(false);
        }
    }
}
