using TeltaTro.MelsaNex.Models;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The theme of a theme layer.
    /// </summary>
    public class ThemeDefinition
    {
        public ThemeType Type { get; set; }

        /// <summary>
        /// True when the theme has an "all others" row, which stays last when the rows are sorted.
        /// </summary>
        public bool HasAllOthers { get; set; }

        public ThemeModelBase ThemeModel { get; set; }
    }
}
