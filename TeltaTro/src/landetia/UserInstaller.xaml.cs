/*
 * Code-behind for a window: the constructor loads its XAML, and IconSource supplies a fixed pack
 * URI to an icon held among the application's resources.
 */
using System.Windows;
using System.ComponentModel;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Client;
using TeltaTro.MelsaNex.Interop;

namespace landetia
{
    /// <summary>
    /// Interaction logic for UserIntaller.xaml
    /// </summary>
    public partial class UserInstaller : WpfWindow
    {
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public UserInstaller()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constant and read-only, so it never needs a change notification.
        /// </summary>
        public string IconSource
        {
            get { return "pack://application:,,,/Images/GartaTix.ico"; }
        }
    }
}
