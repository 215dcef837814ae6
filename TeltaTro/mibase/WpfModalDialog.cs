using System;
using System.Windows;
using System.Windows.Interop;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// Base window of the modal WPF dialogs that the host opens over its own native window.
    /// </summary>
    public class WpfModalDialog : Window
    {
        private string _overrideTitle;

        public WpfModalDialog()
        {
            ShowInTaskbar = false;
        }

        public WpfModalDialog(IModalDialogController controller)
            : this()
        {
            DialogController = controller;
        }

        /// <summary>
        /// The controller the dialog was created with; null for the parameterless constructor.
        /// </summary>
        public IModalDialogController DialogController { get; }

        /// <summary>
        /// A title that replaces the one the XAML sets.
        /// </summary>
        public string OverrideTitle
        {
            get { return _overrideTitle; }
            set
            {
                _overrideTitle = value;
                if (!string.IsNullOrEmpty(value))
                    Title = value;
            }
        }

        /// <summary>
        /// Shows the dialog modally over a native owner window and returns its DialogResult. It is
        /// centred on the owner when asked; otherwise the location that the dialog set stays.
        /// </summary>
        public bool? ShowModalDialog(IntPtr owner, bool centerOnOwner)
        {
            if (owner != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = owner;
            }
            if (centerOnOwner)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return ShowDialog();
        }
    }
}
