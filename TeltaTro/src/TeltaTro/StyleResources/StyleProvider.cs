using System.Collections.Generic;

namespace TeltaTro.StyleResources
{
    /// <summary>
    /// Colour values of the panel theme, looked up by key. The values are colour strings that
    /// BrushConverter reads; a key that is not listed gives null, so callers fall back to their
    /// system brushes.
    /// </summary>
    public static class StyleProvider
    {
        private static readonly Dictionary<string, string> StyleValues = new Dictionary<string, string>
        {
            { "ToolWindowBackgroundBrush", "#FFFFFFFF" },
            { "SelectedItemBackground", "#FFCCE8FF" },
            { "InactiveSelectedItemBackground", "#FFD9D9D9" }
        };

        public static string GetStyleValue(string key)
        {
            string value;
            return key != null && StyleValues.TryGetValue(key, out value) ? value : null;
        }
    }
}
