/*
 * A WPF layer-control panel that builds its layer tree on first use and maps the base class's
 * button flags onto its own buttons. The constructor picks a background from a style value, with
 * the system window brush as fallback, builds the two redraw tooltips and disables the action
 * buttons. A static set of active instances keeps IsAnyLcViewActive true while at least one panel
 * has IsActive set; IsActive changes, Loaded and Unloaded all update that set. The move and remove
 * flags and the status text live in static fields and are announced through OnPropertyChanged, so
 * every instance shares them. The automatic redraw button swaps two images and a tooltip and calls
 * LcController.FreezeMap.
 */
using mibase;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.ViewModels.Layers;
using System.Windows.Media;
using TeltaTro.StyleResources;
using TeltaTro.StyleResources.Converters;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// LcControl_Ux.xaml.cs
    /// </summary>
    public partial class LcControl_Ux : LcControlBase, IComponentConnector
    {
        #region Members

        /// <summary>
        /// Static backing for StatusText, so every instance reads and writes the same text; a set
        /// raises PropertyChanged only on the instance it was set through.
        /// </summary>
        private static string _statusText;

        /// <summary>
        /// The default is false, and every change goes to OnIsActivePropertyValueChanged, which
        /// updates the shared active set and the selection backgrounds.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
        "IsActive", typeof(bool), typeof(LcControl_Ux), new FrameworkPropertyMetadata(false, OnIsActivePropertyValueChanged));

        /// <summary>
        /// Backing for IsMoveUpEnabled, IsMoveDownEnabled and IsRemoveLayerEnabled; unlike the
        /// other flags these are not tied to a button's IsEnabled but are raised through
        /// OnPropertyChanged, and being static they are shared by all instances.
        /// </summary>
        private static bool _isMoveUpEnabled;
        private static bool _isMoveDownEnabled;
        private static bool _isRemoveLayerEnabled;

        /// <summary>
        /// Instances whose IsActive is currently true; an instance leaves it while unloaded.
        /// </summary>
        private static readonly HashSet<LcControl_Ux> _activeViews = new HashSet<LcControl_Ux>();

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor 
        /// </summary>
        public LcControl_Ux()
        {
            // Must run first, because the lines below use buttonAutomaticRedraw and the other
            // named elements it creates.
            InitializeComponent();

            //Work out the Background.  Get the styles from the style provider.
            string colorAsString = StyleProvider.GetStyleValue("ToolWindowBackgroundBrush");

            // If the style value is null or fails validation, the else branch uses
            // SystemColors.WindowBrush.
            if (colorAsString != null && ColorValidator.IsValidColor(colorAsString))
            {
                // The as cast leaves BackgroundBrush null if the converted brush is not a
                // SolidColorBrush.
                BackgroundBrush = new System.Windows.Media.BrushConverter().ConvertFrom(colorAsString) as SolidColorBrush;
            }
            else
            {
                BackgroundBrush = SystemColors.WindowBrush;
            }

            this.Background = BackgroundBrush;

            //Default to invisible, its more configurable.
            IsMapOptionsVisible = false;

            // Both tooltips are built once and swapped as redraw is toggled: the On tooltip
            // carries the suspend text, the Off tooltip the resume text.
            m_tooltipAutoRedrawOn = new Controls.LcToolTip(AUTO_REDRAW, SUSPEND_AUTO_REDRAW);
            m_tooltipAutoRedrawOff = new Controls.LcToolTip(AUTO_REDRAW, RESUME_AUTO_REDRAW);

            // Starts with the redraw-on tooltip, the same state the click handler and
            // ForceAutomaticRedrawOn set when the map is unfrozen.
            buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOn;

            // Sets the move and remove flags to false, which also raises their change
            // notifications, and disables the other action buttons directly.
            DisableButtons();

            // An unloaded view no longer counts as active; Loaded counts it again.
            Unloaded += (sender, e) =>
            {
                // Remove returns false when this instance was not counted, so the flag is only
                // recomputed when the count really changed; IsActive itself stays true, which lets
                // LcControl_Loaded count the instance again.
                if (_activeViews.Remove(this))
                {
                    IsAnyLcViewActive = _activeViews.Count > 0;
                }
            };
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="c"></param>
        public LcControl_Ux(ILcController c)
            : this()
        {
            // this() runs first, so LcController is still unset while the default constructor
            // runs.
            LcController = c;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the background brush for the panel.
        /// </summary>
        public SolidColorBrush BackgroundBrush { get; set; }

        /// <summary>
        /// Gets and sets whether ANY layer control is active.
        /// Either this layer control or another.
        /// </summary>
        static public bool IsAnyLcViewActive { get; set; }

        /// <summary>
        /// Sets IsActive property.  Used by the Layer Container,
        /// and is an indicator that this is the active view.
        /// </summary>
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        #endregion

        #region Event handlers

        #region IsActive

        /// <summary>
        /// Called by WPF on each IsActive change; it updates the shared active set and then redraws
        /// the selection so it reflects the new active state.
        /// </summary>
        private static void OnIsActivePropertyValueChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            LcControl_Ux control = source as LcControl_Ux;

            // Returns without touching the shared set if the source is not an LcControl_Ux.
            if (control == null)
            {
                return;
            }

            var active = (bool)e.NewValue;
            // This is true while at least one instance is active, whatever order views change in.
            if (active)
            {
                // A HashSet ignores a second add, so repeated true values do not double-count; for
                // example, with views A and B active, A going false leaves {B} and the flag stays
                // true, and only B going false makes the count 0.
                _activeViews.Add(control);
            }
            else
            {
                _activeViews.Remove(control);
            }
            IsAnyLcViewActive = _activeViews.Count > 0;

            // The same flag decides which tree LcLayerContainer creates, so the cast matches the
            // container as long as the flag does not change after the container exists; otherwise
            // the cast throws InvalidCastException.
            if (LcLayerTreeConfig.UseDataBinding)
            {
                LcLayerTreeDataBinding layerTreeControl = (LcLayerTreeDataBinding)control.LcLayerContainer;

                foreach (LayersItemVM selectedItem in layerTreeControl.SelectedViewModels)
                {
                    // Assigning the value to itself makes the setter run again for each selected
                    // view model without changing the selection.
                    selectedItem.IsSelected = selectedItem.IsSelected;
                }
            }
            else
            {
                LcLayerTree layerTreeControl = (LcLayerTree)control.LcLayerContainer;

                foreach (TreeViewItem selectedItem in layerTreeControl.TreeViewSelectionCollection)
                {
                    // Passes the new active state so each selected item's background shows whether
                    // this view is the active one.
                    layerTreeControl.SetTreeViewItemBackground(active, selectedItem);
                }
            }
        }

        #endregion

        #endregion

        #region LCContainer

        /// <summary>
        /// Sets/Gets the container for all of the layers contained
        /// within a specific layer tree.
        /// </summary>
        public override ILcLayerContainer LcLayerContainer
        {
            get
            {
                // The tree is created once on first access; later calls return the same
                // m_container.
                if (null == m_container)
                {
                    if (LcLayerTreeConfig.UseDataBinding)
                    {
                        LcLayerTreeDataBinding treeviewcontrol = new LcLayerTreeDataBinding();

                        if (RunTimeConditionalCodeInfo.NewUx)
                        {
                            // If we are using LcControl_Ux, then set a zero border just as we do with LcLayerTree.cs
                            treeviewcontrol.BorderThickness = new Thickness(0);
                        }

                        // The back-reference is set before the tree is added to the LcView panel's
                        // children, which places it in this control's visual tree.
                        treeviewcontrol.LcView = this;
                        LcView.Children.Add(treeviewcontrol);

                        m_container = treeviewcontrol;
                    }
                    else
                    {
                        LcLayerTree treeviewcontrol = new LcLayerTree();

                        if (RunTimeConditionalCodeInfo.NewUx)
                        {
                            // If we are using LcControl_Ux, then set a zero border just as we do with LcLayerTree.cs
                            treeviewcontrol.BorderThickness = new Thickness(0);
                        }

                        treeviewcontrol.LcView = this;
                        LcView.Children.Add(treeviewcontrol);

                        m_container = treeviewcontrol;
                    }
                }

                return m_container;
            }
        }

        #endregion

        #region Overrides 
        /// <summary>
        /// Only the move and remove flags go through their properties and raise notifications;
        /// buttonMapOptions and buttonAutomaticRedraw are left as they are.
        /// </summary>
        protected override void DisableButtons()
        {
            buttonDisplayOptions.IsEnabled = false;
            buttonThemeOptions.IsEnabled = false;
            buttonHotlinkOptions.IsEnabled = false;
            IsMoveDownEnabled = false;
            IsMoveUpEnabled = false;
            IsRemoveLayerEnabled = false;
            buttonAddLayer.IsEnabled = false;
            buttonLabelPriority.IsEnabled = false;
        }

        public override void ShowDragPointer(System.Windows.Point point)
        {
            imgDragPointer.Visibility = Visibility.Visible;
            // Offsets the point by LcView's margin and raises it 4 units; for point (10,20) with
            // margin left 5 and top 8, the pointer's margin is left 15 and top 24.
            imgDragPointer.Margin = new Thickness(point.X + LcView.Margin.Left, point.Y + LcView.Margin.Top - 4, 0, 0);
        }

        public override void HideDragPointer()
        {
            imgDragPointer.Visibility = Visibility.Hidden;
        }

        public override string StatusText
        {
            get { return _statusText; }
            // Writes the static field, so every instance's getter returns the new text.
            set { _statusText = value; OnPropertyChanged("StatusText"); }
        }

        public override bool ShowButtons
        {
            get
            {
                return spButtons.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    spButtons.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the panel's layout space, unlike the Collapsed used for
                    // buttonDisplayOptions in LcControl_Loaded.
                    spButtons.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsPropertiesDialogEnabled
        {
            get
            {
                return buttonDisplayOptions.IsEnabled;
            }
            set
            {
                buttonDisplayOptions.IsEnabled = value;
            }
        }

        public override bool IsMapOptionsEnabled
        {
            get
            {
                return buttonMapOptions.IsEnabled;
            }
            set
            {
                buttonMapOptions.IsEnabled = value;
            }
        }

        public override bool IsMapOptionsVisible
        {
            get
            {
                return buttonMapOptions.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    buttonMapOptions.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonMapOptions.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsLayerListOptionsVisible
        {
            get
            {
                return buttonLayerControlOptions.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    buttonLayerControlOptions.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonLayerControlOptions.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsAutomaticRedrawVisible
        {
            get
            {
                return buttonAutomaticRedraw.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    buttonAutomaticRedraw.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonAutomaticRedraw.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsHelpVisible
        {
            get
            {
                return buttonHelp.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    buttonHelp.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonHelp.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsStatusVisible
        {
            get
            {
                return labelStatus.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    labelStatus.Visibility = Visibility.Visible;
                }
                else
                {
                    labelStatus.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsLabelPriorityVisible
        {
            get
            {
                return buttonLabelPriority.Visibility == Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    buttonLabelPriority.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonLabelPriority.Visibility = Visibility.Hidden;
                }
            }
        }

        public override bool IsHotlinkDialogEnabled
        {
            get
            {
                return buttonHotlinkOptions.IsEnabled;
            }
            set
            {
                buttonHotlinkOptions.IsEnabled = value;
            }
        }

        public override bool IsMoveUpEnabled
        {
            get
            {
                return _isMoveUpEnabled;
            }
            set
            {
                // Writes the shared static field, so any instance that re-raises this property
                // shows the new value.
                _isMoveUpEnabled = value;
                OnPropertyChanged("IsMoveUpEnabled");
            }
        }

        public override bool IsMoveDownEnabled
        {
            get
            {
                return _isMoveDownEnabled;
            }
            set
            {
                _isMoveDownEnabled = value;
                OnPropertyChanged("IsMoveDownEnabled");
            }
        }
        public override bool IsAddLayerDialogEnabled
        {
            get
            {
                return buttonAddLayer.IsEnabled;
            }
            set
            {
                buttonAddLayer.IsEnabled = value;
            }
        }

        public override bool IsRemoveLayerEnabled
        {
            get
            {
                return _isRemoveLayerEnabled;
            }
            set
            {
                _isRemoveLayerEnabled = value;
                OnPropertyChanged("IsRemoveLayerEnabled");
            }
        }

        /// <summary>
        /// With data binding it re-raises the four notifications so bindings read the shared static
        /// values again; otherwise it passes true to LcController.OnSelectionChanged.
        /// </summary>
        public override void RefreshSelectionControls()
        {
            if (LcLayerTreeConfig.UseDataBinding)
            {
                OnPropertyChanged("IsMoveDownEnabled");
                OnPropertyChanged("IsMoveUpEnabled");
                OnPropertyChanged("IsRemoveLayerEnabled");
                OnPropertyChanged("StatusText");
            }
            else
            {
                LcController.OnSelectionChanged(true);
            }
        }

        public override bool IsThemeDialogEnabled
        {
            get
            {
                return buttonThemeOptions.IsEnabled;
            }
            set
            {
                buttonThemeOptions.IsEnabled = value;
            }
        }

        public override bool IsAutomaticRedrawEnabled
        {
            get
            {
                return buttonAutomaticRedraw.IsEnabled;
            }
            set
            {
                buttonAutomaticRedraw.IsEnabled = value;
            }
        }

        public override bool IsLabelPriorityEnabled
        {
            get
            {
                return buttonLabelPriority.IsEnabled;
            }
            set
            {
                buttonLabelPriority.IsEnabled = value;
            }
        }

        /// <summary>
        /// Acts only while the off image is visible, that is while the map is frozen, and then
        /// makes the same changes as the click handler's unfreeze branch; if redraw is already on
        /// it does nothing.
        /// </summary>
        public override void ForceAutomaticRedrawOn()
        {
            if (imageRedrawOff.Visibility == Visibility.Visible)
            {
                imageRedrawOn.Visibility = Visibility.Visible;
                imageRedrawOff.Visibility = Visibility.Hidden;
                LcController.FreezeMap(false);
                buttonAutomaticRedraw.IsChecked = false;
                buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOn;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The visible image decides the direction: with the on image showing, a click freezes the
        /// map by passing true to FreezeMap; otherwise it unfreezes it.
        /// </summary>
        protected override void buttonAutomaticRedraw_Click(object sender, RoutedEventArgs e)
        {
            if (imageRedrawOn.Visibility == Visibility.Visible)
            {
                imageRedrawOn.Visibility = Visibility.Hidden;
                imageRedrawOff.Visibility = Visibility.Visible;
                buttonAutomaticRedraw.IsChecked = true;
                LcController.FreezeMap(true);
                buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOff;
            }
            else
            {
                imageRedrawOn.Visibility = Visibility.Visible;
                imageRedrawOff.Visibility = Visibility.Hidden;
                buttonAutomaticRedraw.IsChecked = false;
                LcController.FreezeMap(false);
                buttonAutomaticRedraw.ToolTip = m_tooltipAutoRedrawOn;
            }
        }

        protected override void LcControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each call passes a button and its DlgOverHide flag to HandleButtonOverride.
            HandleButtonOverride(buttonAddLayer, DlgOverHideAdd);
            HandleButtonOverride(buttonRemoveLayer, DlgOverHideRemove);
            HandleButtonOverride(buttonMoveUp, DlgOverHideUp);
            HandleButtonOverride(buttonMoveDown, DlgOverHideDown);
            HandleButtonOverride(buttonThemeOptions, DlgOverHideTheme);
            HandleButtonOverride(buttonHotlinkOptions, DlgOverHideHotlink);
            HandleButtonOverride(buttonHelp, DlgOverHideHelp);

            // Only Hide the display options button if the Label and Display options are overiden
            if (DlgOverHideDisplay && DlgOverHideLabel)
            {
                // Collapsed removes the button from layout; it is hidden only when both display
                // and label options are overridden, because the one button serves both.
                buttonDisplayOptions.Visibility = System.Windows.Visibility.Collapsed;
            }

            // The && runs Add only for an active view, and Add returns false when the view is
            // already counted, so the flag is set only when a reload brings an active view back
            // into the set.
            if (IsActive && _activeViews.Add(this))
            {
                IsAnyLcViewActive = true;
            }
        }

        #endregion
    }

}
