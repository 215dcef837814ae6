/*
 * A map's header row in the layer control, inheriting the rename editing and multi-select
 * behavior. It shows a pair of selectable-labels icons, only one visible at a time, and clicking
 * one applies the opposite state to every selected map through the view. In the older UI there is
 * also a framed-map icon, shown when the map belongs to a layout. That icon's state is read when
 * the node loads and read again once, 250 ms later, by a one-shot timer. Each icon's mouse-down
 * first runs the same selection logic as the other nodes, and only then acts on the icon.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Threading;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.Styles;
using TeltaTro.Styles.UI;
using TeltaTro.Tools.Linq;
using landetia.Properties;
using TeltaTro.MelsaNex.ViewModels.Layers;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// Layer control node representing a map.
	/// </summary>
	public class MapNode : SimpleRootNode, ILayerControlNode, IMultiSelectNode, IEditableNode
	{
        /// <summary>
        /// Each tooltip text below is a property label followed by its on or off state text.
        /// </summary>
        protected static string PROP_ON = landetia.Properties.Resources.LC_Tooltip_PropertyStateOn;
        protected static string PROP_OFF = landetia.Properties.Resources.LC_Tooltip_PropertyStateOff;        
        private static string SELECTABLE_LABELS = landetia.Properties.Resources.LC_Tooltip_SelectableLabels;
        private static string SELECTABLE_LABELS_ON = SELECTABLE_LABELS + PROP_ON;
        private static string SELECTABLE_LABELS_OFF = SELECTABLE_LABELS + PROP_OFF;
        private static string _mapFrameInLayout = landetia.Properties.Resources.LC_ToolTip_MapFrameInLayout; 

        /// <summary>
        /// While this is set, both icon click handlers do nothing, so updates made by code do not
        /// turn into commands.
        /// </summary>
        private bool m_bIgnoreSelectableLabelsCheckedEvent = false;
        private string m_mapName;

        /// <summary>
        /// This holds the map to recheck when the layout refresh timer fires. The tick handler
        /// clears it after use.
        /// </summary>
        MapDefinition _newMapDefinition = null;
        /// <summary>
        /// This brush is the unselected background in the older UI, running from light gray to
        /// white at 45 degrees.
        /// </summary>
        protected System.Windows.Media.Brush m_gradient = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Colors.LightGray, System.Windows.Media.Colors.White, 45);
        private UIElement m_uieSelectableLabelsOn = SimpleCheckedNode.GetSwatchElement("images/Label_Select_On.PNG", null);
        private UIElement m_uieSelectableLabelsOff = SimpleCheckedNode.GetSwatchElement("images/Label_Select_Off.PNG", null);
        /// <summary>
        /// This icon signals that the map sits in a layout frame. It is collapsed whenever the
        /// map's LayoutId is zero.
        /// </summary>
        private UIElement _mUieFramedMap = SimpleCheckedNode.GetSwatchElement("images/Active_MapFrame_selected_24x24.png", null);

        /// <summary>
        /// Each icon sits in its own panel, so the panel can carry the tooltip while the icon
        /// itself is hidden or shown.
        /// </summary>
        StackPanel m_stackOn = new StackPanel();
        StackPanel m_stackOff = new StackPanel();

	    /// <summary>
	    /// True means the map's labels are selectable. SetIcons turns this flag into which of the
	    /// two icons is visible.
	    /// </summary>
	    private bool m_bCheckSelectableLabels = true;

        protected bool m_bShowToolTips = true;

        private readonly DispatcherTimer _refreshLayoutInfoTimer = new DispatcherTimer();

        /// <summary> 
        /// Construct the underlying framework element representing this item.
        /// </summary>
        public MapNode(string s, bool bSelectableLabels, bool bShowToolTips) : base()
		{
			this.SetText(s);
            this.Margin = new Thickness(0, 1, 0, 1);	
            this.MapName = s;

            m_bCheckSelectableLabels = bSelectableLabels;
            m_bShowToolTips = bShowToolTips;

                // In the newer UI both states use the same image. The off state is dimmed to half
                // opacity, and each icon is tagged with its tooltip text. The older UI uses the
                // gradient background instead.
                if (mibase.RunTimeConditionalCodeInfo.NewUx)
                {
                    m_uieSelectableLabelsOn = SimpleCheckedNode.GetSwatchElement("images/selectableLabels_16x16.png", "SelectableLabelsOn");
                    m_uieSelectableLabelsOff = SimpleCheckedNode.GetSwatchElement("images/selectableLabels_16x16.png", "SelectableLabelsOff");
                    m_uieSelectableLabelsOff.Opacity = 0.5;
                if (m_uieSelectableLabelsOn as FrameworkElement != null && m_uieSelectableLabelsOff as FrameworkElement != null)
                {
                    (m_uieSelectableLabelsOn as FrameworkElement).Tag = SELECTABLE_LABELS_ON;
                    (m_uieSelectableLabelsOff as FrameworkElement).Tag = SELECTABLE_LABELS_OFF;
                }
            }
                else
                    this.Background = m_gradient;
                
            // The preview handler runs first and fixes the selection, so the MouseDown toggle that
            // follows applies to the right set of maps.
            m_uieSelectableLabelsOn.PreviewMouseDown += new MouseButtonEventHandler(SubControlPreviewMouseDown);
            m_uieSelectableLabelsOff.PreviewMouseDown += new MouseButtonEventHandler(SubControlPreviewMouseDown);

            // These are crossed on purpose: clicking the visible "on" icon clears the setting, and
            // clicking the "off" icon sets it.
            m_uieSelectableLabelsOn.MouseDown += new MouseButtonEventHandler(SelectableLabelsUncheck);
            m_uieSelectableLabelsOff.MouseDown += new MouseButtonEventHandler(SelectableLabelsCheck);

            ((FrameworkElement)m_uieSelectableLabelsOn).Margin = new Thickness(9, 3, 3, 0);
            ((FrameworkElement)m_uieSelectableLabelsOff).Margin = new Thickness(9, 3, 3, 0);
            ((FrameworkElement)_mUieFramedMap).Margin = new Thickness(3, 2, 1, 1);

            m_uieSelectableLabelsOn.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieSelectableLabelsOn.MouseLeave += new MouseEventHandler(IconMouseLeave);

            m_uieSelectableLabelsOff.MouseEnter += new MouseEventHandler(IconMouseEnter);
            m_uieSelectableLabelsOff.MouseLeave += new MouseEventHandler(IconMouseLeave);

            // The tooltip is chosen on each mouse entry, so the layout name it shows is the
            // current one.
            MouseEnter += new MouseEventHandler(MapNodeMouseEnter);

            m_stackOn.Children.Add(m_uieSelectableLabelsOn);
            m_stackOff.Children.Add(m_uieSelectableLabelsOff);

            UpdateSelectableLabelsToolTips();

            m_panelIcons.Children.Add(m_stackOn);
            m_panelIcons.Children.Add(m_stackOff);
            
            // The framed-map icon is placed only in the older UI.
            if (!mibase.RunTimeConditionalCodeInfo.NewUx)
            {
            m_panelIconsLeft.Children.Add(_mUieFramedMap);      
            }

            SetIcons();
        }

        /// <summary>
        /// When tooltips are on and the framed-map icon is visible, the tooltip names the parent
        /// layout of the MapDefinition held in the parent tree item's Tag. In every other case the
        /// tooltip is cleared.
        /// </summary>
        protected void MapNodeMouseEnter(object sender, MouseEventArgs e)
        {
            if (m_bShowToolTips && _mUieFramedMap.Visibility == Visibility.Visible)
            {
                TreeViewItem tvi = Parent as TreeViewItem;

                if (tvi != null)
                {
                    MapDefinition md = tvi.Tag as MapDefinition;

                    if (md != null)
                    {
                        ToolTip = String.Format(_mapFrameInLayout,
                            LcView.LcController.GetParentLayoutName(md));
                    }
                }

                return;
            }

            ToolTip = null;
        }

        /// <summary>
        /// With tooltips off, both panel tooltips are removed rather than left unchanged.
        /// </summary>
        private void UpdateSelectableLabelsToolTips()
        {
            if (m_bShowToolTips == true)
            {
                m_stackOn.ToolTip = new LcToolTip(SELECTABLE_LABELS_ON);
                m_stackOff.ToolTip = new LcToolTip(SELECTABLE_LABELS_OFF);
            }
            else
            {
                m_stackOn.ToolTip = null;
                m_stackOff.ToolTip = null;
            }
        }

        /// <summary>
        /// A middle click is swallowed. A left click turns selectable labels on for all selected
        /// maps. Other buttons are left unhandled.
        /// </summary>
        private void SelectableLabelsCheck(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (m_bIgnoreSelectableLabelsCheckedEvent == false)
            {
                if (LcView != null)
                {      
                    // By this point the preview handler has already made this map part of the
                    // selection.
                    if (e.ChangedButton == MouseButton.Left)
                    {                        
                        LcView.SetSelectedMapsSelectableLabels(true);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// This mirrors SelectableLabelsCheck but turns the setting off.
        /// </summary>
        private void SelectableLabelsUncheck(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (m_bIgnoreSelectableLabelsCheckedEvent == false)
            {
                if (LcView != null)
                {
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        LcView.SetSelectedMapsSelectableLabels(false);
                        e.Handled = true;
                    }
                }
            }

        }
 
        #region IMultiSelectNode implementation

        public string MapName
        {
            get { return m_mapName; }
            set { m_mapName = value; }
        }
        #endregion

        #region ILayerControlNode implementation

        /// <summary>
        /// Only a MapDefinition updates the title and the selectable-labels state. Any other item
        /// leaves the node as it is, and the tooltip arguments are not used.
        /// </summary>
        public void UpdateView(ILcItem item, bool showToolTip, bool showLayerTypeIcons)
        {
            MapDefinition itemAsMap = item as MapDefinition;

            if (itemAsMap != null)
            {
                m_label.Content = itemAsMap.Title.Value;

                m_bCheckSelectableLabels = itemAsMap.SelectableLabels.Value;

                SetIcons();
            }
        }

        #endregion

        /// <summary>
        /// A selected row drops its background so the selection highlight shows through. An
        /// unselected row gets the gradient back only in the older UI.
        /// </summary>
        public override void SetSelected(bool isSelected)
        {
            if (isSelected == true)
                this.Background = null;
            else
            {
                if (!mibase.RunTimeConditionalCodeInfo.NewUx)
                    this.Background = m_gradient;
            }

            base.SetSelected(isSelected);               
        }

        #region IEditableNode implementation

        public bool IsEditing
        {
            get { return m_editing; }
        }

        /// <summary>
        /// After the base class ends the edit, a rename is sent only when it was applied and the
        /// single selected item is a map. Quotes are doubled, so x"y becomes x""y.
        /// </summary>
        public override void ProcessEditedName(bool apply)
        {
            base.ProcessEditedName(apply);

            if (apply && LcView != null)
            {
                List<ItemId> selections = LcView.SelectionCollection;

                if (selections != null && selections.Count == 1)
                {
                    ItemId id = selections[0];

                    if (id.IsMap == true)
                    {
                        string tableName = m_textbox.Text.Replace("\"", "\"\""); // escape double quotes for command parsing
                        LcView.LcController.RenameMap(id.MapId, tableName);
                    }
                }
            }
        }

        #endregion

        #region IMultiSelectNode implementation

        /// <summary>
        /// This shows the given state without sending a command. It saves and restores the ignore
        /// flag, rather than resetting it, so a surrounding suppression stays in force.
        /// </summary>
        public void SetSelectableLabelsChecked(bool b)
        {
            bool oldIgnoreSelectableLabelsCheckedEvent = m_bIgnoreSelectableLabelsCheckedEvent;

            m_bIgnoreSelectableLabelsCheckedEvent = true;

            m_bCheckSelectableLabels = b;

            SetIcons();

            m_bIgnoreSelectableLabelsCheckedEvent = oldIgnoreSelectableLabelsCheckedEvent;
        }

        #endregion

        /// <summary>
        /// Exactly one of the two icons is visible at any time.
        /// </summary>
        private void SetIcons()
        {
            m_uieSelectableLabelsOn.Visibility = m_bCheckSelectableLabels ? Visibility.Visible : Visibility.Collapsed;
            m_uieSelectableLabelsOff.Visibility = m_bCheckSelectableLabels ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// A pending name edit is committed first. Then a middle click is swallowed, Ctrl toggles
        /// this node in the selection, and Shift extends the selection to it. A plain click on an
        /// unselected node makes it the only selection and raises the change. A plain click on a
        /// node that is already selected keeps the current multi-selection.
        /// </summary>
        protected void SubControlPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            LcView.LcLayerContainer.FinishPendingNameEdit(true);

            if (e.ChangedButton == MouseButton.Middle)
            {
                e.Handled = true;
                return;
            }

            if (InputUtility.IsCtrlPressed)
            {
                LcView.LcLayerContainer.ToggleItemSelectedState(this);
                e.Handled = true;
                return;
            }

            if (InputUtility.IsShiftPressed)
            {
                LcView.LcLayerContainer.ShiftClickItem(this);
                e.Handled = true;
                return;
            }

            if (!LcView.LcLayerContainer.IsItemSelected(this))
            {
                LcView.LcLayerContainer.ClearSelection();
                LcView.LcLayerContainer.ToggleItemSelectedState(this);
                LcView.LcLayerContainer.OnSelectionChanged();
            }
        }

  
        /// <summary>
        /// The layout info is refreshed as soon as the row loads. The timer then schedules one more
        /// check 250 ms later, which updates the framed-map icon if the information has changed by
        /// then.
        /// </summary>
        protected override void SimpleRootNodeLoaded(object sender, RoutedEventArgs e)
        {
            SynchWidthWithTreeWidth();

            TreeViewItem tvi = Parent as TreeViewItem;

            if (tvi != null)
            {
                MapDefinition md = tvi.Tag as MapDefinition;
                if (md != null)
                {
                    try
                    {
                        LcView.LcController.RefreshLayoutInfo(md);
                        // A LayoutId of zero means the map is not in any layout, so the frame icon
                        // is collapsed.
                        _mUieFramedMap.Visibility = (md.LayoutId == UIntPtr.Zero) ? Visibility.Collapsed : Visibility.Visible;

                        _newMapDefinition = md;
                        _refreshLayoutInfoTimer.Interval = TimeSpan.FromMilliseconds(250);
                        _refreshLayoutInfoTimer.Tick += new EventHandler(LayoutInfoRefreshTimerTick);
                        _refreshLayoutInfoTimer.Start();

                    }
                    catch (System.ObjectDisposedException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The timer is stopped and the handler detached first, so each start produces only one
        /// refresh.
        /// </summary>
        private void LayoutInfoRefreshTimerTick(object sender, EventArgs e)
        {
            _refreshLayoutInfoTimer.Stop();
            _refreshLayoutInfoTimer.Tick -= new EventHandler(LayoutInfoRefreshTimerTick);

            if (_newMapDefinition != null)
            {          
                try
                {
                    LcView.LcController.RefreshLayoutInfo(_newMapDefinition);
                    _mUieFramedMap.Visibility = (_newMapDefinition.LayoutId == UIntPtr.Zero) ? Visibility.Collapsed : Visibility.Visible;
                
                }
                catch (System.ObjectDisposedException)
                {}
                // The map reference is cleared even if the refresh failed, so the node no longer
                // holds it.
                _newMapDefinition = null;            
            }
        }
	}
}
