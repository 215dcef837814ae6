using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for a style override of a display layer. Overrides are not renamed
    /// from the layer control.
    /// </summary>
    public class LayersItemStyleOverrideVM : LayersItemLayerVM
    {
        public override bool AllowsRenaming => false;
        public override bool HasFriendlyName => false;
        public override bool SupportsFriendlyName => false;

        public LayersItemStyleOverrideVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(layerDefinition, lcView)
        {
        }

        /// <summary>
        /// An override's id names its layer (ParentLayer) and the override itself.
        /// </summary>
        public override ItemId ItemId => LayerDefinition == null ? null : new ItemId(LayerDefinition.MapId, LayerDefinition.ParentLayer, LayerDefinition.Id, false);

        public override void Rename(string name)
        {
        }
    }
}
