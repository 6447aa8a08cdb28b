namespace IBookComposer.Presentation
{
    internal partial class ImageSelectionForm
    {
        /// <summary>
        /// Kontejner komponent formu.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            // The picture boxes show copies of the images (CreatePictureBox), which go with the form.
            if (disposing)
            {
                foreach (System.Windows.Forms.Control control in this.Controls)
                {
                    System.Windows.Forms.PictureBox pictureBox = control as System.Windows.Forms.PictureBox;
                    if (pictureBox != null && pictureBox.Image != null)
                        pictureBox.Image.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicializace prvků formu.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSelectionForm));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ImageSelectionForm";
            this.ResumeLayout(false);
        }
    }
}
