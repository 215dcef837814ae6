using System;
using System.Windows.Forms;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// This class is the default implementation of ILcOptionsView; it is a
    /// Windows dialog that shows the layer control options and allows the options
    /// to be set.
    /// </summary>
    public partial class LcOptionsView : Dialog, ILcOptionsView
    {
        ILcOptionsController _theController;
        LcOptionsInfo _theInfo;
        /// <summary>
        /// This flag is true while InitializeDialog loads the controls. It stops the CheckedChanged
        /// events raised by that loading from writing the same values back to the model.
        /// </summary>
        bool _initializing = false;

        /// <summary>
        /// Creates a new instance of the LcOptionsView.
        /// </summary>
        /// <param name="controller">
        /// A reference to the ILcOptionsController which specifies data and
        /// behavior for the options view.
        /// </param>
        public LcOptionsView(ILcOptionsController controller)
        {
            InitializeComponent();
            _theController = controller;
            // Each handler writes straight into this instance, so a change takes effect as soon as
            // a box is toggled. Cancel only sets DialogResult, so it does not restore values that
            // were already written.
            _theInfo = _theController.GetOptionsInfo();
            InitializeDialog();
        }
        void InitializeDialog() // References instance variable _theInfo populated with data from model via controller
        {
            _defaultTitle = "Layer Control Options";
            // The flag must be set before any Checked assignment below, because each assignment
            // raises CheckedChanged.
            _initializing = true;
            checkBoxConfirmLayer.Checked = _theInfo.ConfirmLayerRemoval.Value;
            checkBoxToolTips.Checked = _theInfo.ShowToolTips.Value;
            checkBoxShowIcons.Checked = _theInfo.ShowLayerTypeIcons.Value;
            checkBoxShowFriendlyNames.Checked = _theInfo.ShowFriendlyNames.Value;
            checkBoxReadFriendlyNamesFromTabFile.Checked = _theInfo.ReadFriendlyNameFromTabFile.Value;

            // Resize dialog to fit window elements
            this.AutoSize = true;

            // Hide takes precedence over collapse. When neither flag is set, all maps are shown.
            if (_theInfo.HideInactiveMaps.Value) 
            {
                radioHideInactive.Checked = true;
            }
            else if (_theInfo.CollapseInactiveMaps.Value)
            {
                radioCollapseInactiveMaps.Checked = true;
            }
            else
            {
                radioShowAllMaps.Checked = true;
            }

            // The flag is cleared only after the radio group is set. If an exception were thrown
            // above, the flag would stay set and every handler would stay silent.
            _initializing = false;
        }
        // Updates the model via the reference _theInfo which is the very same instance as
        // that maintained by the model (as a result of using GetOptionsInfo() in the constructor)
        private void radioMaps_CheckedChanged(object sender, EventArgs e)
        {
            // All three radios share this handler, so it runs for each button whose state changes.
            // Each call sets both flags from whichever button is now checked and never sets one
            // flag alone.
            if (!_initializing)
            {
                if (radioHideInactive.Checked)
                {
                    _theInfo.HideInactiveMaps.Value = true;
                    _theInfo.CollapseInactiveMaps.Value = false;
                }
                else if (radioCollapseInactiveMaps.Checked)
                {
                    _theInfo.HideInactiveMaps.Value = false;
                    _theInfo.CollapseInactiveMaps.Value = true;
                }
                else
                {
                    // With show-all checked, both flags are false.
                    _theInfo.HideInactiveMaps.Value = false;
                    _theInfo.CollapseInactiveMaps.Value = false;
                }
            }
        }
        // Updates the model via the reference _theInfo which is the very same instance as
        // that maintained by the model (as a result of using GetOptionsInfo() in the constructor)
        private void checkBoxConfirmLayer_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _theInfo.ConfirmLayerRemoval.Value = checkBoxConfirmLayer.Checked;
            }
        }
        // Updates the model via the reference _theInfo which is the very same instance as
        // that maintained by the model (as a result of using GetOptionsInfo() in the constructor)
        private void checkBoxShowFriendlyNames_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _theInfo.ShowFriendlyNames.Value = checkBoxShowFriendlyNames.Checked;
            }
        }
        // Updates the model via the reference _theInfo which is the very same instance as
        // that maintained by the model (as a result of using GetOptionsInfo() in the constructor)
        private void checkBoxToolTips_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _theInfo.ShowToolTips.Value = checkBoxToolTips.Checked;
            }
        }

        // Handles event generated when OK button is clicked
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally. This button is also
            // the form's AcceptButton, so Enter reaches this handler.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        // Handles event generated when Cancel button is clicked
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer already gives this button DialogResult.Cancel, and it is also the
            // form's CancelButton, so Esc closes the form as well.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        // Handles event generated when Help button is clicked
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            _theController.ShowHelp();
        }
        // Handles event generated when F1, or other help action is requested
        private void LcOptionsView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // This also handles F1 while the form has focus.
            _theController.ShowHelp();
        }

        // Updates the model via the reference _theInfo which is the very same instance as
        // that maintained by the model (as a result of using GetOptionsInfo() in the constructor)
        private void checkBoxShowIcons_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _theInfo.ShowLayerTypeIcons.Value = checkBoxShowIcons.Checked;
            }
        }

        // Updates the model via the reference _theInfo which is the very same instance as
        // that maintained by the model (as a result of using GetOptionsInfo() in the constructor)
        private void checkBoxReadFriendlyNamesFromMetadata_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _theInfo.ReadFriendlyNameFromTabFile.Value = checkBoxReadFriendlyNamesFromTabFile.Checked;
            }
        }
    }
}
