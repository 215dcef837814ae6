using System.ComponentModel;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Raised before an activatable frame changes its active state; a handler may cancel it.
    /// </summary>
    public class FrameActivatingEventArgs : CancelEventArgs
    {
    }
}
