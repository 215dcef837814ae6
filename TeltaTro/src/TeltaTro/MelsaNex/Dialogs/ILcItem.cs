using System.Windows;
using System.Windows.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interface common to both maps and layer in the layer control
    /// </summary>
    public interface ILcItem
    {
        /// <summary>
        /// Selection and expansion state shared by map and layer items.
        /// </summary>
        bool IsSelected { get; set; }
        bool IsExpanded { get; set; }
    }


}
