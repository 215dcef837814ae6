using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace landetia
{
    /// <summary>
    /// DeleteTextControl is a <seealso cref="TextBox"/> with a delete icon in its template.
    /// </summary>
    public partial class DeleteTextControl : TextBox
    {
        /// <summary>
        /// Registered without metadata, so these default to false; this class never sets them, and
        /// HasText does not follow Text by itself.
        /// </summary>
        static DependencyProperty IsDeletableProperty = DependencyProperty.Register("IsDeletable", typeof(bool), typeof(DeleteTextControl));
        static DependencyProperty HasFriendlyNameProperty = DependencyProperty.Register("HasFriendlyName", typeof(bool), typeof(DeleteTextControl));
        static DependencyProperty HasTextProperty = DependencyProperty.Register("HasText", typeof(bool), typeof(DeleteTextControl));
        /// <summary>
        /// Only this class holds the key, so others can read or bind IsMouseLeftButtonDown, for
        /// example from template triggers, but cannot set it.
        /// </summary>
        private static DependencyPropertyKey IsMouseLeftButtonDownPropertyKey = DependencyProperty.RegisterReadOnly("IsMouseLeftButtonDown", typeof(bool), typeof(DeleteTextControl), new PropertyMetadata());
        public static DependencyProperty IsMouseLeftButtonDownProperty = IsMouseLeftButtonDownPropertyKey.DependencyProperty;

        /// <summary>
        /// DeleteEvent is raised when the user presses the left mouse button on the 'Delete' icon
        /// </summary>
        public static readonly RoutedEvent DeleteEvent = EventManager.RegisterRoutedEvent("Delete", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeleteTextControl));

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTextControl"/> class.
        /// </summary>
        public DeleteTextControl()
            : base()
        {
            this.InitializeComponent();
        } // ctor

        /// <summary>
        /// Gets or sets a value indicating whether this text is deletable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is deletable; otherwise, <c>false</c>.
        /// </value>
        public bool IsDeletable
        {
            get { return (bool)GetValue(IsDeletableProperty); }
            set { SetValue(IsDeletableProperty, value); }
        } // IsDeletable

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DeleteTextControl"/> has a friendly name.
        /// </summary>
        /// <value>
        ///   <c>true</c> if HasFriendlyName is true; otherwise, <c>false</c>.
        /// </value>
        public bool HasFriendlyName
        {
            get { return (bool)GetValue(HasFriendlyNameProperty); }
            set { SetValue(HasFriendlyNameProperty, value); }
        } // HasFriendlyName

        /// <summary>
        /// Gets or sets a value indicating whether this instance has text.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has text; otherwise, <c>false</c>.
        /// </value>
        public bool HasText
        {
            get { return (bool)GetValue(HasTextProperty); }
            set { SetValue(HasTextProperty, value); }
        } // HasText

        /// <summary>
        /// Gets or sets a value indicating whether the left mouse button is down on this instance.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is left mouse button down; otherwise, <c>false</c>.
        /// </value>
        public bool IsMouseLeftButtonDown
        {
            get { return (bool)GetValue(IsMouseLeftButtonDownProperty); }
            private set { SetValue(IsMouseLeftButtonDownPropertyKey, value); }
        }

        /// <summary>
        /// See <see cref="FrameworkElement.OnApplyTemplate"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must supply a Border named PART_DeleteIconBorder; without it the
            // control acts as a plain TextBox and Delete is never raised.
            var deleteIconBorder = this.GetTemplateChild("PART_DeleteIconBorder") as Border;
            if (deleteIconBorder != null)
            {
                deleteIconBorder.MouseLeftButtonDown += IconBorder_MouseLeftButtonDown;
                deleteIconBorder.MouseLeftButtonUp += IconBorder_MouseLeftButtonUp;
                deleteIconBorder.MouseLeave += IconBorder_MouseLeave;
            }
        }

        /// <summary>
        /// Handles the <see cref="E:MouseLeftButtonDown" /> event of the border containing the icon.
        /// </summary>
        /// <param name="obj">The object (border).</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void IconBorder_MouseLeftButtonDown(object obj, MouseButtonEventArgs e)
        {
            // Delete is raised on press, not on release, so dragging off the icon afterwards does
            // not cancel it.
            this.IsMouseLeftButtonDown = true;
            this.RaiseEvent(new RoutedEventArgs(DeleteEvent));
        } // IconBorder_MouseLeftButtonDown

        /// <summary>
        /// Handles the <see cref="E:MouseLeftButtonUp" /> event of the border containing the icon.
        /// </summary>
        /// <param name="obj">The object (border).</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void IconBorder_MouseLeftButtonUp(object obj, MouseButtonEventArgs e)
        {
            // A release that did not start with a press on the icon changes nothing.
            if (!this.IsMouseLeftButtonDown) { return; }
            this.IsMouseLeftButtonDown = false;
        } // IconBorder_MouseLeftButtonUp

        private void IconBorder_MouseLeave(object obj, MouseEventArgs e)
        {
            // Leaving the icon clears the pressed state, so it cannot stay set when the button is
            // released elsewhere.
            this.IsMouseLeftButtonDown = false;
        }

        /// <summary>
        /// Occurs when the delete icon is pressed.
        /// </summary>
        public event RoutedEventHandler Delete
        {
            // Wraps the bubbling routed event, so ancestors can also handle Delete through
            // AddHandler.
            add { AddHandler(DeleteEvent, value); }
            remove { RemoveHandler(DeleteEvent, value); }
        }
    } // DeleteTextControl
} // landetia
