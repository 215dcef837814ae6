using System;
using System.Windows.Media;

namespace TeltaTro.StyleResources.Converters
{
    /// <summary>
    /// Tells whether a string is a colour that WPF can read (a named colour or #RGB, #ARGB,
    /// #RRGGBB, #AARRGGBB), so a brush can be built from it.
    /// </summary>
    public static class ColorValidator
    {
        public static bool IsValidColor(string color)
        {
            if (string.IsNullOrWhiteSpace(color))
            {
                return false;
            }

            try
            {
                ColorConverter.ConvertFromString(color);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
