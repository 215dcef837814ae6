using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for a label override of a display layer. Overrides are not renamed
    /// from the layer control.
    /// </summary>
    public class LayersItemLabelOverrideVM : LayersItemLayerVM
    {
        public override bool AllowsRenaming => false;
        public override bool HasFriendlyName => false;
        public override bool SupportsFriendlyName => false;

        public LayersItemLabelOverrideVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(layerDefinition, lcView)
        {
        }

        /// <summary>
        /// An override's id names its layer (ParentLayer) and the override itself.
        /// </summary>
        public override ItemId ItemId => LayerDefinition == null ? null : new ItemId(LayerDefinition.MapId, LayerDefinition.ParentLayer, LayerDefinition.Id, true);

        public override void Rename(string name)
        {
        }
    }
}
