/*
 * Shows the layer control as a modal window whose OK and Cancel buttons set the dialog result and
 * then notify the controller. The setup matches the embeddable modal control and also hides label
 * priority. Help comes from the button or from F1, and both go to the layer control's controller,
 * which the constructor sets to the same instance it keeps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interaction logic for LcModalDialog.xaml
    /// </summary>
    public partial class LcModalDialog : WpfModalDialog
    {
        /// <summary>
        /// This is null when the parameterless constructor is used, since only the controller
        /// constructor assigns it.
        /// </summary>
        private readonly ILcModalController _controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="LcModalDialog"/> class.
        /// </summary>
        public LcModalDialog()
        {
            InitializeComponent();
            this.Background = SystemColors.ControlBrush;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LcModalDialog"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public LcModalDialog(ILcModalController controller)
            : base(controller)
        {
            this.InitializeComponent();
            this.Background = SystemColors.ControlBrush;

            this.layerControl.LcController = controller;
            this.layerControl.IsMapOptionsVisible = false;
            this.layerControl.IsLayerListOptionsVisible = false;
            this.layerControl.LcLayerContainer.MapDisplayCriteria = MapDisplayCriteria.HideInactiveMaps;
            this.layerControl.LcLayerContainer.ShowToolTips = true;
            this.layerControl.IsAutomaticRedrawVisible = false;
            this.layerControl.IsHelpVisible = false;
            this.layerControl.LcLayerContainer.ShowLayerTypeIcons = true;
            this.layerControl.IsStatusVisible = false;
            this.layerControl.IsLabelPriorityVisible = false;
            this._controller = controller;
            // Called after all the flags are set so that the first list already reflects them.
            this.LcView.UpdateList();
        }

        /// <summary>
        /// Gets the lc view.
        /// </summary>
        /// <value>The lc view.</value>
        public ILcView LcView
        {
            get { return this.layerControl; }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is assigned before OnOK, so it is already true when the controller
            // runs.
            this.DialogResult = true;
            this._controller.OnOK();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this._controller.OnCancel();
        }

        /// <summary>
        /// PreviewKeyDown tunnels down from the window, so F1 is caught here whichever child has
        /// focus. Marking it handled stops that child from also acting on the key.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                e.Handled = true;
                this.layerControl.LcController.ShowHelp();
            }
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            layerControl.LcController.ShowHelp();
        }
    }
}
