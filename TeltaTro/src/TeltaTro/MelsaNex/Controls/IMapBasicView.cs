using System.Windows.Media;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// View for the MapBasic control, driven by its controller.
    /// </summary>
    public interface IMapBasicView
    {
        /// <summary>
        /// Gets or sets the mapBasic control's response controller.
        /// </summary>
        IMapBasicController Controller { get; set; }

        /// <summary>
        /// Applies font family, size, style and colour to the whole view.
        /// </summary>
        void SetFont(string fontFamily, double fontSize, bool italic, bool bold, Color fgColor);
        
    }
}
