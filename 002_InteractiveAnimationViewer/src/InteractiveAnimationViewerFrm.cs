/*
 * Shows a borderless window that plays the movie named by the first argument in a flash control
 * under a toolbar. The zoom buttons change the shared AnimationManager.Scale and reapply it to the
 * control. The close button opens a MenuDialog whose PlayNewGame event reloads the same movie.
 * Dragging the toolbar moves the whole window through the IViewerSettings.MovingWholeForm flag,
 * which is set on mouse down and cleared on mouse up.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace InteractiveAnimationViewer
{//-----------------------------------------------------------------------------   
    /// <summary>
    /// Hlavné okno prehrávača: hra (args[0]) v Flash kontrole, nástrojová lišta hore.
    /// </summary>
    class InteractiveAnimationViewerFrm : Form
    {
        // krok zväčšenia / zmenšenia
        private const double ScaleStep = 0.25;

        private IContainer components = null;
        private GradientToolStrip toolStrip;
        private ToolStripButton zoomInBtn;
        private ToolStripButton zoomOutBtn;
        private ToolStripButton normalBtn;
        private ToolStripButton helpBtn;
        private ToolStripButton closeBtn;
        private ToolStripButton minimizeBtn;
        private CustomShockwaveFlash flash;

        private string moviePath;
        /// <summary>
        /// Cursor position inside the toolbar when the button was pressed, in toolbar coordinates.
        /// </summary>
        private Point movingStart;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The client height is the 32-pixel toolbar plus the 600-pixel flash area plus one border
        /// width above and one below.
        /// </summary>
        private void InitializeComponent()
        {
            toolStrip = new GradientToolStrip();
            zoomInBtn = new ToolStripButton(Properties.Resources.zoom_in);
            zoomOutBtn = new ToolStripButton(Properties.Resources.zoom_out);
            normalBtn = new ToolStripButton(Properties.Resources.normal);
            helpBtn = new ToolStripButton(Properties.Resources.help);
            closeBtn = new ToolStripButton(Properties.Resources.window_close);
            minimizeBtn = new ToolStripButton(Properties.Resources.minimize);
            flash = new CustomShockwaveFlash();
            toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            toolStrip.AutoSize = false;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.ImageScalingSize = new Size(24, 24);
            toolStrip.Size = new Size(824, 32);
            toolStrip.Items.AddRange(new ToolStripItem[] { zoomInBtn, zoomOutBtn, normalBtn, helpBtn, closeBtn, minimizeBtn });
            toolStrip.Paint += new PaintEventHandler(toolStrip_Paint);
            toolStrip.MouseDown += new MouseEventHandler(toolStrip_MouseDown);
            toolStrip.MouseMove += new MouseEventHandler(toolStrip_MouseMove);
            toolStrip.MouseUp += new MouseEventHandler(toolStrip_MouseUp);
            zoomInBtn.ToolTipText = "Zväčšiť";
            zoomInBtn.Click += new EventHandler(zoomInBtn_Click);
            zoomOutBtn.ToolTipText = "Zmenšiť";
            zoomOutBtn.Click += new EventHandler(zoomOutBtn_Click);
            normalBtn.ToolTipText = "Normálna veľkosť";
            normalBtn.Click += new EventHandler(normalBtn_Click);
            helpBtn.ToolTipText = "Pomocník";
            helpBtn.Click += new EventHandler(helpBtn_Click);
            closeBtn.Alignment = ToolStripItemAlignment.Right;
            closeBtn.ToolTipText = "Zavrieť";
            closeBtn.Click += new EventHandler(closeBtn_Click);
            minimizeBtn.Alignment = ToolStripItemAlignment.Right;
            minimizeBtn.ToolTipText = "Minimalizovať";
            minimizeBtn.Click += new EventHandler(minimizeBtn_Click);
            // 
            // flash
            // 
            flash.Location = new Point((int)IViewerSettings.BorderWidth, 32 + (int)IViewerSettings.BorderWidth);
            flash.Size = new Size(800, 600);
            // 
            // InteractiveAnimationViewerFrm
            // 
            this.ClientSize = new Size(824, 32 + 600 + 2 * (int)IViewerSettings.BorderWidth);
            this.Controls.Add(flash);
            this.Controls.Add(toolStrip);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "InteractiveAnimationViewerFrm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Interaktívna animácia";
            // Mono places a right-aligned button by its width before the layout: a second layout keeps close and minimize inside the strip.
            toolStrip.ResumeLayout(true);
            toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        internal InteractiveAnimationViewerFrm(string[] args)
            : base()
        {
            this.InitializeComponent();
            // Only args[0] is used; with no arguments the window opens without a movie and the
            // toolbar shows no name.
            if (args.Length > 0)
            {
                this.moviePath = args[0];
                this.PlayGame();
            }
        }

        /// <summary>
        /// Nahrá hru a spustí ju; chýbajúci súbor nechá okno prázdne.
        /// </summary>
        private void PlayGame()
        {
            // Load returning false leaves the control untouched; otherwise the current shared
            // scale, which may already differ from 1, is applied before playing.
            if (AnimationManager.Load(flash, moviePath))
            {
                AnimationManager.SetScale(flash, AnimationManager.Scale);
                AnimationManager.Play(flash);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The gradient runs diagonally from the top-left to the bottom-right of the client
            // area, and the brush is disposed after the single fill.
            LinearGradientBrush backgroundBrush = new LinearGradientBrush(ClientRectangle,
                IViewerSettings.GradientStartColor, IViewerSettings.GradientEndColor, LinearGradientMode.ForwardDiagonal);
            e.Graphics.FillRectangle(backgroundBrush, ClientRectangle);
            backgroundBrush.Dispose();
        }

        private void toolStrip_Paint(object sender, PaintEventArgs e)
        {
            // názov hry
            if (moviePath != null)
                e.Graphics.DrawString(Path.GetFileNameWithoutExtension(moviePath), IViewerSettings.GameNameFont,
                    IViewerSettings.GameNameBrush, IViewerSettings.GameNamePoint);
        }

        private void zoomInBtn_Click(object sender, EventArgs e)
        {
            // There is no upper limit: each click adds 0.25, so 1 becomes 1.25 and then 1.5.
            AnimationManager.Scale += ScaleStep;
            AnimationManager.SetScale(flash, AnimationManager.Scale);
        }

        private void zoomOutBtn_Click(object sender, EventArgs e)
        {
            // The scale never drops below 0.25: from 0.5 one click gives 0.25, and further clicks
            // do nothing because 0.25 is not greater than 0.25.
            if (AnimationManager.Scale > ScaleStep)
            {
                AnimationManager.Scale -= ScaleStep;
                AnimationManager.SetScale(flash, AnimationManager.Scale);
            }
        }

        private void normalBtn_Click(object sender, EventArgs e)
        {
            AnimationManager.Scale = 1;
            AnimationManager.SetScale(flash, AnimationManager.Scale);
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the help file with its associated program; the caught exceptions are
                // ignored, so a missing file or a failed start leaves the viewer running without a
                // message.
                Process.Start(IViewerSettings.HelpFilePath);
            }
            catch (ObjectDisposedException) { }
            catch (System.ComponentModel.Win32Exception) { }
            catch (FileNotFoundException) { }
            catch (InvalidOperationException) { }
        }

        private void minimizeBtn_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            // Each click creates a new dialog, centres it over this window and shows it modeless
            // with this form as its owner.
            MenuDialog menu = new MenuDialog();
            menu.PlayNewGame += new EventHandler<EventArgs>(menu_PlayNewGame);
            menu.Location = new Point(this.Left + (this.Width - menu.Width) / 2, this.Top + (this.Height - menu.Height) / 2);
            menu.Show(this);
        }

        private void menu_PlayNewGame(object sender, EventArgs e)
        {
            // Reloads the same moviePath rather than asking for a new file.
            this.PlayGame();
        }

        // posúvanie celého okna ťahaním za lištu
        private void toolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            IViewerSettings.MovingWholeForm = true;
            movingStart = e.Location;
        }

        private void toolStrip_MouseMove(object sender, MouseEventArgs e)
        {
            if (IViewerSettings.MovingWholeForm)
                this.Location = new Point(this.Left + e.X - movingStart.X, this.Top + e.Y - movingStart.Y);
        }

        private void toolStrip_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the flag stops later mouse moves over the toolbar from dragging the window.
            IViewerSettings.MovingWholeForm = false;
        }
    }
}
