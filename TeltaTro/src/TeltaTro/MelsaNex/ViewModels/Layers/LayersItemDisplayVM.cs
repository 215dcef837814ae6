/*
 * A layer-list item that allows renaming and a bold name, and passes its layer definition and view
 * to LayersItemLayerVM.
 */
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.MelsaNex.ViewModels.Layers;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
	public class LayersItemDisplayVM : LayersItemLayerVM
    {
        public override bool AllowsRenaming => true;
        public override bool CanNameBeBold => true;
        
        public LayersItemDisplayVM(LayerDefinition layerDefinition, ILcView lcView) : base(layerDefinition, lcView)
        {
        }
    }
}
