using System;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Represents the various layers that can sit on top of one another
    /// </summary>
    [Flags]
    public enum LayerType
    {
        /// <summary>
        /// Layer listed first in the LayerControl, showing when no layer is selected
        /// </summary>
        Cosmetic = 0,

        /// <summary>
        /// Contains objects, text, etc; basic layers
        /// </summary>
        Display = 0x00000001,

        /// <summary>
        /// Displays grid styles
        /// </summary>
        Grid = 0x00000002,

        /// <summary>
        /// Displays raster data
        /// </summary>
        Raster = 0x00000004,

        /// <summary>
        /// Displays thematic values
        /// </summary>
        Theme = 0x00000008,

        /// <summary>
        /// Displays WMSs; not rendered by TeltaTro Pro
        /// </summary>
        WMS = 0x00000010,

        /// <summary>
        /// Displays TileSever sources; not rendered by TeltaTro Pro
        /// </summary>
        TileServer = 0x00000020,

        /// <summary>
        /// Displays grid lines
        /// </summary>
        Gridline = 0x00000040,

        /// <summary>
        /// Layer used to group a set of layers
        /// </summary>
        Group = 0x00000080,

        /// <summary>
        /// Displays style overrides, such as selection and highlight styles; MapBasic only at this time
        /// </summary>
        StyleOverride = 0x00000100,

        /// <summary>
        /// Displays label overrides, such as selection styles; MapBasic only at this time
        /// </summary>
        LabelOverride = 0x00000200,

        /// <summary>
        /// Category layer for layers derived from a range theme, such as a clean or warning range
        /// </summary>
        ThemeCategory = 0x00000400,

        /// <summary>
        /// Displays vector data read from a file format the map does not hold natively
        /// </summary>
        FileVector = 0x00000800,

        /// <summary>
        /// A table shown in the list that is not drawn as a layer
        /// </summary>
        Table = 0x00001000,

        /// <summary>
        /// A plain layer of objects
        /// </summary>
        Normal = 0x00002000,

        /// <summary>
        /// No valid layer
        /// </summary>
        Invalid = -1
    }
}
