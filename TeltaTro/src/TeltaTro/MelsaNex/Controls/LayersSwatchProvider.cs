/*
 * Supplies the small images shown beside layer entries. The fixed PNG defaults are loaded once
 * from the landetia assembly, and per-layer point, line, region and text swatches are built from a
 * layer's own override bitmaps. Each per-layer getter checks that the layer has objects of that
 * kind and an override bitmap, then converts it. If a check fails or the conversion returns null,
 * the getter falls back to the shared default. Theme and group swatches depend only on the theme
 * type or the expansion state.
 */
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Controls
{
    public static class LayersSwatchProvider
    {
        public static ImageSource SymbolSwatch { get; }

        public static ImageSource LineSwatch { get; }

        public static ImageSource RegionSwatch { get; }

        public static ImageSource TextSwatch { get; }

        public static ImageSource ThemeBarSwatch { get; }

        public static ImageSource ThemeDotSwatch { get; }

        public static ImageSource ThemeGraduatedSwatch { get; }

        public static ImageSource ThemeGridSwatch { get; }

        public static ImageSource ThemeIndividualSwatch { get; }

        public static ImageSource ThemePieSwatch { get; }

        public static ImageSource ThemeRangeSwatch { get; }

        /// <summary>
        /// The group images are private and reached only through GetGroupSwatch.
        /// </summary>
        private static ImageSource _openGroupSwatch { get; }

        private static ImageSource _closedGroupSwatch { get; }

        /// <summary>
        /// Together with the height, this gives a 30 by 20 size that GetTextSwatch uses to crop
        /// label font swatches.
        /// </summary>
        public static int SwatchBitmapWidth
        {
            get { return 30; }
        }

        public static int SwatchBitmapHeight
        {
            get { return 20; }
        }

        /// <summary>
        /// Runs once, before the first access to any member, so every caller shares the same
        /// default image instances. The paths are WPF component URIs into the landetia assembly.
        /// </summary>
        static LayersSwatchProvider()
        {
            SymbolSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/style_point.PNG");
            LineSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/style_line.PNG");
            RegionSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/style_region.PNG");
            TextSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/style_text.PNG");
            _openGroupSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/group_open.PNG");
            _closedGroupSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/group_closed.PNG");

            ThemeBarSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_bar.PNG");
            ThemeDotSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_dot.PNG");
            ThemeGraduatedSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_grad.PNG");
            ThemeGridSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_grid.PNG");
            ThemeIndividualSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_individual.PNG");
            ThemePieSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_pie.PNG");
            ThemeRangeSwatch = WpfMedia.UriToBitmapSource("/landetia;component/images/thm_range.PNG");
        }

        /// <summary>
        /// The layer's own point bitmap is used when the style-override flag is set, or when the
        /// layer is a StyleOverride layer with a point style set and Display_Mode equal to 2. In
        /// both cases the bitmap must exist. For example, a StyleOverride layer with a point style
        /// but Display_Mode 1 and no override flag gets the default.
        /// </summary>
        public static ImageSource GetSymbolSwatch(LayerDefinition ld)
        {
            if (ld?.DisplayProps != null && ld.DisplayProps.HasPointObj)
            {
                bool showStyleOverride = (ld.DisplayProps.StyleOverride.Value ||
                                          (ld.Type == LayerType.StyleOverride && ld.DisplayProps.IsSetPointStyle &&
                                           ld.DisplayProps.Display_Mode.Value == 2)) &&
                                         ld.DisplayProps.SymbolSwatch != null;
                if (showStyleOverride)
                {
                    var bitmapSource = WpfMedia.BitmapToBitmapSource(ld.DisplayProps.SymbolSwatch);
                    // A failed conversion returns null, which drops through to the shared default.
                    if (bitmapSource != null)
                        return bitmapSource;
                }
            }
            return SymbolSwatch;
        }

        /// <summary>
        /// Uses the same rule as GetSymbolSwatch, with the line-object and line-style flags and the
        /// line bitmap.
        /// </summary>
        public static ImageSource GetLineSwatch(LayerDefinition ld)
        {
            if (ld?.DisplayProps != null && ld.DisplayProps.HasLineObj)
            {
                bool showStyleOverride = (ld.DisplayProps.StyleOverride.Value ||
                                          (ld.Type == LayerType.StyleOverride && ld.DisplayProps.IsSetLineStyle &&
                                           ld.DisplayProps.Display_Mode.Value == 2)) &&
                                         ld.DisplayProps.LineSwatch != null;
                if (showStyleOverride)
                {
                    var bitmapSource = WpfMedia.BitmapToBitmapSource(ld.DisplayProps.LineSwatch);
                    if (bitmapSource != null)
                        return bitmapSource;
                }
            }
            return LineSwatch;
        }

        /// <summary>
        /// Uses the same rule as GetSymbolSwatch, with the region-object and region-style flags and
        /// the region bitmap.
        /// </summary>
        public static ImageSource GetRegionSwatch(LayerDefinition ld)
        {
            if (ld?.DisplayProps != null && ld.DisplayProps.HasRegionObj)
            {
                bool showStyleOverride = (ld.DisplayProps.StyleOverride.Value ||
                                          (ld.Type == LayerType.StyleOverride && ld.DisplayProps.IsSetRegionStyle &&
                                           ld.DisplayProps.Display_Mode.Value == 2)) &&
                                         ld.DisplayProps.RegionSwatch != null;
                if (showStyleOverride)
                {
                    var bitmapSource = WpfMedia.BitmapToBitmapSource(ld.DisplayProps.RegionSwatch);
                    if (bitmapSource != null)
                        return bitmapSource;
                }
            }
            return RegionSwatch;
        }

        /// <summary>
        /// Every theme type not listed in the switch, including unknown values, gets the range
        /// swatch.
        /// </summary>
        public static ImageSource GetThemeSwatch(ThemeType themeType)
        {
            switch (themeType)
            {
                case ThemeType.Bars:
                    return ThemeBarSwatch;
                case ThemeType.Pies:
                    return ThemePieSwatch;
                case ThemeType.Graduated:
                    return ThemeGraduatedSwatch;
                case ThemeType.DotDensity:
                    return ThemeDotSwatch;
                case ThemeType.Unique:
                    return ThemeIndividualSwatch;
                case ThemeType.Grid:
                    return ThemeGridSwatch;
            }
            return ThemeRangeSwatch;
        }

        /// <summary>
        /// On a Display layer with misc objects, the text override bitmap is used when the
        /// style-override flag is set and the bitmap exists. A LabelOverride layer uses its label
        /// font swatch, cropped. All other layer types get the default text image.
        /// </summary>
        public static ImageSource GetTextSwatch(LayerDefinition ld)
        {
            if (ld != null)
            {
                if (ld.Type == LayerType.Display)
                {
                    if (ld.DisplayProps != null && ld.DisplayProps.HasMiscObj)
                    {
                        bool showStyleOverride = (ld.DisplayProps.StyleOverride.Value ||
                                                  (ld.Type == LayerType.StyleOverride &&
                                                   ld.DisplayProps.IsSetMiscStyle)) &&
                                                 ld.DisplayProps.TextSwatch != null;
                        if (showStyleOverride)
                        {
                            var bitmapSource = WpfMedia.BitmapToBitmapSource(ld.DisplayProps.TextSwatch);
                            if (bitmapSource != null)
                                return bitmapSource;
                        }
                    }
                }
                else if (ld.Type == LayerType.LabelOverride)
                {
                    if (ld.LabelProps?.LblFontSwatch != null)
                    {
                        // The font swatch is cropped to 30 by 20 so it matches the size of the
                        // other swatches.
                        var bitmapSource = WpfMedia.GetCroppedBitmap(ld.LabelProps.LblFontSwatch, SwatchBitmapWidth,
                            SwatchBitmapHeight);
                        if (bitmapSource != null)
                            return bitmapSource;
                    }
                }
            }

            return TextSwatch;
        }

        /// <summary>
        /// Returns the open image when the group is expanded and the closed image when it is not.
        /// </summary>
        public static ImageSource GetGroupSwatch(bool isExpanded)
        {
            return isExpanded ? _openGroupSwatch : _closedGroupSwatch;
        }
    }
}
