/*
 * A WPF user control that exposes a Title string as a dependency property, empty by default, and
 * binds its markup to itself. It also offers PropertyChanged with a helper that fills in the
 * caller's name.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Interaction logic for GartaTixBackGroundImage.xaml
    /// </summary>
    public partial class GartaTixBackGroundImage : UserControl, INotifyPropertyChanged
    {
        public GartaTixBackGroundImage()
        {
            InitializeComponent();
            // Bindings in the markup without an explicit source resolve against this control, so
            // they can bind to Title by name.
            DataContext = this;
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title",
                typeof(string), typeof(GartaTixBackGroundImage), new PropertyMetadata(string.Empty));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called with no argument, propertyName becomes the calling member's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
