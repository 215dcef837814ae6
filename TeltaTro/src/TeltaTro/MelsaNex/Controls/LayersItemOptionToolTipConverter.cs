/*
 * Builds the tooltip for a layer option toggle from a multi-binding that supplies either three
 * values (on/off flag, layer definition, option kind) or two (on/off flag, option kind). The title
 * of each tooltip is the option's resource text followed by the on/off state string. A value shape
 * or option kind that no branch handles yields null, and conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
    public class LayersItemOptionToolTipConverter : IMultiValueConverter
    {
        /// <summary>
        /// in values: 0: layerdef is visible
        ///            1: layerdef itself
        ///            2: ControlType 
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
         
            if (values != null && values.Length == 3 && values[0] is bool && values[1] is LayerDefinition && values[2] is LcOptionControlType)
            {
                var isVisible = (bool)values[0];
                var layerDef = (LayerDefinition)values[1];
                var type = (LcOptionControlType)values[2];
                var stateString = LcToolTip.StateString(isVisible);

                switch (type)
                {
                    case LcOptionControlType.AutomaticLabels:
                        // A label zoom line is added only when the flag is on and ZoomLabelHidden
                        // is true. For example, with min 5, max 20 and unit "km" the description
                        // reads "5 - 20 km", then the out-of-zoom text on the next line.
                        if (isVisible && layerDef.LabelProps.ZoomLabelHidden.Value)
                        {
                            var labelZoomRangeTooltip = string.Format("{0} - {1} {2}\n{3}", layerDef.LabelProps.LabelMinZoom.Value, layerDef.LabelProps.LabelMaxZoom.Value, layerDef.LabelProps.ZoomUnit.Value, LcToolTip.LabelsOutOfZoomTooltip);

                            return new LcToolTip(LcToolTip.AutoLabels + stateString, labelZoomRangeTooltip);
                        }
                        else
                            return new LcToolTip(LcToolTip.AutoLabels + stateString);
                    case LcOptionControlType.Editable:
                        return new LcToolTip(LcToolTip.Editable + stateString);
                    case LcOptionControlType.Selectable:
                        return new LcToolTip(LcToolTip.Selectable + stateString);
					case LcOptionControlType.FilterLayer:
						return new LcToolTip(LcToolTip.Filter + stateString);
				    // Any other kind passed in the three-value form, SelectableLabels included,
				    // falls through to the null return.
				    default:
                        break;
                }
            }
            else if (values != null && values.Length==2 && values[0] is bool && values[1] is LcOptionControlType)
                {
                    var isVisible = (bool)values[0];
                    var type = (LcOptionControlType)values[1];
                    var stateString = LcToolTip.StateString(isVisible);
                    // The two-value form only handles SelectableLabels, so every other kind
                    // returns null.
                    if (type == LcOptionControlType.SelectableLabels)
                    {
                        return new LcToolTip(LcToolTip.SelectableLabels + stateString);
                    }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Reverse conversion is unsupported, so bindings using this converter must be one-way.
            throw new NotImplementedException();
        }

    }
}
