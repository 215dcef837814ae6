/*
 * Maps a boolean to the group swatch image that LayersSwatchProvider.GetGroupSwatch returns for
 * it. Any other value, including null, gives null, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TeltaTro.MelsaNex.Controls
{
    public class GroupSwatchToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
                return LayersSwatchProvider.GetGroupSwatch((bool)value);
            
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
