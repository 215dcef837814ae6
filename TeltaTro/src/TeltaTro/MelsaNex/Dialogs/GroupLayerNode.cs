/*
 * A layer-list node for a group layer that can be renamed and expands or collapses on double
 * click. After an edit is applied, it sends the new name to the controller as a group rename, but
 * only when exactly one item is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using TeltaTro.Styles.UI;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Interop;
using TeltaTro.Styles;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary> 
    /// A node which represents a layerableitem-compatible group layer
    /// </summary>
    public class GroupLayerNode : LayerNode
    {
        #region Constructor

        /// <summary> 
        /// Construct the underlying framework element representing this item.
        /// </summary>
        public GroupLayerNode(LayerDefinition item, bool showToolTip, bool showLayerTypeIcons)
            : base(item, showToolTip, showLayerTypeIcons)
        {
            // The tooltip is built only when tooltips are enabled, using the item's own tooltip
            // text rather than its name.
            if (showToolTip == true)
            {
                this.ToolTip = new LcToolTip(item.ToolTipText.Value);
            }

            m_textbox.IsDeletable = false;
        }

        #endregion

        /// <summary>
        /// Group layers can always be renamed, so this always returns true.
        /// </summary>
        public override bool AllowsRenaming
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returning true lets a double click expand or collapse the group.
        /// </summary>
        public override bool DoubleClickToExpandCollapse
        {
            get
            {
                return true;
            }
        }

        #region IEditableNode implementation

        public override void BeginEdit()
        {
            BeginEdit(true);
        }

        // Applies the edited group name throughout the layer control.
        public override void ProcessEditedName(bool apply)
        {
            // The name is handled locally first, and the controller is told only afterwards.
            // Nothing is sent when the edit is discarded, the view is null, or the selection count
            // is not one.
            ProcessEditedName(apply, true);

            if (apply == true && LcView != null)
            {
                    List<ItemId> selections = LcView.SelectionCollection;

                    if (selections != null && selections.Count == 1)
                    {
                        ItemId id = selections[0];

                        if (id != null)
                        {
                            // Doubling quotes turns a typed name such as a"b into a""b before it
                            // is passed to RenameGroup.
                            string tableName = m_textbox.Text.Replace("\"", "\"\""); // escape double quotes for command parsing
                            LcView.LcController.RenameGroup(id.MapId, id.GroupId, tableName);
                        }
                    }
            }
        }
        #endregion


    }
}
