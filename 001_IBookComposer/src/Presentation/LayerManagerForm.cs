/*
 * Tool window over a LayerManager. It lists the layers in a checked list, where each check mark
 * reflects the layer's visibility, and shows the active layer's name in the status strip. On load
 * it asks the manager to fetch layers and then rebuilds the list. The rename, lock and export
 * handlers turn the selected list index into a LayerEvidence by matching LayerDepth. Rename and
 * lock edit that object and raise LayerToChange. Export calls the manager's ExportLayer, and the
 * manager's progress events move the progress bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IBookComposer.Data;
using IBookComposer.Logic;

namespace IBookComposer.Presentation
{
    internal class LayerManagerForm : Form
    {
        private IContainer components;
        private CheckedListBox layersEvidenceCheckedListBox;
        private Button addLayerBtn;
        private Button removeLayerBtn;
        private Button renameLayerBtn;
        private Button lockLayerBtn;
        private Button selectLayerBtn;
        private StatusStrip activeLayerStatusStrip;
        private ToolStripStatusLabel actualLayerNumberToolStripStatusLabel;
        private ToolStripStatusLabel activeLayerToolStripStatusLabel;
        private Button exportLayerBtn;
        private FolderBrowserDialog extractDestFolderBrowserDialog;
        private ProgressBar exportLayerProgressBar;

        /// <summary>
        /// Source of LayersEvidence and ActiveLayerID, and target of ExportLayer; supplied by the
        /// caller of the constructor.
        /// </summary>
        private LayerManager layerManager;

        #region Fabric methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="layerManager">LayerManager object that comunicate this class with my view form</param>
        internal LayerManagerForm(LayerManager layerManager)
        {
            this.InitializeComponent();

            this.layerManager = layerManager;
            // Progress reported by the manager while ExportLayer runs reaches this form through
            // this subscription.
            this.layerManager.ExportLayerProgress += new System.EventHandler<ProgressEventArgs>(this.layerManager_ExportLayerProgress);
        }

        /// <summary>
        /// Releases the resources used by this form
        /// </summary>
        /// <param name="disposing">true - when is suitable to dispose this form, false - another else</param>
        protected override void Dispose(bool disposing)
        {
            // components is not assigned in InitializeComponent, so it is disposed only if
            // something else set it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initial set up of graphical objects on form
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerManagerForm));
            this.layersEvidenceCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.addLayerBtn = new System.Windows.Forms.Button();
            this.removeLayerBtn = new System.Windows.Forms.Button();
            this.renameLayerBtn = new System.Windows.Forms.Button();
            this.lockLayerBtn = new System.Windows.Forms.Button();
            this.selectLayerBtn = new System.Windows.Forms.Button();
            this.activeLayerStatusStrip = new System.Windows.Forms.StatusStrip();
            this.actualLayerNumberToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.activeLayerToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.exportLayerBtn = new System.Windows.Forms.Button();
            this.extractDestFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.exportLayerProgressBar = new System.Windows.Forms.ProgressBar();
            this.activeLayerStatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // layersEvidenceCheckedListBox
            // 
            resources.ApplyResources(this.layersEvidenceCheckedListBox, "layersEvidenceCheckedListBox");
            this.layersEvidenceCheckedListBox.FormattingEnabled = true;
            this.layersEvidenceCheckedListBox.Name = "layersEvidenceCheckedListBox";
            // 
            // addLayerBtn
            // 
            resources.ApplyResources(this.addLayerBtn, "addLayerBtn");
            this.addLayerBtn.Name = "addLayerBtn";
            this.addLayerBtn.UseVisualStyleBackColor = true;
            // 
            // removeLayerBtn
            // 
            resources.ApplyResources(this.removeLayerBtn, "removeLayerBtn");
            this.removeLayerBtn.Name = "removeLayerBtn";
            this.removeLayerBtn.UseVisualStyleBackColor = true;
            // 
            // renameLayerBtn
            // 
            resources.ApplyResources(this.renameLayerBtn, "renameLayerBtn");
            this.renameLayerBtn.Name = "renameLayerBtn";
            this.renameLayerBtn.UseVisualStyleBackColor = true;
            this.renameLayerBtn.Click += new System.EventHandler(renameLayerBtn_Click);
            // 
            // lockLayerBtn
            // 
            resources.ApplyResources(this.lockLayerBtn, "lockLayerBtn");
            this.lockLayerBtn.Name = "lockLayerBtn";
            this.lockLayerBtn.UseVisualStyleBackColor = true;
            this.lockLayerBtn.Click += new System.EventHandler(lockLayerBtn_Click);
            // 
            // activeLayerStatusStrip
            // 
            this.activeLayerStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.actualLayerNumberToolStripStatusLabel,
            this.activeLayerToolStripStatusLabel});
            resources.ApplyResources(this.activeLayerStatusStrip, "activeLayerStatusStrip");
            this.activeLayerStatusStrip.Name = "activeLayerStatusStrip";
            // 
            // actualLayerNumberToolStripStatusLabel
            // 
            resources.ApplyResources(this.actualLayerNumberToolStripStatusLabel, "actualLayerNumberToolStripStatusLabel");
            this.actualLayerNumberToolStripStatusLabel.Name = "actualLayerNumberToolStripStatusLabel";
            // 
            // activeLayerToolStripStatusLabel
            // 
            resources.ApplyResources(this.activeLayerToolStripStatusLabel, "activeLayerToolStripStatusLabel");
            this.activeLayerToolStripStatusLabel.Margin = new System.Windows.Forms.Padding(20, 3, 0, 2);
            this.activeLayerToolStripStatusLabel.Name = "activeLayerToolStripStatusLabel";
            // 
            // exportLayerBtn
            // 
            resources.ApplyResources(this.exportLayerBtn, "exportLayerBtn");
            this.exportLayerBtn.Name = "exportLayerBtn";
            this.exportLayerBtn.UseVisualStyleBackColor = true;
            this.exportLayerBtn.Click += new System.EventHandler(exportLayerBtn_Click);
            // 
            // exportLayerProgressBar
            // 
            resources.ApplyResources(this.exportLayerProgressBar, "exportLayerProgressBar");
            this.exportLayerProgressBar.Maximum = 300;
            this.exportLayerProgressBar.Name = "exportLayerProgressBar";
            // 
            // LayerManagerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exportLayerProgressBar);
            this.Controls.Add(this.exportLayerBtn);
            this.Controls.Add(this.activeLayerStatusStrip);
            this.Controls.Add(this.selectLayerBtn);
            this.Controls.Add(this.lockLayerBtn);
            this.Controls.Add(this.renameLayerBtn);
            this.Controls.Add(this.removeLayerBtn);
            this.Controls.Add(this.addLayerBtn);
            this.Controls.Add(this.layersEvidenceCheckedListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "LayerManagerForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.LayerManagerFrm_Load);
            this.activeLayerStatusStrip.ResumeLayout(false);
            this.activeLayerStatusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after a rename or a lock toggle, carrying the LayerEvidence that was just edited.
        /// </summary>
        internal event EventHandler<LayerChangeEventArgs> LayerToChange;

        protected virtual void OnLayerToChange(LayerChangeEventArgs e)
        {
            // Copying the delegate first means that a handler unsubscribing between the null check
            // and the call cannot cause a null invocation.
            EventHandler<LayerChangeEventArgs> temp = LayerToChange;

            if (temp != null)
            {
                temp(this, e);
            }
        }

        internal event EventHandler<LayerChangeEventArgs> LayerToSelect;

        protected virtual void OnLayerToSelect(LayerChangeEventArgs e)
        {
            EventHandler<LayerChangeEventArgs> temp = LayerToSelect;

            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// Uses plain EventArgs, so listeners learn only that a removal happened, not which layer
        /// was removed.
        /// </summary>
        internal event EventHandler<EventArgs> LayerRemoved;

        protected virtual void OnLayerRemoved(EventArgs e)
        {
            EventHandler<EventArgs> temp = LayerRemoved;

            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// Load all properties belong to Layers
        /// </summary>
        /// <param name="sender">Object that send this event</param>
        /// <param name="e">Some event args</param>
        private void LayerManagerFrm_Load(object sender, EventArgs e)
        {
            //Get actual layerEvidens informations
            this.layerManager.GetLayers();
            //Update checkedListeBox
            this.RefreshLayersEvidenceCheckedListBox();
        }
        #endregion

        /// <summary>
        /// Rebuilds the list in LayersEvidence order, with each item's check state set from
        /// LayerVisibility. The status labels change only when a layer's LayerID equals
        /// ActiveLayerID. If no layer matches, the labels keep their previous text.
        /// </summary>
        private void RefreshLayersEvidenceCheckedListBox()
        {
            this.layersEvidenceCheckedListBox.Items.Clear();

            foreach (LayerEvidence layerEv in this.layerManager.LayersEvidence)
            {
                this.layersEvidenceCheckedListBox.Items.Add(layerEv.LayerName, layerEv.LayerVisibility);

                if (layerEv.LayerID == this.layerManager.ActiveLayerID)
                {
                    this.actualLayerNumberToolStripStatusLabel.Text = "";
                    this.activeLayerToolStripStatusLabel.Text = layerEv.LayerName;
                }
            }
        }

        /// <summary>
        /// Matches by LayerDepth rather than by list position, so it depends on depths lining up
        /// with list order. For example, selected index 2 returns the first layer whose LayerDepth
        /// is 2. With no selection the index is -1, which gives null unless a layer has depth -1.
        /// </summary>
        private LayerEvidence GetSelectedLayer(int index)
        {
            foreach (LayerEvidence lEvidence in this.layerManager.LayersEvidence)
            {
                if(lEvidence.LayerDepth == index)
                {
                    return lEvidence;
                }
            }
            return null;
        }

        /// <summary>
        /// On OK the name is copied from the dialog's text box and the list is rebuilt before
        /// LayerToChange fires. On cancel nothing changes. The dialog is disposed in both cases.
        /// </summary>
        private void renameLayerBtn_Click(object sender, EventArgs e)
        {
            int actualIndex = this.layersEvidenceCheckedListBox.SelectedIndex;
            LayerEvidence lEvidence = this.GetSelectedLayer(actualIndex);
            if (lEvidence != null)
            {
                AddRenameLayerForm layerForm = new AddRenameLayerForm(lEvidence.LayerID);
                if (layerForm.ShowDialog(this) == DialogResult.OK)
                {
                    lEvidence.LayerName = layerForm.layerNameTxtBox.Text;
                    this.RefreshLayersEvidenceCheckedListBox();

                    LayerChangeEventArgs ea = new LayerChangeEventArgs(lEvidence);
                    this.OnLayerToChange(ea);
                }
                layerForm.Dispose();
            }
        }

        private void lockLayerBtn_Click(object sender, EventArgs e)
        {
            int actualIndex = this.layersEvidenceCheckedListBox.SelectedIndex;
            LayerEvidence lEvidence = this.GetSelectedLayer(actualIndex);
            if (lEvidence != null)
            {
                // The list is not refreshed here because it shows only names and visibility, not
                // the lock state.
                lEvidence.Locked = !lEvidence.Locked;

                LayerChangeEventArgs ea = new LayerChangeEventArgs(lEvidence);
                this.OnLayerToChange(ea);
            }            
        }

        /// <summary>
        /// The folder dialog opens even when no layer matches the selection. Export happens only
        /// when the user confirms a folder and a layer was found.
        /// </summary>
        private void exportLayerBtn_Click(object sender, EventArgs e)
        {
            int actualIndex = this.layersEvidenceCheckedListBox.SelectedIndex;
            LayerEvidence lEvidence = this.GetSelectedLayer(actualIndex);

            // The dialog opens at the process's current working directory.
            this.extractDestFolderBrowserDialog.SelectedPath = Environment.CurrentDirectory;
            bool exportLayer = false;

            if (this.extractDestFolderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                exportLayer = true;
            }
            if (exportLayer && lEvidence != null)
            {
                this.exportLayerProgressBar.Visible = true;
                this.Cursor = Cursors.WaitCursor;

                // The cursor and progress bar are reset as soon as this call returns or throws.
                try
                {
                    this.layerManager.ExportLayer(lEvidence.LayerID, extractDestFolderBrowserDialog.SelectedPath);
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;

                    this.exportLayerProgressBar.Visible = false;
                }
            }
        }

        private void layerManager_ExportLayerProgress(object sender, ProgressEventArgs e)
        {
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum.
            // Here that range is 0 to 300, set in InitializeComponent, so the manager's
            // ProgressValue must stay within it.
            this.exportLayerProgressBar.Value = e.ProgressValue;
        }
    }
}
