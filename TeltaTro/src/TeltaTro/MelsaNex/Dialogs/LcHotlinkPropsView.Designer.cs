namespace TeltaTro.MelsaNex.Dialogs
{
    partial class LcHotlinkPropsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LcHotlinkPropsView));
            this.btnHLOk = new System.Windows.Forms.Button();
            this.lvHLGrid = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.btnHLCancel = new System.Windows.Forms.Button();
            this.btnHLHelp = new System.Windows.Forms.Button();
            this.btnHLAdd = new System.Windows.Forms.Button();
            this.btnHLRemove = new System.Windows.Forms.Button();
            this.btnHLUp = new System.Windows.Forms.Button();
            this.btnHLDown = new System.Windows.Forms.Button();
            this.gbxHLProperties = new System.Windows.Forms.GroupBox();
            this.cboHLAliasExpr = new System.Windows.Forms.ComboBox();
            this.lblHLAliasExpr = new System.Windows.Forms.Label();
            this.gbxHLActivateHotLink = new System.Windows.Forms.GroupBox();
            this.rbtnHLLabelsnObjects = new System.Windows.Forms.RadioButton();
            this.rbtnHLObjects = new System.Windows.Forms.RadioButton();
            this.rbtnHLLabels = new System.Windows.Forms.RadioButton();
            this.chkHLFileLocations = new System.Windows.Forms.CheckBox();
            this.cboHLFileName = new System.Windows.Forms.ComboBox();
            this.lblHLFName = new System.Windows.Forms.Label();
            this.chkHLSaveOptions = new System.Windows.Forms.CheckBox();
            this.lblHLHidden = new System.Windows.Forms.Label();
            this.gbxHLProperties.SuspendLayout();
            this.gbxHLActivateHotLink.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnHLOk
            // 
            resources.ApplyResources(this.btnHLOk, "btnHLOk");
            this.btnHLOk.Name = "btnHLOk";
            this.btnHLOk.UseVisualStyleBackColor = true;
            this.btnHLOk.Click += new System.EventHandler(this.btnHLOk_Click);
            // 
            // lvHLGrid
            // 
            this.lvHLGrid.CheckBoxes = true;
            this.lvHLGrid.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lvHLGrid.FullRowSelect = true;
            this.lvHLGrid.GridLines = true;
            this.lvHLGrid.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvHLGrid.HideSelection = false;
            resources.ApplyResources(this.lvHLGrid, "lvHLGrid");
            this.lvHLGrid.MultiSelect = false;
            this.lvHLGrid.Name = "lvHLGrid";
            this.lvHLGrid.UseCompatibleStateImageBehavior = false;
            this.lvHLGrid.View = System.Windows.Forms.View.Details;
            this.lvHLGrid.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvHLGrid_ItemChecked);
            this.lvHLGrid.SelectedIndexChanged += new System.EventHandler(this.lvHLGrid_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // btnHLCancel
            // 
            this.btnHLCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnHLCancel, "btnHLCancel");
            this.btnHLCancel.Name = "btnHLCancel";
            this.btnHLCancel.UseVisualStyleBackColor = true;
            this.btnHLCancel.Click += new System.EventHandler(this.btnHLCancel_Click);
            // 
            // btnHLHelp
            // 
            resources.ApplyResources(this.btnHLHelp, "btnHLHelp");
            this.btnHLHelp.Name = "btnHLHelp";
            this.btnHLHelp.UseVisualStyleBackColor = true;
            this.btnHLHelp.Click += new System.EventHandler(this.btnHLHelp_Click);
            // 
            // btnHLAdd
            // 
            resources.ApplyResources(this.btnHLAdd, "btnHLAdd");
            this.btnHLAdd.Name = "btnHLAdd";
            this.btnHLAdd.UseVisualStyleBackColor = true;
            this.btnHLAdd.Click += new System.EventHandler(this.btnHLAdd_Click);
            // 
            // btnHLRemove
            // 
            resources.ApplyResources(this.btnHLRemove, "btnHLRemove");
            this.btnHLRemove.Name = "btnHLRemove";
            this.btnHLRemove.UseVisualStyleBackColor = true;
            this.btnHLRemove.Click += new System.EventHandler(this.btnHLRemove_Click);
            // 
            // btnHLUp
            // 
            resources.ApplyResources(this.btnHLUp, "btnHLUp");
            this.btnHLUp.Name = "btnHLUp";
            this.btnHLUp.UseVisualStyleBackColor = true;
            this.btnHLUp.Click += new System.EventHandler(this.btnHLUp_Click);
            // 
            // btnHLDown
            // 
            resources.ApplyResources(this.btnHLDown, "btnHLDown");
            this.btnHLDown.Name = "btnHLDown";
            this.btnHLDown.UseVisualStyleBackColor = true;
            this.btnHLDown.Click += new System.EventHandler(this.btnHLDown_Click);
            // 
            // gbxHLProperties
            // 
            this.gbxHLProperties.Controls.Add(this.cboHLAliasExpr);
            this.gbxHLProperties.Controls.Add(this.lblHLAliasExpr);
            this.gbxHLProperties.Controls.Add(this.gbxHLActivateHotLink);
            this.gbxHLProperties.Controls.Add(this.chkHLFileLocations);
            this.gbxHLProperties.Controls.Add(this.cboHLFileName);
            this.gbxHLProperties.Controls.Add(this.lblHLFName);
            resources.ApplyResources(this.gbxHLProperties, "gbxHLProperties");
            this.gbxHLProperties.Name = "gbxHLProperties";
            this.gbxHLProperties.TabStop = false;
            // 
            // cboHLAliasExpr
            // 
            this.cboHLAliasExpr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHLAliasExpr.FormattingEnabled = true;
            resources.ApplyResources(this.cboHLAliasExpr, "cboHLAliasExpr");
            this.cboHLAliasExpr.Name = "cboHLAliasExpr";
            this.cboHLAliasExpr.SelectedIndexChanged += new System.EventHandler(this.cboHLAliasExpr_SelectedIndexChanged);
            this.cboHLAliasExpr.DropDown += new System.EventHandler(this.AdjustWidthComboBox_DropDown);
            // 
            // lblHLAliasExpr
            // 
            resources.ApplyResources(this.lblHLAliasExpr, "lblHLAliasExpr");
            this.lblHLAliasExpr.Name = "lblHLAliasExpr";
            // 
            // gbxHLActivateHotLink
            // 
            this.gbxHLActivateHotLink.Controls.Add(this.rbtnHLLabelsnObjects);
            this.gbxHLActivateHotLink.Controls.Add(this.rbtnHLObjects);
            this.gbxHLActivateHotLink.Controls.Add(this.rbtnHLLabels);
            resources.ApplyResources(this.gbxHLActivateHotLink, "gbxHLActivateHotLink");
            this.gbxHLActivateHotLink.Name = "gbxHLActivateHotLink";
            this.gbxHLActivateHotLink.TabStop = false;
            // 
            // rbtnHLLabelsnObjects
            // 
            resources.ApplyResources(this.rbtnHLLabelsnObjects, "rbtnHLLabelsnObjects");
            this.rbtnHLLabelsnObjects.Name = "rbtnHLLabelsnObjects";
            this.rbtnHLLabelsnObjects.TabStop = true;
            this.rbtnHLLabelsnObjects.UseVisualStyleBackColor = true;
            this.rbtnHLLabelsnObjects.Click += new System.EventHandler(this.rbtnHLLabelsnObjects_Click);
            // 
            // rbtnHLObjects
            // 
            resources.ApplyResources(this.rbtnHLObjects, "rbtnHLObjects");
            this.rbtnHLObjects.Name = "rbtnHLObjects";
            this.rbtnHLObjects.TabStop = true;
            this.rbtnHLObjects.UseVisualStyleBackColor = true;
            this.rbtnHLObjects.Click += new System.EventHandler(this.rbtnHLObjects_Click);
            // 
            // rbtnHLLabels
            // 
            resources.ApplyResources(this.rbtnHLLabels, "rbtnHLLabels");
            this.rbtnHLLabels.Name = "rbtnHLLabels";
            this.rbtnHLLabels.TabStop = true;
            this.rbtnHLLabels.UseVisualStyleBackColor = true;
            this.rbtnHLLabels.Click += new System.EventHandler(this.rbtnHLLabels_Click);
            // 
            // chkHLFileLocations
            // 
            resources.ApplyResources(this.chkHLFileLocations, "chkHLFileLocations");
            this.chkHLFileLocations.Name = "chkHLFileLocations";
            this.chkHLFileLocations.UseVisualStyleBackColor = true;
            this.chkHLFileLocations.Click += new System.EventHandler(this.chkHLFileLocations_Click);
            // 
            // cboHLFileName
            // 
            this.cboHLFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHLFileName.FormattingEnabled = true;
            resources.ApplyResources(this.cboHLFileName, "cboHLFileName");
            this.cboHLFileName.Name = "cboHLFileName";
            this.cboHLFileName.SelectedIndexChanged += new System.EventHandler(this.cboHLFileName_SelectedIndexChanged);
            this.cboHLFileName.DropDown += new System.EventHandler(this.AdjustWidthComboBox_DropDown);
            // 
            // lblHLFName
            // 
            resources.ApplyResources(this.lblHLFName, "lblHLFName");
            this.lblHLFName.Name = "lblHLFName";
            // 
            // chkHLSaveOptions
            // 
            resources.ApplyResources(this.chkHLSaveOptions, "chkHLSaveOptions");
            this.chkHLSaveOptions.Name = "chkHLSaveOptions";
            this.chkHLSaveOptions.UseVisualStyleBackColor = true;
            // 
            // lblHLHidden
            // 
            this.lblHLHidden.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblHLHidden, "lblHLHidden");
            this.lblHLHidden.Name = "lblHLHidden";
            this.lblHLHidden.Paint += new System.Windows.Forms.PaintEventHandler(this.lblHLHidden_Paint);
            // 
            // LcHotlinkPropsView
            // 
            this.AcceptButton = this.btnHLOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnHLCancel;
            this.Controls.Add(this.lblHLHidden);
            this.Controls.Add(this.chkHLSaveOptions);
            this.Controls.Add(this.gbxHLProperties);
            this.Controls.Add(this.btnHLDown);
            this.Controls.Add(this.btnHLUp);
            this.Controls.Add(this.btnHLRemove);
            this.Controls.Add(this.btnHLAdd);
            this.Controls.Add(this.btnHLHelp);
            this.Controls.Add(this.btnHLCancel);
            this.Controls.Add(this.lvHLGrid);
            this.Controls.Add(this.btnHLOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LcHotlinkPropsView";
            this.ShowInTaskbar = false;
            this.gbxHLProperties.ResumeLayout(false);
            this.gbxHLProperties.PerformLayout();
            this.gbxHLActivateHotLink.ResumeLayout(false);
            this.gbxHLActivateHotLink.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnHLOk;
        private System.Windows.Forms.ListView lvHLGrid;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnHLCancel;
        private System.Windows.Forms.Button btnHLHelp;
        private System.Windows.Forms.Button btnHLAdd;
        private System.Windows.Forms.Button btnHLRemove;
        private System.Windows.Forms.Button btnHLUp;
        private System.Windows.Forms.Button btnHLDown;
        private System.Windows.Forms.GroupBox gbxHLProperties;
        private System.Windows.Forms.CheckBox chkHLSaveOptions;
        private System.Windows.Forms.ComboBox cboHLFileName;
        private System.Windows.Forms.Label lblHLFName;
        private System.Windows.Forms.GroupBox gbxHLActivateHotLink;
        private System.Windows.Forms.CheckBox chkHLFileLocations;
        private System.Windows.Forms.RadioButton rbtnHLLabelsnObjects;
        private System.Windows.Forms.RadioButton rbtnHLObjects;
        private System.Windows.Forms.RadioButton rbtnHLLabels;
        private System.Windows.Forms.Label lblHLHidden;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ComboBox cboHLAliasExpr;
        private System.Windows.Forms.Label lblHLAliasExpr;

    }
}
