/*
 * Drives a modal dialog for editing the ordered passes of a multi-pass symbol, line or region
 * style, with all the real work done by the controller passed in. Each pass is shown as a button
 * in listPasses, built newest-first so that list index 0 is the highest pass number. Every add,
 * remove or move asks the controller to change its data first, then rebuilds the whole list, then
 * restores a selection and redraws the combined sample swatch. Style buttons are recreated on each
 * rebuild, so a click finds its pass by searching the list for the sending button.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Interop;
using TeltaTro.MelsaNex.Mapping;
using TeltaTro.MelsaNex.Parsing;
using TeltaTro.MelsaNex.Raster;

namespace TeltaTro.MelsaNex.Dialogs
{
    public partial class MultiPassStyleView : WpfModalDialog
    {
        /// <summary>
        /// Caption and placeholder strings are read from resources once, when the type is first
        /// used, and shared by all instances.
        /// </summary>
        private static readonly string _titleSymbol = landetia.Properties.Resources.MultiStyle_Caption_Symbol;
        private static readonly string _titleLine = landetia.Properties.Resources.MultiStyle_Caption_Line;
        private static readonly string _titleRegion = landetia.Properties.Resources.MultiStyle_Caption_Region;
        private static readonly string _textMixed = landetia.Properties.Resources.MultiStyle_Stacked_Mixed;

        private readonly IMultiPassStyleController _theController;
        private readonly ToolSettingsWrapperList _tools;
        /// <summary>
        /// Kept locally and changed by one on each add or remove instead of being read again from
        /// the controller; PopulateList compares it with _tools.Count to decide between swatches
        /// and the mixed text.
        /// </summary>
        private int _passCount;

        public MultiPassStyleView(IMultiPassStyleController controller)
            : base(controller)
        {
            InitializeComponent(); 
            this.Background = SystemColors.ControlBrush;
            _theController = controller;

            // The caption comes from the first style test that matches, and anything not a symbol
            // or line style is titled as a region.
            if (controller.IsSymbolStyle())
            {
                Title = _titleSymbol;
            }
            else if (controller.IsLineStyle())
            {
                Title = _titleLine;
            }
            else
            {
                Title = _titleRegion;
            }

            _tools = controller.GetToolSettings();
            _passCount = _theController.GetPassCount();

            PopulateList();

            // Index 0 is the top of the list, which holds the highest pass number.
            listPasses.SelectedIndex = 0;

            UpdateSampleSwatch();
        }

        #region Properties

        public int SelectedListIndex
        {
            get { return listPasses.SelectedIndex; }
            set { listPasses.SelectedIndex = value; }
        }

        /// <summary>
        /// The getter turns the list position into a pass number, for example list index 0 of 3
        /// gives pass 2, and -1 stays -1 when nothing is selected. The setter takes a list position
        /// as it is.
        /// </summary>
        public int SelectedPassIndex
        {
            get
            {
                int retVal = listPasses.SelectedIndex;
                if (retVal != -1)
                {
                    retVal = GetRealPassNumber(retVal);
                }
                return retVal;
            }
            set { listPasses.SelectedIndex = value; }
        }
        #endregion

        #region Event Handlers

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            _theController.OnOK(); 
            this.DialogResult = true;
        }

        private void UpdateSampleSwatch()
        {
            sampleStack.Children.Clear();
            sampleStack.Children.Add(GetSampleSwatch());
        }

        private void previewButton_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            _theController.OnAddClicked();
            // Must match the controller's new pass count before PopulateList runs, or the rebuilt
            // list would have the wrong length.
            ++_passCount;
            PopulateList();
            // Selects the top row, which after the rebuild is the highest pass number.
            listPasses.SelectedIndex = 0;
            UpdateSampleSwatch();
        }

        private void removeButton_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = listPasses.SelectedIndex;
            _theController.OnRemoveClicked();
            --_passCount;
            PopulateList();
            // Keeps the old position but clamps it to the shortened list; for example, with 3 rows
            // and row 2 selected, the list then has 2 rows and min(2, 1) selects row 1.
            selectedIndex = Math.Min(selectedIndex, listPasses.Items.Count - 1);
            listPasses.SelectedIndex = selectedIndex;
            UpdateSampleSwatch();
        }

        private void upButton_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = listPasses.SelectedIndex;
            // The top row cannot move up. The controller is not called, but the sample is still
            // redrawn.
            if (selectedIndex > 0)
            {
                _theController.OnMoveUpClicked();
                PopulateList();
                // The selection follows the moved pass to its new row.
                listPasses.SelectedIndex = selectedIndex - 1;
            }
            UpdateSampleSwatch();
        }

        private void downButton_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = listPasses.SelectedIndex;
            // The bottom row, which is pass 0, cannot move down any further.
            if (selectedIndex < listPasses.Items.Count - 1)
            {
                _theController.OnMoveDownClicked();
                PopulateList();
                listPasses.SelectedIndex = selectedIndex + 1;
            }
            UpdateSampleSwatch();
        }

        private void helpButton_Click(object sender, RoutedEventArgs e)
        {
            _theController.ShowHelp();
        }

        private void listPasses_KeyUp(object sender, KeyEventArgs e)
        {
            int selectedIndex = listPasses.SelectedIndex;
            // Space acts like clicking the selected pass's button. When the controller reports a
            // change, only that button's image is refreshed here, not the sample swatch.
            if (selectedIndex != -1 && e.Key == Key.Space)
            {
                var button = listPasses.Items[selectedIndex] as Button;
                if (button != null)
                {
                    if (_theController.OnStyleButtonClicked(GetRealPassNumber(selectedIndex)))
                    {
                        button.Content = GetButtonSwatch(GetRealPassNumber(selectedIndex));
                    }
                }
            }
        }

        private void styleButton_Click(object sender, RoutedEventArgs e)
        {
            int idxInListPasses = -1;
            int idxInToolsArray = -1;
            // The button is matched by reference, because PopulateList creates new buttons each
            // time and no index is stored on them.
            for (int listCounter = 0; listCounter < listPasses.Items.Count; listCounter++)
            {
                if (listPasses.Items[listCounter] == sender)
                {
                    idxInListPasses = listCounter;
                    idxInToolsArray = idxInListPasses;
                    break;
                }
            }

            if (idxInListPasses != -1)
            {
                if (_theController.OnStyleButtonClicked(GetRealPassNumber(idxInListPasses)))
                {
                    ((Button)sender).Content = GetButtonSwatch(GetRealPassNumber(idxInListPasses));
                    UpdateSampleSwatch();
                }

                // Selects the clicked row whether or not the controller reported a change.
                listPasses.SelectedIndex = idxInListPasses;
            }

        }

        #endregion

        #region Helpers
        private int GetRealPassNumber(int listIndex)
        {
            // The list is built in reverse, so with 4 rows list index 0 maps to pass 3 and list
            // index 3 maps to pass 0. Because it uses the current row count, it is only valid once
            // PopulateList has run.
            return listPasses.Items.Count - (listIndex + 1);
        }

        private Image GetButtonSwatch(int idx)
        {
            var image = new Image();
            var map = _theController.GetSwatch(idx);
            image.Source = WpfMedia.BitmapToBitmapSource(map);
            return image;
        }

        private Image GetSampleSwatch()
        {
            var image = new Image();
            var map = _theController.GetSample();
            image.Source = WpfMedia.BitmapToBitmapSource(map);
            return image;
        }

        private void PopulateList()
        {
            listPasses.Items.Clear();
            // Reading _tools[counter] assumes _tools holds at least _passCount entries.
            for (int counter = 0; counter < _passCount; counter++)
            {
                var settings = _tools[counter];

                // create a new button instead of reusing the old one
                var button = new Button();
                
                // Swatches are drawn only while the local pass count equals the number of tool
                // settings; in any other case every row shows the mixed text.
                if (_passCount == _tools.Count)
                {
                    button.Content = GetButtonSwatch(counter);
                }
                else
                {
                    // if mixed, show the mixed placeholder text
                    button.Content = _textMixed;
                }
                button.Click += styleButton_Click;
                // Inserting at 0 puts pass 0 at the bottom and the last pass at the top.
                listPasses.Items.Insert(0, button);
            }         
        }
        #endregion

        #region ListBox Events

        private void listPasses_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selection or several selected rows, remove and both move buttons are
            // disabled.
            if (listPasses.SelectedItems.Count != 1)
            {
                buttonRemove.IsEnabled = false;
                buttonUp.IsEnabled = false;
                buttonDown.IsEnabled = false;
                return;
            }
            // Remove is enabled only while more than one pass exists, so the last pass cannot be
            // removed.
            buttonRemove.IsEnabled = listPasses.Items.Count > 1;
            buttonUp.IsEnabled = listPasses.SelectedIndex > 0;
            buttonDown.IsEnabled = listPasses.SelectedIndex < listPasses.Items.Count - 1;
        }
        #endregion

        private void Window_KeyHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                // Marking the key handled first stops F1 from being processed again further up the
                // tree.
                e.Handled = true;
                _theController.ShowHelp();
            }
        }
    }
}
