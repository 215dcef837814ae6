/*
 * A WinForms dialog that shows one swatch button for each object kind the layer has (region, line,
 * point) and lets the user pick a style for it through the controller. The constructor builds the
 * designer controls, stores the props info and controller, then sets the title and swatches. Each
 * successful pick refreshes that button from the props info; Cancel puts back the swatches shown
 * when the dialog opened.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{


    /// <summary>
    /// Summary description for LcInsertStyle.
    /// </summary>
    public class LcInsertStyle : Dialog
    {
        /// <summary>
        /// Supplies the layer name, the object-kind flags and the default swatches, which are read
        /// again after each successful pick.
        /// </summary>
        private LcDisplayPropsInfo _propsInfo;
        private ILcDisplayPropsController _controller;
        /// <summary>
        /// Swatches shown when the dialog opened, in region, line, point order; cmdCancel_Click
        /// restores the buttons from them.
        /// </summary>
        private Image[] DefSwatchOrig = new Image[3];
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdRegionStyle;
        private System.Windows.Forms.Button cmdLineStyle;
        private System.Windows.Forms.Button cmdPointStyle;
        private System.Windows.Forms.Label label1;

        public LcInsertStyle(LcDisplayPropsInfo propsInfo, ILcDisplayPropsController controller)
        {
            // The designer controls must exist before InitializeDialog uses them.
            InitializeComponent();

            _propsInfo = propsInfo;
            _controller = controller;

            InitializeDialog();
        }

        private void InitializeDialog()
        {
            _defaultTitle = "Insert Style";

            // Title
            this.Text = _propsInfo.LayerName.Value + "  " + this.Text;

            // Buttons are only made visible here, never hidden, so a kind the layer lacks keeps
            // the visibility set from resources.
            if (_propsInfo.HasRegionObj) cmdRegionStyle.Visible = true;
            if (_propsInfo.HasLineObj) cmdLineStyle.Visible = true;
            if (_propsInfo.HasPointObj) cmdPointStyle.Visible = true;

            // Clears the captions so only the swatch image shows on each button.
            cmdRegionStyle.Text = cmdLineStyle.Text = cmdPointStyle.Text = null;
            DefSwatchOrig[0] = cmdRegionStyle.BackgroundImage = _propsInfo.DefRegionSwatch;
            DefSwatchOrig[1] = cmdLineStyle.BackgroundImage = _propsInfo.DefLineSwatch;
            DefSwatchOrig[2] = cmdPointStyle.BackgroundImage = _propsInfo.DefPointSwatch;
        }

        /// <summary>
        /// Shared by the three swatch buttons; any sender that is neither the region nor the line
        /// button is treated as the point button.
        /// </summary>
        private void cmdInsertStyle_Click(object sender, System.EventArgs e)
        {
            StyleSwatchType st;
            if (sender.Equals(cmdRegionStyle))
            {
                st = StyleSwatchType.RegionSwatch;
            }
            else if (sender.Equals(cmdLineStyle))
            {
                st = StyleSwatchType.LineSwatch;
            }
            else
            {
                st = StyleSwatchType.SymbolSwatch;
            }
            // The enum is passed as its int value; only when the picker returns true does the
            // matching button show the swatch _propsInfo now holds.
            if (_controller.InsertStylePicker((int)st))
            {
                switch (st)
                {
                    case StyleSwatchType.RegionSwatch:
                        cmdRegionStyle.BackgroundImage = _propsInfo.DefRegionSwatch;
                        break;
                    case StyleSwatchType.LineSwatch:
                        cmdLineStyle.BackgroundImage = _propsInfo.DefLineSwatch;
                        break;
                    case StyleSwatchType.SymbolSwatch:
                        cmdPointStyle.BackgroundImage = _propsInfo.DefPointSwatch;
                        break;
                }

            }
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            // Only the button images are restored here; the props info is left as the picker set
            // it.
            cmdRegionStyle.BackgroundImage = DefSwatchOrig[0];
            cmdLineStyle.BackgroundImage = DefSwatchOrig[1];
            cmdPointStyle.BackgroundImage = DefSwatchOrig[2];
            this.DialogResult = DialogResult.Cancel;
        }

        private void cmdHelp_Click(object sender, System.EventArgs e)
        {
            _controller.ShowHelpIS();
        }

        /// <summary>
        /// F1 opens the same help as the Help button.
        /// </summary>
        private void LcInsertStyle_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _controller.ShowHelpIS();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LcInsertStyle));
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdRegionStyle = new System.Windows.Forms.Button();
            this.cmdLineStyle = new System.Windows.Forms.Button();
            this.cmdPointStyle = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdRegionStyle
            // 
            resources.ApplyResources(this.cmdRegionStyle, "cmdRegionStyle");
            this.cmdRegionStyle.Name = "cmdRegionStyle";
            this.cmdRegionStyle.UseVisualStyleBackColor = true;
            this.cmdRegionStyle.Click += new System.EventHandler(this.cmdInsertStyle_Click);
            // 
            // cmdLineStyle
            // 
            resources.ApplyResources(this.cmdLineStyle, "cmdLineStyle");
            this.cmdLineStyle.Name = "cmdLineStyle";
            this.cmdLineStyle.UseVisualStyleBackColor = true;
            this.cmdLineStyle.Click += new System.EventHandler(this.cmdInsertStyle_Click);
            // 
            // cmdPointStyle
            // 
            resources.ApplyResources(this.cmdPointStyle, "cmdPointStyle");
            this.cmdPointStyle.Name = "cmdPointStyle";
            this.cmdPointStyle.UseVisualStyleBackColor = true;
            this.cmdPointStyle.Click += new System.EventHandler(this.cmdInsertStyle_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LcInsertStyle
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdPointStyle);
            this.Controls.Add(this.cmdLineStyle);
            this.Controls.Add(this.cmdRegionStyle);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LcInsertStyle";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LcInsertStyle_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
