using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for a Gridline layer
    /// </summary>
    public class LayersItemGridlineVM : LayersItemLayerVM
    {
        /// <summary>
        /// True if we allow renaming this item from the UI
        /// </summary>
        public override bool AllowsRenaming { get { return true; } }

        /// <summary>
        /// Create a Gridline layer manager entry
        /// </summary>
        /// <param name="layerDefinition">The layer definition</param>
        /// <param name="lcView">Controller for the layer control the item is being added to</param>
        public LayersItemGridlineVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(layerDefinition, lcView)
        {
        }
    }
}
