/*
 * WPF layer control view that implements LcControlBase's overridden state properties over named
 * buttons, images and a status label from the XAML, so the toolbar can be driven through the base
 * class. The constructor starts with map options hidden and the layer action buttons disabled. The
 * automatic redraw toggle swaps two images, freezes or unfreezes the map through LcController and
 * swaps tooltips. The layer tree is created lazily on first access of LcLayerContainer and added
 * to the LcView panel. When the control loads, buttons flagged by the DlgOverHide settings are
 * passed to HandleButtonOverride.
 */
using System;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Mvp;
using System.Windows.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interaction logic for LcControl.xaml
    /// </summary>
    public partial class LcControl : LcControlBase
    {
        #region Constructor

        /// <summary>
        /// The parameterless constructor leaves LcController unset. ForceAutomaticRedrawOn and the
        /// redraw button handler call it directly, so a controller must be assigned before either
        /// runs.
        /// </summary>
        public LcControl()
        {
            InitializeComponent();
            Background = System.Windows.SystemColors.WindowBrush;
            IsMapOptionsVisible = false;
            // Both tooltips are built once and swapped by reference: the "on" one offers to
            // suspend redraw and the "off" one offers to resume it.
            m_tooltipAutoRedrawOn = new LcToolTip(AUTO_REDRAW, SUSPEND_AUTO_REDRAW);
            m_tooltipAutoRedrawOff = new LcToolTip(AUTO_REDRAW, RESUME_AUTO_REDRAW);
            buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOn;
            // The layer action buttons stay disabled until the matching Is...Enabled properties
            // are set.
            DisableButtons();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the XAML is initialized before the
        /// controller is stored.
        /// </summary>
        public LcControl(ILcController c)
            : this()
        {
            LcController = c;
        }

        #endregion

        #region Base overrides

        /// <summary>
        /// Covers eight buttons. Map options, automatic redraw and help keep their enabled state.
        /// </summary>
        protected override void DisableButtons()
        {
            buttonDisplayOptions.IsEnabled = false;
            buttonThemeOptions.IsEnabled = false;
            buttonHotlinkOptions.IsEnabled = false;
            buttonMoveDown.IsEnabled = false;
            buttonMoveUp.IsEnabled = false;
            buttonRemoveLayer.IsEnabled = false;
            buttonAddLayer.IsEnabled = false;
            buttonLabelPriority.IsEnabled = false;
        }

        /// <summary>
        /// Offsets the point by LcView's left and top margins and lifts it by 4 units. For example,
        /// point (10, 20) with margin (5, 5) places the pointer at (15, 21).
        /// </summary>
        public override void ShowDragPointer(System.Windows.Point point)
        {
            imgDragPointer.Visibility = System.Windows.Visibility.Visible;
            imgDragPointer.Margin = new System.Windows.Thickness(point.X + LcView.Margin.Left, point.Y + LcView.Margin.Top - 4, 0, 0);
        }

        public override void HideDragPointer()
        {
            imgDragPointer.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Returns null when the label's content is not a string.
        /// </summary>
        public override string StatusText
        {
            get { return labelStatus.Content as string; }
            set { labelStatus.Content = value; }
        }

        /// <summary>
        /// Setting false collapses the button panel so it takes no layout space. The getter reports
        /// false for Hidden as well as Collapsed.
        /// </summary>
        public override Boolean ShowButtons
        {
            get { return spButtons.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                spButtons.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override Boolean IsPropertiesDialogEnabled
        {
            get { return buttonDisplayOptions.IsEnabled; }
            set { buttonDisplayOptions.IsEnabled = value; }
        }

        public override Boolean IsMapOptionsEnabled
        {
            get { return buttonMapOptions.IsEnabled; }
            set { buttonMapOptions.IsEnabled = value; }
        }

        public override bool IsMapOptionsVisible
        {
            get { return buttonMapOptions.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                buttonMapOptions.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override bool IsLayerListOptionsVisible
        {
            get
            {
                return buttonLayerControlOptions.Visibility == System.Windows.Visibility.Visible;
            }
            set
            {
                buttonLayerControlOptions.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override bool IsAutomaticRedrawVisible
        {
            get { return buttonAutomaticRedraw.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                buttonAutomaticRedraw.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override bool IsHelpVisible
        {
            get { return buttonHelp.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                buttonHelp.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override bool IsStatusVisible
        {
            get { return labelStatus.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                labelStatus.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override bool IsLabelPriorityVisible
        {
            get { return buttonLabelPriority.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                buttonLabelPriority.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public override Boolean IsHotlinkDialogEnabled
        {
            get { return buttonHotlinkOptions.IsEnabled; }
            set { buttonHotlinkOptions.IsEnabled = value; }
        }

        public override Boolean IsMoveUpEnabled
        {
            get { return buttonMoveUp.IsEnabled; }
            set { buttonMoveUp.IsEnabled = value; }
        }

        public override Boolean IsMoveDownEnabled
        {
            get { return buttonMoveDown.IsEnabled; }
            set { buttonMoveDown.IsEnabled = value; }
        }

        public override Boolean IsAddLayerDialogEnabled
        {
            get { return buttonAddLayer.IsEnabled; }
            set { buttonAddLayer.IsEnabled = value; }
        }

        public override Boolean IsRemoveLayerEnabled
        {
            get { return buttonRemoveLayer.IsEnabled; }
            set { buttonRemoveLayer.IsEnabled = value; }
        }

        public override Boolean IsThemeDialogEnabled
        {
            get { return buttonThemeOptions.IsEnabled; }
            set { buttonThemeOptions.IsEnabled = value; }
        }

        public override Boolean IsAutomaticRedrawEnabled
        {
            get { return buttonAutomaticRedraw.IsEnabled; }
            set { buttonAutomaticRedraw.IsEnabled = value; }
        }

        public override Boolean IsLabelPriorityEnabled
        {
            get { return buttonLabelPriority.IsEnabled; }
            set { buttonLabelPriority.IsEnabled = value; }
        }

        /// <summary>
        /// Acts only while redraw is off, so a call while it is on does not call FreezeMap again.
        /// Otherwise it repeats the "on" branch of the button handler.
        /// </summary>
        public override void ForceAutomaticRedrawOn()
        {
            if (imageRedrawOff.Visibility == System.Windows.Visibility.Visible)
            {
                imageRedrawOn.Visibility = System.Windows.Visibility.Visible;
                imageRedrawOff.Visibility = System.Windows.Visibility.Collapsed;
                LcController.FreezeMap(false);
                // A glow size of 0 removes the highlight that the handler shows at size 6 while
                // redraw is suspended.
                myOuterGlowBitmapEffect.GlowSize = 0;
                buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOn;
            }
        }

        /// <summary>
        /// Creates the layer tree on first access and caches it in m_container, so the tree is
        /// added to LcView.Children once and later reads return the same instance.
        /// </summary>
        public override ILcLayerContainer LcLayerContainer
        {
            get
            {
                if (m_container == null)
                {
                    var layerTree = new LcLayerTree();
                    // In the NewUx mode the tree is drawn without a border.
                    if (mibase.RunTimeConditionalCodeInfo.NewUx)
                    {
                        layerTree.BorderThickness = new System.Windows.Thickness(0);
                    }
                    // The tree gets its back reference to this control before it joins the visual
                    // children.
                    layerTree.LcView = this;
                    LcView.Children.Add(layerTree);
                    m_container = layerTree;
                }
                return m_container;
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// The visible image holds the toggle state. If the "on" image shows, a click freezes the
        /// map, sets the glow to 6 and switches to the resume tooltip; otherwise it does the
        /// reverse.
        /// </summary>
        protected override void buttonAutomaticRedraw_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (imageRedrawOn.Visibility == System.Windows.Visibility.Visible)
            {
                imageRedrawOn.Visibility = System.Windows.Visibility.Collapsed;
                imageRedrawOff.Visibility = System.Windows.Visibility.Visible;
                LcController.FreezeMap(true);
                myOuterGlowBitmapEffect.GlowSize = 6.0;
                buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOff;
            }
            else
            {
                imageRedrawOn.Visibility = System.Windows.Visibility.Visible;
                imageRedrawOff.Visibility = System.Windows.Visibility.Collapsed;
                LcController.FreezeMap(false);
                myOuterGlowBitmapEffect.GlowSize = 0.0;
                buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOn;
            }
        }

        /// <summary>
        /// Applies the DlgOverHide flags once the control has loaded and its buttons exist.
        /// </summary>
        protected override void LcControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            HandleButtonOverride(buttonAddLayer, DlgOverHideAdd);
            HandleButtonOverride(buttonRemoveLayer, DlgOverHideRemove);
            HandleButtonOverride(buttonMoveUp, DlgOverHideUp);
            HandleButtonOverride(buttonMoveDown, DlgOverHideDown);
            HandleButtonOverride(buttonThemeOptions, DlgOverHideTheme);
            HandleButtonOverride(buttonHotlinkOptions, DlgOverHideHotlink);
            HandleButtonOverride(buttonHelp, DlgOverHideHelp);
            // Display Options is hidden only when both the display and the label flags are set. It
            // uses Hidden rather than Collapsed, so its slot in the layout stays.
            if (DlgOverHideDisplay && DlgOverHideLabel)
            {
                buttonDisplayOptions.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion
    }
}
