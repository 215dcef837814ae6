using System.Collections.ObjectModel;
using System.Linq;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for a theme layer. Ranges, graduated and individual themes show their
    /// legend rows as theme category children.
    /// </summary>
    public class LayersItemThemeVM : LayersItemLayerVM
    {
        private int _rowsOffered;

        public override bool AllowsRenaming => true;

        public LayersItemThemeVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(layerDefinition, lcView)
        {
        }

        /// <summary>
        /// How many legend rows become categories, by the element tree's rule: a graduated theme
        /// that hides negative values shows only the positive half. It also starts a new pass of
        /// DisplayItem.
        /// </summary>
        public int GetDisplayedItemCount(ObservableCollection<LegendRowVm> rows)
        {
            _rowsOffered = 0;
            return LcLayerTree.GetDisplayedItemCount(LayerDefinition?.ThemeDefinition, rows?.Count ?? 0);
        }

        /// <summary>
        /// Rows are offered in the sorted legend order; the first displayed count of them are
        /// shown, as in the element tree.
        /// </summary>
        public bool DisplayItem(LegendRowVm row, int rowCount)
        {
            _rowsOffered++;
            return _rowsOffered <= LcLayerTree.GetDisplayedItemCount(LayerDefinition?.ThemeDefinition, rowCount);
        }

        /// <summary>
        /// The widest category swatch, so every category gives its swatch the same width.
        /// </summary>
        public double ChildrenSampleWidth
        {
            get
            {
                return Items.OfType<LayersItemThemeCategoryVM>()
                    .Select(item => item.Swatch?.Width ?? 0.0)
                    .DefaultIfEmpty(0.0)
                    .Max();
            }
        }
    }
}
