/*
 * Edits a list of hotlink definitions in a modal dialog, keeping each row of the four-column list
 * view in step with the definition at the same index in the LcHotlinkPropsInfo.Definitions list
 * that the controller supplies. The constructor fetches that info and fills the list. Selecting a
 * row copies its column texts into the file-name and alias combo boxes, the mode radio buttons and
 * the relative-path check box, and edits made with those controls write back to both the selected
 * row's text and its definition. Add, Remove, Up and Down change rows and definitions together so
 * the two orders stay matched. Each combo box ends with an expression entry that opens the
 * controller's expression dialog, and a custom result is kept in one extra slot just before that
 * entry. OK only stores the save-metadata choice, because every other edit has already been
 * applied to the definitions in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    public partial class LcHotlinkPropsView : Dialog, ILcHotlinkPropsView
    {
        /// <summary>
        /// Supplies every localized display string, the table columns, the expression dialog and
        /// help. It is also consulted for whether metadata can or must be written.
        /// </summary>
        private ILcHotlinkPropsController _theController;
        /// <summary>
        /// Fetched once in the constructor. Its Definitions list is edited in place by the handlers
        /// and must stay index-parallel with lvHLGrid's rows. The "index &lt; Count" guards in the
        /// handlers skip any row that has no definition at its index.
        /// </summary>
        private LcHotlinkPropsInfo _theHotlinkPropsInfo;
        /// <summary>
        /// True once cboHLFileName holds its single extra entry for a custom expression. That entry
        /// always sits just before the trailing expression item, at Count-2, so later custom
        /// expressions replace it instead of piling up.
        /// </summary>
        private bool _ExpAdded = false;
        /// <summary>
        /// Same role as _ExpAdded, for the extra custom entry in cboHLAliasExpr.
        /// </summary>
        private bool _AliasExpAdded = false;
        /// <summary>
        /// True only while the constructor builds and fills the controls. lvHLGrid_ItemChecked
        /// checks it, so setting check states during the fill writes nothing back to the
        /// definitions.
        /// </summary>
        private bool _initializing = false;

        #region ILcHotlinkPropsView Members

        /// <summary>
        /// The info must be fetched before InitializeDialog runs, because that method reads its
        /// Definitions to build the rows.
        /// </summary>
        public LcHotlinkPropsView(ILcHotlinkPropsController controller)
        {
            _theController = controller;

            _theHotlinkPropsInfo = _theController.GetHotlinkInfo();

            _initializing = true;

            InitializeComponent();

            InitializeDialog();

            _initializing = false;
        }

        #endregion

        /// <summary>
        /// Sets the title, then either disables the editor when there are no definitions, or builds
        /// one row per definition. The first definition drives the initial combo, radio and check
        /// box states, and the method finishes by selecting row 0.
        /// </summary>
        private void InitializeDialog()
        {
            _defaultTitle = "HotLink Options";
            this.Text = _theController.GetHotlinkStrings((int)HotlinkStrings.DIALOGHEADER);

            int defCount = _theHotlinkPropsInfo.Definitions.Count;
            // With no definitions the list is replaced by the bordered placeholder label. Add
            // later restores the controls through DisplayDefaultControls.
            if(defCount < 1)
            {
                SetDisabledControls();
                return;
            }

            // Column headers and combo items must exist before the rows are built, because the
            // first definition's values are looked up in the combo items.
            DisplayDefaultControls();
            FillComboItems();

            for(int i = 0; i < defCount; i++)
            {
                HotlinkDefinition curDefinition = _theHotlinkPropsInfo.Definitions[i];
                ListViewItem hlItem = new ListViewItem();
                // An empty expression is shown as the UNDEFINED string.
                // cboHLFileName_SelectedIndexChanged maps that string back to empty.
                if(curDefinition.Expression.Value == String.Empty)
                {
                    hlItem.SubItems[0].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.UNDEFINED); // [none]
                }
                else
                {
                    hlItem.SubItems[0].Text = curDefinition.Expression.Value;
                }

                // These combo selections happen while lvHLGrid is still empty, because the row is
                // only added at the end of this iteration. The combo handlers therefore stop at
                // their Items.Count check and write nothing to rows or definitions.
                if(i == 0)
                {
                    // IndexOf returns -1 for an expression that is not a column name or the
                    // expression item. Assigning -1 simply leaves the combo without a selection.
                    int itemIndex = cboHLFileName.Items.IndexOf(curDefinition.Expression.Value);
                    if(curDefinition.Expression.Value != String.Empty)
                    {
                        cboHLFileName.SelectedIndex = itemIndex;
                    }
                    else
                    {
                        cboHLFileName.SelectedIndex = -1; // clear out the combo box
                    }

                    // Index 0 of cboHLAliasExpr is the NONE entry inserted by FillComboItems. A
                    // null alias, or one not found in the list, therefore shows as NONE.
                    if (curDefinition.Alias.Value != null)
                    {
                        int aliasIndex = cboHLAliasExpr.Items.IndexOf(curDefinition.Alias.Value);
                        if (aliasIndex == -1)
                        {
                            cboHLAliasExpr.SelectedIndex = 0;
                        }
                        else
                        {
                            cboHLAliasExpr.SelectedIndex = aliasIndex;
                        }
                    }
                    else
                    {
                        cboHLAliasExpr.SelectedIndex = 0;
                    }
                }

                hlItem.Checked = curDefinition.Enabled.Value;

                string modeInfo;
                // Any mode value other than LABEL, OBJ or BOTH is displayed as Labels.
                switch(curDefinition.Mode.Value)
                {
                    case HotlinkMode.LABEL:
                        modeInfo = _theController.GetHotlinkStrings((int)HotlinkStrings.LABELS); // Labels
                        break;

                    case HotlinkMode.OBJ:
                        modeInfo = _theController.GetHotlinkStrings((int)HotlinkStrings.OBJECTS); // Objects
                        break;

                    case HotlinkMode.BOTH:
                        modeInfo = _theController.GetHotlinkStrings((int)HotlinkStrings.LABELSNOBJECTS); // Objects and Labels
                        break;

                    default:
                        modeInfo = _theController.GetHotlinkStrings((int)HotlinkStrings.LABELS); // Labels
                        break;
                }
                hlItem.SubItems.Add(modeInfo);

                // Column 2 holds the ON or OFF string. lvHLGrid_SelectedIndexChanged and
                // chkHLFileLocations_Click read and write that same text.
                if(curDefinition.Relative.Value == true)
                {
                    hlItem.SubItems.Add(_theController.GetHotlinkStrings((int)HotlinkStrings.ON)); // Relative
                }
                else
                {
                    hlItem.SubItems.Add(_theController.GetHotlinkStrings((int)HotlinkStrings.OFF)); // Absolute
                }

                // A null or empty alias both display as the NONE string in column 3.
                if((!(curDefinition.Alias.Value == null)) &&
                   (string.Compare(curDefinition.Alias.Value, string.Empty) != 0))
                {
                    hlItem.SubItems.Add(curDefinition.Alias.Value);
                }
                else
                {
                    hlItem.SubItems.Add(_theController.GetHotlinkStrings((int)HotlinkStrings.NONE));
                }
                lvHLGrid.Items.AddRange(new ListViewItem[]{hlItem});
            }

            // This always holds here, since an empty list returned early. The selection of row 0
            // at the end of the method sets these controls again from the row texts.
            if(defCount > 0)
            {
                HotlinkDefinition theDefinition = _theHotlinkPropsInfo.Definitions[0];
                chkHLFileLocations.Checked = theDefinition.Relative.Value;
                switch(theDefinition.Mode.Value)
                {
                    case HotlinkMode.LABEL:
                        rbtnHLLabels.Checked = true;
                        break;

                    case HotlinkMode.OBJ:
                        rbtnHLObjects.Checked = true;
                        break;

                    case HotlinkMode.BOTH:
                        rbtnHLLabelsnObjects.Checked = true;
                        break;

                    default:
                        rbtnHLLabels.Checked = true;
                        break;
                }
            }

            // This overrides the enabled state that DisplayDefaultControls set from
            // CanWriteMetaData: when metadata is always written, the box is forced on and locked.
            if(_theController.AlwaysWriteMetaData == true)
            {
                chkHLSaveOptions.Checked = true;
                chkHLSaveOptions.Enabled = false;
            }
            else
            {
                chkHLSaveOptions.Checked = false;
            }

            // With exactly one definition, both buttons stay enabled here. Selecting row 0 below
            // runs lvHLGrid_SelectedIndexChanged, which disables both because the row is at both
            // ends.
            if(defCount > 1)
            {
                btnHLUp.Enabled = false;    // First item
                btnHLDown.Enabled = true;
            }
            else if(defCount < 1)
            {
                btnHLDown.Enabled = false;
                btnHLUp.Enabled = false;
            }
            // Selecting the row raises lvHLGrid_SelectedIndexChanged, which syncs the combo boxes,
            // radio buttons and relative-path box with row 0. MultiSelect is off, so this is the
            // only selected row.
            lvHLGrid.Items[0].Selected = true;
            lvHLGrid.Focus();
        }

        /// <summary>
        /// Hides the list behind lblHLHidden, placed at the list's exact bounds, and disables and
        /// clears every editing control. Remove calls it when the last row goes and then re-enables
        /// the save-options box.
        /// </summary>
        private void SetDisabledControls()
        {
            Rectangle bounds = lvHLGrid.Bounds;

            lvHLGrid.Visible = false;
            lblHLHidden.Visible = true;
            lblHLHidden.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            btnHLRemove.Enabled = false;
            btnHLUp.Enabled = false;
            btnHLDown.Enabled = false;
            lblHLFName.Enabled = false;
            // SelectedIndex -1 leaves SelectedItem null, so the combo handlers return without
            // writing anything.
            cboHLFileName.SelectedIndex = -1;
            cboHLFileName.Enabled = false;
            lblHLAliasExpr.Enabled = false;
            cboHLAliasExpr.SelectedIndex = -1;
            cboHLAliasExpr.Enabled = false;
            chkHLFileLocations.Enabled = false;
            chkHLFileLocations.Checked = false;
            rbtnHLLabels.Enabled = false;
            rbtnHLLabels.Checked = false;
            rbtnHLLabelsnObjects.Enabled = false;
            rbtnHLLabelsnObjects.Checked = false;
            rbtnHLObjects.Enabled = false;
            rbtnHLObjects.Checked = false;
            chkHLSaveOptions.Enabled = false;
            chkHLSaveOptions.Checked = false;

        }
        #region event handler

        /// <summary>
        /// The definitions were already changed by the other handlers, so only the save-metadata
        /// flag is copied here. Setting DialogResult closes the modal dialog with OK.
        /// </summary>
        private void btnHLOk_Click(object sender, EventArgs e)
        {
            if(chkHLSaveOptions.Checked == true)
            {
                _theHotlinkPropsInfo.SaveMetadata.Value = true;
            }
            else
            {
                _theHotlinkPropsInfo.SaveMetadata.Value = false;
            }

            this.DialogResult = DialogResult.OK;
        }

        private void btnHLCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds both combo lists from the controller's table columns. For columns A and B the
        /// file combo becomes [A, B, EXPRESSION] and the alias combo becomes [NONE, A, B,
        /// EXPRESSION]. The custom-expression slot logic elsewhere relies on the expression item
        /// always being last.
        /// </summary>
        private void FillComboItems()
        {
            this.cboHLFileName.Items.Clear();
            this.cboHLAliasExpr.Items.Clear();
            List<string> columns = new List<string>();
            columns.Clear();
            _theController.GetTableColumns(columns);

            foreach (string col in columns)
            {
                this.cboHLFileName.Items.Add(col);
                this.cboHLAliasExpr.Items.Add(col);
            }

            // Both combos hold the same column count at this point, so indx is the end position
            // for each. NONE goes in at 0 only after that insert, so the expression item stays
            // last in the alias combo.
            int indx = this.cboHLFileName.Items.Count;
            this.cboHLFileName.Items.Insert(indx, _theController.GetHotlinkStrings((int)HotlinkStrings.EXPRESSION));
            this.cboHLAliasExpr.Items.Insert(indx, _theController.GetHotlinkStrings((int)HotlinkStrings.EXPRESSION));
            this.cboHLAliasExpr.Items.Insert(0, _theController.GetHotlinkStrings((int)HotlinkStrings.NONE));
        }

        /// <summary>
        /// Sets the header texts and widths, pads the first header, then enables the editing
        /// controls. It runs from InitializeDialog, and from Add when the list was empty.
        /// </summary>
        private void DisplayDefaultControls()
        {
            lvHLGrid.Columns[0].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.FNAMEEXPRESSION);
            lvHLGrid.Columns[1].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.ACTIVATIONMODE);
            lvHLGrid.Columns[2].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.RELATIVEPATH);
            lvHLGrid.Columns[3].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.ALIASEXPRESSION);

            // COLHEADERWIDTH must hold at least four semicolon-separated integers, such as
            // "150;90;80;120". Convert.ToInt32 throws on a non-numeric part, and a missing part
            // fails the array index.
            string[] wids = _theController.GetHotlinkStrings((int)HotlinkStrings.COLHEADERWIDTH).Split(';');

            lvHLGrid.Columns[0].Width = Convert.ToInt32(wids[0]);
            lvHLGrid.Columns[1].Width = Convert.ToInt32(wids[1]);
            lvHLGrid.Columns[2].Width = Convert.ToInt32(wids[2]);
            lvHLGrid.Columns[3].Width = Convert.ToInt32(wids[3]);

            lvHLGrid.Visible = true;

            // to center the column headers
            ListViewItem lvItem = new ListViewItem("FOO");
            // A temporary row exists only so that GetItemRect can report where row text begins to
            // the right of the check box. It is removed again before any real row is added, so row
            // indexes still line up with Definitions.
            lvHLGrid.Items.Insert(0, lvItem);

            Rectangle bounds = lvHLGrid.GetItemRect(0, ItemBoundsPortion.Label);
            string legend = string.Empty;
            int legendwidth = 0;
            int gap = SystemInformation.Border3DSize.Width;

            // Pads the first header with spaces until its text starts at least at the item text's
            // left edge plus one 3D border width, so the header lines up with the row text rather
            // than with the check box. At least one space is always added. The spaces are measured
            // in front of the header text, as the difference: where a text of spaces alone measures
            // the same however long it is (Mono), the loop would never end.
            string header = _theController.GetHotlinkStrings((int)HotlinkStrings.FNAMEEXPRESSION);
            do
            {
                legend += " ";
                legendwidth = TextRenderer.MeasureText(legend + header, lvHLGrid.Font).Width - TextRenderer.MeasureText(header, lvHLGrid.Font).Width;
            } while(legendwidth < (bounds.Left + gap));
            // The padded header is the spaces followed by the FNAMEEXPRESSION text again. If the
            // text starts 20 pixels in and the border width is 2, spaces are added until their
            // measured width reaches 22.
            legend += _theController.GetHotlinkStrings((int)HotlinkStrings.FNAMEEXPRESSION);

            lvHLGrid.Items.RemoveAt(0);
            lvHLGrid.Columns[0].Text = legend;

            lblHLHidden.Visible = false;
            btnHLRemove.Enabled = true;
            btnHLUp.Enabled = true;
            btnHLDown.Enabled = true;
            lblHLFName.Enabled = true;
            cboHLFileName.Enabled = true;
            lblHLAliasExpr.Enabled = true;
            cboHLAliasExpr.Enabled = true;
            chkHLFileLocations.Enabled = true;
            rbtnHLLabels.Enabled = true;
            rbtnHLLabelsnObjects.Enabled = true;
            rbtnHLObjects.Enabled = true;

            // The save-options box is enabled only when the controller reports that metadata can
            // be written.
            if (_theController.CanWriteMetaData() == false)
            {
                chkHLSaveOptions.Enabled = false;
            }
            else
            {
                chkHLSaveOptions.Enabled = true;
            }

        }

        /// <summary>
        /// Appends a row and a matching definition at index Count, with default values: enabled,
        /// Labels, absolute path and NONE alias. The expression is the first file-combo item, which
        /// is the first column, or the expression item when there are no columns.
        /// </summary>
        private void btnHLAdd_Click(object sender, EventArgs e)
        {
            int lvItemIndex = lvHLGrid.Items.Count;
            string exprString = string.Empty;

            // if there are no hotlinks defined and add is pressed enable the rest of the controls
            if(lvItemIndex < 1)
            {
                DisplayDefaultControls();
            }

            // FillComboItems always adds at least the expression item, so Items[0] below exists
            // after this call.
            if (this.cboHLFileName.Items.Count < 1)
            {
                this.FillComboItems();
            }

            exprString = cboHLFileName.Items[0].ToString();

            ListViewItem newHLItem = new ListViewItem();
            HotlinkDefinition hld = new HotlinkDefinition();

            newHLItem.SubItems[0].Text = exprString;
            hld.Expression.Value = exprString;
            newHLItem.Checked = true;
            hld.Enabled.Value = true;
            
            newHLItem.SubItems.Add(_theController.GetHotlinkStrings((int)HotlinkStrings.LABELS)); // Labels
            hld.Mode.Value = HotlinkMode.LABEL;
            
            newHLItem.SubItems.Add(_theController.GetHotlinkStrings((int)HotlinkStrings.OFF)); // Absolute
            hld.Relative.Value = false;

            newHLItem.SubItems.Add(_theController.GetHotlinkStrings((int)HotlinkStrings.NONE));
            // The alias is stored as the NONE display text rather than null or empty.
            // InitializeDialog shows either form as NONE.
            hld.Alias.Value = _theController.GetHotlinkStrings((int)HotlinkStrings.NONE); // Default

            // The row is added before its definition is inserted. Any handler that runs between
            // the two sees index == Definitions.Count and is skipped by its guard.
            lvHLGrid.Items.AddRange(new ListViewItem[]{newHLItem});

            hld.Index = lvItemIndex;

            _theHotlinkPropsInfo.Definitions.Insert(lvItemIndex, hld);

            // Selecting the new row deselects the previous one, because MultiSelect is off. It
            // also runs lvHLGrid_SelectedIndexChanged, which syncs the controls to the defaults.
            lvHLGrid.Items[lvItemIndex].Selected = true;
            lvHLGrid.Items[lvItemIndex].Focused = true;
            // If the index changes, these assignments raise the combo handlers, which write item 0
            // of each combo (the first column, and NONE) into the new row and its definition.
            cboHLFileName.SelectedIndex = 0;
            cboHLAliasExpr.SelectedIndex = 0;
        }

        /// <summary>
        /// Removes the selected row and its definition at the same index, then selects the row that
        /// slides into that index, or the previous one if the last row went. With 3 rows, removing
        /// index 2 selects index 1, and removing index 0 selects the former row 1.
        /// </summary>
        private void btnHLRemove_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedHLItems = lvHLGrid.SelectedItems;
            int itemIndex = 0;
            int totalItems = lvHLGrid.Items.Count;

            if(selectedHLItems.Count > 0)
            {
                itemIndex = selectedHLItems[0].Index;
                lvHLGrid.Items.RemoveAt(itemIndex);

                if(itemIndex == totalItems - 1) // last item was removed
                {
                    // No rows are left, so the editor returns to its empty state. The save-options
                    // box stays usable, so the choice can still be saved.
                    if(lvHLGrid.Items.Count < 1) // no items left. go back to default setting
                    {
                        this.SetDisabledControls();
                        chkHLSaveOptions.Enabled = true;

                        HotlinkDefinition oldDefToRemove = _theHotlinkPropsInfo.Definitions[itemIndex];
                        if(itemIndex < _theHotlinkPropsInfo.Definitions.Count)
                        {
                            _theHotlinkPropsInfo.Definitions.Remove(oldDefToRemove);
                        }

                        return;
                    }
                    else
                    {
                        lvHLGrid.Items[itemIndex-1].Selected = true;
                    }
                }
                else
                {
                    lvHLGrid.Items[itemIndex].Selected = true;
                }

                HotlinkDefinition defToRemove = _theHotlinkPropsInfo.Definitions[itemIndex];
                if(itemIndex < _theHotlinkPropsInfo.Definitions.Count)
                {
                    _theHotlinkPropsInfo.Definitions.Remove(defToRemove);
                }

            }

        }

        /// <summary>
        /// lvHLGrid_SelectedIndexChanged disables Up on row 0, so SwapHotlinkListItems always
        /// receives an index of at least 1 from here.
        /// </summary>
        private void btnHLUp_Click(object sender, EventArgs e)
        {
            int index1 = 0;
            ListView.SelectedListViewItemCollection selectedHLItems = lvHLGrid.SelectedItems;

            if(selectedHLItems.Count > 0)
            {
                index1 = selectedHLItems[0].Index;
                SwapHotlinkListItems(index1, false);
            }
        }

        /// <summary>
        /// Down is disabled on the last row, so the selected index here is at most Count-2.
        /// </summary>
        private void btnHLDown_Click(object sender, EventArgs e)
        {
            int index1 = 0;
            ListView.SelectedListViewItemCollection selectedHLItems = lvHLGrid.SelectedItems;

            if(selectedHLItems.Count > 0)
            {
                index1 = selectedHLItems[0].Index;
                SwapHotlinkListItems(index1, true);
            }
        }

        private void btnHLHelp_Click(object sender, EventArgs e)
        {
            _theController.ShowHelp();
        }

        /// <summary>
        /// Handles three cases. Choosing the expression item opens the expression dialog on the
        /// selected row's current text and returns. Choosing the UNDEFINED text stores an empty
        /// expression. Any other item is written to the selected row's column 0 and its definition.
        /// </summary>
        private void cboHLFileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            string txtValue = (string)cboHLFileName.SelectedItem;
            string theExpr = string.Empty;
            int indx = 0;
            int theItemIndex = 0;

            if((lvHLGrid.Items.Count > 0) && (txtValue != null))
            {
                ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;

                if(txtValue.CompareTo(_theController.GetHotlinkStrings((int)HotlinkStrings.EXPRESSION)) == 0)
                {
                    if(selectedItems.Count > 0)
                    {
                        theExpr = selectedItems[0].SubItems[0].Text;
                        // On OK the edited text comes back through the ref argument.
                        if(_theController.ShowExpressionDialog(ref theExpr, _theController.GetActiveTableName()) == true)
                        {
                            indx = cboHLFileName.FindStringExact(theExpr);
                            if(indx == -1) // not found .. newly added in expression
                            {
                                selectedItems[0].SubItems[0].Text = theExpr;
                                theItemIndex = selectedItems[0].Index;
                                if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                                {
                                    _theHotlinkPropsInfo.Definitions[theItemIndex].Expression.Value = theExpr;
                                }

                                // Example: the combo is [A, B, EXPRESSION] and the expression item
                                // at index 2 was chosen. "A+B" is inserted at 2, giving [A, B,
                                // A+B, EXPRESSION]. A later custom "B*2" replaces index Count-2,
                                // giving [A, B, B*2, EXPRESSION]. Either way the new SelectedIndex
                                // re-enters this handler, which writes the text to the row and
                                // definition once more.
                                if(_ExpAdded == false)
                                {
                                    int i = cboHLFileName.SelectedIndex;
                                    cboHLFileName.Items.Insert(i, theExpr);
                                    cboHLFileName.SelectedIndex = i;
                                    _ExpAdded = true;
                                }
                                else
                                {
                                    cboHLFileName.Items.RemoveAt(cboHLFileName.Items.Count - 2);
                                    cboHLFileName.Items.Insert(cboHLFileName.Items.Count - 1, theExpr);
                                    cboHLFileName.SelectedIndex = cboHLFileName.Items.Count - 2;
                                }

                            }
                            else // to be ccessed in if listview item is already added with this expression
                            {
                                // Selecting an existing entry re-enters this handler with that
                                // text, and the fall-through path writes it to the row.
                                cboHLFileName.SelectedIndex = indx;
                            }
                            cboHLFileName.Focus();
                            // Returning keeps the expression item's own label from reaching the
                            // fall-through path and being written into the row.
                            return;
                        }
                        else // Expression builder was cancelled
                        {
                            // Cancelled: the combo returns to the row's unchanged text. If that
                            // text is not in the list, for example the UNDEFINED string, the index
                            // is -1, the selection clears, and the re-entered handler sees a null
                            // item and does nothing.
                            indx = cboHLFileName.FindStringExact(theExpr);
                            cboHLFileName.SelectedIndex = indx;
                            cboHLFileName.Focus();
                            return;

                        }
                    }
                }
                else if(txtValue.CompareTo(_theController.GetHotlinkStrings((int)HotlinkStrings.UNDEFINED)) == 0)
                {
                    // This is the inverse of InitializeDialog, which displays an empty expression
                    // as the UNDEFINED string.
                    txtValue = string.Empty;
                }

                // To do the otherwise stuff
                if(selectedItems.Count > 0)
                {
                    // MultiSelect is off, so this loop runs at most once.
                    foreach(ListViewItem lvItem in selectedItems)
                    {
                        lvItem.SubItems[0].Text = txtValue;
                        theItemIndex = lvItem.Index;
                        if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                        {
                            _theHotlinkPropsInfo.Definitions[theItemIndex].Expression.Value = txtValue;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// These handlers use Click rather than CheckedChanged, so setting Checked in code, as
        /// lvHLGrid_SelectedIndexChanged does, never writes back to the row or definition. Each one
        /// updates column 1 text and the Mode of the selected row's definition.
        /// </summary>
        private void rbtnHLLabels_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;
            int theItemIndex = 0;

            if(selectedItems.Count > 0)
            {
                selectedItems[0].SubItems[1].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.LABELS); // Labels
                theItemIndex = selectedItems[0].Index;
                if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                {
                    _theHotlinkPropsInfo.Definitions[theItemIndex].Mode.Value = HotlinkMode.LABEL;
                }
            }

        }

        private void rbtnHLObjects_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;
            int theItemIndex = 0;

            if(selectedItems.Count > 0)
            {
                selectedItems[0].SubItems[1].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.OBJECTS); // Objects
                theItemIndex = selectedItems[0].Index;
                if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                {
                    _theHotlinkPropsInfo.Definitions[theItemIndex].Mode.Value = HotlinkMode.OBJ;
                }
            }

        }

        private void rbtnHLLabelsnObjects_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;
            int theItemIndex = 0;

            if(selectedItems.Count > 0)
            {
                selectedItems[0].SubItems[1].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.LABELSNOBJECTS); // Objects and Labels
                theItemIndex = selectedItems[0].Index;
                if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                {
                    _theHotlinkPropsInfo.Definitions[theItemIndex].Mode.Value = HotlinkMode.BOTH;
                }
            }

        }

        /// <summary>
        /// Runs on every selection change. The event also fires when the old row is deselected, and
        /// that call does nothing because no row is selected. The method enables Up and Down by
        /// position, then loads the row's four column texts into the editing controls.
        /// </summary>
        private void lvHLGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            int totalItems = lvHLGrid.Items.Count;

            ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;
            if(selectedItems.Count > 0)
            {
                int theItemIndex = selectedItems[0].Index;
                // With 3 rows, index 0 gives Up off and Down on, index 1 gives both on, and index
                // 2 gives Up on and Down off.
                if(theItemIndex > 0)
                {
                    btnHLUp.Enabled = true;
                }
                else
                {
                    btnHLUp.Enabled = false;
                }
                if(theItemIndex < totalItems-1)
                {
                    btnHLDown.Enabled = true;
                }
                else
                {
                    btnHLDown.Enabled = false;
                }

                string expr = selectedItems[0].SubItems[0].Text;
                // FindStringExact ignores case. A row expression not in the list goes into the
                // single custom slot at Count-2, just before the expression item, so the combo can
                // display it. The UNDEFINED text is left out and gives -1, which clears the combo.
                int indx = cboHLFileName.FindStringExact(expr);
                if((indx == -1 ) && (expr.CompareTo(_theController.GetHotlinkStrings((int)HotlinkStrings.UNDEFINED)) != 0))
                {
                    if(_ExpAdded == false)
                    {
                        cboHLFileName.Items.Insert(cboHLFileName.Items.Count - 1, expr);
                        _ExpAdded = true;
                    }
                    else
                    {
                        cboHLFileName.Items.RemoveAt(cboHLFileName.Items.Count - 2);
                        cboHLFileName.Items.Insert(cboHLFileName.Items.Count - 1, expr);
                    }
                    indx = cboHLFileName.FindStringExact(expr);
                }
                // This may raise cboHLFileName_SelectedIndexChanged, which writes the found item's
                // text back into this row and its definition.
                cboHLFileName.SelectedIndex = indx;

                // The mode is recognized by comparing column 1 with the localized strings. Any
                // other text selects Labels.
                string modeInfo = selectedItems[0].SubItems[1].Text;
                if(string.Compare(modeInfo, _theController.GetHotlinkStrings((int)HotlinkStrings.LABELS)) == 0) // Labels
                {
                    rbtnHLLabels.Checked = true;
                }
                else if(string.Compare(modeInfo, _theController.GetHotlinkStrings((int)HotlinkStrings.OBJECTS)) == 0) // Objects
                {
                    rbtnHLObjects.Checked = true;
                }
                else if(string.Compare(modeInfo, _theController.GetHotlinkStrings((int)HotlinkStrings.LABELSNOBJECTS)) == 0) // Objects and labels
                {
                    rbtnHLLabelsnObjects.Checked = true;
                }
                else
                {
                    rbtnHLLabels.Checked = true;
                }

                // Only the ON text checks the box; OFF and any other text leave it unchecked.
                string fileInfo = selectedItems[0].SubItems[2].Text;
                if(string.Compare(fileInfo, _theController.GetHotlinkStrings((int)HotlinkStrings.ON)) == 0) // Relative
                {
                    chkHLFileLocations.Checked = true;
                }
                else if(string.Compare(fileInfo, _theController.GetHotlinkStrings((int)HotlinkStrings.OFF)) == 0) // Absolute
                {
                    chkHLFileLocations.Checked = false;
                }
                else
                {
                    chkHLFileLocations.Checked = false;
                }


                string alias = selectedItems[0].SubItems[3].Text;
                int indexAlias = cboHLAliasExpr.FindStringExact(alias);

                // Same slot logic as the file combo. NONE sits at index 0, so it is normally
                // found, and the NONE test only keeps an unmatched NONE text out of the slot.
                if ((indexAlias == -1) && (alias.CompareTo(_theController.GetHotlinkStrings((int)HotlinkStrings.NONE)) != 0))
                {
                    if (_AliasExpAdded == false)
                    {
                        cboHLAliasExpr.Items.Insert(cboHLAliasExpr.Items.Count - 1, alias);
                        _AliasExpAdded = true;
                    }
                    else
                    {
                        cboHLAliasExpr.Items.RemoveAt(cboHLAliasExpr.Items.Count - 2);
                        cboHLAliasExpr.Items.Insert(cboHLAliasExpr.Items.Count - 1, alias);
                    }
                    indexAlias = cboHLAliasExpr.FindStringExact(alias);
                }
                cboHLAliasExpr.SelectedIndex = indexAlias;
            }

        }

        /// <summary>
        /// Checked already holds the new state when Click is raised. Column 2 text and the
        /// definition's Relative flag are set to match it.
        /// </summary>
        private void chkHLFileLocations_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;
            int theItemIndex = 0;

            if(selectedItems.Count > 0)
            {
                theItemIndex = selectedItems[0].Index;
                if(chkHLFileLocations.Checked == true)
                {
                    selectedItems[0].SubItems[2].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.ON); // Relative
                    if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                    {
                        _theHotlinkPropsInfo.Definitions[theItemIndex].Relative.Value = true;
                    }
                }
                else
                {
                    selectedItems[0].SubItems[2].Text = _theController.GetHotlinkStrings((int)HotlinkStrings.OFF); // Absolute
                    if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                    {
                        _theHotlinkPropsInfo.Definitions[theItemIndex].Relative.Value = false;
                    }
                }

            }

        }

        /// <summary>
        /// Paints a sunken inner 3D border through the placeholder label's Graphics. The rectangle
        /// passed is this form's ClientRectangle, not the label's bounds.
        /// </summary>
        private void lblHLHidden_Paint(object sender, PaintEventArgs e)
        {
            Rectangle bounds = this.ClientRectangle;
            ControlPaint.DrawBorder3D(e.Graphics, bounds, Border3DStyle.SunkenInner);
        }

        #endregion

        /// <summary>
        /// Moves the row and its definition one place together: up when MoveDirection is false,
        /// down when true. Both are removed at Index1 and reinserted at the neighboring index, and
        /// the moved definition's Index is updated.
        /// </summary>
        private void SwapHotlinkListItems(int Index1, bool MoveDirection)
        {
            //Swap the items
            ListViewItem tempListViewItem = lvHLGrid.Items[Index1];
            int totalItems = lvHLGrid.Items.Count;

            lvHLGrid.Items.RemoveAt(Index1);
            HotlinkDefinition theDef = _theHotlinkPropsInfo.Definitions[Index1];
            if(Index1 < _theHotlinkPropsInfo.Definitions.Count)
            {
                _theHotlinkPropsInfo.Definitions.Remove(theDef);
            }

            if(MoveDirection == false)
            {
                // Callers guarantee Index1 is at least 1, so the insert position is never
                // negative.
                lvHLGrid.Items.Insert(Index1-1, tempListViewItem);

                //If the listview row was the top row, we need to swap button focus
                if(lvHLGrid.Items.IndexOf(tempListViewItem) == 0)
                {
                    btnHLDown.Focus();
                }
                else if(!lvHLGrid.Focused)
                {
                    btnHLUp.Focus();
                }

                theDef.Index = Index1-1;
                _theHotlinkPropsInfo.Definitions.Insert(Index1-1, theDef);
            }
            else
            {
                // After the removal there are totalItems-1 rows, so Index1+1 equals that count and
                // the row is appended. Example: with 4 rows, moving index 2 down removes it and
                // re-adds it as index 3.
                if(Index1 == (totalItems-2))
                {
                    lvHLGrid.Items.Add(tempListViewItem);
                    theDef.Index = Index1;
                    _theHotlinkPropsInfo.Definitions.Add(theDef);
                }
                else
                {
                    lvHLGrid.Items.Insert(Index1+1, tempListViewItem);
                    theDef.Index = Index1+1;
                    _theHotlinkPropsInfo.Definitions.Insert(Index1+1, theDef);
                }

                //If the listview row was the last row, we need to swap button focus
                if(lvHLGrid.Items.IndexOf(tempListViewItem) == (lvHLGrid.Items.Count-1))
                {
                    btnHLUp.Focus();
                }
                else if(!lvHLGrid.Focused)
                {
                    btnHLDown.Focus();
                }
            }
        }

        /// <summary>
        /// Copies a row's check state into its definition's Enabled flag. This is skipped during
        /// construction and for any row index with no definition yet.
        /// </summary>
        private void lvHLGrid_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if(_initializing == false)
            {
                int theItemIndex = e.Item.Index;
                if(theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                {
                    _theHotlinkPropsInfo.Definitions[theItemIndex].Enabled.Value = e.Item.Checked;
                }
            }

        }

        /// <summary>
        /// Widens the drop-down to fit the longest item, adding the scroll bar width when there are
        /// more items than MaxDropDownItems. It never narrows below the current DropDownWidth.
        /// Items measuring 150 pixels with a 17-pixel scroll bar give 167 if the current width is
        /// smaller.
        /// </summary>
        private void AdjustWidthComboBox_DropDown(object sender, EventArgs e)
        {
            // Set the dropdown width to the max item width
            ComboBox senderComboBox = (ComboBox)sender;
            int width = senderComboBox.DropDownWidth;
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;
            int vertScrollBarWidth =
                (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (string s in ((ComboBox)sender).Items)
            {
                newWidth = (int)g.MeasureString(s, font).Width
                    + vertScrollBarWidth;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            senderComboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Mirrors cboHLFileName_SelectedIndexChanged for column 3 and Alias. There is no UNDEFINED
        /// mapping, so the NONE entry is stored as its display text.
        /// </summary>
        private void cboHLAliasExpr_SelectedIndexChanged(object sender, EventArgs e)
        {
            string txtValue = (string)cboHLAliasExpr.SelectedItem;
            string theExpr = string.Empty;
            int indx = 0;
            int theItemIndex = 0;

            if ((lvHLGrid.Items.Count > 0) && (txtValue != null))
            {
                ListView.SelectedListViewItemCollection selectedItems = lvHLGrid.SelectedItems;

                if ((txtValue.CompareTo(_theController.GetHotlinkStrings((int)HotlinkStrings.EXPRESSION)) == 0) && (selectedItems.Count > 0))
                {
                    theExpr = selectedItems[0].SubItems[3].Text;
                    if (_theController.ShowExpressionDialog(ref theExpr, _theController.GetActiveTableName()) == true)
                    {
                        indx = cboHLAliasExpr.FindStringExact(theExpr);
                        if (indx == -1) // not found .. newly added in expression
                        {
                            selectedItems[0].SubItems[3].Text = theExpr;
                            theItemIndex = selectedItems[0].Index;
                            if (theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                            {
                                _theHotlinkPropsInfo.Definitions[theItemIndex].Alias.Value = theExpr;
                            }

                            // The first custom alias is inserted at the expression item's position
                            // and selected. Later ones replace the entry at Count-2. Each new
                            // SelectedIndex re-enters this handler, which writes the text to the
                            // row and definition again.
                            if (_AliasExpAdded == false)
                            {
                                int i = cboHLAliasExpr.SelectedIndex;
                                cboHLAliasExpr.Items.Insert(i, theExpr);
                                cboHLAliasExpr.SelectedIndex = i;
                                _AliasExpAdded = true;
                            }
                            else
                            {
                                cboHLAliasExpr.Items.RemoveAt(cboHLAliasExpr.Items.Count - 2);
                                cboHLAliasExpr.Items.Insert(cboHLAliasExpr.Items.Count - 1, theExpr);
                                cboHLAliasExpr.SelectedIndex = cboHLAliasExpr.Items.Count - 2;
                            }

                        }
                        else // to be accessed in if listview item is already added with this expression
                        {
                            cboHLAliasExpr.SelectedIndex = indx;
                        }
                        cboHLAliasExpr.Focus();
                        return;
                    }
                    else // Expression builder was cancelled
                    {
                        // Cancelled: the combo returns to the row's old alias text, or clears if
                        // that text is not in the list.
                        indx = cboHLAliasExpr.FindStringExact(theExpr);
                        cboHLAliasExpr.SelectedIndex = indx;
                        cboHLAliasExpr.Focus();
                        return;

                    }
                    
                }

                // To do the otherwise stuff
                if (selectedItems.Count > 0)
                {
                    // At most one row, because MultiSelect is off.
                    foreach (ListViewItem lvItem in selectedItems)
                    {
                        lvItem.SubItems[3].Text = txtValue;
                        theItemIndex = lvItem.Index;
                        if (theItemIndex < _theHotlinkPropsInfo.Definitions.Count)
                        {
                            _theHotlinkPropsInfo.Definitions[theItemIndex].Alias.Value = txtValue;
                        }
                    }
                }

            }
        }
    }

}
