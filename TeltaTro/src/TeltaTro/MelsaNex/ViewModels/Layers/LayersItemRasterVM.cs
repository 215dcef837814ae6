using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for a raster, WMS or tile server layer
    /// </summary>
    public class LayersItemRasterVM : LayersItemLayerVM
    {
        /// <summary>
        /// True if we allow renaming this item from the UI
        /// </summary>
        public override bool AllowsRenaming => true;

        public LayersItemRasterVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(layerDefinition, lcView)
        {
        }
    }
}
