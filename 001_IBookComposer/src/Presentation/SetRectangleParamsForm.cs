/*
 * Tool window that shows and edits a rectangle's X, Y, width and height in four text boxes. The
 * owner calls UpdateValues to store all four numbers and show them with two decimals in the
 * current culture. Pressing Enter in a box, or leaving it, parses that box's text with the same
 * culture and replaces only that one stored value. ValuesChanged is then raised with all four
 * current numbers. On unparseable text the box reverts to the last good value and nothing is
 * raised. No range check is made, so zero or negative sizes pass through as typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IBookComposer.Data.PresentationEdition;

namespace IBookComposer.Presentation
{
    internal class SetRectangleParamsForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label xLbl;
        private Label yLbl;
        private Label wLbl;
        private Label hLbl;
        private TextBox xTxtBox;
        private TextBox yTxtBox;
        private TextBox wTxtBox;
        private TextBox hTxtBox;

        /// <summary>
        /// Last accepted values; the event always sends all four, so a handler receives the
        /// untouched ones unchanged.
        /// </summary>
        double xLocation;
        double yLocation;
        double rectWidth;
        double rectHeight;

        /// <summary>
        /// Gets the X position of the rectangle.
        /// </summary>
        internal double XLocation
        {
            get { return xLocation; }
        }

        /// <summary>
        /// Gets the Y position of the rectangle.
        /// </summary>
        internal double YLocation
        {
            get { return yLocation; }
        }

        /// <summary>
        /// Gets the width of the rectangle.
        /// </summary>
        internal double RectWidth
        {
            get { return rectWidth; }
        }

        /// <summary>
        /// Gets the height of the rectangle.
        /// </summary>
        internal double RectHeight
        {
            get { return rectHeight; }
        }

        /// <summary>
        /// Carries the full rectangle on every edit, not just the field that changed.
        /// </summary>
        internal event EventHandler<RectangleValuesEventArgs> ValuesChanged;

        protected virtual void OnValuesChanged(RectangleValuesEventArgs e)
        {
            // Raises the event only when at least one handler is attached.
            if (ValuesChanged != null)
                ValuesChanged(this, e);
        }

        internal SetRectangleParamsForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetRectangleParamsForm));
            this.xLbl = new System.Windows.Forms.Label();
            this.yLbl = new System.Windows.Forms.Label();
            this.wLbl = new System.Windows.Forms.Label();
            this.hLbl = new System.Windows.Forms.Label();
            this.xTxtBox = new System.Windows.Forms.TextBox();
            this.yTxtBox = new System.Windows.Forms.TextBox();
            this.wTxtBox = new System.Windows.Forms.TextBox();
            this.hTxtBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // xLbl
            // 
            resources.ApplyResources(this.xLbl, "xLbl");
            this.xLbl.Name = "xLbl";
            // 
            // yLbl
            // 
            resources.ApplyResources(this.yLbl, "yLbl");
            this.yLbl.Name = "yLbl";
            // 
            // wLbl
            // 
            resources.ApplyResources(this.wLbl, "wLbl");
            this.wLbl.Name = "wLbl";
            // 
            // hLbl
            // 
            resources.ApplyResources(this.hLbl, "hLbl");
            this.hLbl.Name = "hLbl";
            // 
            // xTxtBox
            // 
            resources.ApplyResources(this.xTxtBox, "xTxtBox");
            this.xTxtBox.Name = "xTxtBox";
            this.xTxtBox.Leave += new System.EventHandler(this.xTxtBox_Leave);
            this.xTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.xTxtBox_KeyPress);
            // 
            // yTxtBox
            // 
            resources.ApplyResources(this.yTxtBox, "yTxtBox");
            this.yTxtBox.Name = "yTxtBox";
            this.yTxtBox.Leave += new System.EventHandler(this.yTxtBox_Leave);
            this.yTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.yTxtBox_KeyPress);
            // 
            // wTxtBox
            // 
            resources.ApplyResources(this.wTxtBox, "wTxtBox");
            this.wTxtBox.Name = "wTxtBox";
            this.wTxtBox.Leave += new System.EventHandler(this.wTxtBox_Leave);
            this.wTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.wTxtBox_KeyPress);
            // 
            // hTxtBox
            // 
            resources.ApplyResources(this.hTxtBox, "hTxtBox");
            this.hTxtBox.Name = "hTxtBox";
            this.hTxtBox.Leave += new System.EventHandler(this.hTxtBox_Leave);
            this.hTxtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.hTxtBox_KeyPress);
            // 
            // SetRectangleParamsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hTxtBox);
            this.Controls.Add(this.wTxtBox);
            this.Controls.Add(this.yTxtBox);
            this.Controls.Add(this.xTxtBox);
            this.Controls.Add(this.hLbl);
            this.Controls.Add(this.wLbl);
            this.Controls.Add(this.yLbl);
            this.Controls.Add(this.xLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "SetRectangleParamsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Setting Text raises neither Leave nor KeyPress, so this push never fires ValuesChanged
        /// back to the owner.
        /// </summary>
        internal void UpdateValues(double xLocation, double yLocation, double rectWidth, double rectHeight)
        {
            this.xLocation = xLocation;
            this.yLocation = yLocation;
            this.rectWidth = rectWidth;
            this.rectHeight = rectHeight;
            xTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", this.xLocation);
            yTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", this.yLocation);
            wTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", this.rectWidth);
            hTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", this.rectHeight);
        }

        #region Event handling
        /// <summary>
        /// Only the carriage return from Enter commits; other keys are left to normal typing.
        /// </summary>
        private void xTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                try
                {
                    // Example: with stored values 10, 20, 30, 40 and the text 15 in the X box, the
                    // event carries 15, 20, 30, 40.
                    xLocation = double.Parse(xTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                    OnValuesChanged(ee);
                }
                catch (FormatException)
                {
                    // Restores the last accepted X with two decimals; the other three values stay
                    // as they were.
                    xTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", xLocation);
                }
            }
        }

        /// <summary>
        /// Leave re-parses after an Enter commit as well, so one edit can raise the event twice
        /// with identical values.
        /// </summary>
        private void xTxtBox_Leave(object sender, EventArgs e)
        {
            try
            {
                xLocation = double.Parse(xTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                OnValuesChanged(ee);
            }
            catch (FormatException)
            {
                xTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", xLocation);
            }
        }

        /// <summary>
        /// Same commit-on-Enter logic as for X, applied to Y.
        /// </summary>
        private void yTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                try
                {
                    yLocation = double.Parse(yTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                    OnValuesChanged(ee);
                }
                catch (FormatException)
                {
                    yTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", yLocation);
                }
            }
        }

        /// <summary>
        /// Same commit-on-leave logic as for X, applied to Y.
        /// </summary>
        private void yTxtBox_Leave(object sender, EventArgs e)
        {
            try
            {
                yLocation = double.Parse(yTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                OnValuesChanged(ee);
            }
            catch (FormatException)
            {
                yTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", yLocation);
            }
        }

        /// <summary>
        /// Commits width only; a typed 0 or -5 parses and is raised as given.
        /// </summary>
        private void wTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                try
                {
                    rectWidth = double.Parse(wTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                    OnValuesChanged(ee);
                }
                catch (FormatException)
                {
                    wTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", rectWidth);
                }
            }
        }

        /// <summary>
        /// Commits width on leaving; a failed parse leaves the stored width unchanged.
        /// </summary>
        private void wTxtBox_Leave(object sender, EventArgs e)
        {
            try
            {
                rectWidth = double.Parse(wTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                OnValuesChanged(ee);
            }
            catch (FormatException)
            {
                wTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", rectWidth);
            }
        }

        /// <summary>
        /// Commits height only, with the same lack of range check as width.
        /// </summary>
        private void hTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                try
                {
                    rectHeight = double.Parse(hTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                    OnValuesChanged(ee);
                }
                catch (FormatException)
                {
                    hTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", rectHeight);
                }
            }
        }

        /// <summary>
        /// Last of the eight handlers; each pair differs only in which text box and field it reads
        /// and writes.
        /// </summary>
        private void hTxtBox_Leave(object sender, EventArgs e)
        {
            try
            {
                rectHeight = double.Parse(hTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                RectangleValuesEventArgs ee = new RectangleValuesEventArgs(xLocation, yLocation, rectWidth, rectHeight);
                OnValuesChanged(ee);
            }
            catch (FormatException)
            {
                hTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", rectHeight);
            }
        }
        #endregion
    }
}
