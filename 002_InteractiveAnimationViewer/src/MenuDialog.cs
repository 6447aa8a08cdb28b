/*
 * A borderless, always-on-top menu with image buttons that restart play, hand control to a
 * separate menu or dictionary program, or shut everything down. Restarting raises PlayNewGame and
 * closes only this dialog. Every other click starts the named program from this program's folder
 * if no process of that name runs, or else messages the running one through UnmanagedMethods. It
 * then closes the Owner form, so Owner must be set before the dialog is shown. Each image button
 * shows a hand cursor on enter and an arrow on leave.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace InteractiveAnimationViewer
{
    class MenuDialog : Form
    {
        /// <summary>
        /// Dispose releases this container only when it is non-null; InitializeComponent never
        /// assigns it.
        /// </summary>
        private IContainer components = null;
        private PictureBox closePictureBox;
        private PictureBox nadpisPictureBox;
        private PictureBox backgroundPictureBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the picture buttons at fixed positions on a 660x380 client area and wires each
        /// clickable one to Click, MouseEnter and MouseLeave. BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout bracket the setup so that layout runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            backgroundPictureBox = new System.Windows.Forms.PictureBox();
            nadpisPictureBox = new System.Windows.Forms.PictureBox();
            closePictureBox = new System.Windows.Forms.PictureBox();
            playAgainPictureBox = new System.Windows.Forms.PictureBox();
            anotherGamePictureBox = new System.Windows.Forms.PictureBox();
            endOfWorkPictureBox = new System.Windows.Forms.PictureBox();
            showDictionaryPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(backgroundPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(nadpisPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(closePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(playAgainPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(anotherGamePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(endOfWorkPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(showDictionaryPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // backgroundPictureBox
            // 
            backgroundPictureBox.BackColor = System.Drawing.Color.Transparent;
            backgroundPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.postava;
            backgroundPictureBox.Location = new System.Drawing.Point(-28, 18);
            backgroundPictureBox.Name = "backgroundPictureBox";
            backgroundPictureBox.Size = new System.Drawing.Size(337, 340);
            backgroundPictureBox.TabIndex = 7;
            backgroundPictureBox.TabStop = false;
            // 
            // nadpisPictureBox
            // 
            nadpisPictureBox.BackColor = System.Drawing.Color.Transparent;
            nadpisPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.nadpis;
            nadpisPictureBox.Location = new System.Drawing.Point(330, 63);
            nadpisPictureBox.Name = "nadpisPictureBox";
            nadpisPictureBox.Size = new System.Drawing.Size(308, 35);
            nadpisPictureBox.TabIndex = 6;
            nadpisPictureBox.TabStop = false;
            // 
            // closePictureBox
            // 
            closePictureBox.BackColor = System.Drawing.Color.Transparent;
            closePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.close;
            closePictureBox.Location = new System.Drawing.Point(618, 12);
            closePictureBox.Name = "closePictureBox";
            closePictureBox.Size = new System.Drawing.Size(20, 20);
            closePictureBox.TabIndex = 5;
            closePictureBox.TabStop = false;
            closePictureBox.MouseLeave += new System.EventHandler(closePictureBox_MouseLeave);
            closePictureBox.Click += new System.EventHandler(closePictureBox_Click);
            closePictureBox.MouseEnter += new System.EventHandler(closePictureBox_MouseEnter);
            // 
            // playAgainPictureBox
            // 
            playAgainPictureBox.BackColor = System.Drawing.Color.Transparent;
            playAgainPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.playAgain;
            playAgainPictureBox.Location = new System.Drawing.Point(282, 153);
            playAgainPictureBox.Name = "playAgainPictureBox";
            playAgainPictureBox.Size = new System.Drawing.Size(356, 36);
            playAgainPictureBox.TabIndex = 8;
            playAgainPictureBox.TabStop = false;
            playAgainPictureBox.MouseLeave += new System.EventHandler(playAgainPictureBox_MouseLeave);
            playAgainPictureBox.Click += new System.EventHandler(playAgainPictureBox_Click);
            playAgainPictureBox.MouseEnter += new System.EventHandler(playAgainPictureBox_MouseEnter);
            // 
            // anotherGamePictureBox
            // 
            anotherGamePictureBox.BackColor = System.Drawing.Color.Transparent;
            anotherGamePictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.anotherGame;
            anotherGamePictureBox.Location = new System.Drawing.Point(282, 205);
            anotherGamePictureBox.Name = "anotherGamePictureBox";
            anotherGamePictureBox.Size = new System.Drawing.Size(356, 36);
            anotherGamePictureBox.TabIndex = 9;
            anotherGamePictureBox.TabStop = false;
            anotherGamePictureBox.MouseLeave += new System.EventHandler(anotherGamePictureBox_MouseLeave);
            anotherGamePictureBox.Click += new System.EventHandler(anotherGamePictureBox_Click);
            anotherGamePictureBox.MouseEnter += new System.EventHandler(anotherGamePictureBox_MouseEnter);
            // 
            // endOfWorkPictureBox
            // 
            endOfWorkPictureBox.BackColor = System.Drawing.Color.Transparent;
            endOfWorkPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.endOfWork;
            endOfWorkPictureBox.Location = new System.Drawing.Point(282, 308);
            endOfWorkPictureBox.Name = "endOfWorkPictureBox";
            endOfWorkPictureBox.Size = new System.Drawing.Size(356, 36);
            endOfWorkPictureBox.TabIndex = 10;
            endOfWorkPictureBox.TabStop = false;
            endOfWorkPictureBox.MouseLeave += new System.EventHandler(endOfWorkPictureBox_MouseLeave);
            endOfWorkPictureBox.Click += new System.EventHandler(endOfWorkPictureBox_Click);
            endOfWorkPictureBox.MouseEnter += new System.EventHandler(endOfWorkPictureBox_MouseEnter);
            // 
            // showDictionaryPictureBox
            // 
            showDictionaryPictureBox.BackColor = System.Drawing.Color.Transparent;
            showDictionaryPictureBox.Image = global::InteractiveAnimationViewer.Properties.Resources.slovnik;
            showDictionaryPictureBox.Location = new System.Drawing.Point(282, 257);
            showDictionaryPictureBox.Name = "showDictionaryPictureBox";
            showDictionaryPictureBox.Size = new System.Drawing.Size(356, 36);
            showDictionaryPictureBox.TabIndex = 11;
            showDictionaryPictureBox.TabStop = false;
            showDictionaryPictureBox.MouseLeave += new System.EventHandler(showDictionaryPictureBox_MouseLeave);
            showDictionaryPictureBox.Click += new System.EventHandler(showDictionaryPictureBox_Click);
            showDictionaryPictureBox.MouseEnter += new System.EventHandler(showDictionaryPictureBox_MouseEnter);
            // 
            // MenuDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gold;
            this.ClientSize = new System.Drawing.Size(660, 380);
            this.ControlBox = false;
            this.Controls.Add(showDictionaryPictureBox);
            this.Controls.Add(endOfWorkPictureBox);
            this.Controls.Add(anotherGamePictureBox);
            this.Controls.Add(playAgainPictureBox);
            this.Controls.Add(backgroundPictureBox);
            this.Controls.Add(nadpisPictureBox);
            this.Controls.Add(closePictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MenuDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "NotFoundDialog";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(backgroundPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(nadpisPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(closePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(playAgainPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(anotherGamePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(endOfWorkPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(showDictionaryPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private PictureBox playAgainPictureBox;
        private PictureBox anotherGamePictureBox;
        private PictureBox endOfWorkPictureBox;
        private PictureBox showDictionaryPictureBox;

        /// <summary>
        /// Raised by the play-again image before the dialog closes.
        /// </summary>
        internal event EventHandler<EventArgs> PlayNewGame;

        protected virtual void OnPlayNewGame(EventArgs e)
        {
            // Copying to a local first stops a handler that unsubscribes between the null check
            // and the call from causing a NullReferenceException.
            EventHandler<EventArgs> handler = PlayNewGame;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal MenuDialog()
            : base()
        {
            this.InitializeComponent();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // An angle of 180 runs the gradient right to left, so the first colour lies on the
            // right edge of ClientRectangle.
            LinearGradientBrush backgroundBrush = new LinearGradientBrush(
                ClientRectangle,
                Color.FromArgb(243, 224, 37),
                Color.FromArgb(237, 126, 26),
                180);

            e.Graphics.FillRectangle(backgroundBrush, ClientRectangle);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
            backgroundBrush.Dispose();
        }

        /// <summary>
        /// Launches app plus ".exe" from the program's base directory with paramToSend as its
        /// argument, but only if no process with that name is running. A missing or unstartable
        /// executable ends in one of the empty catches, so the click silently does nothing.
        /// </summary>
        private void StartApp(string app, string paramToSend)
        {
            Process[] processes = Process.GetProcessesByName(app);
            //if not found, open another app.
            if (processes.Length <= 0)
            {
                try
                {
                    // Start the process.
                    // The executable is expected in this program's own folder, named app plus
                    // ".exe".
                    string applicationPath = AppDomain.CurrentDomain.BaseDirectory
                       + app + ".exe";

                    ProcessStartInfo startInfo =
                        new ProcessStartInfo(applicationPath, paramToSend);
                    Process.Start(startInfo);

                    Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }
                catch (ObjectDisposedException) { }
                catch (System.ComponentModel.Win32Exception) { }
                catch (ArgumentException) { }
                catch (InvalidOperationException) { }
            }
        }

        private void closePictureBox_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void closePictureBox_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void closePictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void closeAllBtn_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void playAgainPictureBox_Click(object sender, EventArgs e)
        {
            // The event fires before Close, so handlers run while the dialog is still open.
            this.OnPlayNewGame(new EventArgs());
            this.Close();
        }

        private void playAgainPictureBox_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void playAgainPictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void anotherGamePictureBox_Click(object sender, EventArgs e)
        {
            // If the menu program is not running, it is started with "GamesMainForm" as its
            // argument; otherwise the same word is sent to the running instance. The Owner is
            // closed in both cases.
            Process[] processes = Process.GetProcessesByName(IViewerSettings.MenuProcessName);
            //pro start prohlizece 
            if (processes.Length <= 0)
            {
                StartApp(IViewerSettings.MenuProcessName, "GamesMainForm");
            }
            else
            {
                UnmanagedMethods um = new UnmanagedMethods();
                um.SendWord(IViewerSettings.MenuProcessName, "GamesMainForm");
            }

            //zavre viewer
            this.Owner.Close();
        }

        private void anotherGamePictureBox_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void anotherGamePictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void showDictionaryPictureBox_Click(object sender, EventArgs e)
        {
            // Follows the same pattern for the dictionary, except that a running instance is only
            // brought to the front instead of receiving "first_part".
            Process[] processes = Process.GetProcessesByName(IViewerSettings.DictionaryProcessName);
            //pro start prohlizece 
            if (processes.Length <= 0)
            {
                StartApp(IViewerSettings.DictionaryProcessName, "first_part");
            }
            else
            {
                UnmanagedMethods um = new UnmanagedMethods();
                um.BringAppToForward(IViewerSettings.DictionaryProcessName);
            }

            //zavre viewer
            this.Owner.Close();
        }

        private void showDictionaryPictureBox_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void showDictionaryPictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void endOfWorkPictureBox_Click(object sender, EventArgs e)
        {
            // Ends the whole suite: a running dictionary gets WM_CLOSE and a running menu program
            // gets "close_all". Each is checked separately, so either one may be absent.
            Process[] processes = Process.GetProcessesByName(IViewerSettings.DictionaryProcessName);
            if (processes.Length > 0)
            {
                UnmanagedMethods um = new UnmanagedMethods();
                um.SendEvent(IViewerSettings.DictionaryProcessName, UnmanagedMethods.WM_CLOSE);
            }
            processes = Process.GetProcessesByName(IViewerSettings.MenuProcessName);
            if (processes.Length > 0)
            {
                UnmanagedMethods um = new UnmanagedMethods();
                um.SendWord(IViewerSettings.MenuProcessName, "close_all");
            }


            //zavre prehravac
            this.Owner.Close();
        }

        private void endOfWorkPictureBox_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void endOfWorkPictureBox_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }
    }
}
