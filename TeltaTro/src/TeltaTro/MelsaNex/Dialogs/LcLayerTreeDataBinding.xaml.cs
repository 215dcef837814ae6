/*
 * Binds the shared tree of layer view models (maps holding layers, groups, themes and overrides)
 * to a multi-select tree view, and turns mouse, keyboard and drag-drop input into selection,
 * rename, navigation and drop requests. Selection state lives on the shared LayersVMShared
 * instance. Handlers set IsSelected on view models, call UpdateSelectionCollection, and then call
 * OnSelectionChanged, which forwards to the controller behind LcView. AllowSelectionExtension and
 * the shift-range walk keep map nodes and layer nodes out of one selection. A 5 ms DispatcherTimer
 * defers keyboard focus and, when needed, the context menu. BeginningDragDrop reduces the dragged
 * selection to counters that AllowCopyTo, AllowMoveTo and IsInsertionAllowed read on every
 * drag-over and drop.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ImageTypeView.Object;
using TeltaTro.MelsaNex.LayerControl.ControlView;
using TeltaTro.MelsaNex.ViewModels.Layers;
using TeltaTro.StyleResources;
using MiObjectTypes.Types.Object;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// This class provides the data binding methods required for the tree view control.
    /// Interaction logic for LayerTreeDataBinding.xaml
    /// </summary>
    public partial class LcLayerTreeDataBinding : MultiTreeView, ILcLayerContainer, INotifyPropertyChanged
    {
        #region Data Members

        /// <summary>
        /// Pivot for shift-click range selection. SelectOneItem and SelectGroupMembers set it, and
        /// DeselectAll clears it. The arrow-key handlers use it as the current item when the key
        /// event does not come from a TreeViewItem.
        /// </summary>
        private LayersItemVM _itemShiftClickRoot;
        /// <summary>
        /// Set to true when a wheel scroll, a click inside a scroll bar, or a click on the already
        /// selected item happens during a rename. OnLayerNameEditEnd resets it. Each change raises
        /// PropertyChanged, so bound listeners can react.
        /// </summary>
        private bool _isFinishingPendingEdit;
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Element that receives keyboard focus on the next timer tick. It is set by
        /// SetFocusAfterDelay and cleared after use.
        /// </summary>
        private IInputElement _focusElement;
        /// <summary>
        /// One-shot timer in practice: its Tick handler stops the timer and unsubscribes itself, so
        /// each arming by SetFocusAfterDelay produces at most one focus change.
        /// </summary>
        private readonly DispatcherTimer _focusTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(5)
            };
        /// <summary>
        /// Set by a right-click that arrives while a delayed focus is pending. The context menu is
        /// then opened from the tick, after focus has moved, and the flag is cleared.
        /// </summary>
        private bool _showContextMenuAfterTimer;
        private bool _isItemEditing;
        #endregion

        public bool IsFinishingPendingEdit
        {
            // Plain accessor; the setter below raises PropertyChanged on every assignment, even
            // when the value does not change.
            get => _isFinishingPendingEdit;
            set
            {
                _isFinishingPendingEdit = value;
                OnPropertyChanged(nameof(IsFinishingPendingEdit));
            }
        }

        /// <summary>
        /// Lazily finds the first ScrollViewer in the visual tree and caches it. If the template is
        /// not applied yet, the lookup returns null and is repeated on the next access, because
        /// nothing was cached.
        /// </summary>
        public ScrollViewer ScrollViewer => _scrollViewer ?? (_scrollViewer = VisualTreeHelperEx.FindVisualChildByType<ScrollViewer>(this));

        #region Event Handlers

        private void FocusChangedTimeElapsed(object source, EventArgs e)
        {
            // Stopping and unsubscribing here pairs with SetFocusAfterDelay, which subscribes only
            // while the timer is idle. That keeps exactly one subscription alive at a time.
            _focusTimer.Stop();
            _focusTimer.Tick -= FocusChangedTimeElapsed;
            // _focusElement is never null here when armed through SetFocusAfterDelay, because a
            // null argument is replaced by this control.
            Keyboard.Focus(_focusElement);
            _focusElement = null;

            // at some point launching the context menu was taking so long it didn't appear,
            // so now only show the context menu after the focust flicker done so the 
            // menu just has a tiny bit more time to confirm the keyboard is on the right element

            if (_showContextMenuAfterTimer)
            {
                // The context menu is requested at the origin point, the same as the immediate
                // path in TreeViewItem_OnMouseUp.
                LcView.LcController.ShowContextMenus(new Point(0, 0));
                _showContextMenuAfterTimer = false;
            }
        }

        /// <summary>
        /// A null argument makes the tree itself the focus target. Repeated calls within the 5 ms
        /// interval replace the target and restart the countdown, so only the last requested
        /// element receives focus.
        /// </summary>
        public void SetFocusAfterDelay(IInputElement focusElement = null)
        {
            _focusElement = focusElement ?? this;

            // When the timer is already running, the handler is already attached. Stop followed by
            // Start restarts the interval without adding a second subscription.
            if (_focusTimer.IsEnabled)
            {
                // already handling a click, so ignore this one, since it takes too long to evaluate all
                // consecutive clicks on the button. This seems to work just fine as long as the 
                // reponse is pretty good for the first 65ms

                _focusTimer.Stop();

                // According to https://msdn.microsoft.com/en-us/library/system.windows.threading.dispatchertimer(v=vs.110).aspx
                // " There must be at least one reference to the timer or it will be collected when the disaptcher is resetting its priorities."
                // Thus, we need this restart here...
            }
            else
            {
                // Subscribe only from the idle state. FocusChangedTimeElapsed and the map
                // double-click path detach the handler whenever they stop the timer.
                _focusTimer.Tick += FocusChangedTimeElapsed;
            }

            _focusTimer.Start();
        }

        #endregion

        /// <summary>
        /// Captured once from the shared instance when the control is built, so Clear and Contains
        /// act on the shared list that the view-model layer also uses.
        /// </summary>
        public List<LayersItemVM> SelectedViewModels { get; } = LayersVMShared.Instance.SelectedViewModels;

        #region Group Operation Data

        /// <summary>
        /// Number of Group layers in the selection when the drag began. A non-zero value turns on
        /// the self-containment checks in AllowMoveTo.
        /// </summary>
        private int _dragThemeCount;
        /// <summary>
        /// Incremented per selected group. IsLayerWithinASelectedGroup returns early when this is
        /// zero.
        /// </summary>
        private int _dragGroupCount;
        /// <summary>
        /// Counts StyleOverride and LabelOverride layers in the drag. Any non-zero value limits
        /// drops to Display layers and forbids moves.
        /// </summary>
        private int _dragOverrideCount;
        /// <summary>
        /// Map id of the last layer definition seen in the selection. AllowMoveTo refuses
        /// destinations in any other map, and Zero means no layer definition was found.
        /// </summary>
        private UIntPtr _dragSourceMapId = UIntPtr.Zero;
        /// <summary>
        /// Ids of dragged groups, so that a group is never dropped onto itself.
        /// </summary>
        private readonly ArrayList _dragGroupIDs = new ArrayList();

        #endregion

        #region Constructors

        public LcLayerTreeDataBinding()
        {
            // Loads the XAML-defined content; ItemsSource and input hooks are attached later, in
            // the Loaded handler.
            InitializeComponent();
        }

        /// <summary>
        /// The event's OriginalSource carries a tuple of (view model, apply flag, new name).
        /// Navigation keys are re-enabled first, because EditItemName turned them off. The rename
        /// is applied only when the flag is true. The edit flags are then cleared, and focus goes
        /// back to the item's TreeViewItem if a container for it exists.
        /// </summary>
        private void LayersEditableNameControl_OnLayerNameEditEnd(object sender, RoutedEventArgs e)
        {
            LcView.LcLayerContainer.HandleNavigationKeys = true;

            if (e.OriginalSource is Tuple<LayersItemVM, bool, string> tuple && tuple.Item1 is LayersItemVM viewModel)
            {
                if (tuple.Item2)
                {
                    viewModel.Rename(tuple.Item3);
                }

                IsItemEditing = false;
                IsFinishingPendingEdit = false;
                GetTreeViewItem(viewModel)?.Focus();
            }
        }

        #endregion

        #region Event Handlers
        private void LcLayerTreeDataBinding_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Binding here rather than in the constructor means ItemsSource stays null until load.
            // Methods that check ItemsSource skip UpdateSelectionCollection until then.
            ItemsSource = LayersVMShared.Instance.Maps;
            PreviewMouseWheel += LcLayerTreeDataBinding_PreviewMouseWheel;
            PreviewMouseDown += LcLayerTreeDataBinding_OnPreviewMouseDownHandler;
            GiveFeedback += DragDropFeedbackHandler;
            DragLeave += OnDragLeave;
        }

        /// <summary>
        /// Any wheel scroll while a name is being edited asks the edit to finish, so the editor
        /// does not scroll away from its item.
        /// </summary>
        private void LcLayerTreeDataBinding_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (IsItemEditing)
            {
                IsFinishingPendingEdit = true;
            }
        }

        /// <summary>
        /// During a rename, only a press whose source lies inside a ScrollBar finishes the edit. A
        /// press whose source is the ScrollViewer itself, or that has no ScrollBar ancestor, leaves
        /// the edit open.
        /// </summary>
        private void LcLayerTreeDataBinding_OnPreviewMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (IsItemEditing)
            {
                object originalSource = e.OriginalSource;
                if (originalSource.GetType() == typeof(ScrollViewer))
                    return;

                var sc = VisualTreeHelperEx.FindVisualAncestorByType<ScrollBar>(originalSource as DependencyObject);
                if (sc == null)
                    return;

                IsFinishingPendingEdit = true;
            }
        }

        /// <summary>
        /// On right button release, the item becomes the only selection unless a modifier is held
        /// or it is already selected, so right-clicking inside a multi-selection keeps it. The
        /// event is marked handled for any right release, even when the sender's Tag is not a layer
        /// view model.
        /// </summary>
        private void TreeViewItem_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                LayersItemVM viewModel = (sender as TreeViewItem)?.Tag as LayersItemVM;
                if (viewModel != null)
                {
                    if (!InputUtility.IsCtrlPressed && !InputUtility.IsShiftPressed && !SelectedViewModels.Contains(viewModel))
                    {
                        SelectOneItem(viewModel);
                    }

                    // If a delayed focus is pending, the menu waits for the tick so that keyboard
                    // focus lands on its element first; otherwise the menu opens at once.
                    if (_focusTimer != null && _focusTimer.IsEnabled)
                    {
                        _showContextMenuAfterTimer = true;
                    }
                    else
                    {
                        LcView.LcController.ShowContextMenus(new Point(0, 0));
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Records the pressed item on every press. A double-click on the text of the single
        /// selected layer opens its properties dialog, when the type allows one. A double-click on
        /// the single selected map expands and activates it. In any other case the press is left to
        /// normal selection handling.
        /// </summary>
        private void TreeViewItem_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem treeViewItem = sender as TreeViewItem;
            m_tviMostRecentClick = treeViewItem;
            if (e.ClickCount == 2)
            {
                LayersItemLayerVM layersItem = treeViewItem?.Tag as LayersItemLayerVM;
                if (layersItem != null)
                {
                    if (layersItem.LayerDefinition.Type.CanShowPropertiesDialog())
                    {
                        // Only a double-click on a TextBlock counts, so double-clicks on swatches
                        // or other parts of the row do not open the dialog.
                        if (e.OriginalSource is TextBlock)
                        {
                            if (SelectedViewModels?.Count != 1)
                            {
                                return;
                            }

                            LayersItemLayerVM selectedLayer = SelectedViewModels[0] as LayersItemLayerVM;
                            if (selectedLayer != null)
                            {
                                if (layersItem == selectedLayer)
                                {
                                    // The dialog opens only if the controller reports the named UI
                                    // control as licensed.
                                    if (LcView.LcController.IsUIControlLicensed("MUI_LayerStyleControls", false))
                                    {
                                        OnShowPropertiesDialog();
                                    }
                                    // Handled even when unlicensed, so the second click is not
                                    // treated as an ordinary selection click.
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    LayersItemMapVM itemMap = treeViewItem?.Tag as LayersItemMapVM;
                    if (itemMap != null)
                    {
                        if (SelectedViewModels?.Count != 1)
                        {
                            return;
                        }
                        LayersItemMapVM selectedMap = SelectedViewModels[0] as LayersItemMapVM;
                        if (selectedMap != null)
                        {
                            if (itemMap == selectedMap)
                            {
                                // A double-click always leaves the map expanded; it never toggles
                                // the map closed.
                                if (!selectedMap.IsExpanded)
                                {
                                    selectedMap.IsExpanded = true;
                                }

                                if (!IsItemEditing)
                                {
                                    // A pending delayed focus is cancelled and detached, so it
                                    // cannot pull focus back to the tree after the map window is
                                    // activated.
                                    if (_focusTimer.IsEnabled)
                                    {
                                        _focusTimer.Stop();
                                        _focusTimer.Tick -= FocusChangedTimeElapsed;
                                    }

                                    // Clearing ProcessingMouseClick stops SelectOneItem, called
                                    // inside OnActivateSelectedMap, from scheduling another
                                    // delayed focus for this map.
                                    ProcessingMouseClick = false;
                                    // false: the layer list does not try to keep keyboard focus,
                                    // so the activated map window can take it.
                                    OnActivateSelectedMap(false);
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the left button opens a style dialog and consumes the event. Other buttons pass
        /// through, so a right-click on a swatch still reaches the row's context menu handling.
        /// </summary>
        private static void OnSwatchMouseDown(Action showStyleDialogAction, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                showStyleDialogAction.Invoke();
                e.Handled = true;
            }
        }

        private void SymbolSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Symbol, line, region and text swatches call their dialog with no item argument.
            // Image, grid and theme swatches pass the layer definition taken from the sender's
            // Tag.
            OnSwatchMouseDown(() => LcView?.ShowSymbolStyleDialog(), e);
        }

        private void LineSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnSwatchMouseDown(() => LcView?.ShowLineStyleDialog(), e);
        }

        private void RegionSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnSwatchMouseDown(() => LcView?.ShowRegionStyleDialog(), e);
        }

        private void TextSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OnSwatchMouseDown(() => LcView?.ShowTextStyleDialog(), e);
        }

        private void ImageSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // If the sender's Tag is not an image layer view model, nothing happens and the event
            // stays unhandled.
            if (sender is FrameworkElement target && target.Tag is LayersItemLayerVM layerItem)
            {
                OnSwatchMouseDown(() => LcView?.ShowImageStyleDialog(layerItem.LayerDefinition), e);
            }
        }

        private void GridSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Requires a grid view model in the Tag; any other Tag leaves the event untouched.
            if (sender is FrameworkElement target && target.Tag is LayersItemGridVM gridLayerItem)
            {
                OnSwatchMouseDown(() => LcView?.ShowGridStyleDialog(gridLayerItem.LayerDefinition), e);
            }
        }

        private void ThemeSwatch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Theme swatches open the theme options view through the controller rather than
            // through a LcView dialog method.
            if (sender is FrameworkElement target && target.Tag is LayersItemThemeVM themeLayerItem)
            {
                OnSwatchMouseDown(() => LcView?.LcController.InvokeThemeOptionsView(themeLayerItem.LayerDefinition), e);
            }
        }

        private void UpdateAutoRedrawEnabled()
        {
            // Auto redraw is on only when the controller reports at least one map. A missing
            // controller, view info or map list turns it off.
            LcView.IsAutomaticRedrawEnabled = LcView.LcController?.ViewInfo?.Maps != null &&
                                              LcView.LcController.ViewInfo.Maps.Count > 0;
        }

        /// <summary>
        /// When the controller reports an empty map list, any leftover selection is cleared and the
        /// controller is notified before the shared tree is rebuilt around activeMapId.
        /// </summary>
        private void UpdateList(UIntPtr activeMapId, bool bPreserveManuallyExpandedOrCollapsedMaps)
        {
            if (LcView?.LcController != null)
            {
                // A null map list makes this comparison false, so only an explicitly empty list
                // triggers the deselect.
                if (LcView.LcController.ViewInfo?.Maps?.Count == 0)
                {
                    if (SelectedViewModels?.Count > 0)
                    {
                        DeselectAll();
                        OnSelectionChanged();
                    }
                }
                // Populate runs whenever a controller exists, whether or not the selection was
                // cleared above.
                LayersVMShared.Instance.Populate(LcView, activeMapId);
            }
        }
        #endregion

        #region Properties

        public bool IsItemEditing
        {
            // Only EditItemName sets this to true, and only OnLayerNameEditEnd sets it back to
            // false. Each change raises PropertyChanged for bound listeners.
            get => _isItemEditing;
            private set
            {
                _isItemEditing = value;
                OnPropertyChanged(nameof(IsItemEditing));
            }
        }

        /// <summary>
        /// Most handlers here dereference LcView or its controller without a null check, so LcView
        /// should be set before the control receives input.
        /// </summary>
        public ILcView LcView { get; set; }
        private MapDisplayCriteria _mapDisplayCriteria;
        public MapDisplayCriteria MapDisplayCriteria
        {
            get => _mapDisplayCriteria;
            set
            {
                // Assigning the current value does nothing. Switching to CollapseInactiveMaps
                // re-applies expansion to every map at once. Switching to any other value leaves
                // the current expansion as it is.
                if (value != _mapDisplayCriteria)
                {
                    _mapDisplayCriteria = value;
                    if (MapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps)
                    {
                        UpdateAllMapNodeExpandedStates();
                    }
                }
            }
        }

        /// <summary>
        /// Each map view model decides its own expanded state from the criteria; this method only
        /// walks the shared map list.
        /// </summary>
        private void UpdateAllMapNodeExpandedStates()
        {
            foreach (LayersItemMapVM map in LayersVMShared.Instance.Maps)
            {
                map.SetMapExpandedState(MapDisplayCriteria);
            }
        }

        /// <summary>
        /// Indicates whether or not friendly names can be modified in the left panel, which
        /// should only be done if the user has allowed tab files to be modified
        /// </summary>
        public bool ReadFriendlyNamesFromTabFile { get; set; }

        /// <summary>
        /// Indicates whether or not controls need to be recycled based on the SDK version
        /// deployed inside TeltaTro Pro.
        /// </summary>
        public bool RecycleControls { get; set; }

        /// <summary>
        /// Refreshed by UpdateSelectionCollection. AllowSelectionExtension treats its first entry
        /// as the reference item, so a stale collection changes which additions it accepts.
        /// </summary>
        public List<ItemId> SelectionCollection => LayersVMShared.Instance.SelectionCollection;

        #endregion

        #region Methods

        /// <summary>
        /// Falls back to the shared maps when ItemsSource is not bound yet. Every entry is cast to
        /// LayersItemMapVM. For each map, its own flag is cleared and ScanSelectedState is called
        /// on it, then the pivot is reset and the shared selected list emptied. This method does
        /// not refresh SelectionCollection or notify; its callers do.
        /// </summary>
        protected override void DeselectAll()
        {
            var items = ItemsSource ?? LayersVMShared.Instance.Maps;
            if (items == null)
            {
                return;
            }

            _itemShiftClickRoot = null;
            foreach (LayersItemMapVM item in items)
            {
                item.IsSelected = false;
                LayersVMShared.Instance.ScanSelectedState(item, true);
            }
            SelectedViewModels?.Clear();
        }

        /// <summary>
        /// Clears the WPF TreeViewItem selection of SelectedItem, which is separate from the view
        /// models' IsSelected flags.
        /// </summary>
        protected override void DeselectTreeViewSelection()
        {
            if (SelectedItem is LayersItemVM treeItem)
            {
                TreeViewItem tviOldSelectedTreeViewItem = LayersVM.FindTreeViewItem(treeItem, this);
                if (tviOldSelectedTreeViewItem != null)
                {
                    tviOldSelectedTreeViewItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Drops any click deferred by SelectedItemChanging, clears everything, selects the item
        /// and makes it the shift pivot, then refreshes and notifies. A null item leaves the
        /// selection empty with no pivot. When a map is selected by a mouse click, focus returns to
        /// the tree after the timer delay.
        /// </summary>
        public void SelectOneItem(LayersItemVM item)
        {
            m_pendingMouseUpTVI = null;
            DeselectAll();

            if (item != null)
            {
                item.IsSelected = true;
            }

            _itemShiftClickRoot = item;
            // Before the control is loaded, the collection refresh is skipped, but the controller
            // is still notified.
            if (ItemsSource != null)
            {
                LayersVMShared.Instance.UpdateSelectionCollection();
            }
            OnSelectionChanged();


            if (ProcessingMouseClick && item is LayersItemMapVM)
            {
                SetFocusAfterDelay();
            }
        }

        /// <summary>
        /// Returns true for layer view models and false for anything else. While
        /// _ignoreHandleClickEvent is set (during RemoveLayerItem), no selection logic runs. A
        /// mouse click on an item that is already selected only stores its TreeViewItem in
        /// m_pendingMouseUpTVI, so a drag can start from it. Any other change is applied at once
        /// through HandleClickEvent.
        /// </summary>
        protected override bool SelectedItemChanging(object treeItem)
        {
            if (treeItem is LayersItemVM item)
            {
                if (!_ignoreHandleClickEvent)
                {
                    // detect if click on map, only for clicks not on maps, because maps are handled on mouse up
                    if (item.IsSelected && ProcessingMouseClick)
                    {
                        // save item since we might turn it into a drag
                        m_pendingMouseUpTVI = LayersVM.FindTreeViewItem(item, this);
                    }
                    else
                    {
                        HandleClickEvent(item);
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts a view model or a TreeViewItem, whose DataContext is used. A plain click selects
        /// only the item. Ctrl toggles the item, but an unselected item that cannot join the
        /// current selection replaces it. Shift selects the range from the pivot, clearing items
        /// outside it; Ctrl+Shift adds the range. The pivot itself moves only through
        /// SelectOneItem.
        /// </summary>
        protected override void HandleClickEvent(object treeItem)
        {
            LayersItemVM item = treeItem as LayersItemVM;
            if (item == null)
            {
                if (treeItem is TreeViewItem treeViewItem)
                {
                    item = treeViewItem.DataContext as LayersItemVM;
                }
            }

            if (item == null)
            {
                return;
            }

            // Determine if the clicked item is already selected
            bool isItemSelected = item.IsSelected;

            bool bControlSelect = InputUtility.IsCtrlPressed;
            bool bShiftSelect = InputUtility.IsShiftPressed;

            if (!bControlSelect && !bShiftSelect)
            {
                // Deselect all and select just this item
                SelectOneItem(item);
                return;
            }

            if (bControlSelect && !bShiftSelect)
            {
                // Removing an item with Ctrl is always allowed; only additions are checked against
                // the current selection.
                if (!isItemSelected && !AllowSelectionExtension(item))
                {
                    SelectOneItem(item);
                    return;
                }

                // toggle state
                item.IsSelected = !isItemSelected;
            }
            else
            {
                // shift is pressed:
                //  Select range between pivot node and current node... if you click the pivot node, this selects only it
                //  Note: If we want to move the pivot node, we can set a global that tracks whether or not shift was pressed in MouseLeftButtonDown

                if (ReferenceEquals(_itemShiftClickRoot, item))
                {
                    // Shift-clicking the pivot leaves it as the only selection. Ctrl+Shift on the
                    // pivot returns with nothing changed and no notification.
                    if (!bControlSelect)
                    {
                        SelectOneItem(item);
                    }

                    return; // cannot reach this point unless item is not null, so return if the item is itself
                }

                // A rejected target, or no pivot at all, leaves the selection untouched and sends
                // no notification.
                if (!ValidShiftClickTarget(item))
                {
                    return;
                }

                // first "found" boolean determines whether or not "first" item has been found yet
                // second "found" boolean determines if first item has been found and pivot item hasn't
                bool foundTopItem = false;
                bool foundBottomItem = false;
                // Determine if we are selecting upwards
                bool selectUpwards = false;
                // The found and direction flags are passed by reference across every map, so the
                // walk is one pre-order pass over the whole tree. Clearing outside the range
                // reaches every map.
                foreach (LayersItemMapVM map in ItemsSource)
                {
                    SelectItemsWithinRange(map, _itemShiftClickRoot, item, ref foundTopItem, ref foundBottomItem, ref selectUpwards, !bControlSelect);
                }
            }

            if (ItemsSource != null)
            {
                LayersVMShared.Instance.UpdateSelectionCollection();
            }
            OnSelectionChanged();
        }

        /// <summary>
        /// Requires both an item and a pivot. Beyond that, it applies the same compatibility test
        /// as a Ctrl-click addition.
        /// </summary>
        private bool ValidShiftClickTarget(LayersItemVM item)
        {
            if (item == null || _itemShiftClickRoot == null)
            {
                return false;
            }

            // if the item has a parent and that parent matches the root item's parent, we're good to go
            // or, if the item has no parent and the root item has no parent, we're good to go
            // or, if you are extending a selection that includes a map node, and it has been shift-clicked,
            // we can't have those two node types in our selection list, so we just want to select the root, not extend the selection
            if (!AllowSelectionExtension(item))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pre-order walk of parentVm.Items, with each child cast to LayersItemLayerVM. Here
        /// clickedItem is the pivot and shiftClickedItem the item just clicked. Example: layers A,
        /// B (children B1, B2), C with pivot B1 and a shift-click on C. A and B are cleared, B1
        /// becomes top and is selected, B2 and C are selected if AllowSelectionExtension accepts
        /// them, and C ends the range. Items after the range are cleared when clearOutside is set.
        /// </summary>
        public void SelectItemsWithinRange(LayersItemVM parentVm, LayersItemVM clickedItem, LayersItemVM shiftClickedItem, ref bool foundTopItem, ref bool foundBottomItem, ref bool selectUpward, bool clearOutside)
        {
            if (parentVm == null || clickedItem == null || shiftClickedItem == null)
            {
                return;
            }

            LayersItemVM stopItem;

            foreach (LayersItemLayerVM item in parentVm.Items)
            {
                if (!foundTopItem)
                {
                    // Whichever endpoint is met first starts the range and is selected without a
                    // compatibility check. If the newly clicked item comes first, the range runs
                    // upward toward the pivot.
                    if (ReferenceEquals(item, clickedItem))
                    {
                        foundTopItem = true;
                    }
                    else if (ReferenceEquals(item, shiftClickedItem))
                    {
                        foundTopItem = true;
                        selectUpward = true;
                    }

                    if (foundTopItem)
                    {
                        item.IsSelected = true;
                    }
                    else if (clearOutside)
                    {
                        item.IsSelected = false;
                    }
                }
                else if (foundTopItem && !foundBottomItem)
                {
                    // Items inside the range, including the closing endpoint, are added only if
                    // compatible. The check reads SelectionCollection as it stood before this
                    // walk, because it is refreshed only afterwards.
                    if (AllowSelectionExtension(item))
                    {
                        item.IsSelected = true;
                    }

                    // Downward ranges close at the clicked item, and upward ranges close at the
                    // pivot.
                    stopItem = selectUpward ? clickedItem : shiftClickedItem;

                    if (ReferenceEquals(item, stopItem))
                    {
                        foundBottomItem = true;
                    }
                }
                else if (clearOutside)
                {
                    item.IsSelected = false;
                }

                // Children are visited right after their parent, so a range that covers an
                // expanded group also covers the group's descendants in tree order.
                if (item.HasChildren)
                {
                    SelectItemsWithinRange(item, clickedItem, shiftClickedItem, ref foundTopItem, ref foundBottomItem, ref selectUpward, clearOutside);
                }
            }
        }

        /// <summary>
        /// Clicking the selected item again finishes an open rename instead of changing selection.
        /// Otherwise the item goes through HandleClickEvent with the current modifier keys.
        /// </summary>
        public override void HandleClickingSelectedItemAgain()
        {
            if (IsItemEditing)
            {
                IsFinishingPendingEdit = true;
                return;
            }

            if (SelectedItem is LayersItemVM)
            {
                HandleClickEvent(SelectedItem);
            }
        }

        /// <summary>
        /// An empty selection accepts any item. A map reference accepts only maps, and a layer
        /// reference rejects maps. For layers, both definitions must exist and
        /// CanBeMultiSelectedWith must agree. The item must also not contain, or be contained by,
        /// any selected layer. Any selected entry that is not a layer view model blocks the
        /// addition.
        /// </summary>
        protected override bool AllowSelectionExtension(object treeItemToAdd)
        {
            LayersItemVM topItemToAdd = (treeItemToAdd as LayersItemVM);
            if (topItemToAdd == null)
            {
                return false;
            }

            if (SelectionCollection.Count < 1)
            {
                return true; // can start a selection with any one item that's selectable
            }

            // The first entry of SelectionCollection is the reference item that every addition is
            // compared against.
            ItemId refId = SelectionCollection[0];

            // if the reference selection is a map...
            if (refId.IsMap && topItemToAdd is LayersItemMapVM)
            {
                // ... allow adding another map node
                return true;
            }
            
            if (refId.IsMap && !(topItemToAdd is LayersItemMapVM))
            {
                // don't allow this if the reference is a map node but we're trying to add a non-map node
                return false;
            }
            
            if (!refId.IsMap && topItemToAdd is LayersItemMapVM)
            {
                // don't allow this if the reference is not a map node but we're trying to add a map node
                return false;
            }

            LayersItemLayerVM viewModel = topItemToAdd as LayersItemLayerVM;
            LayerDefinition layerToAdd = viewModel?.LayerDefinition;
            if (layerToAdd == null)
            {
                return false;
            }

            // Retrieve full item for the reference selection
            LayerDefinition refLayer = LcView.LcController?.GetLayerDefinition(refId);
            if (refLayer == null)
            {
                return false;
            }

            if (!refLayer.CanBeMultiSelectedWith(layerToAdd))
            {
                return false;
            }

            // Checking containment both ways stops a group and one of its own descendants from
            // being selected together, whichever of the two was picked first.
            foreach (var selectedItem in SelectedViewModels)
            {
                LayersItemLayerVM selectedLayerItem = selectedItem as LayersItemLayerVM;
                if (selectedLayerItem == null)
                {
                    return false;
                }
                if (selectedLayerItem.ContainsItemLayer(viewModel))
                {
                    return false;
                }
                if (viewModel.ContainsItemLayer(selectedLayerItem))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A plain press selects the item only if it is not selected yet, and lets the event
        /// continue, so pressing inside an existing multi-selection keeps it. With Ctrl or Shift,
        /// the click is applied at once and the event is consumed, so the tree does not apply it a
        /// second time.
        /// </summary>
        private void LayerSubControl_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            LayersItemVM viewModel = (sender as FrameworkElement)?.Tag as LayersItemVM;
            if (viewModel != null)
            {
                if (!InputUtility.IsCtrlPressed && !InputUtility.IsShiftPressed)
                {
                    if (!viewModel.IsSelected)
                    {
                        SelectOneItem(viewModel);
                    }

                    return;
                }

                HandleClickEvent(viewModel);
                _clickedSameItemAgain = false;

                if (InputUtility.IsCtrlPressed || InputUtility.IsShiftPressed)
                {
                    e.Handled = true;
                }
            }
        }

        public bool ShowFriendlyNames { get; set; } = false;
        public bool ShowLayerTypeIcons { get; set; }

        /// <summary>
        /// A map whose Id already has a view model is ignored. Otherwise a new view model is
        /// appended, filled from the definition, and expansion is re-applied to all maps under the
        /// current criteria.
        /// </summary>
        public void AddNewMap(MapDefinition map)
        {
            if (LayersVMShared.Instance == null)
            {
                return;
            }

            if (LayersVMShared.Instance.Maps == null)
            {
                return;
            }

            foreach (var item in LayersVMShared.Instance.Maps)
            {
                // Matching is by MapDefinition Id; map view models without a definition never
                // match.
                if (item.MapDefinition?.Id == map.Id)
                {
                    return;
                }
            }

            LayersItemMapVM mapvm = new LayersItemMapVM(map, LcView);

            // Add New Map VM Item to our list of Layers Control VM's
            LayersVMShared.Instance.Maps.Add(mapvm);

            // Populate it
            LayersVMShared.Instance.PopulateMapItem(mapvm, map, false);

            UpdateAllMapNodeExpandedStates();
        }

        /// <summary>
        /// Clears all view-model selection and notifies the controller; SelectionCollection is not
        /// refreshed here.
        /// </summary>
        public void ClearSelection()
        {
            DeselectAll();
            OnSelectionChanged();
        }

        /// <summary>
        /// Same as ClearSelection, except the controller is notified only when the flag is true.
        /// </summary>
        public void ClearSelection(bool bFireLayerSelectionChanged)
        {
            DeselectAll();
            if (bFireLayerSelectionChanged)
            {
                OnSelectionChanged();
            }
        }

        public override void OnSelectionChanged()
        {
            // Both LcView and its controller may be null; in that case nothing is notified.
            LcView?.LcController?.OnSelectionChanged(true);
        }

        public void FinishPendingNameEdit(bool bApply)
        {
        }

        public bool IsItemSelected(FrameworkElement fe)
        {
            return false;
        }

        public void MarkSelectedItemEditable(bool bEditable, LayerDefinition layerDef)
        {
        }

        public void MarkSelectedItemsAutolabel(bool bAutoLabel)
        {
        }

        public void MarkSelectedItemsSelectableLabels(bool bSelectableLabels)
        {
        }

        public void MarkSelectedItemsSelectable(bool bSelectable)
        {
        }

        public void MarkSelectedItemsFilterState(bool bFilterState)
        {
        }

        public void MarkSelectedItemsVisibility(bool bVisible)
        {
        }

        /// <summary>
        /// Passes the shared Refresh a function that reports, for each view model, whether its own
        /// name and its children's names may be shown bold.
        /// </summary>
        public void OnTableSelectionChanged()
        {
            Func<LayersItemVM, Tuple<bool,bool>> refreshFunc = vm => new Tuple<bool,bool>(vm.CanNameBeBold, vm.CanChildrenNamesBeBold);
            LayersVMShared.Instance.Refresh(refreshFunc);
            return;
        }

        /// <summary>
        /// Finds the map by id, and GetChildItemById fills in both the parent and the item. A
        /// theme's children are deselected first. The item is removed with _ignoreHandleClickEvent
        /// set, so selection changes caused by the removal are not handled as clicks. It is
        /// disposed only after it leaves the tree. If nothing is found, nothing changes.
        /// </summary>
        public void RemoveLayerItem(UIntPtr mapId, int layerId, bool bIsGroup)
        {
            if (LayersVMShared.Instance == null)
            {
                return;
            }

            if (LayersVMShared.Instance.Maps == null)
            {
                return;
            }

            LayersItemVM parentVm = null;
            LayersItemLayerVM viewModel = null;

            foreach (LayersItemMapVM map in LayersVMShared.Instance.Maps)
            {
                if (map.MapDefinition?.Id == mapId)
                {
                    LayersItemVM.GetChildItemById(map, layerId, bIsGroup, ref parentVm, ref viewModel);
                    break;
                }
            }

            if (parentVm != null && viewModel != null)
            {
                if (viewModel.LayerDefinition.Type == LayerType.Theme)
                {
                    // remove layers selected
                    foreach (LayersItemLayerVM child in viewModel.Items)
                    {
                        DeselectItem(child);
                    }
                }

                // The flag is set only around the removal, so clicks handled later go through
                // SelectedItemChanging as usual.
                _ignoreHandleClickEvent = true;
                parentVm.Items.Remove(viewModel);
                viewModel.Dispose();
                _ignoreHandleClickEvent = false;
                // The collection is refreshed, but the controller is not notified here.
                if (ItemsSource != null)
                {
                    LayersVMShared.Instance.UpdateSelectionCollection();
                }
            }
        }

        /// <summary>
        /// ScanSelectedState runs on the map before removal and disposal. SelectionCollection is
        /// refreshed even when no map matched the id.
        /// </summary>
        public void RemoveMapItem(UIntPtr mapId)
        {
            if (LayersVMShared.Instance == null)
            {
                return;
            }

            if (LayersVMShared.Instance.Maps == null)
            {
                return;
            }

            LayersItemMapVM viewModel = null;
            foreach (LayersItemMapVM map in LayersVMShared.Instance.Maps)
            {
                if (map.MapDefinition?.Id == mapId)
                {
                    viewModel = map;
                    break;
                }
            }

            if (viewModel != null)
            {
                LayersVMShared.Instance.ScanSelectedState(viewModel, true);
                LayersVMShared.Instance.Maps.Remove(viewModel);
                viewModel.Dispose();
            }

            if (ItemsSource != null)
            {
                LayersVMShared.Instance.UpdateSelectionCollection();
            }
        }

        public void SelectGroupMembers(MapDefinition mapDef, int groupId, int indexOfFirstItemToSelect, int num)
        {
            // The shared helper selects the members and returns the item that becomes the new
            // shift pivot.
            _itemShiftClickRoot = LayersVMShared.Instance.SelectGroupMembers(mapDef, groupId, indexOfFirstItemToSelect, num);
            if (ItemsSource != null)
            {
                LayersVMShared.Instance.UpdateSelectionCollection();
            }
            OnSelectionChanged();
        }

        /// <summary>
        /// A groupNum above zero selects by group id and ignores layerNum; otherwise layerNum is
        /// used. For example, groupNum 2 with layerNum 5 looks up group 2, and groupNum 0 with
        /// layerNum 5 looks up layer 5. An unknown map returns with nothing changed.
        /// </summary>
        public void SelectItem(MapDefinition mapDef, int layerNum, int groupNum, bool bClearSelection, bool bringIntoView, bool bAutoExpand)
        {
            LayersItemMapVM viewModelMap = LayersVMShared.Instance.FindMapItem(mapDef);
            if (viewModelMap == null)
            {
                return;
            }

            if (bClearSelection)
            {
                DeselectAll();
            }

            LayersItemLayerVM viewModel = groupNum > 0
                ? LayersVM.GetChildByGroupId(viewModelMap.Items, groupNum)
                : LayersVM.GetChildByLayerId(viewModelMap.Items, layerNum);

            if (viewModel != null)
            {
                viewModel.IsSelected = true;
                // Expansion follows bAutoExpand both ways, so passing false collapses the found
                // item.
                viewModel.IsExpanded = bAutoExpand;
            }

            // The controller is notified when something changed: the selection was cleared, or an
            // item was found.
            if (bClearSelection || viewModel != null)
            {
                if (ItemsSource != null)
                {
                    LayersVMShared.Instance.UpdateSelectionCollection();
                }
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Returns early when itemId or layerDef is null. The map is matched by ItemId.MapId. A map
        /// id toggles that map's own flag without refreshing or notifying. Any other id goes
        /// through SelectOneItem, which clears the selection again and notifies, whatever
        /// bClearSelection says. When bClearSelection is true and no map matches, the selection is
        /// cleared without notification.
        /// </summary>
        public void SelectItem(ItemId itemId, LayerDefinition layerDef, bool bClearSelection, bool bringIntoView, bool bAutoExpand, bool bFireOnSelectionChanged)
        {
            if (itemId == null || layerDef == null)
            {
                return;
            }

            if (bClearSelection)
            {
                DeselectAll();
            }

            LayersItemMapVM viewModelMap = LayersVMShared.Instance.FindMapItem(m => m?.ItemId != null && m.ItemId.MapId == itemId.MapId);
            if (viewModelMap != null)
            {
                if (itemId.IsMap)
                {
                    viewModelMap.IsSelected = !viewModelMap.IsSelected;
                }
                else
                {
                    LayersItemVM viewModel = viewModelMap.Find(itemId);
                    if (viewModel != null)
                    {
                        SelectOneItem(viewModel);
                        if (bAutoExpand)
                        {
                            viewModel.IsExpanded = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method just updates the layerdefinition for the active window
        /// </summary>
        /// <param name="oldActiveWinId">The previously active window id</param>
        /// <param name="newActiveWinId">The window id that just became active</param>
        public void SetActiveWindow(UIntPtr oldActiveWinId, UIntPtr newActiveWinId)
        {
            // With CollapseInactiveMaps, every map is expanded only if it is the new active
            // window, so all others collapse. With other criteria, only the old and new active
            // maps are refreshed and the new one is expanded; nothing collapses.
            foreach (LayersItemMapVM viewModel in LayersVMShared.Instance.Maps)
            {
                if (viewModel.ItemId != null)
                {
                    if (MapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps)
                    {
                        bool hasBeenActivated = viewModel.ItemId.MapId == newActiveWinId;
                        bool treeBranchCollapsing = IsTreeBranchCollapsing;
                        // IsTreeBranchCollapsing is true only while an inactive map is being
                        // collapsed and refreshed. The saved value is put back afterwards.
                        IsTreeBranchCollapsing = !hasBeenActivated;
                        viewModel.IsExpanded = hasBeenActivated;
                        viewModel.Refresh(false, false);
                        IsTreeBranchCollapsing = treeBranchCollapsing;
                    }
                    else
                    {
                        if (viewModel.ItemId.MapId == oldActiveWinId)
                        {
                            viewModel.Refresh(false, false);
                        }

                        if (viewModel.ItemId.MapId == newActiveWinId)
                        {
                            viewModel.IsExpanded = true;
                            viewModel.Refresh(false, false);
                        }
                    }
                }
            }
        }

        private static bool ContainsMapId(UIntPtr mapId)
        {
            // Null map entries, and maps without an ItemId, never match.
            bool found = LayersVMShared.Instance.Maps.Any(m => m?.ItemId?.MapId == mapId);
            return found;
        }

        public void SetItemIsExpanded(ItemId itemId, bool isExpanded)
        {
        }

        public void ShiftClickItem(FrameworkElement fe)
        {
        }

        public void ToggleGroupCollapse(MapDefinition mapDef, int groupNum)
        {
        }

        public void ToggleItemSelectedState(FrameworkElement fe)
        {
            // This method does nothing in TeltaTro .Net frontend
        }

        /// <summary>
        /// Acts only when exactly one item is selected, it is a group view model, and its
        /// definition's type is Group. The controller receives the group's map id and layer id.
        /// </summary>
        public void Ungroup(bool bUngroupAll)
        {
            // Cannot Ungroup Unless We Have 1 Layer Object & It Is Of Type Group
            if (SelectedViewModels?.Count != 1)
            {
                return;
            }

            LayerDefinition layerDef = (SelectedViewModels[0] as LayersItemGroupVM)?.LayerDefinition;
            if (layerDef != null)
            {
                if (layerDef.Type == LayerType.Group)
                {
                    LcView.LcController.Ungroup(layerDef.MapId, layerDef.Id, bUngroupAll);
                }
            }
        }

        public void UngroupLayerItem(UIntPtr mapId, int layerId)
        {
            // Only the first map with a matching definition id is changed.
            foreach (LayersItemMapVM viewModelMap in LayersVMShared.Instance.Maps)
            {
                if (viewModelMap != null)
                {
                    if (viewModelMap.MapDefinition?.Id == mapId)
                    {
                        LayersVM.UngroupLayerItem(viewModelMap, layerId);
                        break;
                    }
                }
            }
        }

        public void UpdateGroup(MapDefinition map, params int[] itemId)
        {
        }

        public void UpdateList()
        {
            // Defaults to preserving maps that the user expanded or collapsed by hand.
            UpdateList(true);
        }

        public void UpdateList(bool bPreserveManuallyExpandedOrCollapsedMaps)
        {
            // Rebuilds around the current active window, then updates auto redraw from the new map
            // count.
            UpdateList(LcView.ActiveWindowID, bPreserveManuallyExpandedOrCollapsedMaps);
            UpdateAutoRedrawEnabled();
        }
        /// <summary>
        /// Repopulates only the map whose definition id matches, then clears the selection in every
        /// map without notifying the controller. If no map matches, nothing happens.
        /// </summary>
        public void UpdateList(MapDefinition map, bool handlingLayerAdded = false)
        {
            foreach (LayersItemMapVM viewModelMap in LayersVMShared.Instance.Maps)
            {
                if (viewModelMap.MapDefinition?.Id == map.Id)
                {
                    LayersVMShared.Instance.PopulateMapItem(viewModelMap, map, handlingLayerAdded);
                    DeselectAll();
                    break;
                }
            }

            return;
        }

        public void UpdateList(MapDefinition map, params int[] itemId)
        {
            return;
        }

        public void UpdateListEx(MapDefinition map, bool refreshThemeItems, bool refreshStyleSample, params int[] itemId)
        {
            // Forwards unchanged to the shared Refresh, which receives the item ids as given.
            LayersVMShared.Instance.Refresh(map, refreshThemeItems, refreshStyleSample, itemId);
            return;
        }

        public void UpdateMapSelectableLabels(UIntPtr mapId, bool bSelectableLabels)
        {
        }

        public void UpdateMapTitle(UIntPtr mapId, string mapName)
        {
        }

        public void RecordStateBeforeAddingLayer(MapDefinition mapDef, int layerId)
        {
            // Only the first map whose definition id matches is recorded.
            foreach (LayersItemMapVM view in LayersVMShared.Instance.Maps)
            {
                if (view.MapDefinition?.Id == mapDef.Id)
                {
                    LayersVM.RecordStateBeforeAddingLayer(view, layerId);
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// True while a non-null search list is active. AllowSelectionToDrag refuses to start a
        /// drag while it is set.
        /// </summary>
        private bool _filteringItems { get; set; }
        public void FilterItems(List<string> searchTerms)
        {
            // Passing null turns filtering off, but null is still handed on to every map's filter.
            _filteringItems = searchTerms != null;
            foreach (LayersItemMapVM map in LayersVMShared.Instance.Maps)
            {
                LayersVM.FilterItems(map, searchTerms);
            }
        }

        public override void EditItemName()
        {
            // Renaming starts only with a single selected item that allows editing. Navigation
            // keys are turned off so arrow keys reach the editor until OnLayerNameEditEnd turns
            // them back on.
            if (SelectedViewModels.Count == 1 && SelectedViewModels.First().CanEdit)
            {
                LcView.LcLayerContainer.HandleNavigationKeys = false;
                IsItemEditing = true;
            }
        }

        #region Overriden Event Handlers

        public override void OnPreviewKeyPressed(KeyEventArgs e)
        {
            // Keys are processed only while navigation keys are enabled, which is false during a
            // rename.
            if (HandleNavigationKeys)
            {
                OnKeyPressed(e);
            }
        }

        /// <summary>
        /// Ctrl+A selects all, Shift+P opens properties, Home and End jump, Enter activates a map,
        /// F2 renames, the arrow keys move or expand, and Shift with plus or minus expands or
        /// collapses groups. Keys without a matching case are left unhandled.
        /// </summary>
        public override void OnKeyPressed(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.A when InputUtility.IsCtrlPressed:
                    {
                        OnSelectAll();
                        e.Handled = true;
                    }
                    break;
                case Key.P when InputUtility.IsShiftPressed:
                    {
                        OnShowPropertiesDialog();
                        e.Handled = true;
                    }
                    break;
                case Key.Home:
                    {
                        OnHomeKeyPressed(this);
                        e.Handled = true;
                    }
                    break;
                case Key.End:
                    {
                        OnEndKeyPressed(this);
                        e.Handled = true;
                    }
                    break;
                case Key.Enter:
                    {
                        OnEnterKeyPressed();
                        e.Handled = true;
                    }
                    break;
                case Key.F2:
                    {
                        EditItemName();
                        e.Handled = true;
                    }
                    break;

                case Key.Up:
                case Key.Down:
                    {
                        // The current item comes from the TreeViewItem that raised the key, or
                        // falls back to the shift pivot.
                        LayersItemVM currentLayer = (e.OriginalSource as TreeViewItem)?.Tag as LayersItemVM ?? _itemShiftClickRoot;
                        OnUpDownKeyPressed(currentLayer, e.Key == Key.Up);
                        e.Handled = true;
                    }
                    break;

                case Key.Left:
                case Key.Right:
                    {
                        LayersItemVM currentLayer = (e.OriginalSource as TreeViewItem)?.Tag as LayersItemVM ?? _itemShiftClickRoot;
                        OnLeftRightKeyPressed(currentLayer, e.Key == Key.Left);
                        e.Handled = true;
                    }
                    break;

                case Key.Add:
                case Key.Subtract:
                case Key.OemPlus:
                case Key.OemMinus:
                    {
                        if (InputUtility.IsShiftPressed)
                        {
                            // Example: Shift+OemPlus expands the selected items only, and
                            // Ctrl+Shift+Subtract collapses everything.
                            bool expand = e.Key == Key.OemPlus || e.Key == Key.Add;
                            bool selectedItemsOnly = !InputUtility.IsCtrlPressed;
                            OnExpandCollapseGroups(expand, selectedItemsOnly);
                        }

                        // Plus and minus are consumed even without Shift, so the TreeView never
                        // applies its own handling of those keys.
                        e.Handled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Selected maps are remembered before the selection grows and are deselected afterwards.
        /// For example, with map M selected, the result is M's children selected and M itself not
        /// selected, so map and layer nodes are not mixed.
        /// </summary>
        protected override void OnSelectAll()
        {
            if (SelectedViewModels == null)
            {
                return;
            }

            List<LayersItemMapVM> mapList = new List<LayersItemMapVM>(); // collapse any expanded maps to prevent showing too many items selected

            foreach (var selected in SelectedViewModels)
            {
                if (selected is LayersItemMapVM map)
                {
                    mapList.Add(map);
                }
            }
            // Changes only IsSelected flags; the refresh and notification come after the maps are
            // removed.
            OnSelectAllSiblingsAndChildren();

            // collapse any expanded maps to prevent showing too many items selected
            foreach (var map in mapList)
            {
                if (map != null)
                {
                    DeselectItem(map);
                }
            }
            // Refreshed without the ItemsSource check used elsewhere.
            LayersVMShared.Instance.UpdateSelectionCollection();
            OnSelectionChanged();
        }

        /// <summary>
        /// First selects the direct children of every selected item that has children. Then, for
        /// each selected layer without children, it finds the immediate parent and selects all of
        /// that parent's children. Already selected items are skipped by SelectItem. Nothing is
        /// refreshed or notified here; the caller does that.
        /// </summary>
        protected void OnSelectAllSiblingsAndChildren()
        {
            if (SelectedViewModels == null || SelectedViewModels.Count < 1)
            {
                return;
            }

            // Extra step: First select all child nodes
            var parentNodes = new List<LayersItemVM>();
            foreach (var layersItem in SelectedViewModels)
            {
                if (layersItem.HasChildren)
                {
                    parentNodes.Add(layersItem);
                }
            }

            foreach (var parent in parentNodes)
            {
                if (parent != null)
                {
                    // Children are reached by index through LayersVM helpers and cast to
                    // LayersItemVM before selecting.
                    int numChildren = LayersVM.GetNumberOfChildren(parent);
                    for (int idx = 0; idx < numChildren; ++idx)
                    {
                        SelectItem((LayersItemVM)LayersVM.GetNthChild(parent.Items, idx));
                    }
                }
            }

            // Next select all the siblings of the selected layers. Need to group them by
            // parent because we do not want to visit a given parent more than once
            // as we'll get into an infinite loop since its _Items will always contain itself
            var parents = new List<LayersItemVM>();
            foreach (var selectedItem in SelectedViewModels)
            {
                LayersItemLayerVM selLayer = selectedItem as LayersItemLayerVM;
                if (selLayer != null && !selLayer.HasChildren)
                {
                    LayersItemVM parent = GetParent(selLayer);
                    if (parent != null)
                    {
                        parents.Add(parent);
                    }
                }
            }

            foreach (var parent in parents)
            {
                int numChildren = LayersVM.GetNumberOfChildren(parent);
                for (int idx = 0; idx < numChildren; ++idx)
                {
                    SelectItem((LayersItemVM)LayersVM.GetNthChild(parent.Items, idx));
                }
            }

            // Keyboard focus returns to the tree so follow-up keys keep reaching OnKeyPressed.
            Focus();
        }

        /// <summary>
        /// Searches maps whose definition id equals the layer's MapId and stops at the first one
        /// that yields a parent. Returns null if the layer has no definition or no parent is found.
        /// </summary>
        private static LayersItemVM GetParent(LayersItemLayerVM childItem)
        {
            if (childItem == null)
            {
                return null;
            }

            LayersItemVM parent = null;
            LayerDefinition layer = childItem.LayerDefinition;
            if (layer != null)
            {
                UIntPtr mapId = layer.MapId;
                foreach (LayersItemMapVM map in LayersVMShared.Instance.Maps)
                {
                    if (map != null && map.MapDefinition?.Id == mapId)
                    {
                        parent = LayersVM.FindImmediateParent(childItem, map);
                        if (parent != null)
                        {
                            break;
                        }
                    }
                }
            }

            return parent;
        }

        /// <summary>
        /// The flag is written only when it actually changes, so an already selected item does not
        /// get its setter called again.
        /// </summary>
        private static void SelectItem(LayersItemVM layersItem)
        {
            if (layersItem != null)
            {
                if (layersItem.IsSelected == false)
                {
                    layersItem.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Mirror of SelectItem: the flag is cleared only if it is set.
        /// </summary>
        private static void DeselectItem(LayersItemVM layersItem)
        {
            if (layersItem != null)
            {
                if (layersItem.IsSelected)
                {
                    layersItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Asks the controller for the properties view only when LcView allows it. The argument is
        /// passed through unchanged. Focus goes back to the tree, and any exception stops here, so
        /// the key or double-click that triggered it is not affected.
        /// </summary>
        private void OnShowPropertiesDialog()
        {
            try
            {
                if (LcView != null && LcView.IsPropertiesDialogEnabled)
                {
                    LcView.LcController.InvokeDisplayPropsView(-1);
                }
                Focus();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only acts when the tree shows items. The first item found across all maps goes through
        /// SelectLayerNode, so held modifiers apply. Focus returns to the tree 5 ms later.
        /// </summary>
        private void OnHomeKeyPressed(ItemsControl itemsControl)
        {
            try
            {
                if (itemsControl != null)
                {
                    if (itemsControl.Items.Count > 0)
                    {
                        LayersItemVM firstLayersItem = LayersVM.FindFirstLayersItem(LayersVMShared.Instance.Maps);
                        if (firstLayersItem != null)
                        {
                            SelectLayerNode(itemsControl, firstLayersItem);
                            SetFocusAfterDelay();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnEndKeyPressed(ItemsControl itemsControl)
        {
            try
            {
                if (itemsControl != null)
                {
                    if (itemsControl.Items.Count > 0)
                    {
                        LayersItemVM lastLayersItem = LayersVM.FindLastLayersItem(LayersVMShared.Instance.Maps);
                        if (lastLayersItem != null)
                        {
                            // Scrolling to the end first puts the last node in view before
                            // SelectLayerNode looks up, brings into view and focuses its
                            // TreeViewItem.
                            ScrollViewer?.ScrollToEnd();
                            SelectLayerNode(itemsControl, lastLayersItem);

                            // The delayed refocus is used only when the last item is a map, the
                            // same rule SelectOneItem applies to mouse clicks.
                            if (lastLayersItem is LayersItemMapVM)
                            {
                                SetFocusAfterDelay();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnEnterKeyPressed()
        {
            // Plain Enter keeps keyboard focus in the layer list; Ctrl+Enter leaves it wherever
            // activation puts it.
            OnActivateSelectedMap(!InputUtility.IsCtrlPressed);
        }

        /// <summary>
        /// Requires exactly one selected item, and it must be a map. The focused element and the
        /// front document window are recorded, then the map is selected again. When focus should
        /// stay in the list and either the focus or the front window changed, focus is restored at
        /// once and again after the timer delay.
        /// </summary>
        private void OnActivateSelectedMap(bool layerListKeepsKeyboardFocus)
        {
            if (SelectedViewModels?.Count != 1)
            {
                return;
            }

            LayersItemMapVM selectedMapItem = SelectedViewModels[0] as LayersItemMapVM;
            if (selectedMapItem == null)
            {
                return;
            }

            // save focused element before changing selections
            IInputElement elementToRefocus = Keyboard.FocusedElement;

            // save active window id before selecting the map
            UIntPtr frontDocWindowIdBeforeSelection = LcView.LcController.GetFrontDocWindow();

            // selecting the map activates the window
            SelectOneItem(selectedMapItem);

            if (layerListKeepsKeyboardFocus)
            {
                // restore keyboard focus
                if (!ReferenceEquals(Keyboard.FocusedElement, elementToRefocus) ||
                    frontDocWindowIdBeforeSelection != LcView.LcController.GetFrontDocWindow())
                {
                    // Focus is set at once and again after 5 ms, so the list is focused again even
                    // if focus moves during that short window.
                    Keyboard.Focus(elementToRefocus);
                    SetFocusAfterDelay(elementToRefocus);
                }
            }
        }

        /// <summary>
        /// Finds the previous or next item across all maps and selects it through SelectLayerNode.
        /// _processingNavigationKey is set during the selection. ProcessingMouseClick is cleared so
        /// SelectOneItem does not schedule a delayed focus. Exceptions are swallowed.
        /// </summary>
        private void OnUpDownKeyPressed(LayersItemVM currentlLayerItem, bool isUpKey)
        {
            try
            {
                if (currentlLayerItem != null)
                {
                    LayersItemVM parentLayer = null;
                    LayersItemVM firstLayersItemFound =
                        LayersVM.FindPreviousNextLayersItem(currentlLayerItem, isUpKey,
                            LayersVMShared.Instance.Maps, ref parentLayer);

                    if (firstLayersItemFound != null)
                    {
                        _processingNavigationKey = true;
                        ProcessingMouseClick = false;

                        // the map windows themselves do not have a tree view item,
                        // but the others do, so we can call SelectLayerNode for everything
                        // except maps, which requires one additional call to this method

                        SelectLayerNode(this, firstLayersItemFound);
                        _processingNavigationKey = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Left collapses and Right expands the current item; the selection does not change.
        /// </summary>
        private static void OnLeftRightKeyPressed(LayersItemVM currentlLayerItem, bool isLeftKey)
        {
            try
            {
                if (currentlLayerItem != null)
                {
                    currentlLayerItem.IsExpanded = !isLeftKey;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnExpandCollapseGroups(bool expand, bool selectedItemsOnly)
        {
            // The LayersVM helper chooses, from selectedItemsOnly, whether only selected items or
            // all items are affected.
            LayersVM.ExpandCollapseLayersItem(LayersVMShared.Instance.Maps, expand, selectedItemsOnly);

            // When a single map is selected, focus is returned to the tree after the delay, since
            // changing expansion may have moved it.
            if (SelectedViewModels?.Count == 1 && SelectedViewModels[0] is LayersItemMapVM map)
            {
                SetFocusAfterDelay();
            }
        }

        /// <summary>
        /// Selects the layer node in a given TreeView.
        /// </summary>
        /// <param name="itemsControl">Tree view that hosts the layer node.</param>
        /// <param name="layerItemToFind">Layer item VM defining the node to select</param>
        private void SelectLayerNode(ItemsControl itemsControl, LayersItemVM layerItemToFind)
        {
            // The item goes through HandleClickEvent unless it is already the only selection, so
            // Shift and Ctrl keep their normal meaning. Only if the item ends up selected is its
            // container brought into view and focused; a Ctrl toggle that deselected it does not
            // move focus.
            if (layerItemToFind != null)
            {
                if (SelectedViewModels.Count != 1 || !SelectedViewModels.Contains(layerItemToFind))
                {
                    HandleClickEvent(layerItemToFind);
                }

                if (layerItemToFind.IsSelected)
                {
                    TreeViewItem tviLayerItem = LayersVM.FindTreeViewItem(layerItemToFind, itemsControl);
                    if (tviLayerItem != null)
                    {
                        tviLayerItem.BringIntoView();
                        tviLayerItem.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a TreeViewItem directly or looks up the container for a view model. Returns null
        /// for anything else, or when no container exists.
        /// </summary>
        protected override TreeViewItem GetTreeViewItem(object o)
        {
            TreeViewItem treeViewItem = o as TreeViewItem;
            if (treeViewItem == null)
            {
                if (o is LayersItemVM itemVm)
                {
                    treeViewItem = LayersVM.FindTreeViewItem(itemVm, this);
                }
            }

            return treeViewItem;
        }

        /// <summary>
        /// Selection is written to the view model found in the container's Tag, not to
        /// TreeViewItem.IsSelected. A Tag of any other type is ignored.
        /// </summary>
        protected override void SetSelected(TreeViewItem treeViewItem, bool isSelected)
        {
            LayersItemVM temp = treeViewItem?.Tag as LayersItemVM;
            if (temp != null)
            {
                temp.IsSelected = isSelected;
            }
        }
        #endregion

        #region MelsaNex Notification
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no name is passed; the property setters
        /// here pass nameof explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Drag and Drop Methods

        /// <summary>
        /// Resets all drag counters, then makes one pass over the selection. Groups are counted and
        /// their ids kept, themes and overrides are counted, and the source map comes from the last
        /// layer definition seen. Example: a selection of group 4, a theme and a display layer
        /// gives 1 group with ids [4], 1 theme, 0 overrides. Map nodes add nothing.
        /// </summary>
        protected override void BeginningDragDrop()
        {
            _dragThemeCount = 0;
            _dragGroupCount = 0;
            _dragSourceMapId = UIntPtr.Zero;
            _dragOverrideCount = 0;
            _dragGroupIDs.Clear();

            if (SelectedViewModels != null)
            {
                foreach (LayersItemVM selItem in SelectedViewModels)
                {
                    LayerDefinition selLayerDef = (selItem as LayersItemLayerVM)?.LayerDefinition;
                    if (selLayerDef != null)
                    {
                        _dragSourceMapId = selLayerDef.MapId;
                        if (selLayerDef.Type == LayerType.Group)
                        {
                            // indicate we are dragging at least 1 group
                            _dragGroupCount++;

                            // keep track of the groupid, so if someone drags a selected child
                            // into the middle of a group it ain't doable....
                            _dragGroupIDs.Add(selLayerDef.Id);
                        }
                        else if (selLayerDef.Type == LayerType.Theme)
                        {
                            _dragThemeCount++;
                        }
                        else if (selLayerDef.Type == LayerType.StyleOverride ||
                                 selLayerDef.Type == LayerType.LabelOverride)
                        {
                            _dragOverrideCount++;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// After the basic rejections, a copy is allowed in two cases. The first is a destination
        /// in a different map from the first selected item, with no overrides and no Group or
        /// Gridline as that first item. The second is dragged overrides landing on a Display layer.
        /// Same-map copies are otherwise refused. AllowSelectionToDrag keeps all selected items in
        /// one map, so checking the first item is enough.
        /// </summary>
        public override bool AllowCopyTo(DragEventArgs e, TreeViewItem tvi)
        {
            if (tvi == null)
            {
                return false;
            }

            LayersItemLayerVM destItem = tvi.Tag as LayersItemLayerVM;
            LayerDefinition destLayerDef = destItem?.LayerDefinition; // we're looking at a layer
            if (destLayerDef == null || SelectedViewModels == null || SelectedViewModels.Count == 0)
            {
                return false;
            }

            // if everything we selected is a theme layer, can't do this...
            if (_dragThemeCount > 0)
            {
                // A selection made only of themes can never be copied; themes mixed with other
                // layers can.
                if (SelectedViewModels.Count == _dragThemeCount)
                {
                    return false;
                }
            }

            // we should never see a drop input target of this type, unless a user somehow falls in the
            // cracks between the layer nodes...
            if (destLayerDef.MapId == UIntPtr.Zero)
            {
                return false;
            }

            // early out for parameter based moves
            if (!IsInsertionAllowed(tvi, m_relativePosition))
            {
                return false;
            }

            LayerDefinition selectedLayerDef = (SelectedViewModels[0] as LayersItemLayerVM)?.LayerDefinition;
            if (selectedLayerDef != null && selectedLayerDef.MapId != destLayerDef.MapId)
            {
                // allow cross-window copy/move of layers and themes
                if (_dragOverrideCount == 0 && selectedLayerDef.Type != LayerType.Group && selectedLayerDef.Type != LayerType.Gridline)
                {
                    return true;
                }
            }

            // allow copy of style overrides "over" display layer only
            if (selectedLayerDef != null && _dragOverrideCount > 0)
            {
                if (destLayerDef.Type == LayerType.Display)
                {
                    return true;
                }
            }

            // don't allow same window copy (we do Cut/Paste in nested layout) or copies to inappropriately nested layers
            return false;
        }
        /// <summary>
        /// Moves stay inside the source map and never include overrides. Dragged groups cannot land
        /// on themselves or inside their own subtree. A selection of themes only follows the
        /// neighbour rules below; everything else is decided by IsInsertionAllowed.
        /// </summary>
        public override bool AllowMoveTo(DragEventArgs e, TreeViewItem tvi)
        {
            // the basics
            if (tvi == null)
            {
                return false;
            }

            LayersItemLayerVM destItem = tvi.Tag as LayersItemLayerVM;
            LayerDefinition destLayerDef = destItem?.LayerDefinition; // we're looking at a layer
            if (destLayerDef == null || SelectedViewModels == null || SelectedViewModels.Count == 0)
            {
                return false;
            }

            // we should never see a drop input target of this type, unless a user somehow falls in the
            // cracks between the layer nodes...
            if (destLayerDef.MapId == UIntPtr.Zero)
            {
                return false;
            }

            // no cross-window drag, only cross-window copy
            if (destLayerDef.MapId != _dragSourceMapId)
            {
                return false;
            }

            // no rearrange on style overrides
            if (_dragOverrideCount > 0)
            {
                return false;
            }

            if (_dragGroupCount > 0)
            {
                // Don't allow a group to be placed within itself
                if (destLayerDef.Type == LayerType.Group && _dragGroupIDs.Contains(destLayerDef.Id))
                {
                    return false;
                }

                // don't allow the insertion if any selected group could receive the move command
                if (IsLayerWithinASelectedGroup(tvi))
                {
                    return false;
                }
            }

            // need to special case checks when dealing with theme layers
            if (_dragThemeCount > 0 && SelectedViewModels.Count == _dragThemeCount)
            {
                // Only one theme can be moved at a time, and only by one position, with the drop
                // side matching the direction.
                if (_dragThemeCount > 1)
                {
                    return false; // no multi theme move
                }

                LayerDefinition selectedLayerDef = (MelsaNex.ViewModels.Layers.LayersVMShared.Instance.SelectedViewModels[0] as LayersItemLayerVM)?.LayerDefinition;
                if (selectedLayerDef == null)
                {
                    return false;
                }

                int firstLayerDefIndex = selectedLayerDef.Id;
                // Ids serve as order positions; for a theme-category destination the parent
                // layer's id is used. Example: dragging theme 5 onto 6 is a downward move that
                // needs over or below and a collapsed or childless target. Onto 4 it is an upward
                // move that needs above. Onto 8 it is refused.
                int destIndex = destLayerDef.Type == LayerType.ThemeCategory ? destLayerDef.ParentLayer : destLayerDef.Id;


                // only one type theme Category is allowed to replace another, and only 1-index away
                if (Math.Abs(firstLayerDefIndex - destIndex) != 1)
                {
                    return false;
                }

                // check for up/down behavior
                if (firstLayerDefIndex > destIndex)
                {
                    // dragging item up, can't use "after" insertion mode
                    if (m_relativePosition >= 0)
                    {
                        return false;
                    }
                }
                else if (firstLayerDefIndex < destIndex)
                {
                    // dragging item down, can't use "before" insertion mode
                    if (m_relativePosition < 0)
                    {
                        return false;
                    }

                    // can't add if 1) the item is expanded 2) the item has children
                    if (tvi.Items != null && tvi.Items.Count > 0 && tvi.IsExpanded)
                    {
                        return false;
                    }
                }

                // date a particular type
                if (destLayerDef.Type == LayerType.ThemeCategory)
                {
                    // over a theme category only a drop below the last theme category is allowed
                    if (!IsItemTheLastThemeCategory(tvi) || m_relativePosition <= 0)
                    {
                        return false;
                    }
                }
                else if (selectedLayerDef.IsModifierTheme)
                {
                    // only other theme types
                    if (!destLayerDef.IsModifierTheme)
                    {
                        // Modifier, object and dot themes can only swap with a destination of the
                        // same family. Any other theme kind is refused, and over a theme category
                        // only a drop below the last category is accepted.
                        return false;
                    }
                }
                else if (selectedLayerDef.IsObjectTheme)
                {
                    // only other theme types
                    if (!destLayerDef.IsObjectTheme)
                    {
                        return false;
                    }
                }
                else if (selectedLayerDef.IsDotTheme)
                {
                    // only other theme types
                    if (!destLayerDef.IsDotTheme)
                    {
                        return false;
                    }
                }
                else
                {
                    // no other cases are handled, don't allow move
                    return false;
                }
            }
            else
            {
                // normal inner/outer dragging to order things
                if (!IsInsertionAllowed(tvi, m_relativePosition))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the target's visual lies under the TreeViewItem of any selected item.
        /// Selected items without a container are skipped, and the method always returns false when
        /// no group is being dragged.
        /// </summary>
        private bool IsLayerWithinASelectedGroup(TreeViewItem tvi)
        {
            // early exit on simple cases
            if (_dragGroupCount <= 0 || SelectedViewModels == null || SelectedViewModels.Count < 1)
            {
                return false;
            }

            foreach (var item in SelectedViewModels)
            {
                TreeViewItem tviSelectedItem = GetTreeViewItem(item);
                if (tviSelectedItem != null)
                {
                    // is the treeinput input item inside the selected treeviewitem node's tree?
                    if (tvi.IsDescendantOf(tviSelectedItem))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Position -1 is above, 0 over and 1 below. Dragged overrides may only land on Display
        /// layers, at any position. Over or below, themes and theme categories are refused, and
        /// overrides need a suitable next item. Above, the target must not have Id 0 or be an
        /// override, and the previous item must be a layer whose parent is not a theme or theme
        /// category.
        /// </summary>
        private bool IsInsertionAllowed(TreeViewItem tvi, int relativePosition)
        {
            LayersItemLayerVM viewModel = tvi.Tag as LayersItemLayerVM;
            LayerDefinition destLayerDef = viewModel?.LayerDefinition;
            if (destLayerDef == null)
            {
                return false;
            }

            if (_dragOverrideCount > 0)
            {
                return destLayerDef.Type == LayerType.Display;
            }

            if (relativePosition >= 0)
            {
                // can't insert a layer inside a Theme Layer...
                if (destLayerDef.Type == LayerType.Theme || destLayerDef.Type == LayerType.ThemeCategory)
                {
                    return false;
                }

                // can't insert a layer inside an override item, unless it's below another item at the end of a group/table
                if (destLayerDef.Type == LayerType.LabelOverride || destLayerDef.Type == LayerType.StyleOverride)
                {
                    // can only do InputTargetInsertionMode == 1 if there is a next item, and that item is not a style /label override
                    int idx = GetTreeViewItemIndex(tvi);

                    // The next container in index order decides the case. If there is none, or it
                    // is a map, the drop is allowed. If it is another override, or has no layer
                    // definition, the drop is refused.
                    TreeViewItem nextTvi = GetTreeViewItemByIndex(idx + 1);

                    // cannot re-order an item inside overrides unless its below a map or layer
                    // if item is NULL or not a layer def (type == map) or the destination
                    // is not an override type, then we allow the move
                    if (nextTvi == null || nextTvi.Tag is LayersItemMapVM)
                    {
                        return true;
                    }

                    LayerDefinition ld = (nextTvi.Tag as LayersItemLayerVM)?.LayerDefinition;
                    if (ld == null || ld.Type == LayerType.StyleOverride || ld.Type == LayerType.LabelOverride)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // trying to insert something before a group/table
                // group can never be inserted before anything that's not a layer item
                // can't insert anything before a Group or Table unless they are not top node
                if (destLayerDef.Id == 0)
                {
                    return false;
                }

                // can't insert anything before an override
                if (destLayerDef.Type == LayerType.LabelOverride || destLayerDef.Type == LayerType.StyleOverride)
                {
                    return false;
                }

                // can't insert something above a theme or theme category
                LayersItemVM parentLayer = null;
                // The preceding item and its parent are found in the shared view-model tree, not
                // from the visual containers.
                LayersItemVM previousItem = LayersVM.FindPreviousNextLayersItem(viewModel, true,
                    LayersVMShared.Instance.Maps, ref parentLayer);

                if (!(previousItem is LayersItemLayerVM prevItem) || prevItem.LayerDefinition == null ||
                    parentLayer is LayersItemThemeVM || parentLayer is LayersItemThemeCategoryVM)
                {
                    return false;
                }
            }

            return true; // fail-safe
        }

        // looks at the tvi to see if it is the last theme category
        private bool IsItemTheLastThemeCategory(TreeViewItem tvi)
        {
            return LayersVM.IsLastThemeCategory(tvi?.DataContext as LayersItemLayerVM);
        }

        /// <summary>
        /// Refused while the list is filtered. Every selected item must be a layer with a
        /// definition, all in the map of the first one seen, and none may be Invalid or
        /// ThemeCategory. Overrides can be dragged only when the controller allows copying them. An
        /// empty selection passes.
        /// </summary>
        protected override bool AllowSelectionToDrag()
        {
            if (_filteringItems)
            {
                return false;
            }

            UIntPtr mapId = UIntPtr.Zero;
            // cannot start drag operation if any selected item...
            // 1) does not have a "tvi" defined, the shouldn't have a context menu
            // 2) is a map
            // 3) is a theme category (theme categories can't be copied or moved on their own)
            // 4) is overridden when copying style overrides is disallowed
            foreach (var selectedItem in SelectedViewModels)
            {
                if (selectedItem is LayersItemMapVM)
                {
                    return false;
                }

                LayerDefinition layerDef = (selectedItem as LayersItemLayerVM)?.LayerDefinition;
                if (layerDef == null)
                {
                    return false;
                }

                // The first layer seen fixes the map, and any later layer from another map refuses
                // the drag.
                if (mapId == UIntPtr.Zero)
                {
                    mapId = layerDef.MapId;
                }
                else
                {
                    if (mapId != layerDef.MapId)
                    {
                        return false;
                    }
                }

                if (layerDef.Type == LayerType.Invalid || layerDef.Type == LayerType.ThemeCategory)
                {
                    return false;
                }

                if (layerDef.Type == LayerType.StyleOverride || layerDef.Type == LayerType.LabelOverride)
                {
                    // don't allow copying of overrides
                    if (!LcView.LcController.AllowCopyingOverrides())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Places the drag pointer at the target header's top, measured from the tree, plus an
        /// offset. Groups: over adds the full height when expanded and half when collapsed, below
        /// adds the full height. An override over a Display layer adds half. Other targets add the
        /// full height for over or below, and nothing for above unless the type is Invalid.
        /// Example: a collapsed group 20 high, hovered over, gives +10.
        /// </summary>
        protected override void GiveCustomDragFeedback(TreeViewItem tvi)
        {
            // the basics
            LayersItemLayerVM destItem = tvi?.DataContext as LayersItemLayerVM;

            if (destItem == null)
            {
                return;
            }

            LayerDefinition destLayerDef = destItem.LayerDefinition;

            // turn on glyph before drag completes
            Point location = tvi.TransformToAncestor(this).Transform(new Point(0, 0));
            // The header part gives the row's own height; the whole container would include
            // expanded children.
            FrameworkElement fe = GetHeaderControl(tvi);
            if (fe == null)
            {
                fe = tvi;
            }

            double dblHeight = fe.ActualHeight;

            if (destItem is LayersItemGroupVM)
            {
                if (m_relativePosition == 0)
                {
                    location.Y += (tvi.IsExpanded) ? dblHeight : dblHeight / 2;
                }
                else if (m_relativePosition == 1)
                {
                    location.Y += dblHeight;
                }
            }
            else if (destLayerDef != null && destLayerDef.Type == LayerType.Display && _dragOverrideCount > 0)
            {
                location.Y += dblHeight / 2;
            }
            else if (m_relativePosition >= 0)
            {
                location.Y += dblHeight;
            }
            else
            {
                if (destLayerDef != null && destLayerDef.Type == LayerType.Invalid)
                {
                    location.Y += dblHeight;
                }
            }

            LcView.ShowDragPointer(location);
            return;
        }

        /// <summary>
        /// Returns the template part named PART_Header, or null when tvi is null or the part is not
        /// found, in which case callers use the container itself.
        /// </summary>
        private FrameworkElement GetHeaderControl(Control tvi)
        {
            // if drag over never executes, control never receives a proper template and "FindName" call fails
            return tvi?.Template.FindName("PART_Header", tvi) as FrameworkElement;
        }

        /// <summary>
        /// Hides the pointer, then resolves the drop target. A theme category target is replaced by
        /// its parent layer's definition. The copy and move rules are checked again before the
        /// controller receives the definition and the relative position. Both rule methods ignore
        /// their event argument, so null is fine. The drag state is reset whether or not the drop
        /// was applied.
        /// </summary>
        public override void OnDrop()
        {
            LcView.HideDragPointer();
            LayersItemLayerVM viewModel = m_draggingOverTVI?.DataContext as LayersItemLayerVM;
            LayerDefinition ld = viewModel?.LayerDefinition;
            if (ld != null)
            {
                if (ld.Type == LayerType.ThemeCategory)
                {
                    ld = (GetParent(viewModel) as LayersItemLayerVM)?.LayerDefinition;
                }

                // should not be possible to have a null layerdef unless you're over a folder
                if (ld != null)
                {
                    // can't reorder style overrides, can only copy
                    if (AllowCopyTo(null, m_draggingOverTVI) || AllowMoveTo(null, m_draggingOverTVI))
                    {
                        LcView.LcController.OnDrop(ld, m_relativePosition);
                    }
                } // ignore drop over a folder and between nodes
            }

            m_pendingMouseUpTVI = null;
            m_draggingOverTVI = null;
            m_bIsDragging = false;
        }

        /// <summary>
        /// Picks a custom cursor from the effect: multi-move for more than one selected item,
        /// single-move for one, copy, or none. Whenever a custom cursor exists, default cursors are
        /// turned off and the event is handled. The none case also hides the drop pointer.
        /// </summary>
        private void DragDropFeedbackHandler(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effects == DragDropEffects.Move)
            {
                if (SelectedViewModels != null && SelectedViewModels.Count > 1)
                {
                    // Set custom cursor type
                    if (InputUtility.DragMultiMoveCursor != null)
                    {
                        Mouse.SetCursor(InputUtility.DragMultiMoveCursor);
                        e.UseDefaultCursors = false;
                        e.Handled = true;
                    }
                }
                else if (SelectedViewModels != null && SelectedViewModels.Count == 1 &&
                         InputUtility.DragSingleMoveCursor != null)
                {
                    Mouse.SetCursor(InputUtility.DragSingleMoveCursor);
                    e.UseDefaultCursors = false;
                    e.Handled = true;
                }
            }
            else if (e.Effects == DragDropEffects.Copy)
            {
                if (InputUtility.DragCopyCursor != null)
                {
                    Mouse.SetCursor(InputUtility.DragCopyCursor);
                    e.UseDefaultCursors = false;
                    e.Handled = true;
                }
            }
            else
            {
                if (InputUtility.DragNoneCursor != null)
                {
                    Mouse.SetCursor(InputUtility.DragNoneCursor);
                    e.UseDefaultCursors = false;
                    e.Handled = true;
                }
                LcView.HideDragPointer();
            }
        }

        private void OnDragLeave(object sender, DragEventArgs dragEventArgs)
        {
            // Leaving the tree hides the drop pointer; the drag state itself is not reset here.
            LcView.HideDragPointer();
        }

        /// <summary>
        /// Reacts only to drags that carry a TreeViewItem. Every such drag-over is marked handled,
        /// and the effect is left at None when neither rule allows the drop.
        /// </summary>
        protected override void HandleDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeViewItem)))
            {
                // Should we bother with this extra relative relative calculation?
                if (m_draggingOverTVI != null)
                {
                    if (m_bIsDragging)
                    {
                        // With a header 20 high, y 16 is above 14, so the position is below (1). y
                        // 4 is under 6, so it is above (-1). y 10 stays over (0). When
                        // m_bIsDragging is false, the previous value is kept.
                        m_relativePosition = 0; // 0 means over, 1 means below, -1 means above
                        Point p = e.GetPosition(m_draggingOverTVI);
                        FrameworkElement fe = GetHeaderControl(m_draggingOverTVI);
                        FrameworkElement feHeader = fe ?? m_draggingOverTVI;
                        double dblHeight = feHeader.ActualHeight;
                        if (p.Y > dblHeight * 0.7)
                        {
                            m_relativePosition = 1;
                        }
                        else if (p.Y < dblHeight * 0.3)
                        {
                            m_relativePosition = -1;
                        }
                    }

                    m_draggingOverTVI.BringIntoView();

                    if (m_relativePosition != 0)
                    {
                        // Bring in the direction that you're dragging the node

                        // pass true or false to indicate that we're looking at previous or next
                        // using this boolean instead of prevViewModel != null because prevViewModel might be map 
                        // VM and the map VM will return NULL
                        LayersItemVM currentLayersItemVM = m_draggingOverTVI.DataContext as LayersItemVM;
                        LayersItemVM outMapParentLayersItemVM = null;
                        // A true second argument searches the previous item, matching a drag
                        // toward the top; false searches the next one.
                        LayersItemVM nextParent = LayersVM.FindPreviousNextLayersItem(
                                currentLayersItemVM, (m_relativePosition < 0), LayersVMShared.Instance.Maps, ref outMapParentLayersItemVM);
                        if (nextParent != null)
                        {
                            TreeViewItem tviNextLayersItem = LayersVM.FindTreeViewItem(nextParent,this);
                            if (tviNextLayersItem != null)
                            {
                                tviNextLayersItem.BringIntoView();
                            }
                        }

                        // When the lookup reports a map through its ref argument, that map is
                        // expanded so its items can be reached as drop targets.
                        LayersItemMapVM map = outMapParentLayersItemVM as LayersItemMapVM;
                        if (map != null)
                        {
                            map.IsExpanded = true;
                        }
                    }
                }

                if (m_bIsDragging && m_draggingOverTVI != null)
                {
                    GiveCustomDragFeedback(m_draggingOverTVI);
                }

                // Copy is tested first, so a target that allows both is offered as a copy.
                if (AllowCopyTo(e, m_draggingOverTVI))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else if (AllowMoveTo(e, m_draggingOverTVI))
                {
                    e.Effects = DragDropEffects.Move;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }

                e.Handled = true;
            }
        }

        #endregion
    }
}
