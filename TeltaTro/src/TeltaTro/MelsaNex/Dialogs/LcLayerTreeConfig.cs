using System.Configuration;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Configuration for LayerControl class.
    /// </summary>
    public static class LcLayerTreeConfig
    {
        private const string LayerControlDataBindingKey = "LayerControlDataBinding";
        /// <summary>
        /// Runs once on first use, so later edits to the settings file are not seen.
        /// </summary>
        static LcLayerTreeConfig()
        {
            // A missing key gives true; any present value other than "true" (any letter case),
            // including an empty one, gives false.
            UseDataBinding = ConfigurationManager.AppSettings[LayerControlDataBindingKey]?.Equals("true", System.StringComparison.OrdinalIgnoreCase) ?? true;
        }

        /// <summary>
        /// When true, LayerControl uses data binding.
        /// Default value = true.
        /// </summary>
        public static bool UseDataBinding { get; set; }
    }
}
