/*
 * Raises the bubbling Search routed event, which handlers attach to through the Search accessor,
 * both while the text changes and when Enter is pressed. Delayed mode uses one DispatcherTimer
 * that each text change restarts, so the event fires only after 500 ms pass with no further
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// A TextBox that raises the bubbling Search event: as the text changes (SearchMode Instant,
    /// the default) or once typing has paused (Delayed), and on Enter.
    /// </summary>
    public class SearchBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchBox));

        private readonly DispatcherTimer _delayTimer;

        public SearchBox()
        {
            _delayTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            _delayTimer.Tick += (sender, e) =>
            {
                // Stopping on the first tick makes the timer one-shot, so a single pause raises
                // Search once and not every 500 ms.
                _delayTimer.Stop();
                RaiseSearchEvent();
            };
        }

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        /// <summary>
        /// True while the box holds any text.
        /// </summary>
        public bool HasText
        {
            get { return !string.IsNullOrEmpty(Text); }
        }

        internal SearchMode SearchMode { get; set; }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (SearchMode == SearchMode.Instant)
            {
                RaiseSearchEvent();
            }
            else
            {
                // Stop followed by Start restarts the 500 ms wait. Typing "abc" quickly therefore
                // raises one Search after the c, not three.
                _delayTimer.Stop();
                _delayTimer.Start();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Stopping the timer first keeps a pending delayed search from firing again after
                // Enter has already raised one.
                _delayTimer.Stop();
                RaiseSearchEvent();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        private void RaiseSearchEvent()
        {
            RaiseEvent(new RoutedEventArgs(SearchEvent));
        }
    }
}
