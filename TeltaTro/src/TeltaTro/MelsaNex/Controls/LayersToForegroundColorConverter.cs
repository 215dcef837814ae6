/*
 * Four WPF multi-value converters style a layer entry from a LayerDefinition bound together with a
 * second value. Three of them take a bool in-range flag and pass the layer, that flag and a
 * predicate to LayersItemLayerVM.ZoomRangeForegroundColor; they differ only in the predicate. The
 * fourth compares the layer's table names with the controller's selection table to choose bold or
 * normal weight. When the bound values are missing or of the wrong types, each falls back to the
 * system window text brush or to normal weight, and none of them converts back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TeltaTro.MelsaNex.Dialogs;
using TeltaTro.MelsaNex.ViewModels.Layers;

namespace TeltaTro.MelsaNex.Controls
{
	public class LayerToVisibilityExpressionForegroundColorConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			SolidColorBrush stdColor = SystemColors.WindowTextBrush;

			// Both bindings must resolve to the expected types; while either is unset or of
			// another type, the default window text brush is returned unchanged.
			if (values != null && values.Length == 2 && values[0] is LayerDefinition && values[1] is bool)
			{
				LayerDefinition layerDef = (LayerDefinition)values[0];
				bool inRange = (bool)values[1];

				// The predicate holds only when the layer is visible and its VisExpLayerHidden
				// value exists and is false; a null VisExpLayerHidden makes it false.
				Func<LayerDefinition, bool> selectionFunc = ld => ld.Visible.Value && ld.VisExpLayerHidden != null && !ld.VisExpLayerHidden.Value;

				stdColor = LayersItemLayerVM.ZoomRangeForegroundColor(layerDef, inRange, selectionFunc);
			}

			return stdColor;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}

	public class LayerToZoomLabelingForegroundColor : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			SolidColorBrush stdColor = SystemColors.WindowTextBrush;

			if (values != null && values.Length == 2 && values[0] is LayerDefinition && values[1] is bool)
			{
				LayerDefinition layerDef = (LayerDefinition)values[0];
				bool inRange = (bool)values[1];

				// This predicate tests labeling rather than visibility: it holds when autolabel is
				// on and the zoom label is not hidden.
				Func<LayerDefinition, bool> selectionFunc = ld => ld.Autolabel.Value && !ld.LabelProps.ZoomLabelHidden.Value;

				stdColor = LayersItemLayerVM.ZoomRangeForegroundColor(layerDef, inRange, selectionFunc);
			}

			return stdColor;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}

	public class LayerUseTableToFontWeightConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values != null && values.Length == 2 && values[0] is LayerDefinition layerDef && values[1] is ILcView lcView)
			{
				if (layerDef.Type.CanHaveLayerNameBold() && lcView.LcController != null)
				{
					string selectionTable = lcView.LcController.SelectionTableName;

					// Matching ignores case, so a layer table Roads against a selection table
					// ROADS gives Bold; a match on GIDBaseTableName also counts, and a layer
					// without a table name stays Normal.
					if (layerDef != null && layerDef.TableName?.Value != null && (layerDef.TableName.Value.Equals(selectionTable, StringComparison.OrdinalIgnoreCase) || (layerDef.GIDBaseTableName != null && layerDef.GIDBaseTableName.Equals(selectionTable, StringComparison.OrdinalIgnoreCase))))
						return FontWeights.Bold;
				}
			}

			return FontWeights.Normal;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}

	public class LayerToZoomLayeringForegroundColorConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			SolidColorBrush stdColor = SystemColors.WindowTextBrush;

			if (values != null && values.Length == 2 && values[0] is LayerDefinition && values[1] is bool)
			{
				LayerDefinition layerDef = (LayerDefinition)values[0];
				bool inRange = (bool)values[1];

				// ZoomLayerHidden is read here as a plain bool, so, unlike VisExpLayerHidden, no
				// null check sits beside Visible.
				Func<LayerDefinition, bool> selectionFunc = ld => ld.Visible.Value && !ld.ZoomLayerHidden;

				stdColor = LayersItemLayerVM.ZoomRangeForegroundColor(layerDef, inRange, selectionFunc);
			}

			return stdColor;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}
}
