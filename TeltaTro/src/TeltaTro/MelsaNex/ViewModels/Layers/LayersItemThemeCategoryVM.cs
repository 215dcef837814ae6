using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for one legend row of a theme, shown with its swatch. Categories are
    /// not renamed from the layer control.
    /// </summary>
    public class LayersItemThemeCategoryVM : LayersItemLayerVM
    {
        private ISwatchDrawing _swatch;
        private double _themeCategorySampleWidth;

        public override bool AllowsRenaming => false;
        public override bool HasFriendlyName => false;
        public override bool SupportsFriendlyName => false;

        public LayersItemThemeCategoryVM(LayerDefinition layerDefinition, ILcView lcView, ISwatchDrawing swatch)
            : base(layerDefinition, lcView)
        {
            _swatch = swatch;
        }

        /// <summary>
        /// A category's id names its theme layer (ParentLayer), the category and its display id.
        /// </summary>
        public override ItemId ItemId => LayerDefinition == null ? null : new ItemId(LayerDefinition.MapId, LayerDefinition.ParentLayer, true, LayerDefinition.Id, LayerDefinition.DisplayId);

        public ISwatchDrawing Swatch
        {
            get { return _swatch; }
            set
            {
                _swatch = value;
                OnPropertyChanged(nameof(Swatch));
            }
        }

        public double ThemeCategorySampleWidth
        {
            get { return _themeCategorySampleWidth; }
            set
            {
                _themeCategorySampleWidth = value;
                OnPropertyChanged(nameof(ThemeCategorySampleWidth));
            }
        }

        public override void Rename(string name)
        {
        }
    }
}
