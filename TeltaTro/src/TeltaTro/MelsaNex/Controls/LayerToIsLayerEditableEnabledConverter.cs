/*
 * Enables a layer's edit control only when the layer allows editing and the view's controller has
 * not forced user editing off for it. A wrong value count or types, or a view without a
 * controller, gives false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
    public class LayerToIsLayerEditableEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            // The layer must be the first bound value and the view the second, so the order of the
            // bindings matters.
            if(values != null && values.Length == 2 && values[0] is LayerDefinition && values[1] is ILcView)
            {
                var layerDef = (LayerDefinition)values[0];
                var lcView = (ILcView)values[1];
                if(lcView.LcController != null)
                {
                    result = layerDef.AllowEditing && !lcView.LcController.IsUserEditForcedOff(layerDef);
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
