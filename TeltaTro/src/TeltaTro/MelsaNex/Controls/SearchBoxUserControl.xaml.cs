/*
 * Wraps a SearchBox and re-exposes its Search and TextChanged routed events by registering
 * subscribers on this control, so they run when those events reach it.
 */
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
            // Handlers are attached to this control, not the inner box, so they fire only when a
            // SearchEvent passes through this control's route.
            add { this.AddHandler(SearchBox.SearchEvent, value); }
            remove { this.RemoveHandler(SearchBox.SearchEvent, value); }
        }

        private void SearchTermsBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged bubbles, so it already reaches this control's TextChanged subscribers;
            // raising the same args again would call them twice.
        }

        public event TextChangedEventHandler TextChanged
        {
            add { this.AddHandler(TextBoxBase.TextChangedEvent, value); }
            remove { this.RemoveHandler(TextBoxBase.TextChangedEvent, value); }
        }

        /// <summary>
        /// Gives callers the inner box directly for members not re-exposed here.
        /// </summary>
        public SearchBox SearchBox => SearchTermsBox;
    }
}
