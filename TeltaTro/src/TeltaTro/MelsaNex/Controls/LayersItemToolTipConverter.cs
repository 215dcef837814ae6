/*
 * Turns a layer definition into the tooltip for its list entry, choosing the content by layer
 * type. Style and label override layers show a fixed override caption with their zoom range, and
 * theme categories show their name. Other layers show their own tooltip text, with the display
 * zoom range added when that range is switched on. A value that is not a LayerDefinition, or an
 * override layer without its matching properties, yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
    [ValueConversion(typeof(LayerDefinition), typeof(string))]
    public class LayersItemToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var ld = value as LayerDefinition;

            if (ld != null)
            {
                switch (ld.Type)
                {
                    case LayerType.StyleOverride:
                        if (ld.DisplayProps != null)
                        {
                            var zoomRangeString = BuildZoomRangeString(ld.DisplayProps.DisplayMinZoom.Value,
                                ld.DisplayProps.DisplayMaxZoom.Value, ld.DisplayProps.ZoomUnit.Value);

                            return new LcToolTip(LcToolTip.ZoomLayeredStyleOverrideTooltip, zoomRangeString);
                        }
                        // With no display properties, control leaves the switch and the method
                        // returns null.
                        break;

                    case LayerType.LabelOverride:
                        if (ld.LabelProps != null)
                        {
                            var zoomRangeString = BuildZoomRangeString(ld.LabelProps.LabelMinZoom.Value,
                                ld.LabelProps.LabelMaxZoom.Value, ld.LabelProps.ZoomUnit.Value);

                            return new LcToolTip(LcToolTip.ZoomLayeredLabelOverrideTooltip, zoomRangeString);
                        }
                        break;

                    case LayerType.ThemeCategory:
                        return new LcToolTip(ld.Name);

                    default:
                        // The range is added only when DisplayZoomRange exists and is true.
                        // Otherwise the tooltip has the title alone.
                        if (ld.DisplayProps != null && ld.DisplayProps.DisplayZoomRange != null &&
                            ld.DisplayProps.DisplayZoomRange.Value)
                        {
                            var zoomRangeString = BuildZoomRangeString(ld.DisplayProps.DisplayMinZoom.Value,
                                ld.DisplayProps.DisplayMaxZoom.Value, ld.DisplayProps.ZoomUnit.Value);

                            return new LcToolTip(ld.ToolTipText.Value , zoomRangeString);
                        }
                        return new LcToolTip(ld.ToolTipText.Value);

                }
            }
            return null;
        }

        /// <summary>
        /// The resource format is used if present, and "{0} - {1} {2}" otherwise. For example,
        /// 1000, 50000 and "m" give "1000 - 50000 m" under the fallback. The numbers are formatted
        /// with the current culture.
        /// </summary>
        private static string BuildZoomRangeString(double minZoom, double maxZoom, string unit)
        {
            return String.Format(LcToolTip.ZoomRangeFormatTooltip ?? "{0} - {1} {2}", minZoom, maxZoom, unit);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reverse conversion is unsupported, so the binding must be one-way.
            throw new NotImplementedException();
        }

    }
}
