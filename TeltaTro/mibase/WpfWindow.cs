using System.Windows;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// Base window of the modeless WPF windows.
    /// </summary>
    public class WpfWindow : Window
    {
        public WpfWindow()
        {
        }
    }
}
