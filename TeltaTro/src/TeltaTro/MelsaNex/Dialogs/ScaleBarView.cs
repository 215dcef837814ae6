using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Interop;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Dialog class to create/edit an Scale Bar adornment.
    /// </summary>
    public partial class ScaleBarView : Dialog, IAdornmentView
    {
        #region Private Variables
        private readonly ScaleBarInfo _scaleBarInfo;
        private double _paperWidthValue;
        private double _groundWidthValue;
        private readonly ICommonAdornmentController _commonController;
        private readonly IScaleBarController _controller;
        /// <summary>
        /// The three value lists run parallel to the items of their combo boxes. A combo box's
        /// SelectedIndex is used directly as an index into its list, so items must be added in the
        /// same order the controller filled the list.
        /// </summary>
        private List<short> _paperUnitValues; //Maintains the unit values in same order as paperUnitNames
        private List<short> _groundUnitValues; //Maintains the unit values in same order as groundUnitNames
        private List<short> _typeValues; //Maintains the type values in same order as typeNames
        /// <summary>
        /// Flag to indicate that the dialog is initializing. 
        /// This determines whether certain events are to be responded or not.
        /// </summary>
        private bool _initializing = true;
        #endregion
        #region Constructor

        /// <summary>
        /// Sets up the dialog based upon its information
        /// </summary>
        public ScaleBarView(IScaleBarController controller)
        {
            // The controls must exist before initializeDialog fills them.
            InitializeComponent();

            _controller = controller;
            _commonController = _controller.GetCommonAdornmentController();

            _scaleBarInfo = _controller.GetScaleBarInfo();
            // Setting SelectedIndex and Text below raises change handlers. Those that test
            // _initializing return at once, so values are not recomputed from half-filled
            // controls.
            initializeDialog();

            // From here on, width edits and unit changes by the user recompute the linked values.
            _initializing = false;
            // Reset runs once per info object, after the controls were filled from its current
            // values. WasReset stops a later dialog on the same object from resetting it again.
            if (!_scaleBarInfo.WasReset)
            {
                _scaleBarInfo.Reset();
                _scaleBarInfo.WasReset = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the dialog to display the current values of the adornment
        /// </summary>
        private void initializeDialog()
        {
            // Initialize the title (also initializes the help topic)
            _defaultTitle = _scaleBarInfo.AdornmentInformation.Value.IsEditMode ? "Scale Bar Properties" : "Create Scale Bar";

            // Initialize the type names - apply to the display combo box as well as our local variable
            List<string> typeNames = new List<string>();
            _typeValues = new List<short>();
            short typeSelectedIndex = (short)0;
            short curType = _scaleBarInfo.Type.Value;
            // The controller fills names and values in matching order and returns the position of
            // curType through the ref argument.
            _controller.PopulateTypes(typeNames, _typeValues, curType, ref typeSelectedIndex);
            foreach (string typeName in typeNames)
            {
                typeComboBox.Items.Add(typeName);
            }
            // This raises typeComboBox_SelectedIndexChanged, which ignores _initializing, so the
            // fill button's enabled state is set for the initial type here.
            typeComboBox.SelectedIndex = typeSelectedIndex;
            // -1 marks the type as not yet chosen.
            if (curType == -1)
            {
                _scaleBarInfo.Type.Value = typeSelectedIndex; //Else use the default value set during initialization
            }

            // Initialize the paper unit names - apply to the display combo box as well as our local variable
            List<string> paperUnitNames = new List<string>();
            _paperUnitValues = new List<short>();
            short paperUnitSelectedIndex = (short)0;
            short curPaperUnitValue = _scaleBarInfo.PaperUnit.Value;
            _commonController.PopulatePaperUnits(paperUnitNames,
                                                 _paperUnitValues,
                                                 curPaperUnitValue,
                                                 ref paperUnitSelectedIndex);

            foreach (var paperUnitName in paperUnitNames)
            {
                paperUnitComboBox.Items.Add(paperUnitName);
            }
            paperUnitComboBox.SelectedIndex = paperUnitSelectedIndex;
            // -1 marks the unit as not yet chosen; the unit at the selected position is stored in
            // its place.
            if (_scaleBarInfo.PaperUnit.Value == -1)
            {
                _scaleBarInfo.PaperUnit.Value = _paperUnitValues[paperUnitSelectedIndex]; //Else use the default value set during initialization
            }

            // Initialize the paper width textbox input field - apply to the local variable as well
            short paperUnit = getPaperUnit();
            short doublePrecision = _scaleBarInfo.DoublePrecision;
            _paperWidthValue = _scaleBarInfo.PaperWidth.Value;
            fillTextBox(paperWidthTextBox, _paperWidthValue, doublePrecision, paperUnit);

            // Initialize the mapper unit names - apply to the display combo box as well as our local variable
            List<string> groundUnitNames = new List<string>();
            _groundUnitValues = new List<short>();
            short groundUnitSelectedIndex = (short)0;
            short curGroundUnitValue = _scaleBarInfo.GroundUnit.Value;
            _controller.PopulateGroundUnits(groundUnitNames,
                                            _groundUnitValues,
                                            curGroundUnitValue,
                                            ref groundUnitSelectedIndex);
            foreach (var groundUnitName in groundUnitNames)
            {
                groundUnitCmboBox.Items.Add(groundUnitName);
            }
            groundUnitCmboBox.SelectedIndex = groundUnitSelectedIndex;
            if (_scaleBarInfo.GroundUnit.Value == -1)
            {
                _scaleBarInfo.GroundUnit.Value = _groundUnitValues[groundUnitSelectedIndex]; //Else use the default value set during initialization
            }

            // Initialize the length textbox input field - apply to the local variable as well
            updateGroundWidth();
            _scaleBarInfo.GroundWidth.Value = _groundWidthValue;

            // Initialize the add cartographic scale and is displayed checkboxes
            string scaleString = string.Empty;
            _controller.CreateCartographicScaleString(_scaleBarInfo.PaperUnit.Value,
                                                     _scaleBarInfo.GroundUnit.Value,
                                                      ref scaleString);

            cartographicScaleCheckBox.Checked = _scaleBarInfo.AddCartographicScale.Value;
            scaleLabel.Text = scaleString;
            automaticScalingCheckBox.Checked = _scaleBarInfo.AutomaticScaling.Value;
            fillColorStyleButton.BackgroundImage = _scaleBarInfo.RegionSwatch;
            lineStyleButton.BackgroundImage = _scaleBarInfo.LineSwatch;
            textStyleButton.BackgroundImage = _scaleBarInfo.TextSwatch;
            
            // Initialize the background fill image
            backgroundStyleButton.BackgroundImage = _scaleBarInfo.BackgroundRegionSwatch;

            // Initialize the translucency controls
            transparencyCheckBox.Checked = _scaleBarInfo.IsTransparent.Value;
            // The translucency controls start disabled and receive the stored percentage only when
            // transparency is on. TrackBar.Value throws ArgumentOutOfRangeException for a
            // percentage outside the track bar's 0 to 100 range.
            translucencyTrackBar.Enabled = false;
            translucencyNumericUpDown.Enabled = false;
            if (transparencyCheckBox.Checked)
            {
                translucencyTrackBar.Enabled = true;
                translucencyTrackBar.Value = (int)_scaleBarInfo.TransparentPercentage.Value;
                translucencyNumericUpDown.Enabled = true;
                translucencyNumericUpDown.Value = (decimal)_scaleBarInfo.TransparentPercentage.Value;
            }

            //Update the Displayed Scale
            UpdateDisplayScaleString();
        }

        /// <summary>
        /// Displays a double value in a text box after formatting it based upon the required number of digits 
        /// after decimal point and the unit in which the value is supplied.
        /// If the value is bogus, the value is changed to null.
        /// </summary>
        /// <param name="textBox">The text box to which the formatted value is applied</param>
        /// <param name="value">The value to be formatted</param>
        /// <param name="precisionDigits">The number of digits to be retained after decimal</param>
        /// <param name="valueUnit">The unit in which the value is supplied</param>
        private void fillTextBox(TextBox textBox, double value, short precisionDigits, short valueUnit)
        {
            textBox.Text = _commonController.FormatValue(value, valueUnit, precisionDigits);
        }

        /// <summary>
        /// Launches the Windows Standard Style Picker and sets values of the controls and members
        /// that store these values.
        /// 
        /// This function is used by the various style buttons to launch the style picker.
        /// </summary>
        private void styleButton_Click(object sender, System.EventArgs e)
        {
            StyleSwatchType swatchType;

            // Only the fill, line and text buttons are wired to this handler, so any other sender
            // is taken as the text button.
            if (sender.Equals(fillColorStyleButton))
                swatchType = StyleSwatchType.RegionSwatch;
            else if (sender.Equals(lineStyleButton))
                swatchType = StyleSwatchType.LineSwatch;
            else
                swatchType = StyleSwatchType.TextSwatch;

            // The new swatch is read back from _scaleBarInfo only when the picker returns true.
            if (_controller.StylePicker((int)swatchType, false))
            {
                Button button = (Button)sender;
                // Clearing the caption leaves only the swatch image on the button.
                button.Text = null;
                switch (swatchType)
                {
                    case StyleSwatchType.SymbolSwatch:
                        break;
                    case StyleSwatchType.RegionSwatch:
                        fillColorStyleButton.BackgroundImage = _scaleBarInfo.RegionSwatch;
                        break;
                    case StyleSwatchType.LineSwatch:
                        lineStyleButton.BackgroundImage = _scaleBarInfo.LineSwatch;
                        break;
                    case StyleSwatchType.TextSwatch:
                        textStyleButton.BackgroundImage = _scaleBarInfo.TextSwatch;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The OK button is clicked. Gather the data from all controls, check it for validity, apply it to
        /// the global control variable and that is returned to the control
        /// </summary>
        private void finishButton_Click(object sender, System.EventArgs e)
        {
            bool validate = true;
            if (collectData(validate))
            {
                // The OK button has no DialogResult of its own, so the dialog stays open when
                // collectData rejects the input. The result is set before OnOK runs.
                this.DialogResult = DialogResult.OK;
                _controller.OnOK();
            }
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void backButton_Click(object sender, System.EventArgs e)
        {
            bool validate = true;
            if (collectData(validate))
            {
                // The data is still collected and validated, so edits made here are kept when
                // going back.
                this.DialogResult = DialogResult.Retry;
            }
        }

        /// <summary>
        /// Collects the data from all controls, checks it for validity and applies it to 
        /// the global control variable.
        /// This function will return false if any of the data in the controls is invalid.
        /// 
        /// This function is used by finishButton_Click and backButton_Click.
        /// </summary>
        private bool collectData(bool validate)
        {
            //Define a string that stores the Paper Unit (localizable because its used only in the Error Messages)
            string paperUnitString = Convert.ToString(paperUnitComboBox.SelectedItem);

            // These are the current controls for paper unit and mapper unit. These
            // will be used in modifying the other fields in cases there is a change in 
            // either of the two values
            short paperUnit = getPaperUnit();
            // The paper unit is written before any check, so it is kept even when validation fails
            // below.
            _scaleBarInfo.PaperUnit.Value = paperUnit;
            short mapperUnit = getGroundUnit();

            bool validateNumeric = !validate;
            //Verify the input width value and apply it to the control
            bool verified = _commonController.VerifyNumericValue(paperWidthTextBox.Text, validateNumeric);
            if (validate && !verified)
            {
                return false;
            }

            short typeIndex;
            if (verified)
            {
                // The cached _paperWidthValue is checked and stored, not the text box text; the
                // text was only verified as numeric.
                double newPaperWidthValue = _paperWidthValue;
                if (!validate)
                {
                    _scaleBarInfo.PaperWidth.Value = newPaperWidthValue;
                }
                else
                {
                    // The width is checked twice: as entered, and after GetDisplayValues turns it
                    // into the final width for the current automatic-scaling setting and units.
                    // Either failure keeps the dialog open.
                    if (!_controller.VerifyPaperWidth(newPaperWidthValue, paperUnit, paperUnitString))
                    {
                        return false;
                    }
                    // Even though the value of paper width is valid by itself, when we consider the 
                    // font size specified for the table, the value could be invalid. So first get
                    // the real, final value for the paper width by calling a function in controller.
                    // This function will calculate the real value based upon the complete set of 
                    // all controls. The paper width we have is just one of the controls.
                    double realPaperWidth = 0.0;
                    double aspectRatio = 1.0f;
                    _controller.GetDisplayValues(automaticScalingCheckBox.Checked, newPaperWidthValue, paperUnit,
                        mapperUnit, ref realPaperWidth, ref aspectRatio);
                    if (!_controller.VerifyPaperWidth(realPaperWidth, paperUnit, paperUnitString))
                    {
                        return false;
                    }
                    // Stored only when it differs by AreSameValues' measure, so an unchanged width
                    // leaves the property untouched.
                    if (!_commonController.AreSameValues(_scaleBarInfo.PaperWidth.Value, newPaperWidthValue))
                    {
                        _scaleBarInfo.PaperWidth.Value = newPaperWidthValue;
                    }
                }
            }
            _scaleBarInfo.GroundUnit.Value = getGroundUnit();
            typeIndex = (short)typeComboBox.SelectedIndex;
            // Type and ground unit come from combo positions mapped through the value lists. A
            // SelectedIndex of -1 would throw here; this relies on the selection made at start,
            // which the DropDownList style lets the user change but not clear.
            _scaleBarInfo.Type.Value = _typeValues[typeIndex];

            _scaleBarInfo.RegionSwatch = (Bitmap)fillColorStyleButton.BackgroundImage;
            _scaleBarInfo.LineSwatch = (Bitmap)lineStyleButton.BackgroundImage;
            _scaleBarInfo.TextSwatch = (Bitmap)textStyleButton.BackgroundImage;

            _scaleBarInfo.AddCartographicScale.Value = cartographicScaleCheckBox.Checked;
            _scaleBarInfo.AutomaticScaling.Value = automaticScalingCheckBox.Checked;

            _scaleBarInfo.BackgroundRegionSwatch = (Bitmap) this.backgroundStyleButton.BackgroundImage;           
            return true;
        }

        /// <summary>
        /// Call the help manager when the user clicks on Help
        /// </summary>
        private void helpButton_Click(object sender, System.EventArgs e)
        {
            _controller.ShowHelp();
        }

        /// <summary>
        /// React to the textbox input event of the width textbox. This function is called whenever any 
        /// keystroke happens in the width textbox.
        /// </summary>
        /// <param name="e">Ignored.</param>
        private void widthTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // If the code is initializing the dialog, return without processing this event
            if (_initializing)
            {
                return;
            }

            bool validate = true; //Want to validate the value useing the ERROR MESSAGE.
            // If the input value is bad, restore the textbox to the last value and position the 
            // cursor back in that textbox
            if (!_commonController.VerifyNumericValue(paperWidthTextBox.Text, validate))
            {
                paperWidthTextBox.Focus();
                // Setting Text raises TextChanged again; raising _initializing around it makes
                // that nested call return at once. _paperWidthValue keeps its last good value.
                _initializing = true;
                paperWidthTextBox.Text = string.Empty;
                _initializing = false;
                return;
            }

            // Runs on every keystroke: the number is cached and the ground width recomputed from
            // it immediately.
            _paperWidthValue = Convert.ToDouble(paperWidthTextBox.Text);
            updateGroundWidth();
        }

        /// <summary>
        /// React to the textbox input event of the scale textbox. This function is called 
        /// whenever any keystroke happens in the scale textbox.
        /// </summary>
        /// <param name="e">Ignored.</param>
        private void scaleTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // If the code is initializing the dialog, return
            if (_initializing)
            {
                return;
            }

            bool validate = true; //Want to validate the value useing the ERROR MESSAGE.
            // If the input value is bad, restore the length textbox to the last value and position 
            // the cursor back in that textbox
            if (!_commonController.VerifyNumericValue(groundWidthTextBox.Text, validate))
            {
                groundWidthTextBox.Focus();
                // As for the paper width, _initializing suppresses the nested TextChanged caused
                // by clearing the box.
                _initializing = true;
                groundWidthTextBox.Text = string.Empty;
                _initializing = false;
                return;
            }
            // Update the input width textbox and the width label
            updateWidth();
        }

        /// <summary>
        /// Gets the unit value corresponding to currently active unit in the Paper Unit drop down box
        /// </summary>
        private short getPaperUnit()
        {
            int index = paperUnitComboBox.SelectedIndex;
            // A SelectedIndex of -1 would throw ArgumentOutOfRangeException; the combo is given a
            // selection during initialization.
            return _paperUnitValues[index];
        }

        /// <summary>
        /// Gets the unit value corresponding to currently active unit in the Mapper Unit drop down box
        /// </summary>
        private short getGroundUnit()
        {
            int index = groundUnitCmboBox.SelectedIndex;
            return _groundUnitValues[index];
        }

        /// <summary>
        /// Compute the paper length based upon the values of the ground length and the units. Apply the computed
        /// values to the display controls
        /// </summary>
        private void updateWidth()
        {
            const bool validate = true; //Want to validate the value useing the ERROR MESSAGE.
            // Verify that the input is valid
            if (!_commonController.VerifyNumericValue(groundWidthTextBox.Text, validate))
            {
                return;
            }
            // Treat the inputs as ground and paper units and calculate the paper length
            _groundWidthValue = Convert.ToDouble(groundWidthTextBox.Text);
            double groundWidth = _groundWidthValue;
            short paperUnit = getPaperUnit();
            short groundUnit = getGroundUnit();
            _controller.GroundToPaperDistance(groundUnit,
                groundWidth, paperUnit, ref _paperWidthValue);
            // Apply the computed values to the controls
            _initializing = true;
            // _initializing was raised just above, so writing the paper text box does not fire
            // widthTextBox_TextChanged. That handler would recompute and overwrite the ground text
            // the user is typing.
            short doublePrecision = _scaleBarInfo.DoublePrecision;
            fillTextBox(paperWidthTextBox, _paperWidthValue, doublePrecision, paperUnit);

            //update Scale
            UpdateDisplayScaleString();

            _initializing = false;
        }

        /// <summary>
        /// Compute the ground length based upon the values of the length, scale and the units. Apply the computed
        /// values to the display controls
        /// </summary>
        private bool updateGroundWidth()
        {
            bool validate = true; //Want to validate the value useing the ERROR MESSAGE.
            // Verify that the input is valid
            if (!_commonController.VerifyNumericValue(paperWidthTextBox.Text, validate))
            {
                return false;
            }
            // Treat the inputs as ground and paper units and calculate the paper length
            double paperWidth = _paperWidthValue;
            short paperUnit = getPaperUnit();
            short groundUnit = getGroundUnit();
            _controller.PaperToGroundDistance(paperUnit, paperWidth, groundUnit,
                ref _groundWidthValue);
            // Apply the computed values to the controls
            _initializing = true;
            // Ground lengths always show four decimals, independent of DoublePrecision.
            short groundPrecision = 4;
            fillTextBox(groundWidthTextBox, _groundWidthValue, groundPrecision, groundUnit);

            //update Scale
            UpdateDisplayScaleString();

            // Clears _initializing on every path that reaches here, whatever its value on entry,
            // including calls made during initializeDialog.
            _initializing = false;
            return true;
        }

        /// <summary>
        /// Updates the width entry box to reflect the unit change
        /// </summary>
        private void paperUnitComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            double paperWidth = _paperWidthValue;
            updateWidth();
            // Ratio of new to old paper width for the same ground length. For example, 1 inch
            // becoming 2.54 cm gives 2.54, and the height is scaled by the same factor. If
            // updateWidth returned early, the ratio is 1; a zero old width gives Infinity or NaN.
            double mult = _paperWidthValue/paperWidth;

            _scaleBarInfo.PaperHeight.Value *= mult;

            // Recomputes the ground text from the new paper width, rewriting it with four
            // decimals.
            updateGroundWidth();
        }

        /// <summary>
        /// Updates the width entry box to reflect the unit change
        /// </summary>
        private void mapperUnitCmboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            // The typed ground number is kept and read in the new unit, so the paper width changes
            // instead. With 1 in the box, switching from miles to kilometres makes the bar stand
            // for 1 km.
            updateWidth();
        }

        private void backgroundStyleButton_Click(object sender, EventArgs e)
        {
            var swatchType = StyleSwatchType.RegionSwatch; 
            if (_controller.StylePicker((int)swatchType, true))
            {
                Button button = (Button)sender;
                button.Text = null;
                // The swatch type is fixed to RegionSwatch, so only that case of the switch can
                // run.
                ScaleBarInfo scaleBarInfo = _controller.GetScaleBarInfo();

                switch (swatchType)
                {
                    case StyleSwatchType.SymbolSwatch:
                        break;
                    case StyleSwatchType.RegionSwatch:
                        this.backgroundStyleButton.BackgroundImage = scaleBarInfo.BackgroundRegionSwatch;
                        break;
                    case StyleSwatchType.LineSwatch:
                        break;
                    case StyleSwatchType.TextSwatch:
                        break;
                    default:
                        break;
                }
            }
        }

        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Not guarded by _initializing, so it also runs when the initial type is selected. The
            // fill style is enabled only for types the controller says need a region style.
            short adornment = _typeValues[typeComboBox.SelectedIndex];
            fillColorStyleButton.Enabled = false;
            if (_controller.IsRegionStyleRequired(adornment))
                fillColorStyleButton.Enabled = true;
        }

        private void ScaleBarView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _controller.ShowHelp();
        }

        private void UpdateDisplayScaleString()
        {
            short paperUnit = _paperUnitValues[paperUnitComboBox.SelectedIndex];
            short doublePrecision = _scaleBarInfo.DoublePrecision;

            // The width is rounded through FormatValue and parsed back so the scale shown matches
            // the displayed digits: 1.23456 at precision 2 becomes 1.23.
            double paperWidth = Convert.ToDouble(_commonController.FormatValue(_paperWidthValue, paperUnit, doublePrecision));

            string scaleString = "";
            _controller.GetDisplayScaleString(automaticScalingCheckBox.Checked, paperWidth, paperUnit,                                              
                _groundUnitValues[groundUnitCmboBox.SelectedIndex], ref scaleString );

            labelAutoScale.Text = scaleString;
        }

        private void automaticScalingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs when initializeDialog checks the box.
            UpdateDisplayScaleString();
        }
        #endregion

    }
}
