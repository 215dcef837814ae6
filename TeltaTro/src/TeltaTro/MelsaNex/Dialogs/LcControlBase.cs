/*
 * Shared base of the layer control panels. Toolbar clicks and the style-dialog requests are
 * forwarded to the ILcController held in m_controller, and the ILcView list updates are passed
 * straight to the layer container that each panel builds. The selection toggles take the selected
 * ItemIds from that container and resolve the layers to definitions through the controller. They
 * write the new value there and then have the container mark the tree. LcController has to be
 * assigned before any handler, toggle or scale-factor read runs, because those calls use it
 * without a null check. DPI scale factors are fetched lazily from the controller and cached in two
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Common base of the layer control panels (LcControl and LcControl_Ux). It holds the
    /// controller and the layer container, hands the toolbar buttons to the controller, and passes
    /// the ILcView calls of the host on to the layer container. The panels supply the buttons and
    /// the tree.
    /// </summary>
    public abstract class LcControlBase : UserControl, ILcView, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// These resource strings are read once, when the type initializes. A later change of UI
        /// culture does not change them for the life of the process.
        /// </summary>
        protected static readonly string AUTO_REDRAW = landetia.Properties.Resources.LC_Tooltip_AutoRedraw;
        protected static readonly string SUSPEND_AUTO_REDRAW = landetia.Properties.Resources.LC_Tooltip_SuspendAutoRedraw;
        protected static readonly string RESUME_AUTO_REDRAW = landetia.Properties.Resources.LC_Tooltip_ResumeAutoRedraw;

        protected ILcController m_controller;
        protected ILcLayerContainer m_container;

        /// <summary>
        /// One panel builds a Dialogs.LcToolTip, the other a Controls.LcToolTip; both are
        /// StackPanels.
        /// </summary>
        protected StackPanel m_tooltipAutoRedrawOn;
        protected StackPanel m_tooltipAutoRedrawOff;

        /// <summary>
        /// -1 marks a factor that has not been fetched yet; the getters below keep asking the
        /// controller while the value stays negative.
        /// </summary>
        protected double m_hScaleFactor = -1;
        protected double m_vScaleFactor = -1;

        #endregion

        #region Constructor

        protected LcControlBase()
        {
            // Both default to true: removals ask for confirmation and style dialogs may open from
            // the swatch until the host changes them.
            ShowRemovalConfirmations = true;
            LaunchDialogsFromSwatch = true;
            // Hooks each panel's own LcControl_Loaded to the WPF Loaded event. In WPF that event
            // can fire again if the control is taken out of the visual tree and put back.
            Loaded += LcControl_Loaded;
        }

        #endregion

        #region Controller and container

        public ILcController LcController
        {
            get { return m_controller; }
            set { m_controller = value; }
        }

        /// <summary>
        /// Each panel builds its own tree on first access.
        /// </summary>
        public abstract ILcLayerContainer LcLayerContainer { get; }

        #endregion

        #region IDialogOverrideSupport

        /// <summary>
        /// Plain stored flags, one per toolbar button; HandleButtonOverride turns a true flag into
        /// a collapsed button.
        /// </summary>
        public bool DlgOverHideUp { get; set; }
        public bool DlgOverHideDown { get; set; }
        public bool DlgOverHideAdd { get; set; }
        public bool DlgOverHideRemove { get; set; }
        public bool DlgOverHideDisplay { get; set; }
        public bool DlgOverHideLabel { get; set; }
        public bool DlgOverHideTheme { get; set; }
        public bool DlgOverHideHotlink { get; set; }
        public bool DlgOverHideHelp { get; set; }

        /// <summary>
        /// A hidden override collapses the button; otherwise the button is left as it is.
        /// </summary>
        protected void HandleButtonOverride(Button button, bool hide)
        {
            // A false flag does not make the button visible again, so a collapsed button stays
            // collapsed until something else resets its Visibility.
            if (hide)
            {
                button.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Members the panels supply

        protected abstract void DisableButtons();
        public abstract void ShowDragPointer(Point point);
        public abstract void HideDragPointer();
        public abstract string StatusText { get; set; }
        public abstract bool ShowButtons { get; set; }
        public abstract bool IsPropertiesDialogEnabled { get; set; }
        public abstract bool IsMapOptionsEnabled { get; set; }
        public abstract bool IsMapOptionsVisible { get; set; }
        public abstract bool IsLayerListOptionsVisible { get; set; }
        public abstract bool IsAutomaticRedrawVisible { get; set; }
        public abstract bool IsAutomaticRedrawEnabled { get; set; }
        public abstract bool IsHelpVisible { get; set; }
        public abstract bool IsStatusVisible { get; set; }
        public abstract bool IsLabelPriorityVisible { get; set; }
        public abstract bool IsLabelPriorityEnabled { get; set; }
        public abstract bool IsHotlinkDialogEnabled { get; set; }
        public abstract bool IsMoveUpEnabled { get; set; }
        public abstract bool IsMoveDownEnabled { get; set; }
        public abstract bool IsAddLayerDialogEnabled { get; set; }
        public abstract bool IsRemoveLayerEnabled { get; set; }
        public abstract bool IsThemeDialogEnabled { get; set; }
        public abstract void ForceAutomaticRedrawOn();
        protected abstract void buttonAutomaticRedraw_Click(object sender, RoutedEventArgs e);
        protected abstract void LcControl_Loaded(object sender, RoutedEventArgs e);

        /// <summary>
        /// Asks the controller to recompute the selection-dependent buttons.
        /// </summary>
        public virtual void RefreshSelectionControls()
        {
            // Dereferences the controller directly, so calling this before LcController is set
            // throws.
            LcController.OnSelectionChanged(true);
        }

        #endregion

        #region Toolbar handlers

        protected void buttonMapOptions_Click(object sender, RoutedEventArgs e)
        {
            LcController.InvokeMapOptionsView();
        }

        protected void buttonAddLayer_Click(object sender, RoutedEventArgs e)
        {
            // The toolbar adds to the map, not to a group.
            LcController.InvokeAddLayerView(false);
        }

        protected void buttonRemoveLayer_Click(object sender, RoutedEventArgs e)
        {
            // The controller removes whatever is selected; nothing is removed in the view itself.
            LcController.RemoveSelectedLayers();
        }

        protected void buttonMoveUp_Click(object sender, RoutedEventArgs e)
        {
            LcController.OnMoveUpClicked();
        }

        protected void buttonMoveDown_Click(object sender, RoutedEventArgs e)
        {
            LcController.OnMoveDownClicked();
        }

        protected void buttonDisplayOptions_Click(object sender, RoutedEventArgs e)
        {
            // Opens the display properties on the default tab. The enum value is cast to int
            // because the controller takes a tab index.
            LcController.InvokeDisplayPropsView((int)LayerPropTab.DefaultTab);
        }

        protected void buttonThemeOptions_Click(object sender, RoutedEventArgs e)
        {
            LcController.InvokeThemeOptionsView();
        }

        protected void buttonHotlinkOptions_Click(object sender, RoutedEventArgs e)
        {
            LcController.InvokeHotlinkPropsView();
        }

        protected void ButtonLabelPriorityClick(object sender, RoutedEventArgs e)
        {
            LcController.InvokeLabelPriorityView();
        }

        protected void buttonOptions_Click(object sender, RoutedEventArgs e)
        {
            LcController.InvokeOptionsView();
        }

        protected void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            LcController.ShowHelp();
        }

        /// <summary>
        /// A disabled button is drawn faded.
        /// </summary>
        protected void button_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any element can be wired to this handler; a sender that is not a UIElement is
            // ignored.
            UIElement button = sender as UIElement;
            if (button != null)
            {
                // NewValue carries the new IsEnabled as a boxed bool, so the cast holds. For
                // example, disabling a button sets Opacity to 0.5, and enabling it again restores
                // 1.0.
                button.Opacity = (bool)e.NewValue ? 1.0 : 0.5;
            }
        }

        #endregion

        #region ILcView: list updates, passed to the layer container

        /// <summary>
        /// Each ILcView update in this region is a straight pass-through; the container decides how
        /// the tree is rebuilt.
        /// </summary>
        public void UpdateList()
        {
            LcLayerContainer.UpdateList();
        }

        public void UpdateList(bool bPreserveManuallyExpandedOrCollapsedMaps)
        {
            LcLayerContainer.UpdateList(bPreserveManuallyExpandedOrCollapsedMaps);
        }

        /// <summary>
        /// The ids are passed on unchanged; a call such as UpdateList(map, 7) arrives at the
        /// container as a one-element array.
        /// </summary>
        public void UpdateList(MapDefinition map, params int[] itemID)
        {
            LcLayerContainer.UpdateList(map, itemID);
        }

        public void UpdateListEx(MapDefinition map, bool refreshThemeItems, bool refreshStyleSample, params int[] itemID)
        {
            LcLayerContainer.UpdateListEx(map, refreshThemeItems, refreshStyleSample, itemID);
        }

        public void UpdateGroup(MapDefinition map, params int[] itemIDs)
        {
            LcLayerContainer.UpdateGroup(map, itemIDs);
        }

        /// <summary>
        /// A call UpdateList(map) with no ids binds here rather than to the params overload,
        /// because C# prefers the normal form over the expanded one. This overload passes false to
        /// the container, while UpdateListForLayerAdded passes true.
        /// </summary>
        public void UpdateList(MapDefinition map)
        {
            LcLayerContainer.UpdateList(map, false);
        }

        public void UpdateListForLayerAdded(MapDefinition map)
        {
            LcLayerContainer.UpdateList(map, true);
        }

        public void AddNewMap(MapDefinition map)
        {
            LcLayerContainer.AddNewMap(map);
        }

        public void UpdateMapTitle(UIntPtr mapId, string mapName)
        {
            LcLayerContainer.UpdateMapTitle(mapId, mapName);
        }

        public void UpdateMapSelectableLabels(UIntPtr mapId, bool bSelectableLabels)
        {
            LcLayerContainer.UpdateMapSelectableLabels(mapId, bSelectableLabels);
        }

        public void RemoveLayerItem(UIntPtr mapId, int layerId, bool bIsGroup)
        {
            LcLayerContainer.RemoveLayerItem(mapId, layerId, bIsGroup);
        }

        public void RemoveMapItem(UIntPtr mapId)
        {
            LcLayerContainer.RemoveMapItem(mapId);
        }

        public void UngroupLayerItem(UIntPtr mapId, int layerId)
        {
            LcLayerContainer.UngroupLayerItem(mapId, layerId);
        }

        /// <summary>
        /// Read from the container on every access, so it always reflects the tree's current
        /// selection. The toggles and ConfirmRemovals rely on this.
        /// </summary>
        public List<ItemId> SelectionCollection
        {
            get { return LcLayerContainer.SelectionCollection; }
        }

        #endregion

        #region ILcView: item toggles

        /// <summary>
        /// The toggles write the new value into the selected layers' definitions, which the host
        /// reads back, and then mark the selected items in the tree without raising their events.
        /// </summary>
        public void SetSelectedLayersVisibility(bool b)
        {
            // Example: with two layers and one map selected, Visible is set to false on the two
            // layer definitions only. The map item is skipped by GetSelectedLayerDefinitions,
            // although the container still marks the selection as a whole.
            foreach (LayerDefinition layerDef in GetSelectedLayerDefinitions())
            {
                layerDef.Visible.Value = b;
            }
            LcLayerContainer.MarkSelectedItemsVisibility(b);
        }

        public void SetSelectedLayersSelectable(bool b)
        {
            foreach (LayerDefinition layerDef in GetSelectedLayerDefinitions())
            {
                layerDef.Selectable.Value = b;
            }
            LcLayerContainer.MarkSelectedItemsSelectable(b);
        }

        public void SetSelectedLayersFilterState(bool b)
        {
            foreach (LayerDefinition layerDef in GetSelectedLayerDefinitions())
            {
                layerDef.FilterEnabled.Value = b;
            }
            LcLayerContainer.MarkSelectedItemsFilterState(b);
        }

        public void SetSelectedLayersAutolabel(bool b)
        {
            foreach (LayerDefinition layerDef in GetSelectedLayerDefinitions())
            {
                layerDef.Autolabel.Value = b;
            }
            LcLayerContainer.MarkSelectedItemsAutolabel(b);
        }

        public void SetSelectedMapsSelectableLabels(bool b)
        {
            // Maps are looked up by id in the controller's ViewInfo rather than through
            // GetLayerDefinition; a map id not found there is skipped without error.
            foreach (ItemId itemId in SelectionCollection)
            {
                if (itemId.IsMap)
                {
                    MapDefinition mapDef = FindMap(itemId.MapId);
                    if (mapDef != null)
                    {
                        mapDef.SelectableLabels.Value = b;
                    }
                }
            }
            LcLayerContainer.MarkSelectedItemsSelectableLabels(b);
        }

        /// <summary>
        /// Only the given layer is changed; the tree unchecks the other layers of its map.
        /// </summary>
        public void SetSelectedLayerEditable(bool b, LayerDefinition layerDef)
        {
            // layerDef must not be null, since it is dereferenced before the container is called.
            layerDef.Editable.Value = b;
            LcLayerContainer.MarkSelectedItemEditable(b, layerDef);
        }

        /// <summary>
        /// The layer definitions of the selected layers, as the controller hands them out. Maps
        /// in the selection are skipped.
        /// </summary>
        private List<LayerDefinition> GetSelectedLayerDefinitions()
        {
            List<LayerDefinition> layerDefs = new List<LayerDefinition>();
            foreach (ItemId itemId in SelectionCollection)
            {
                // Map items yield no layer definition. A layer the controller returns null for is
                // dropped too, so the list can be shorter than the selection.
                if (!itemId.IsMap)
                {
                    LayerDefinition layerDef = LcController.GetLayerDefinition(itemId);
                    if (layerDef != null)
                    {
                        layerDefs.Add(layerDef);
                    }
                }
            }
            return layerDefs;
        }

        private MapDefinition FindMap(UIntPtr mapId)
        {
            // A missing controller, ViewInfo or Maps list gives null instead of an exception.
            if (LcController?.ViewInfo?.Maps != null)
            {
                foreach (MapDefinition mapDef in LcController.ViewInfo.Maps)
                {
                    // UIntPtr compares by value, and the loop returns the first map with a
                    // matching id.
                    if (mapDef.Id == mapId)
                    {
                        return mapDef;
                    }
                }
            }
            return null;
        }

        #endregion

        #region ILcView: style dialogs

        public bool LaunchDialogsFromSwatch { get; set; }

        /// <summary>
        /// Symbol, line, region and text styles are requested without a layer argument; image and
        /// grid styles pass the layer definition on to the controller.
        /// </summary>
        public void ShowSymbolStyleDialog()
        {
            LcController.OnSymbolStyleClicked();
        }

        public void ShowLineStyleDialog()
        {
            LcController.OnLineStyleClicked();
        }

        public void ShowRegionStyleDialog()
        {
            LcController.OnRegionStyleClicked();
        }

        public void ShowTextStyleDialog()
        {
            LcController.OnTextStyleClicked();
        }

        public void ShowImageStyleDialog(LayerDefinition layerDef)
        {
            LcController.OnImageStyleClicked(layerDef);
        }

        public void ShowGridStyleDialog(LayerDefinition layerDef)
        {
            LcController.OnGridStyleClicked(layerDef);
        }

        #endregion

        #region ILcView: the rest

        public bool Visible
        {
            // Reports WPF's IsVisible, which is also false while an ancestor is hidden or the
            // control is not in a displayed tree, not only when its own Visibility is set.
            get { return IsVisible; }
        }

        public UIntPtr ActiveWindowID { get; set; }

        /// <summary>
        /// Use only after the control has loaded. If the controller leaves the value negative,
        /// every read asks it again.
        /// </summary>
        public double HorizontalScaleFactor
        {
            get
            {
                // On the first read both fields are -1. One call fills both through the ref
                // arguments, so the vertical getter then returns its cached value without asking
                // again.
                if (m_hScaleFactor < 0)
                {
                    CalculateDPIScaleFactors();
                }
                return m_hScaleFactor;
            }
        }

        public double VerticalScaleFactor
        {
            get
            {
                if (m_vScaleFactor < 0)
                {
                    CalculateDPIScaleFactors();
                }
                return m_vScaleFactor;
            }
        }

        protected void CalculateDPIScaleFactors()
        {
            // The fields go by ref, so whatever the controller writes, a negative value included,
            // becomes the cached state.
            LcController.GetDpiScaleFactors(this, ref m_hScaleFactor, ref m_vScaleFactor);
        }

        public bool ShowRemovalConfirmations { get; set; }

        /// <summary>
        /// Returns true when the removal may go ahead: at once when confirmations are off,
        /// otherwise when the user answers Yes.
        /// </summary>
        public bool ConfirmRemovals()
        {
            if (!ShowRemovalConfirmations)
            {
                return true;
            }

            // The plural text is chosen when more than one item is selected; one item, or none,
            // gets the singular text. Maps count here, since SelectionCollection holds them as
            // well.
            string message = SelectionCollection.Count > 1
                ? landetia.Properties.Resources.LC_MsgBoxMsg_ConfirmRemoveLayers
                : landetia.Properties.Resources.LC_MsgBoxMsg_ConfirmRemoveLayer;
            // Shows a modal Yes/No box and waits for the answer. Only the Yes button lets the
            // removal go ahead.
            return MessageBox.Show(message, landetia.Properties.Resources.LC_MsgBoxTitle_RemoveLayers,
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a property with no argument, the compiler passes that property's name
        /// through CallerMemberName.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot lead to a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
