/*
 * Lets the user pick one or more mappable tables to add as layers, working through the injected
 * controller. The constructor lists the tables the controller returns and starts a timer.
 * Confirming with OK or a double-click passes every selected table to the controller. Closing logs
 * how long the dialog was open and whether it was cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TeltaTro;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.MiSense;
namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// define LC specific add layer dialog
    /// </summary>
    public class LcAddLayerView : Form
    {
        #region members
        /// <summary>
        /// Set at the end of the constructor and read once on close to work out how long the dialog
        /// was open.
        /// </summary>
        private DateTime _startDateTime;
        ILcAddLayerController _controller;
        #endregion

        #region components
        private IContainer components;
        private Button cmdCancel;
        private Button cmdOK;
        private ListBox lstLayers;
        private Button cmdHelp;
        private Label lblAddLayers;
        #endregion

        public LcAddLayerView(ILcAddLayerController controller)
        {
            _controller = controller;
            InitializeComponent();
            List<TableDefinition> tables = controller.GetMappableTables();


            // The list holds the TableDefinition objects themselves and shows each one by its Name
            // property.
            lstLayers.DisplayMember = "Name";
            lstLayers.ValueMember = "Name";
            foreach (TableDefinition td in tables)
            {

                lstLayers.Items.Add(td);
            }
            // Setting SelectedIndex to 0 on an empty list would throw, so an empty table list
            // leaves nothing selected.
            if (lstLayers.Items.Count != 0)
            {
                lstLayers.SelectedIndex = 0;
            }

            FormClosed += LcAddLayerView_FormClosed;
            _startDateTime = DateTime.Now;
        }

        void LcAddLayerView_FormClosed(object sender, FormClosedEventArgs e)
        {
            var dialogName = "Add Layers";
            // Detached first so the usage event is logged once per dialog.
            FormClosed -= LcAddLayerView_FormClosed;
            // The cast truncates: a dialog open for 95.7 seconds logs 95.
            UsageLogger.LogDialogTimeEvent(dialogName, (int)(DateTime.Now - _startDateTime).TotalSeconds, this.DialogResult == DialogResult.Cancel);
        }
        /// <summary>
        /// update the controller with the selected items
        /// </summary>
        private void UpdateControllerWithSelection()
        {
            // The list allows extended multi-selection, so each selected table is forwarded, in
            // SelectedItems order.
            for (int i = 0; i < lstLayers.SelectedItems.Count; i++)
            {
                TableDefinition table = (TableDefinition)lstLayers.SelectedItems[i];
                _controller.AddToSelectedTables(table);
            }
        }

        /// <summary>
        /// cmdOK's DialogResult is OK, so the form closes by itself after this handler has run.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            UpdateControllerWithSelection();
        }

        private void lstLayers_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            UpdateControllerWithSelection();
            // A double-click has no button DialogResult behind it, so the result is set here
            // before closing.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            _controller.ShowHelp();
        }

        private void LcAddLayerView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _controller.ShowHelp();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LcAddLayerView));
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.lstLayers = new ListBox();
            this.cmdHelp = new Button();
            this.lblAddLayers = new Label();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // lstLayers
            // 
            this.lstLayers.FormattingEnabled = true;
            resources.ApplyResources(this.lstLayers, "lstLayers");
            this.lstLayers.Name = "lstLayers";
            this.lstLayers.SelectionMode = SelectionMode.MultiExtended;
            this.lstLayers.MouseDoubleClick += new MouseEventHandler(this.lstLayers_MouseDoubleClick);
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new EventHandler(this.cmdHelp_Click);
            // 
            // lblAddLayers
            // 
            resources.ApplyResources(this.lblAddLayers, "lblAddLayers");
            this.lblAddLayers.Name = "lblAddLayers";
            // 
            // LcAddLayerView
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.lblAddLayers);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.lstLayers);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LcAddLayerView";
            this.ShowInTaskbar = false;
            this.HelpRequested += new HelpEventHandler(this.LcAddLayerView_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
