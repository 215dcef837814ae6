using System;
using System.Drawing;
using System.Windows.Forms;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Dialog class to create/edit an Scale Bar adornment.
    /// </summary>
    public partial class ScaleBarView
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox paperWidthTextBox;
        private Label widthLabel;
        private ComboBox paperUnitComboBox;
        private Button textStyleButton;
        private Button lineStyleButton;
        private Button fillColorStyleButton;
        private Button okButton;
        private Button cancelButton;
        private Button backButton;
        private ComboBox groundUnitCmboBox;
        private CheckBox cartographicScaleCheckBox;
        private Button helpButton;
        private TextBox groundWidthTextBox;
        private GroupBox paperSizeGroupBox;
        private GroupBox styleGroupBox;
        private ComboBox typeComboBox;
        private Label typeLabel;
        private NumericUpDown translucencyNumericUpDown;
        private TrackBar translucencyTrackBar;
        private CheckBox transparencyCheckBox;
        private Label equalLabel;
        private Button backgroundStyleButton;
        private GroupBox backgroundGroupBox;
        private Label scaleLabel;
        private CheckBox automaticScalingCheckBox;
        private Label labelAutoScale;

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
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleBarView));
            this.paperWidthTextBox = new System.Windows.Forms.TextBox();
            this.widthLabel = new System.Windows.Forms.Label();
            this.paperUnitComboBox = new System.Windows.Forms.ComboBox();
            this.textStyleButton = new System.Windows.Forms.Button();
            this.lineStyleButton = new System.Windows.Forms.Button();
            this.fillColorStyleButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.groundUnitCmboBox = new System.Windows.Forms.ComboBox();
            this.cartographicScaleCheckBox = new System.Windows.Forms.CheckBox();
            this.helpButton = new System.Windows.Forms.Button();
            this.groundWidthTextBox = new System.Windows.Forms.TextBox();
            this.paperSizeGroupBox = new System.Windows.Forms.GroupBox();
            this.labelAutoScale = new System.Windows.Forms.Label();
            this.automaticScalingCheckBox = new System.Windows.Forms.CheckBox();
            this.equalLabel = new System.Windows.Forms.Label();
            this.styleGroupBox = new System.Windows.Forms.GroupBox();
            this.backgroundGroupBox = new System.Windows.Forms.GroupBox();
            this.backgroundStyleButton = new System.Windows.Forms.Button();
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeComboBox = new System.Windows.Forms.ComboBox();
            this.translucencyNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.translucencyTrackBar = new System.Windows.Forms.TrackBar();
            this.transparencyCheckBox = new System.Windows.Forms.CheckBox();
            this.scaleLabel = new System.Windows.Forms.Label();
            this.paperSizeGroupBox.SuspendLayout();
            this.styleGroupBox.SuspendLayout();
            this.backgroundGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.translucencyNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.translucencyTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // paperWidthTextBox
            // 
            resources.ApplyResources(this.paperWidthTextBox, "paperWidthTextBox");
            this.paperWidthTextBox.Name = "paperWidthTextBox";
            this.paperWidthTextBox.TextChanged += new System.EventHandler(this.widthTextBox_TextChanged);
            // 
            // widthLabel
            // 
            resources.ApplyResources(this.widthLabel, "widthLabel");
            this.widthLabel.Name = "widthLabel";
            // 
            // paperUnitComboBox
            // 
            this.paperUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paperUnitComboBox.DropDownWidth = 61;
            this.paperUnitComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.paperUnitComboBox, "paperUnitComboBox");
            this.paperUnitComboBox.Name = "paperUnitComboBox";
            this.paperUnitComboBox.SelectedIndexChanged += new System.EventHandler(this.paperUnitComboBox_SelectedIndexChanged);            
            // 
            // textStyleButton
            // 
            resources.ApplyResources(this.textStyleButton, "textStyleButton");
            this.textStyleButton.Name = "textStyleButton";
            this.textStyleButton.UseVisualStyleBackColor = true;
            this.textStyleButton.Click += new System.EventHandler(this.styleButton_Click);
            // 
            // lineStyleButton
            // 
            resources.ApplyResources(this.lineStyleButton, "lineStyleButton");
            this.lineStyleButton.Name = "lineStyleButton";
            this.lineStyleButton.UseVisualStyleBackColor = true;
            this.lineStyleButton.Click += new System.EventHandler(this.styleButton_Click);
            // 
            // fillColorStyleButton
            // 
            resources.ApplyResources(this.fillColorStyleButton, "fillColorStyleButton");
            this.fillColorStyleButton.Name = "fillColorStyleButton";
            this.fillColorStyleButton.UseVisualStyleBackColor = true;
            this.fillColorStyleButton.Click += new System.EventHandler(this.styleButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.finishButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.Name = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // groundUnitCmboBox
            // 
            this.groundUnitCmboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groundUnitCmboBox.FormattingEnabled = true;
            resources.ApplyResources(this.groundUnitCmboBox, "groundUnitCmboBox");
            this.groundUnitCmboBox.Name = "groundUnitCmboBox";
            this.groundUnitCmboBox.SelectedIndexChanged += new System.EventHandler(this.mapperUnitCmboBox_SelectedIndexChanged);
            // 
            // cartographicScaleCheckBox
            // 
            resources.ApplyResources(this.cartographicScaleCheckBox, "cartographicScaleCheckBox");
            this.cartographicScaleCheckBox.Name = "cartographicScaleCheckBox";
            this.cartographicScaleCheckBox.UseVisualStyleBackColor = true;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // groundWidthTextBox
            // 
            resources.ApplyResources(this.groundWidthTextBox, "groundWidthTextBox");
            this.groundWidthTextBox.Name = "groundWidthTextBox";
            this.groundWidthTextBox.TextChanged += new System.EventHandler(this.scaleTextBox_TextChanged);
            // 
            // paperSizeGroupBox
            // 
            this.paperSizeGroupBox.Controls.Add(this.labelAutoScale);
            this.paperSizeGroupBox.Controls.Add(this.automaticScalingCheckBox);
            this.paperSizeGroupBox.Controls.Add(this.equalLabel);
            this.paperSizeGroupBox.Controls.Add(this.groundUnitCmboBox);
            this.paperSizeGroupBox.Controls.Add(this.paperUnitComboBox);
            this.paperSizeGroupBox.Controls.Add(this.groundWidthTextBox);
            this.paperSizeGroupBox.Controls.Add(this.paperWidthTextBox);
            this.paperSizeGroupBox.Controls.Add(this.widthLabel);
            resources.ApplyResources(this.paperSizeGroupBox, "paperSizeGroupBox");
            this.paperSizeGroupBox.Name = "paperSizeGroupBox";
            this.paperSizeGroupBox.TabStop = false;
            // 
            // labelAutoScale
            // 
            resources.ApplyResources(this.labelAutoScale, "labelAutoScale");
            this.labelAutoScale.Name = "labelAutoScale";
            // 
            // automaticScalingCheckBox
            // 
            resources.ApplyResources(this.automaticScalingCheckBox, "automaticScalingCheckBox");
            this.automaticScalingCheckBox.Name = "automaticScalingCheckBox";
            this.automaticScalingCheckBox.UseVisualStyleBackColor = true;
            this.automaticScalingCheckBox.CheckedChanged += new System.EventHandler(this.automaticScalingCheckBox_CheckedChanged);
            // 
            // equalLabel
            // 
            resources.ApplyResources(this.equalLabel, "equalLabel");
            this.equalLabel.Name = "equalLabel";
            // 
            // styleGroupBox
            // 
            this.styleGroupBox.Controls.Add(this.backgroundGroupBox);
            this.styleGroupBox.Controls.Add(this.lineStyleButton);
            this.styleGroupBox.Controls.Add(this.textStyleButton);
            this.styleGroupBox.Controls.Add(this.fillColorStyleButton);
            this.styleGroupBox.Controls.Add(this.typeLabel);
            this.styleGroupBox.Controls.Add(this.typeComboBox);
            resources.ApplyResources(this.styleGroupBox, "styleGroupBox");
            this.styleGroupBox.Name = "styleGroupBox";
            this.styleGroupBox.TabStop = false;
            // 
            // backgroundGroupBox
            // 
            this.backgroundGroupBox.Controls.Add(this.backgroundStyleButton);
            resources.ApplyResources(this.backgroundGroupBox, "backgroundGroupBox");
            this.backgroundGroupBox.Name = "backgroundGroupBox";
            this.backgroundGroupBox.TabStop = false;
            // 
            // backgroundStyleButton
            // 
            resources.ApplyResources(this.backgroundStyleButton, "backgroundStyleButton");
            this.backgroundStyleButton.Name = "backgroundStyleButton";
            this.backgroundStyleButton.UseVisualStyleBackColor = true;
            this.backgroundStyleButton.Click += new System.EventHandler(this.backgroundStyleButton_Click);
            // 
            // typeLabel
            // 
            resources.ApplyResources(this.typeLabel, "typeLabel");
            this.typeLabel.Name = "typeLabel";
            // 
            // typeComboBox
            // 
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.typeComboBox, "typeComboBox");
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.SelectedIndexChanged += new System.EventHandler(this.typeComboBox_SelectedIndexChanged);
            // 
            // translucencyNumericUpDown
            // 
            resources.ApplyResources(this.translucencyNumericUpDown, "translucencyNumericUpDown");
            this.translucencyNumericUpDown.Name = "translucencyNumericUpDown";
            // 
            // translucencyTrackBar
            // 
            resources.ApplyResources(this.translucencyTrackBar, "translucencyTrackBar");
            this.translucencyTrackBar.Maximum = 100;
            this.translucencyTrackBar.Name = "translucencyTrackBar";
            this.translucencyTrackBar.TickFrequency = 10;
            // 
            // transparencyCheckBox
            // 
            resources.ApplyResources(this.transparencyCheckBox, "transparencyCheckBox");
            this.transparencyCheckBox.Name = "transparencyCheckBox";
            this.transparencyCheckBox.UseVisualStyleBackColor = true;
            // 
            // scaleLabel
            // 
            resources.ApplyResources(this.scaleLabel, "scaleLabel");
            this.scaleLabel.Name = "scaleLabel";
            // 
            // ScaleBarView
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;            
            this.Controls.Add(this.scaleLabel);
            this.Controls.Add(this.translucencyNumericUpDown);
            this.Controls.Add(this.styleGroupBox);
            this.Controls.Add(this.paperSizeGroupBox);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.translucencyTrackBar);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.cartographicScaleCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.transparencyCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScaleBarView";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScaleBarView_HelpRequested);
            this.paperSizeGroupBox.ResumeLayout(false);
            this.paperSizeGroupBox.PerformLayout();
            this.styleGroupBox.ResumeLayout(false);
            this.styleGroupBox.PerformLayout();
            this.backgroundGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.translucencyNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.translucencyTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
