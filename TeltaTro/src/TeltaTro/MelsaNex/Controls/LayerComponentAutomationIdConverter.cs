/*
 * Builds an automation id from an ItemId value and a base string passed as the converter
 * parameter, adding the identifier that suits the item's kind. If either input is missing or of
 * the wrong type, the result is an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
    public class LayerComponentAutomationIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ItemId itemId = value as ItemId;
            String baseString = parameter as String;

            if (itemId != null && baseString != null)
            {
                // Overrides are tested first, so an override item is named by its layer and
                // override id whatever its other flags are. For example, base "Lc", layer 3 and
                // label override 7 give "Lc_3_LabelOverride7".
                if (itemId.IsOverride)
                {
                    string itemType = itemId.IsLabelOverride ? "LabelOverride" : "StyleOverride";
                    return $"{baseString}_{itemId.LayerId}_{itemType}{itemId.OverrideId}";
                }
                else if (itemId.IsThemeCategory)
                {
                    return $"{baseString}_{itemId.DisplayId}";
                }
                else if (itemId.IsGroup)
                {
                    return $"{baseString}_{itemId.GroupId}";
                }
                else if (!itemId.IsMap)
                {
                    return $"{baseString}_{itemId.LayerId}";
                }
                else
                {
                    return $"{baseString}_{itemId.MapId}";
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
