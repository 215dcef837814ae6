/*
 * Decides how a layer's filter icon shows. It is Visible when the layer allows filtering and has a
 * non-blank filter expression, Hidden when some layer in the same map has one, and Collapsed
 * otherwise. Only the second of exactly two bound values is read.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
    public class LayerFilterVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility vis = Visibility.Collapsed;
            // Any exception thrown while reading the layer's properties gives Collapsed instead of
            // failing the binding.
            try
            {
                if (values.Length == 2)
                {
                    LayerDefinition lyrDef;
                    if ((lyrDef = values[1] as LayerDefinition) != null)
                    {
                        if (lyrDef.FilterAllowed.Value && lyrDef.DisplayProps != null && lyrDef.DisplayProps.FilterExpression != null && !string.IsNullOrWhiteSpace(lyrDef.DisplayProps.FilterExpression.Value))
                        {
                            vis = Visibility.Visible;
                        }
                        else if (lyrDef.mapDef != null)
                        {
                            // The loop includes the layer itself. Reaching it means the layer's
                            // own test failed, so a layer that disallows filtering but still holds
                            // an expression ends up Hidden.
                            foreach (LayerDefinition lyr in lyrDef.mapDef.Layers)
                            {
                                if (lyr.DisplayProps != null && lyr.DisplayProps.FilterExpression != null && !string.IsNullOrWhiteSpace(lyr.DisplayProps.FilterExpression.Value))
                                {
                                    vis = Visibility.Hidden;//Another layer in this map has a filter, so keep the icon's space.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                vis = Visibility.Collapsed;
            }

            return vis;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
