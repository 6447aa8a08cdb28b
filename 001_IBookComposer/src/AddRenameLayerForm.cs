/*
 * Dialog that collects a layer name and a numeric layer ID, and closes with DialogResult.OK from
 * its button. The parameterless constructor offers a spinner from 11 to 1000 for a new layer. The
 * other constructor pins the spinner to an existing ID and disables it. After ShowDialog returns,
 * callers read LayerID and layerNameTxtBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using pdftron.PDF;

namespace IBookComposer
{
    internal class AddRenameLayerForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label nameLbl;
        internal System.Windows.Forms.TextBox layerNameTxtBox;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown layerIDNumericUpDown;

        /// <summary>
        /// Updated only by ValueChanged, which the designer wires after setting the first value.
        /// </summary>
        private int layerID;

        internal int LayerID
        {
            // Reads the spinner directly instead of the layerID field, so the result holds even if
            // ValueChanged never fired.
            get { return (int)layerIDNumericUpDown.Value; }
        }

        /// <summary>
        /// Initializes the form.
        /// </summary>
        internal AddRenameLayerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the form.
        /// </summary>
        internal AddRenameLayerForm(int id)
        {
            InitializeComponent();
            // The spinner only shows the layer's own ID here, which may lie below the range offered
            // for new layers (a new book's layer has ID 1).
            layerIDNumericUpDown.Minimum = Math.Min(id, layerIDNumericUpDown.Minimum);
            // An id above the designer Maximum of 1000 makes this assignment throw
            // ArgumentOutOfRangeException. For example, id 1 first lowers Minimum to 1, and Value
            // then becomes 1.
            layerIDNumericUpDown.Value = id;
            layerIDNumericUpDown.Enabled = false;
        }

        private void layerIDNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            layerID = (int)layerIDNumericUpDown.Value;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddRenameLayerForm));
            this.nameLbl = new System.Windows.Forms.Label();
            this.layerNameTxtBox = new System.Windows.Forms.TextBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.layerIDNumericUpDown = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.layerIDNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // nameLbl
            // 
            resources.ApplyResources(this.nameLbl, "nameLbl");
            this.nameLbl.Name = "nameLbl";
            // 
            // layerNameTxtBox
            // 
            resources.ApplyResources(this.layerNameTxtBox, "layerNameTxtBox");
            this.layerNameTxtBox.Name = "layerNameTxtBox";
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // layerIDNumericUpDown
            // 
            resources.ApplyResources(this.layerIDNumericUpDown, "layerIDNumericUpDown");
            this.layerIDNumericUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.layerIDNumericUpDown.Minimum = new decimal(new int[] { 11, 0, 0, 0 });
            this.layerIDNumericUpDown.Name = "layerIDNumericUpDown";
            this.layerIDNumericUpDown.Value = new decimal(new int[] { 11, 0, 0, 0 });
            this.layerIDNumericUpDown.ValueChanged += new System.EventHandler(this.layerIDNumericUpDown_ValueChanged);
            // 
            // AddRenameLayerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layerIDNumericUpDown);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.layerNameTxtBox);
            this.Controls.Add(this.nameLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AddRenameLayerForm";
            ((System.ComponentModel.ISupportInitialize)(this.layerIDNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
