using System.Windows.Input;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// The static commands for the Legend designer canvas
    /// This was created since Legends have a special canvas and 
    /// we do not want them to have all the guidelines commands.
    /// </summary>
    public interface ILegendCommand
    {
        /// <summary>
        /// Legend canvases get only theme, grid and guideline snapping commands, without the rest
        /// of the layout command set.
        /// </summary>
        ICommand ModifyThemeCommand { get; }
        ICommand ToggleGridLinesCommand { get; }
        ICommand SnapToGridCommand { get; }
        ICommand AddHorizontalGuidelineCommand { get; }
        ICommand AddVerticalGuidelineCommand { get; }
        /// <summary>
        /// Snap the selection to the nearest guideline on the given side.
        /// </summary>
        ICommand SnapToTopGuidelineCommand { get; }
        ICommand SnapToBottomGuidelineCommand { get; }
        ICommand SnapToLeftGuidelineCommand { get; }
        ICommand SnapToRightGuidelineCommand { get; }
    }
}
