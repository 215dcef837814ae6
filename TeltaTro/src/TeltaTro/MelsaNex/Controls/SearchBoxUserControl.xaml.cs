using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace TeltaTro.MelsaNex.Controls
{
    internal partial class SearchBoxUserControl : UserControl
    {


        public SearchBoxUserControl()
        {
            InitializeComponent();
        }


        public event RoutedEventHandler Search
        {
            // Handlers are stored on this control, so they run only when SearchBox.SearchEvent
            // routes through it.
            add { this.AddHandler(SearchBox.SearchEvent, value); }
            remove { this.RemoveHandler(SearchBox.SearchEvent, value); }
        }

        private void SearchTermsBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-raises the same args here, so their routed event and original source are kept.
            RaiseEvent(e);
        }

        public event TextChangedEventHandler TextChanged
        {
            add { this.AddHandler(TextBoxBase.TextChangedEvent, value); }
            remove { this.RemoveHandler(TextBoxBase.TextChangedEvent, value); }
        }

        public SearchBox SearchBox => SearchTermsBox;
    }
}
