/*
 * Borderless notice for a word that was not found: it paints a gradient background with the
 * message text, plays the configured not-found sound once shown, and closes on Escape, a click on
 * either close image, or the designer's 12-second timer.
 */
namespace IBookComposer.Presentation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using IBookComposer.Logic;

    /// <summary>
    /// Windows, which appears if word could not be found in dictionary
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class NotFoundDialog : Form
    {
        internal NotFoundDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Paint background
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Angle 90 runs the gradient downward over the whole client area, white at the top to
            // gold at the bottom.
            LinearGradientBrush br =
                new LinearGradientBrush(
                    this.ClientRectangle,
                    Color.FromArgb(255, 255, 255),
                    Color.FromArgb(255, 204, 0),
                    90);

            e.Graphics.FillRectangle(br, this.ClientRectangle);

            ControlPaint.DrawBorder3D(
                e.Graphics,
                this.ClientRectangle, Border3DStyle.Raised);
            br.Dispose();

            // Fonts are created and disposed on every background paint; the text sits at fixed
            // pixel positions sized for the fixed 673×200 client area.
            Font titleFont = new Font("Arial CE", 18);
            Font mainFont = new Font("Arial CE", 14);

            e.Graphics.DrawString(
                "Slovo sa nenašlo. Napísal/la si ho správne?",
                titleFont, Brushes.Black, new PointF(30, 50));

            e.Graphics.DrawString(
                "Ak áno, a napriek tomu nebolo nájdené," +
                " tak sa v slovníku nenachádza.",
                mainFont, Brushes.Black, new PointF(32, 100));

            e.Graphics.DrawString(
                "Zapíš si ho do svojho zoznamu na voľnů linajku v knihe.",
                mainFont, Brushes.Black, new PointF(60, 125));
            titleFont.Dispose();
            mainFont.Dispose();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            // The timer is enabled from construction, so the dialog closes itself after its
            // interval even without user input.
            this.Close();
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void closePictureBox_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void NotFoundDialog_Shown(object sender, EventArgs e)
        {
            // PlayAudio waits for playback to end, so this handler blocks the UI thread for the
            // length of the sound; clicks, keys and timer ticks are handled only afterwards.
            PlayNotFoundSound();
        }

        private void NotFoundDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is on, so Escape reaches the form whichever control has focus.
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
        }

        private void PlayNotFoundSound()
        {
            MultimediaDataLoader multimediaLoader =
                MultimediaDataLoader.MultimediaDataLoaderInstance;
            // Stops any sound still playing on the shared loader before the not-found sound
            // starts.
            multimediaLoader.StopAudio();
            multimediaLoader.PlayAudio(
                IBsettings.NotFoundSound);
        }

        private void closePictureBox_MouseEnter(object sender, EventArgs e)
        {
            // A hand cursor over the close images marks them as clickable.
            this.Cursor = Cursors.Hand;
        }

        private void closePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
    }
}
