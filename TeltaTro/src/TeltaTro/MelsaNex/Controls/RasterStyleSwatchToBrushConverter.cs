/*
 * Builds a horizontal colour-spread brush that previews a raster layer, and falls back to a fixed
 * raster icon brush when no colours can be found. GetColorSpreadBrush first asks the view's
 * controller for colours from the layer's inflections and samples legend rows only when that
 * fails. It records the outcome in the layer's HasColorSample flag. Convert passes a
 * LayerDefinition and an ILcView to CreateSample and returns null for mismatched inputs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TeltaTro.Imaging;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.MelsaNex.ViewModels.Layers;

namespace TeltaTro.MelsaNex.Controls
{
	public class RasterStyleSwatchToBrushConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values != null && values.Length == 2 && values[0] is LayerDefinition layerDefinition && values[1] is ILcView)
			{
				return CreateSample((ILcView)values[1], layerDefinition);
			}

			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		private static Brush CreateSample(ILcView lcView, LayerDefinition layerDefinition)
		{
			if (lcView == null || layerDefinition == null)
				return null;

			Brush brush = GetColorSpreadBrush(lcView, layerDefinition);
			if (brush == null)
			{
				// If loading or decoding this packaged image fails, the exception is caught below
				// and the result is left null rather than thrown into the binding.
				try
				{
					BitmapSource bitmap = WpfMedia.UriToBitmapSource("pack://application:,,,/landetia;component/images/layer_raster.PNG");
					Image sampleImage = new Image()
					{
						Source = bitmap,
						Stretch = Stretch.None
					};

					brush = new ImageBrush
					{
						ImageSource = sampleImage.Source,
						TileMode = TileMode.None
					};
				}
				catch (Exception)
				{
					brush = null;
				}
			}

			return brush;
		}

		public static LinearGradientBrush GetColorSpreadBrush(ILcView lcView, LayerDefinition layerDefinition)
		{
			// Non-raster and seamless layers return null here without changing HasColorSample, so
			// CreateSample shows the icon for them.
			if (layerDefinition?.Type != LayerType.Raster)
				return null;

			if (layerDefinition.IsSeamless)
				return null;
						
			GradientStopCollection gradientStopCollection = new GradientStopCollection();
			bool gotColors = false;

			if (lcView?.LcController != null)
				gotColors = lcView.LcController.GetColorsFromInflections(layerDefinition, gradientStopCollection);

			if (!gotColors)
			{
				// Need to sample legend
				var legendRows = new ObservableCollection<LegendRowVm>();

				if (lcView?.LcController != null)
					gotColors = lcView.LcController.GetLegendRowList(layerDefinition, legendRows);

				if (!gotColors)
				{
					// The rows go to DisposeRowList on this failure path as well as after
					// sampling, and HasColorSample is cleared.
					LcLayerTree.DisposeRowList(legendRows);
					layerDefinition.HasColorSample = false;
					return null;
				}

                // At most 100 stops are taken, spread evenly over the rows. With 250 rows the step
                // is 0.01, sample 3 reads row (int)(3*0.01*250)=7 at offset 0.03, and the offsets
                // run from 0 to 0.99.
                int count = Math.Min(legendRows.Count, 100);
                double step = 1.0 / count;
                double cum = 0;

				for (int sample = 0; sample < count; sample++)
				{
                    int ndx = Math.Min((int)(sample * step * legendRows.Count), legendRows.Count - 1);
					LegendRowVm legendRow = legendRows[ndx];               

                    gradientStopCollection.Add(new GradientStop(legendRow.SwatchColor, cum));

                    cum += step;
                }
				
				LcLayerTree.DisposeRowList(legendRows);
			}

			layerDefinition.HasColorSample = true;

			// Both end points lie at y=1, so the colours vary only from left to right across the
			// swatch.
			LinearGradientBrush lineargradient = new LinearGradientBrush(
				gradientStopCollection,
				new System.Windows.Point(0, 1),
				new System.Windows.Point(1, 1));

			return lineargradient;
		}
	}
}
