namespace TeltaTro.MelsaNex.Dialogs
{
    partial class LcOptionsView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LcOptionsView));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupMapsToShow = new System.Windows.Forms.GroupBox();
            this.radioHideInactive = new System.Windows.Forms.RadioButton();
            this.radioCollapseInactiveMaps = new System.Windows.Forms.RadioButton();
            this.radioShowAllMaps = new System.Windows.Forms.RadioButton();
            this.checkBoxToolTips = new System.Windows.Forms.CheckBox();
            this.checkBoxConfirmLayer = new System.Windows.Forms.CheckBox();
            this.checkBoxShowFriendlyNames = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.checkBoxShowIcons = new System.Windows.Forms.CheckBox();
            this.checkBoxReadFriendlyNamesFromTabFile = new System.Windows.Forms.CheckBox();
            this.groupMapsToShow.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupMapsToShow
            // 
            resources.ApplyResources(this.groupMapsToShow, "groupMapsToShow");
            this.groupMapsToShow.Controls.Add(this.radioHideInactive);
            this.groupMapsToShow.Controls.Add(this.radioCollapseInactiveMaps);
            this.groupMapsToShow.Controls.Add(this.radioShowAllMaps);
            this.groupMapsToShow.Name = "groupMapsToShow";
            this.groupMapsToShow.TabStop = false;
            // 
            // radioHideInactive
            // 
            resources.ApplyResources(this.radioHideInactive, "radioHideInactive");
            this.radioHideInactive.Name = "radioHideInactive";
            this.radioHideInactive.TabStop = true;
            this.radioHideInactive.UseVisualStyleBackColor = true;
            this.radioHideInactive.CheckedChanged += new System.EventHandler(this.radioMaps_CheckedChanged);
            // 
            // radioCollapseInactiveMaps
            // 
            resources.ApplyResources(this.radioCollapseInactiveMaps, "radioCollapseInactiveMaps");
            this.radioCollapseInactiveMaps.Name = "radioCollapseInactiveMaps";
            this.radioCollapseInactiveMaps.TabStop = true;
            this.radioCollapseInactiveMaps.UseVisualStyleBackColor = true;
            this.radioCollapseInactiveMaps.CheckedChanged += new System.EventHandler(this.radioMaps_CheckedChanged);
            // 
            // radioShowAllMaps
            // 
            resources.ApplyResources(this.radioShowAllMaps, "radioShowAllMaps");
            this.radioShowAllMaps.Name = "radioShowAllMaps";
            this.radioShowAllMaps.TabStop = true;
            this.radioShowAllMaps.UseVisualStyleBackColor = true;
            this.radioShowAllMaps.CheckedChanged += new System.EventHandler(this.radioMaps_CheckedChanged);
            // 
            // checkBoxToolTips
            // 
            resources.ApplyResources(this.checkBoxToolTips, "checkBoxToolTips");
            this.checkBoxToolTips.Name = "checkBoxToolTips";
            this.checkBoxToolTips.UseVisualStyleBackColor = true;
            this.checkBoxToolTips.CheckedChanged += new System.EventHandler(this.checkBoxToolTips_CheckedChanged);
            // 
            // checkBoxConfirmLayer
            // 
            resources.ApplyResources(this.checkBoxConfirmLayer, "checkBoxConfirmLayer");
            this.checkBoxConfirmLayer.Name = "checkBoxConfirmLayer";
            this.checkBoxConfirmLayer.UseVisualStyleBackColor = true;
            this.checkBoxConfirmLayer.CheckedChanged += new System.EventHandler(this.checkBoxConfirmLayer_CheckedChanged);
            // 
            // checkBoxShowFriendlyNames
            // 
            resources.ApplyResources(this.checkBoxShowFriendlyNames, "checkBoxShowFriendlyNames");
            this.checkBoxShowFriendlyNames.Name = "checkBoxShowFriendlyNames";
            this.checkBoxShowFriendlyNames.UseVisualStyleBackColor = true;
            this.checkBoxShowFriendlyNames.CheckedChanged += new System.EventHandler(this.checkBoxShowFriendlyNames_CheckedChanged);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // checkBoxShowIcons
            // 
            resources.ApplyResources(this.checkBoxShowIcons, "checkBoxShowIcons");
            this.checkBoxShowIcons.Name = "checkBoxShowIcons";
            this.checkBoxShowIcons.UseVisualStyleBackColor = true;
            this.checkBoxShowIcons.CheckedChanged += new System.EventHandler(this.checkBoxShowIcons_CheckedChanged);
            // 
            // checkBoxReadFriendlyNamesFromTabFile
            // 
            resources.ApplyResources(this.checkBoxReadFriendlyNamesFromTabFile, "checkBoxReadFriendlyNamesFromTabFile");
            this.checkBoxReadFriendlyNamesFromTabFile.Name = "checkBoxReadFriendlyNamesFromTabFile";
            this.checkBoxReadFriendlyNamesFromTabFile.UseVisualStyleBackColor = true;
            this.checkBoxReadFriendlyNamesFromTabFile.CheckedChanged += new System.EventHandler(this.checkBoxReadFriendlyNamesFromMetadata_CheckedChanged);
            // 
            // LcOptionsView
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.checkBoxReadFriendlyNamesFromTabFile);
            this.Controls.Add(this.checkBoxShowIcons);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.checkBoxConfirmLayer);
            this.Controls.Add(this.checkBoxToolTips);
            this.Controls.Add(this.groupMapsToShow);
            this.Controls.Add(this.checkBoxShowFriendlyNames);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LcOptionsView";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LcOptionsView_HelpRequested);
            this.groupMapsToShow.ResumeLayout(false);
            this.groupMapsToShow.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupMapsToShow;
        private System.Windows.Forms.RadioButton radioShowAllMaps;
        private System.Windows.Forms.RadioButton radioHideInactive;
        private System.Windows.Forms.RadioButton radioCollapseInactiveMaps;
        private System.Windows.Forms.CheckBox checkBoxToolTips;
        private System.Windows.Forms.CheckBox checkBoxConfirmLayer;
        private System.Windows.Forms.CheckBox checkBoxShowFriendlyNames;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.CheckBox checkBoxShowIcons;
        private System.Windows.Forms.CheckBox checkBoxReadFriendlyNamesFromTabFile;
    }
}
