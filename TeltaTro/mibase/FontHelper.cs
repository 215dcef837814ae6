using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// The font sizes and families that the font pickers offer.
    /// </summary>
    public static class FontHelper
    {
        public const int DefaultSize = 10;

        private static readonly int[] _fontSizes = { 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        public static int DefaultFontSize
        {
            get { return DefaultSize; }
        }

        public static IList<int> FontSizes
        {
            get { return _fontSizes.ToList(); }
        }

        /// <summary>
        /// The installed font families, sorted by name.
        /// </summary>
        public static IEnumerable<FontFamily> FontFamilies
        {
            get { return Fonts.SystemFontFamilies.OrderBy(f => f.Source); }
        }
    }
}
