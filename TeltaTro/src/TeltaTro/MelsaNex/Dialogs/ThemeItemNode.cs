/*
 * A thematic item in the layer list that cannot be renamed and shows none of the per-layer icon
 * checkboxes. Its tooltip is the layer's name instead of the tooltip the base class would build.
 */
using System.Windows;

using TeltaTro.Mapping;
using TeltaTro.Styles;
using TeltaTro.Styles.UI;
using System.Windows.Controls;
using TeltaTro.MelsaNex.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary> 
	/// A node which represents a layerableitem-compatible thematic item
	/// </summary>
	public class ThemeItemNode : LayerNode 
	{

        /// <summary> 
        /// Construct the underlying framework element representing this item.
        /// </summary>
        public ThemeItemNode(LayerDefinition item, bool showToolTip, bool showLayerTypeIcons)
            : base(item, showToolTip, showLayerTypeIcons)
        {
            // The autolabel, editable, selectable and filter panels are hidden for theme items.
            CollapseIconCheckboxes();
        }

        public override void UpdateView(ILcItem item, bool showToolTip, bool showLayerTypeIcons)
        {
            // Passing false stops the base class from setting its own tooltip, so the name tooltip
            // below is the only one applied.
            base.UpdateView(item, false, showLayerTypeIcons);

            if (showToolTip == true)
            {
                LayerDefinition layerDef = item as LayerDefinition;

                if (layerDef != null)
                    this.ToolTip = new LcToolTip(layerDef.Name);
            }
        }

        /// <summary>
        /// Theme items can never be renamed, so this always returns false.
        /// </summary>
        public override bool AllowsRenaming
        {
            get
            {
                return false;
            }
        }
	}
}
