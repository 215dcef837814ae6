/*
 * Hosts the layer control inside an embeddable user control with OK, Cancel and Help buttons, and
 * forwards each button to the controller given at construction. The controller constructor sets
 * the inner layer control to a reduced view, with option panels hidden, inactive maps hidden, and
 * tooltips and type icons shown, and then fills its list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interaction logic for LcModalControl.xaml
    /// </summary>
    public partial class LcModalControl : UserControl
    {
        /// <summary>
        /// Only the controller constructor sets this. The parameterless constructor leaves it null,
        /// so the button handlers need the other constructor to have been used.
        /// </summary>
        private ILcModalController _controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="LcModalControl" /> class.
        /// </summary>
        public LcModalControl()
        {
            InitializeComponent();
            this.Background = SystemColors.ControlBrush;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LcModalControl" /> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public LcModalControl(ILcModalController controller)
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
            this._controller = controller;
            // Runs last so that the list is built after the controller and every display flag
            // above are in place.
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
            this._controller.OnOK();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this._controller.OnCancel();
        }

        /// <summary>
        /// Help goes through the same controller instance, cast to ILcController.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            ((ILcController)this._controller).ShowHelp();
        }

        private void LayerControl_KeyUp(object sender, KeyEventArgs e)
        {
        }
    }
}
