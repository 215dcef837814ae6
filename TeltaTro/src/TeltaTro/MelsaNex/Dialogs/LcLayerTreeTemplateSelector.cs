using System;
using System.Windows;
using System.Windows.Controls;
using TeltaTro.MelsaNex.ViewModels.Layers;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// This class is used in the TeltaTro Pro Layer Control dialog. This class selects the
    /// template to be used in the layer control's TreeView control to display whether a layer is
    /// active or inactive, what type it is, etc.
    /// </summary>
    public class LcLayerTreeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the map template.
        /// </summary>
        /// <value>The map template.</value>
        public DataTemplate MapTemplate { get; set; }
        /// <summary>
        /// Gets or sets the cosmetic template.
        /// </summary>
        /// <value>The cosmetic template.</value>
        public DataTemplate CosmeticTemplate { get; set; }
        /// <summary>
        /// Gets or sets the display template.
        /// </summary>
        /// <value>The display template.</value>
        public DataTemplate DisplayTemplate { get; set; }
        /// <summary>
        /// Gets or sets the grid template.
        /// </summary>
        /// <value>The grid template.</value>
        public DataTemplate GridTemplate { get; set; }
        /// <summary>
        /// Gets or sets the raster template.
        /// </summary>
        /// <value>The raster template.</value>
        public DataTemplate RasterTemplate { get; set; }
        /// <summary>
        /// Gets or sets the theme template.
        /// </summary>
        /// <value>The theme template.</value>
        public DataTemplate ThemeTemplate { get; set; }
        /// <summary>
        /// Gets or sets the gridline template.
        /// </summary>
        /// <value>The gridline template.</value>
        public DataTemplate GridlineTemplate { get; set; }
        /// <summary>
        /// Gets or sets the group template.
        /// </summary>
        /// <value>The group template.</value>
        public DataTemplate GroupTemplate { get; set; }
        /// <summary>
        /// Gets or sets the style override template.
        /// </summary>
        /// <value>The style override template.</value>
        public DataTemplate StyleOverrideTemplate { get; set; }
        /// <summary>
        /// Gets or sets the label override template.
        /// </summary>
        /// <value>The label override template.</value>
        public DataTemplate LabelOverrideTemplate { get; set; }
        /// <summary>
        /// Gets or sets the theme category template.
        /// </summary>
        /// <value>The theme category template.</value>
        public DataTemplate ThemeCategoryTemplate { get; set; }

        /// <summary>
        /// This method selects the template to use based on the item and its container.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns>The template to use when the item rendered in the container.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item goes to the base selector, which returns null, so WPF falls back to its
            // default presentation.
            if (item == null)
            {
                return base.SelectTemplate(null, container);
            }
            else if (item is LayersItemMapVM)
            {
                // Map rows are matched before the try because picking their template never reads a
                // layer definition.
                return this.MapTemplate;
            }
            // Reading a layer's definition can throw ObjectDisposedException. The catch gives such
            // a row the base template so the exception does not escape template selection.
            try
            {
                var layersItemLayerVM = item as LayersItemLayerVM;
                if (layersItemLayerVM != null)
                {
                    // A template property left unset returns null for its layer type, which is the
                    // same result the base selector gives.
                    switch (layersItemLayerVM.LayerDefinition.Type)
                    {
                        case LayerType.Cosmetic: return this.CosmeticTemplate;
                        case LayerType.Display: return this.DisplayTemplate;
                        case LayerType.Grid: return this.GridTemplate;
                        // Raster, WMS and tile-server layers all share one template.
                        case LayerType.Raster:
                        case LayerType.WMS:
                        case LayerType.TileServer: return this.RasterTemplate;
                        case LayerType.Theme: return this.ThemeTemplate;
                        case LayerType.Gridline: return this.GridlineTemplate;
                        case LayerType.Group: return this.GroupTemplate;
                        case LayerType.StyleOverride: return this.StyleOverrideTemplate;
                        case LayerType.LabelOverride: return this.LabelOverrideTemplate;
                        case LayerType.ThemeCategory: return this.ThemeCategoryTemplate;
                        // A layer type not listed here falls back to the base selector.
                        default: return base.SelectTemplate(item, container);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                return base.SelectTemplate(item, container);
            }

            // Items that are neither map nor layer view models end here, as do layer rows that
            // matched no case.
            return base.SelectTemplate(item, container);
        }
    }
}
