/*
 * Tool window that shows and edits a corner's X and Y in two text boxes. The owner pushes
 * coordinates in with UpdateValues, which stores them and displays them with two decimals in the
 * current culture. When the user presses Enter in a box or leaves it, the text is parsed back with
 * the same culture and the stored value is replaced. CornerValuesChanged is then raised with both
 * current coordinates. Text that fails to parse is replaced by the last good value, and no event
 * is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IBookComposer.Data.PresentationEdition;
using IBookComposer.Data;

namespace IBookComposer.Presentation
{
    internal class SetCornerParamsForm : Form
    {
        /// <summary>
        /// Last accepted coordinates; a text box may hold an uncommitted edit until Enter or Leave.
        /// </summary>
        double xLocation;
        double yLocation;

        private System.ComponentModel.IContainer components = null;
        private Label xLbl;
        private Label yLbl;
        private TextBox xTxtBox;
        private TextBox yTxtBox;

        #region Members

        /// <summary>
        /// Gets the X position of the corner.
        /// </summary>
        internal double XLocation
        {
            get { return xLocation; }
        }

        /// <summary>
        /// Gets the Y position of the corner.
        /// </summary>
        internal double YLocation
        {
            get { return yLocation; }
        }
        #endregion

        internal event EventHandler<CornerValuesEventArgs> CornerValuesChanged;

        protected virtual void OnCornerValuesChanged(CornerValuesEventArgs e)
        {
            // Raises the event only when at least one handler is attached.
            if (CornerValuesChanged != null)
                CornerValuesChanged(this, e);
        }

        internal SetCornerParamsForm()
        {
            InitializeComponent();
        }

        internal void UpdateValues(double xLocation, double yLocation)
        {
            // Setting Text raises neither Leave nor KeyPress, so pushing values in never fires
            // CornerValuesChanged back to the owner.
            this.xLocation = xLocation;
            this.yLocation = yLocation;
            xTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", this.xLocation);
            yTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", this.yLocation);
        }

        #region Event handling
        private void xTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the carriage return from Enter commits; other keys are left to normal typing.
            if (e.KeyChar == '\r')
            {
                try
                {
                    // Parsing uses the same culture as the display, so 12,50 shown under a
                    // comma-decimal culture parses back to 12.5.
                    xLocation = double.Parse(xTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    CornerValuesEventArgs ee = new CornerValuesEventArgs(xLocation, yLocation);
                    OnCornerValuesChanged(ee);
                }
                catch (FormatException)
                {
                    // Restores the last accepted X; typing abc shows the previous value again with
                    // two decimals.
                    xTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", xLocation);
                }
            }
        }

        /// <summary>
        /// Leave re-parses even after Enter has committed, so leaving the box raises the event a
        /// second time with the same values.
        /// </summary>
        private void xTxtBox_Leave(object sender, EventArgs e)
        {
            try
            {
                xLocation = double.Parse(xTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                CornerValuesEventArgs ee = new CornerValuesEventArgs(xLocation, yLocation);
                OnCornerValuesChanged(ee);
            }
            catch (FormatException)
            {
                xTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", xLocation);
            }
        }

        private void yTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Mirrors the X handler for Y and sends the stored X alongside the new Y.
            if (e.KeyChar == '\r')
            {
                try
                {
                    yLocation = double.Parse(yTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                    CornerValuesEventArgs ee = new CornerValuesEventArgs(xLocation, yLocation);
                    OnCornerValuesChanged(ee);
                }
                catch (FormatException)
                {
                    yTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", yLocation);
                }
            }
        }

        /// <summary>
        /// Like xTxtBox_Leave, this raises the event on every exit, even when the value is
        /// unchanged.
        /// </summary>
        private void yTxtBox_Leave(object sender, EventArgs e)
        {
            try
            {
                yLocation = double.Parse(yTxtBox.Text, System.Globalization.CultureInfo.CurrentCulture);
                CornerValuesEventArgs ee = new CornerValuesEventArgs(xLocation, yLocation);
                OnCornerValuesChanged(ee);
            }
            catch (FormatException)
            {
                yTxtBox.Text = String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2}", yLocation);
            }
        }
        #endregion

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetCornerParamsForm));
            this.xLbl = new System.Windows.Forms.Label();
            this.yLbl = new System.Windows.Forms.Label();
            this.xTxtBox = new System.Windows.Forms.TextBox();
            this.yTxtBox = new System.Windows.Forms.TextBox();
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
            // SetCornerParamsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.yTxtBox);
            this.Controls.Add(this.xTxtBox);
            this.Controls.Add(this.yLbl);
            this.Controls.Add(this.xLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SetCornerParamsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
