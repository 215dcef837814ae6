/*
 * Three converters choose layer swatches for WPF bindings and leave the drawing to
 * LayersSwatchProvider. StyleSwatchToImageSourceConverter returns the swatch for a requested kind
 * only when the layer's display properties hold objects of that kind.
 * StyleSwatchToVisibilityConverter applies the same tests to show or collapse the slot, so the two
 * agree for each kind. LayerDefToImageSourceConverter picks a single icon from the layer type
 * alone, and uses the predominant object type for display and gridline layers.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
	public class StyleSwatchToImageSourceConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values != null && values.Length == 2 && values[0] is LayerDefinition layerDefinition && values[1] is StyleSwatchType)
			{
				switch ((StyleSwatchType)values[1])
				{
					case StyleSwatchType.SymbolSwatch:
						if (!layerDefinition.DisplayProps.HasPointObj)
							return null;

						return LayersSwatchProvider.GetSymbolSwatch(layerDefinition);

					case StyleSwatchType.LineSwatch:
						if (!layerDefinition.DisplayProps.HasLineObj)
							return null;

						return LayersSwatchProvider.GetLineSwatch(layerDefinition);

					case StyleSwatchType.RegionSwatch:
						if (!layerDefinition.DisplayProps.HasRegionObj)
							return null;

						return LayersSwatchProvider.GetRegionSwatch(layerDefinition);

					case StyleSwatchType.TextSwatch:
						// Text swatches exist for display layers that hold misc objects and for
						// label override layers. A display layer without misc objects, or a layer
						// of any other type, gets null, while a label override layer passes both
						// tests and reaches GetTextSwatch.
						if (layerDefinition.Type != LayerType.Display || !layerDefinition.DisplayProps.HasMiscObj)
						{
							if (layerDefinition.Type != LayerType.LabelOverride)
								return null;
						}

						return LayersSwatchProvider.GetTextSwatch(layerDefinition);

					default:
						return null;
				}
			}

			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class LayerDefToImageSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null && value is LayerDefinition)
			{
				LayerDefinition layerDefinition = (LayerDefinition)value;

				switch (layerDefinition.Type)
				{
					case LayerType.Display:
					case LayerType.Gridline:

						// A predominant type outside these four leaves the switch through break
						// and ends at the final null.
						if (layerDefinition.DisplayProps.PredominantObjectType == TeltaTroDrawingObjectType.SymbolObj)
						{
							return LayersSwatchProvider.GetSymbolSwatch(layerDefinition);
						}
						else if (layerDefinition.DisplayProps.PredominantObjectType == TeltaTroDrawingObjectType.LineObj)
						{
							return LayersSwatchProvider.GetLineSwatch(layerDefinition);
						}
						else if (layerDefinition.DisplayProps.PredominantObjectType == TeltaTroDrawingObjectType.RegionObj)
						{
							return LayersSwatchProvider.GetRegionSwatch(layerDefinition);
						}
						else if (layerDefinition.DisplayProps.PredominantObjectType == TeltaTroDrawingObjectType.MiscObj)
						{
							return LayersSwatchProvider.GetTextSwatch(layerDefinition);
						}
						break;

					case LayerType.Theme:
						// Theme layers are keyed by their theme definition's type rather than by
						// their display properties.
						return LayersSwatchProvider.GetThemeSwatch(layerDefinition.ThemeDefinition.Type);

					case LayerType.Group:
						return LayersSwatchProvider.GetGroupSwatch(false);

					case LayerType.Grid:
					case LayerType.Raster:
					case LayerType.WMS:
					case LayerType.TileServer:
						// Grid, raster, WMS and tile server layers share one packaged raster icon,
						// which is resolved from its pack URI on every call.
						return new ImageSourceConverter().ConvertFromString("pack://application:,,,/landetia;component/images/layer_raster-16.PNG");

					default:
						return null;
				}
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}

	public class StyleSwatchToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values != null && values.Length == 2 && values[0] is LayerDefinition layerDefinition && values[1] is StyleSwatchType)
			{
				switch ((StyleSwatchType)values[1])
				{
					case StyleSwatchType.SymbolSwatch:
						return layerDefinition.DisplayProps.HasPointObj ? Visibility.Visible : Visibility.Collapsed;

					case StyleSwatchType.LineSwatch:
						return layerDefinition.DisplayProps.HasLineObj ? Visibility.Visible : Visibility.Collapsed;

					case StyleSwatchType.RegionSwatch:
						return layerDefinition.DisplayProps.HasRegionObj ? Visibility.Visible : Visibility.Collapsed;

					case StyleSwatchType.TextSwatch:
						// These branches mirror the text case of
						// StyleSwatchToImageSourceConverter: display layers follow HasMiscObj,
						// label override layers are visible, and any other type collapses.
						if (layerDefinition.Type == LayerType.Display)
							return layerDefinition.DisplayProps.HasMiscObj ? Visibility.Visible : Visibility.Collapsed;
						else	// Label override
							if (layerDefinition.Type == LayerType.LabelOverride)
							return Visibility.Visible;
							else
								return Visibility.Collapsed;

					default:
						// Unknown swatch kinds and mismatched bindings collapse the slot.
						return Visibility.Collapsed;
				}
			}

			return Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
