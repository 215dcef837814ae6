using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
	/// <summary>
	/// List entry for a cosmetic layer. It can be shown in bold but cannot be renamed or given a
	/// friendly name.
	/// </summary>
	public class LayersItemCosmeticVM : LayersItemLayerVM
    {
        /// <summary>
        /// Rename below is empty to match this setting.
        /// </summary>
        public override bool AllowsRenaming => false;
        public override bool CanNameBeBold => true;
        public override bool HasFriendlyName => false;
        public override bool SupportsFriendlyName => false;

        public LayersItemCosmeticVM(LayerDefinition layerDefinition, ILcView lcView) : base(layerDefinition, lcView)
        {
        }

        /// <summary>
        /// Cannot rename cosmetic layers from the Layer Control so ignore. 
        /// </summary>
        /// <param name="name">The name of the layer being renamed</param>
        public override void Rename(string name)
        {
        }
    }
}
