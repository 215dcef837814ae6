/*
 * Shows maps and their layers as a multi-select WPF tree and keeps it in step with the layer model
 * exposed by LcView.LcController. Each TreeViewItem carries its model object in Tag and a node
 * control in Header. Maps are tagged with a MapDefinition; layers, groups, overrides and theme
 * categories are tagged with a LayerDefinition. Most lookups walk the tree and match on those
 * Tags. Full rebuilds go through UpdateList and PopulateMapItem, which turn each map's flat layer
 * list into nested items, while narrower methods refresh, remove or ungroup single items and put
 * discarded items into reuse pools. Expanded state is kept per map in hashtables so a rebuild can
 * restore it, and selection, renaming, keyboard navigation, search filtering and drag-and-drop
 * rules sit on top of the MultiTreeView base.
 */
namespace TeltaTro.MelsaNex.Dialogs {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using TeltaTro.MelsaNex.Controls;
    using TeltaTro.MelsaNex.Interop;
    using TeltaTro.MelsaNex.Literals;
    using TeltaTro.MelsaNex.Models;
    using TeltaTro.Styles;
    using TeltaTro.Styles.MapBasic;
    using TeltaTro.Styles.Thematics;
    using mibase;

    /// <summary>
    /// Tree control implementing ILcLayerContainer. It uses the MultiTreeView base for
    /// m_selectedItems, the click anchors m_tviMostRecentClick and m_tviShiftClickRoot, drag state
    /// and index-based item lookup, and overrides the base hooks to add layer-specific rules.
    /// </summary>
    internal class LcLayerTree : MultiTreeView, ILcLayerContainer {
        /// <summary>
        /// Backing fields for the four name-editing properties below. Write them only through those
        /// properties so the controller's editing flag stays current.
        /// </summary>
        private MapNode _mnEditing;
        private GroupLayerNode _gnEditing;
        private LayerNode _lnEditing;
        private ThemeNode _tnEditing;
        /// <summary>
        /// Set by a right mouse-up that arrives while the focus timer is running, so the context
        /// menu opens only after FocusChangedTimeElapsed has moved focus.
        /// </summary>
        private bool m_bShowContextMenuAfterTimer;
        /// <summary>
        /// Element that FocusChangedTimeElapsed will focus. OnSelectionChanged and OnDoubleClick
        /// clear it to cancel a pending focus move.
        /// </summary>
        private IInputElement m_focusElement;
        /// <summary>
        /// True while UpdateList rebuilds the items, so RecordExpandedState ignores the expand and
        /// collapse events that the rebuild itself raises.
        /// </summary>
        private bool m_bIgnoreCollapsedEvents;
        private ScrollViewer m_scrollViewer;
        /// <summary>
        /// Counts of the selected items by kind, taken by BeginningDragDrop at the start of each
        /// drag and read by the drop rules. Overrides are style and label overrides; anything that
        /// is not a group, theme or override counts as a layer.
        /// </summary>
        private Int32 m_dragLayerCount;
        private Int32 m_dragThemeCount;
        private Int32 m_dragGroupCount;
        private Int32 m_dragOverrideCount;
        private bool m_showLayerTypeIcons;
        private bool m_showFriendlyNames;
        private bool m_readFriendlyNameFromTabFile;
        /// <summary>
        /// Set through LcView. Most methods dereference it and its LcController without a null
        /// check, so it must be assigned before the tree is populated or clicked.
        /// </summary>
        private ILcView m_view;

        /// <summary>
        /// Each of these four properties tells the controller, after every assignment, whether any
        /// name edit is in progress. The field is written first so IsItemEditing already sees the
        /// new value.
        /// </summary>
        private MapNode m_mnEditing {
            get {
                return _mnEditing;
            }

            set {
                _mnEditing = value;
                LcView.LcController.SetIsViewEditing(IsItemEditing);
            }
        }

        private GroupLayerNode m_gnEditing {
            get {
                return _gnEditing;
            }

            set {
                _gnEditing = value;
                LcView.LcController.SetIsViewEditing(IsItemEditing);
            }
        }

        private LayerNode m_lnEditing {
            get {
                return _lnEditing;
            }

            set {
                _lnEditing = value;
                LcView.LcController.SetIsViewEditing(IsItemEditing);
            }
        }

        private ThemeNode m_tnEditing {
            get {
                return _tnEditing;
            }

            set {
                _tnEditing = value;
                LcView.LcController.SetIsViewEditing(IsItemEditing);
            }
        }

        /// <summary>
        /// Each entry is a list of header types that may be selected together.
        /// AllowSelectionExtension accepts a selection mixing header types only if every type in it
        /// appears in one entry.
        /// </summary>
        private ArrayList m_selectionScenarios = new ArrayList();
        /// <summary>
        /// Initial tooltip delay in milliseconds, applied to each layer, group and theme node in
        /// PopulateMapItem.
        /// </summary>
        private Int32 m_toolTipShowDelay = 800;
        private MapDisplayCriteria m_mapDisplayCriteria = MapDisplayCriteria.CollapseInactiveMaps;
        private ItemIdComparer itemIdComparer = new ItemIdComparer();
        /// <summary>
        /// Delays keyboard focus changes by one 5 ms tick. See SetFocusAfterDelay.
        /// </summary>
        private DispatcherTimer m_focusTimer = new DispatcherTimer();
        /// <summary>
        /// Map id to an ArrayList of the titles of expanded groups. PopulateMapItem reads it to
        /// restore group expansion after a rebuild.
        /// </summary>
        private Hashtable m_htExpanded = new Hashtable();
        /// <summary>
        /// Map id to an ArrayList of the ids of expanded theme layers that show legend rows.
        /// </summary>
        private Hashtable _htExpandedThemes = new Hashtable();
        /// <summary>
        /// Map of the selected layers at drag start. AllowMoveTo accepts only targets in this map.
        /// </summary>
        private UIntPtr m_dragSourceMapId = UIntPtr.Zero;
        /// <summary>
        /// Ids of the groups being dragged, so that a group cannot be dropped onto itself.
        /// </summary>
        private ArrayList m_dragGroupIDs = new ArrayList();

        /// <summary>
        /// Registers the single selection scenario, in which layer and theme headers may be mixed,
        /// and hooks mouse-up, scroll and drag feedback. Both timers use a 5 ms interval, so their
        /// work runs on a later dispatcher pass.
        /// </summary>
        public LcLayerTree() {
            var listTypesInScenario = new ArrayList();
            listTypesInScenario.Add(typeof(LayerNode));
            listTypesInScenario.Add(typeof(ThemeNode));
            this.m_selectionScenarios.Add(listTypesInScenario);
            this.MouseUp += LcLayerTree_MouseUp;
            // ScrollChangedEvent is a routed event raised by the inner ScrollViewer, so it is
            // caught here with AddHandler.
            this.AddHandler(ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(ScrollViewer_ScrollChanged));
            this.m_timer.Interval = TimeSpan.FromMilliseconds(5);
            this.m_focusTimer.Interval = TimeSpan.FromMilliseconds(5);

            this.GiveFeedback += LcLayerTree_GiveFeedback;
        }

        /// <summary>
        /// Replaces the system drag cursor. A move gets the multi-item or single-item move cursor
        /// depending on the selection count, a copy gets the copy cursor, and anything else gets
        /// the no-drop cursor. The default cursors stay in use when the matching custom cursor is
        /// null, or when a move has an empty selection.
        /// </summary>
        void LcLayerTree_GiveFeedback(object sender, GiveFeedbackEventArgs e) {
            if (e.Effects == DragDropEffects.Move) {
                if (m_selectedItems != null && m_selectedItems.Count > 1) {
                    if (InputUtility.DragMultiMoveCursor != null) {
                        Mouse.SetCursor(InputUtility.DragMultiMoveCursor);

                        e.UseDefaultCursors = false;
                        e.Handled = true;
                    }
                } else if (m_selectedItems != null && m_selectedItems.Count == 1) {
                    if (InputUtility.DragSingleMoveCursor != null) {
                        Mouse.SetCursor(InputUtility.DragSingleMoveCursor);

                        e.UseDefaultCursors = false;
                        e.Handled = true;
                    }
                }
            }
            else if (e.Effects == DragDropEffects.Copy) {
                if (InputUtility.DragCopyCursor != null) {
                    Mouse.SetCursor(InputUtility.DragCopyCursor);

                    e.UseDefaultCursors = false;
                    e.Handled = true;
                }
            }
            else {
                if (InputUtility.DragNoneCursor != null) {
                    Mouse.SetCursor(InputUtility.DragNoneCursor);

                    e.UseDefaultCursors = false;
                    e.Handled = true;
                }

                // When no drop is possible, the insertion marker drawn by GiveCustomDragFeedback
                // is hidden as well.
                m_view.HideDragPointer();
            }
        }

        /// <summary>
        /// Exposes the base class's live list, not a copy. Callers that deselect while iterating
        /// must copy it first, as ClearSelection does.
        /// </summary>
        public List<TreeViewItem> TreeViewSelectionCollection {
            get {
                return this.m_selectedItems;
            }
        }

        /// <summary>
        /// The inner ScrollViewer is found by a visual-tree search on first use and cached after
        /// that; it stays null until the template has produced one.
        /// </summary>
        public ScrollViewer ScrollViewer {
            get {
                if (this.m_scrollViewer == null) {
                    this.m_scrollViewer = VisualTreeHelperEx.FindVisualChildByType<ScrollViewer>(this);
                }

                return this.m_scrollViewer;
            }
        }

        public MapDisplayCriteria MapDisplayCriteria {
            set {
                m_mapDisplayCriteria = value;
            }

            get {
                return m_mapDisplayCriteria;
            }
        }

        public bool ShowLayerTypeIcons {
            set {
                m_showLayerTypeIcons = value;
            }

            get {
                return m_showLayerTypeIcons;
            }
        }

        public bool ShowFriendlyNames {
            set {
                m_showFriendlyNames = value;
            }

            get {
                return m_showFriendlyNames;
            }
        }

        public bool ReadFriendlyNamesFromTabFile {
            set {
                m_readFriendlyNameFromTabFile = value;
            }

            get {
                return m_readFriendlyNameFromTabFile;
            }
        }

        /// <summary>
        /// Builds one ItemId per selected item whose Tag is still set, using the map id alone for
        /// maps. For layers it climbs the Parent chain to the nearest item tagged with a
        /// MapDefinition, passing over any enclosing groups and display or theme layers on the way.
        /// </summary>
        public List<ItemId> SelectionCollection {
            get {
                // This is used to get specific details about the selected items even after leaving the tree (ie. from the Properties tool button)
                List<ItemId> itemIdList = new List<ItemId>();

                foreach (TreeViewItem tvi in this.m_selectedItems) {
                    ItemId itemId = null;

                    Object obj = tvi.Header;

                    if (obj is MapNode) {
                        MapDefinition mapDef = tvi.Tag as MapDefinition;

                        if (mapDef != null) {
                            itemId = new ItemId(mapDef.Id);
                        }
                    } else {
                        LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                        if (layerDef != null) {
                            MapDefinition mapDef = null;
                            TreeViewItem tviMap = tvi;

                            while (mapDef == null) {
                                tviMap = tviMap.Parent as TreeViewItem;

                                if (tviMap != null) {
                                    mapDef = tviMap.Tag as MapDefinition;

                                    if (mapDef != null) {
                                        // The shape of the ItemId depends on the layer type.
                                        // Groups put their id in the group slot with layer 0.
                                        // Overrides and theme categories are keyed under their
                                        // parent layer. Any other layer uses its own id with group
                                        // 0.
                                        if (layerDef.Type == LayerType.Group) {
                                            itemId = new ItemId(mapDef.Id, 0 /* layerId */, layerDef.Id);
                                        } else if (layerDef.Type == LayerType.LabelOverride) {
                                            itemId = new ItemId(mapDef.Id, layerDef.ParentLayer, layerDef.Id, true /* labelOverride */);
                                        } else if (layerDef.Type == LayerType.StyleOverride) {
                                            itemId = new ItemId(mapDef.Id, layerDef.ParentLayer, layerDef.Id, false /* styleOverride */);
                                        } else if (layerDef.Type == LayerType.ThemeCategory) {
                                            itemId = new ItemId(mapDef.Id, layerDef.ParentLayer, true, layerDef.Id, layerDef.DisplayId);
                                        } else {
                                            itemId = new ItemId(mapDef.Id, layerDef.Id, 0 /* groupId */);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (itemId != null) {
                        itemIdList.Add(itemId);
                    }
                }

                // Sorted with ItemIdComparer, so the order does not depend on the order of entries
                // in m_selectedItems.
                itemIdList.Sort(this.itemIdComparer);

                return itemIdList;
            }
        }

        /// <summary>
        /// True while a map, group, layer or theme node has a name edit open through EditItemName
        /// and OnSelectionChanged has not yet ended it.
        /// </summary>
        public bool IsItemEditing {
            get {
                return ((m_mnEditing != null) || (m_gnEditing != null) || (m_lnEditing != null) || (m_tnEditing != null));
            }
        }

        // An editing session has ended
        public void UpdateList() {
            this.UpdateList(true);
        }

        // An editing session has ended
        public void UpdateList(bool bPreserveManuallyExpandedOrCollapsedMaps) {
            // Rebuilds around the view's active window, then updates automatic redraw, which
            // depends on whether any map remains.
            this.UpdateList(this.LcView.ActiveWindowID, bPreserveManuallyExpandedOrCollapsedMaps);
            this.UpdateAutoRedrawEnabled();
        }

        /// <summary>
        /// Automatic redraw is on only while the controller reports at least one map. A null
        /// controller, view info or map list turns it off.
        /// </summary>
        private void UpdateAutoRedrawEnabled() {
            if ((this.LcView.LcController != null) && (this.LcView.LcController.ViewInfo != null) && (this.LcView.LcController.ViewInfo.Maps != null) && 
                (this.LcView.LcController.ViewInfo.Maps.Count > 0)) {
                this.LcView.IsAutomaticRedrawEnabled = true;
            } else {
                this.LcView.IsAutomaticRedrawEnabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from the controller's map list. The order is: editing state and
        /// the shift-click anchor are reset; manual expansion choices are captured while the old
        /// items still exist; Tags are cleared and the selection dropped; the old items are
        /// recycled; then one map item is created for each map that is shown.
        /// </summary>
        private void UpdateList(UIntPtr activeMapID, bool bPreserveManuallyExpandedOrCollapsedMaps) {
            m_mnEditing = null;
            m_gnEditing = null;
            m_lnEditing = null;
            m_tnEditing = null;
            m_tviShiftClickRoot = null;

            // Expand and collapse events raised while maps are created and expanded below must not
            // overwrite the recorded state, which PopulateMapItem is reading.
            m_bIgnoreCollapsedEvents = true;

            TeltaTro.MelsaNex.Collections.PropertyCollection<MapDefinition> mapList = null;
            bool bNeedsLayers = false;

            if ((this.LcView != null) && (this.LcView.LcController != null) && (this.LcView.LcController.ViewInfo != null)) {
                mapList = this.LcView.LcController.ViewInfo.Maps;
                bNeedsLayers = (mapList != null) && (mapList.Count > 0);
            }

            List<UIntPtr> manuallyExpandedOrCollapsedMaps = null;

            // Captured before ClearItemsForReuse empties Items, because the old IsExpanded values
            // are the only record of what the user changed.
            if (bPreserveManuallyExpandedOrCollapsedMaps & bNeedsLayers) {
                manuallyExpandedOrCollapsedMaps = GetManuallyExpandedOrCollapsedMapIds(Items);
            }

            // Clear the Tags of the existing items immediately (so when they get deselected and the selection changes they don't Fail because they are still referencing the view model)
            ClearTags(Items);

            // The selection is emptied directly rather than through DeselectItem. The Tags are
            // already null, so there is no model object left to update, and OnSelectionChanged
            // then reports the empty selection.
            if (this.m_selectedItems.Count > 0) {
                this.m_selectedItems.Clear();
                m_view.StatusText = "";
                OnSelectionChanged();
            }

            ClearItemsForReuse(Items);
            Items.Clear();

            if (bNeedsLayers) {
                // Populate the list
                foreach (MapDefinition map in mapList) {
                    if (this.LcView.LcController.ShouldViewShowMap(map.Id)) {
                        // CollapseInactiveMaps and ShowAll show every map the controller allows.
                        // HideInactiveMaps shows only the active map, or every map when
                        // activeMapID is zero.
                        if ((m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps) || (m_mapDisplayCriteria == MapDisplayCriteria.ShowAll) ||
                            (activeMapID == UIntPtr.Zero)   // display this map if there is no active map
                            || (activeMapID == map.Id)) // display ONLY the active map if we ARE in HideInactiveMaps or CollapseInactiveMaps
                        {
                            TreeViewItem tviMap = this.CreateMapItem(map);
                            bool bIsExpanded = false;

                            // Example in CollapseInactiveMaps with maps A (active), B and C, where
                            // B had been expanded by hand: A is expanded because it is active, B
                            // stays expanded from the captured list, and C is collapsed. In
                            // ShowAll a captured map is one the user collapsed, so it stays
                            // collapsed and the others expand. HideInactiveMaps always expands.
                            if (m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps) {
                                if (bPreserveManuallyExpandedOrCollapsedMaps && manuallyExpandedOrCollapsedMaps != null && manuallyExpandedOrCollapsedMaps.Contains(map.Id)) {
                                    bIsExpanded = true;
                                } else {
                                    bIsExpanded = (activeMapID == map.Id);
                                }
                            } else if (m_mapDisplayCriteria == MapDisplayCriteria.ShowAll) {
                                if (!bPreserveManuallyExpandedOrCollapsedMaps || manuallyExpandedOrCollapsedMaps == null || !manuallyExpandedOrCollapsedMaps.Contains(map.Id)) {
                                    bIsExpanded = true;
                                }
                            } else {
                                bIsExpanded = true;
                            }

                            tviMap.IsExpanded = bIsExpanded;

                            // Only the active map's header is bold.
                            if (activeMapID == map.Id) {
                                MapNode mapNode = tviMap.Header as MapNode;
                                if (mapNode != null) {
                                    mapNode.IsBold = true;
                                }
                            }

                            Items.Add(tviMap);
                        }
                    }
                }
            }

            // The most recent click pointed into the discarded items, so it is reset.
            m_tviMostRecentClick = null;

            m_bIgnoreCollapsedEvents = false;

            // Takes a fresh snapshot of every map's expanded groups and themes now that expand and
            // collapse events are recorded again.
            RecordExpandedState(UIntPtr.Zero);
        }

        /// <summary>
        /// Changes only the header text of the first top-level item whose MapDefinition has the
        /// given id. An unknown id does nothing.
        /// </summary>
        public void UpdateMapTitle(UIntPtr mapId, String mapName) {
            // Find the map
            foreach (TreeViewItem tviMap in Items) {
                MapDefinition mapDef = tviMap.Tag as MapDefinition;

                if (mapDef != null) {
                    if (mapDef.Id == mapId) {
                        MapNode mapNode = tviMap.Header as MapNode;
                        if (mapNode != null) {
                            mapNode.SetText(mapName);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same search as UpdateMapTitle, updating the selectable-labels check on the map header
        /// instead.
        /// </summary>
        public void UpdateMapSelectableLabels(UIntPtr mapId, bool bSelectableLabels) {
            // Find the map
            foreach (TreeViewItem tviMap in Items) {
                MapDefinition mapDef = tviMap.Tag as MapDefinition;

                if (mapDef != null) {
                    if (mapDef.Id == mapId) {
                        MapNode mapNode = tviMap.Header as MapNode;
                        if (mapNode != null) {
                            mapNode.SetSelectableLabelsChecked(bSelectableLabels);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first matching item found depth-first from the maps: one whose
        /// LayerDefinition has the given map id and id. bIsGroup picks between the group and the
        /// non-group item with that id, and theme categories are never matched.
        /// </summary>
        public void RemoveLayerItem(UIntPtr mapId, Int32 layerId, bool bIsGroup) {
            this.RemoveLayerItem(this.Items, mapId, layerId, bIsGroup);
        }

        /// <summary>
        /// Returns true once an item has been removed, so each recursive caller stops at the first
        /// match.
        /// </summary>
        private bool RemoveLayerItem(ItemCollection items, UIntPtr mapId, Int32 layerId, Boolean bIsGroup) {
            bool bFound = false;

            if (items != null) {
                foreach (TreeViewItem tvi in items) {
                    LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                    if ((layerDef != null) && (layerDef.MapId == mapId) && (layerDef.Id == layerId) && (layerDef.Type != LayerType.ThemeCategory) &&
                       ((bIsGroup && (layerDef.Type == LayerType.Group)) || (!bIsGroup && (layerDef.Type != LayerType.Group)))
                    ) {
                        // Theme category children are deselected here because ClearTVIReferences
                        // only walks into override children.
                        if ((tvi.Items != null) && (layerDef.Type == LayerType.Theme)) {
                            foreach (TreeViewItem tviTheme in tvi.Items) {
                                DeselectItem(tviTheme);
                            }
                        }

                        // The Tag is cleared before removal so that anything still holding the
                        // item finds no model object.
                        tvi.Tag = null;
                        ClearTVIReferences(tvi);

                        items.Remove(tvi);
                        bFound = true;
                        break;
                    }

                    // Don't search inside display/gridline layers as they can contain sub-layers for the style or label overrides
                    if ((layerDef == null) || ((layerDef.Type != LayerType.Display) && (layerDef.Type != LayerType.Gridline))) {
                        if ((tvi.Items != null) && (tvi.Items.Count > 0)) {
                            if (RemoveLayerItem(tvi.Items, mapId, layerId, bIsGroup)) {
                                bFound = true;
                                break;
                            }
                        }
                    }
                }
            }

            return bFound;
        }

        /// <summary>
        /// Replaces a group with its children at the same place in the tree. The search starts at
        /// the maps and goes through every level.
        /// </summary>
        public void UngroupLayerItem(UIntPtr mapId, Int32 layerId) {
            this.UngroupLayerItem(this.Items, mapId, layerId);
        }

        /// <summary>
        /// Finds the group with the given map and id, depth-first, and replaces it in its parent's
        /// collection with its own children in their original order. Returns true when found so the
        /// recursion stops.
        /// </summary>
        private bool UngroupLayerItem(ItemCollection items, UIntPtr mapId, Int32 groupId) {
            bool bFound = false;

            if (items != null) {
                for (int i = 0; i < items.Count; i++) {
                    TreeViewItem tviGroup = items[i] as TreeViewItem;

                    if (tviGroup != null) {
                        LayerDefinition layerDef = tviGroup.Tag as LayerDefinition;

                        if ((layerDef != null) && (layerDef.Type == LayerType.Group) && (layerDef.MapId == mapId) && (layerDef.Id == groupId)) {
                            int insertAt = i;

                            // Take the items out of the group and into the map level
                            for (int j = (tviGroup.Items.Count - 1); j >= 0; j--) {
                                TreeViewItem tviChildLayer = tviGroup.Items[j] as TreeViewItem;
                                if (tviChildLayer != null) {
                                    tviGroup.Items.Remove(tviChildLayer);

                                    // Insert it after the group (so that the group will eventually be on the bottom of this group of layers)
                                    items.Insert(insertAt, tviChildLayer);
                                    LayerDefinition childLayerDef = tviChildLayer.Tag as LayerDefinition;
                                    if (childLayerDef != null) {
                                        // All child layers are no longer within a group, they have been moved to the map node:
                                        childLayerDef.ParentGroup = layerDef.ParentGroup;
                                    }
                                }
                            }

                            // The group item is detached from its model and from the selection and
                            // anchors before it leaves the tree.
                            tviGroup.Tag = null;
                            ClearTVIReferences(tviGroup);
                            items.Remove(tviGroup);
                            bFound = true;
                            break;
                        }

                        if ((tviGroup.Items != null) && (tviGroup.Items.Count > 0)) {
                            if (UngroupLayerItem(tviGroup.Items, mapId, groupId)) {
                                bFound = true;
                                break;
                            }
                        }
                    }
                }
            }

            return bFound;
        }

        /// <summary>
        /// Drops an item that is about to leave the tree from the selection and from both click
        /// anchors. It recurses only into style and label override children; other descendants,
        /// such as theme categories, are not visited.
        /// </summary>
        private void ClearTVIReferences(TreeViewItem tvi) {
            if (m_selectedItems.Contains(tvi)) {
                m_selectedItems.Remove(tvi);
            }

            if (m_tviMostRecentClick == tvi) {
                m_tviMostRecentClick = null;
            }

            if (m_tviShiftClickRoot == tvi) {
                m_tviShiftClickRoot = null;
            }

            if (tvi.Items != null) {
                foreach (TreeViewItem tviSub in tvi.Items) {
                    LayerDefinition layerDef = tviSub.Tag as LayerDefinition;

                    if (layerDef != null) {
                        if ((layerDef.Type == LayerType.StyleOverride || layerDef.Type == LayerType.LabelOverride)) {
                            ClearTVIReferences(tviSub);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the top-level item of the given map after clearing its Tags and references and
        /// moving its descendants into the reuse pools. An unknown id does nothing.
        /// </summary>
        public void RemoveMapItem(UIntPtr mapId) {
            // Find map item
            foreach (TreeViewItem tvi in Items) {
                MapDefinition mapDef = tvi.Tag as MapDefinition;

                if (mapDef != null) {
                    if (mapDef.Id == mapId) {
                        // Clear the tag immediately (so that it doesn't get confused if it ends up in recycled controls)
                        tvi.Tag = null;

                        // Clear all the tags of the child items of this map too (so they don't get confused as Fail()'s happen with it talking to the view model)
                        ClearTags(tvi.Items);

                        ClearTVIReferences(tvi);
                        ClearItemsForReuse(tvi.Items);
                        Items.Remove(tvi);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ids of maps whose expanded state differs from the mode's default. In
        /// CollapseInactiveMaps these are the expanded maps, in ShowAll the collapsed ones, and in
        /// HideInactiveMaps there are none.
        /// </summary>
        private List<UIntPtr> GetManuallyExpandedOrCollapsedMapIds(ItemCollection items) {
            List<UIntPtr> collapsedMapIds = new List<UIntPtr>();

            if ((items != null) && (items.Count > 0)) {
                foreach (TreeViewItem tviMap in items) {
                    MapDefinition mapDef = tviMap.Tag as MapDefinition;

                    if (mapDef != null) {
                        if (m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps) {
                            // In the "Inactive Maps Collapsed" mode: If it IS expanded, they expanded it...

                            if (tviMap.IsExpanded) {
                                collapsedMapIds.Add(mapDef.Id);
                            }
                        } else if (m_mapDisplayCriteria == MapDisplayCriteria.ShowAll) {
                            // In the "All Maps Expanded" mode: If it IS NOT expanded, they collapsed it...

                            if (!tviMap.IsExpanded) {
                                collapsedMapIds.Add(mapDef.Id);
                            }
                        }
                    }
                }
            }

            return collapsedMapIds;
        }

        /// <summary>
        /// Clears Tag on every item at every depth, children before their parent.
        /// </summary>
        private void ClearTags(ItemCollection items) {
            if ((items != null) && (items.Count > 0)) {
                foreach (TreeViewItem tviMap in items) {
                    if ((tviMap.Items != null) && (tviMap.Items.Count > 0)) {
                        ClearTags(tviMap.Items);
                    }

                    tviMap.Tag = null;
                }
            }
        }

        /// <summary>
        /// With a zero map id, both tables are emptied and every map is recorded again. With a map
        /// id, only that map's entries are replaced. A map with nothing expanded loses its entry,
        /// so PopulateMapItem marks none of its groups or themes as expanded from the table.
        /// Nothing is recorded while m_bIgnoreCollapsedEvents is set.
        /// </summary>
        void RecordExpandedState(UIntPtr mapId) {
            if (!m_bIgnoreCollapsedEvents) {
                if (mapId == UIntPtr.Zero) {
                    m_htExpanded.Clear();
                    this._htExpandedThemes.Clear();
                }

                // Go through each map item
                foreach (TreeViewItem tviMap in Items) {
                    MapDefinition mapDef = tviMap.Tag as MapDefinition;

                    if (mapDef != null) {
                        // If all, or this particular one, record its expanded state
                        if ((mapId == UIntPtr.Zero) || (mapId == mapDef.Id)) {
                            // Record each expanded group:
                            ArrayList expandedGroups = new ArrayList();
                            GetExpandedGroups(tviMap.Items, expandedGroups);
                            if (expandedGroups.Count > 0) {
                                this.m_htExpanded[mapDef.Id] = expandedGroups;
                            } else {
                                this.m_htExpanded.Remove(mapDef.Id);
                            }

                            ArrayList expandedThemes = new ArrayList();
                            GetExpandedThemes(tviMap.Items, expandedThemes);
                            if (expandedThemes.Count > 0) {
                                this._htExpandedThemes[mapDef.Id] = expandedThemes;
                            } else {
                                this._htExpandedThemes.Remove(mapDef.Id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the titles of expanded groups, descending only through expanded groups, so a
        /// group expanded inside a collapsed parent is not recorded. Titles are the key, so two
        /// groups with the same title in one map share one entry and are both restored as expanded.
        /// </summary>
        private void GetExpandedGroups(ItemCollection items, ArrayList groupNames) {
            foreach (TreeViewItem tvi in items) {
                if ((tvi.Header is GroupLayerNode) && (tvi.IsExpanded)) {
                    LayerDefinition ldef = tvi.Tag as LayerDefinition;

                    if (ldef != null) {
                        if (ldef.Type == LayerType.Group) {
                            if (!groupNames.Contains(ldef.Title.Value)) {
                                groupNames.Add(ldef.Title.Value);
                            }
                        }
                    }

                    GetExpandedGroups(tvi.Items, groupNames);
                }
            }
        }

        /// <summary>
        /// Collects the ids of expanded theme layers that show legend rows, descending through
        /// every group whether it is expanded or not.
        /// </summary>
        private void GetExpandedThemes(ItemCollection items, ArrayList themeIdNums) {
            foreach (TreeViewItem tvi in items) {
                if ((tvi.Header is ThemeNode) && (tvi.IsExpanded)) {
                    LayerDefinition ldef = tvi.Tag as LayerDefinition;
                    if (ldef == null || !LayerShowsLegendRows(ldef)) {
                        continue;
                    }

                    if (!themeIdNums.Contains(ldef.Id)) {
                        themeIdNums.Add(ldef.Id);
                    }
                }

                if (tvi.Header is GroupLayerNode) {
                    GetExpandedThemes(tvi.Items, themeIdNums);
                }
            }
        }

        #region List editing

        // Used to update the entire list (dialog or some properties changed) where there will be new objects to replace those existing
        public void UpdateList(MapDefinition map, bool handlingLayerAdded = false) {
            TreeViewItem tviMap = FindTreeViewItem(map);

            if (tviMap != null) {
                // Clear the tags of existing items first so that they don't mistakenly respond to updates while we are refreshing them
                ClearTags(tviMap.Items);

                ClearSelection();
                m_tviMostRecentClick = null;
                m_tviShiftClickRoot = null;

                ClearItemsForReuse(tviMap.Items);
                tviMap.Items.Clear();

                PopulateMapItem(tviMap, map);
            }
        }

        /// <summary>
        /// Appends a map item, expanded and bold, and records its expanded state. In
        /// CollapseInactiveMaps any existing selection and the click anchors are dropped first. The
        /// headers of the other maps are not touched here.
        /// </summary>
        public void AddNewMap(MapDefinition map) {

            // This is an addition so there shouldn't be items already in the list
            m_mnEditing = null;
            m_gnEditing = null;
            m_lnEditing = null;
            m_tnEditing = null;

            if (m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps && m_selectedItems.Count > 0) {
                m_tviShiftClickRoot = null;
                m_tviMostRecentClick = null;
                ClearSelection();
            }

            TreeViewItem tviMap = CreateMapItem(map);

            if (tviMap != null) {
                tviMap.IsExpanded = true;

                MapNode mapNode = tviMap.Header as MapNode;

                if (mapNode != null) {
                    mapNode.IsBold = true;
                }

                Items.Add(tviMap);

                RecordExpandedState(map.Id);
            }
        }

        /// <summary>
        /// Refreshes the given non-group layers of a map in place, including their theme rows and
        /// style samples.
        /// </summary>
        public void UpdateList(MapDefinition map, params Int32[] itemIDs) {
            this.UpdateListEx(map, true, true, itemIDs);
        }

        /// <summary>
        /// Refreshes each listed layer id of the map in place through RefreshItemView, then
        /// recomputes the remove-layer and visibility-toggle state for it. Ids that are not found,
        /// group ids included, are skipped, because GetChildByLayerId matches non-group layers
        /// only.
        /// </summary>
        public void UpdateListEx(MapDefinition map, Boolean refreshThemeItems, Boolean refreshStyleSample, params Int32[] itemIDs) {
            if (map == null)
                return;

            TreeViewItem tviMap = FindTreeViewItem(map);

            if (tviMap != null) {
                foreach (Int32 itemId in itemIDs) {
                    TreeViewItem tviLayer = GetChildByLayerId(tviMap.Items, itemId);

                    if (tviLayer != null) {
                        RefreshItemView(tviLayer, refreshThemeItems, refreshStyleSample);
                        UpdateTableChangesToLCView(tviLayer);
                    }
                }
            }
        }

        /// <summary>
        /// For each listed group id, copies the model's visible flag and name into the group's
        /// header. Unknown ids are skipped.
        /// </summary>
        public void UpdateGroup(MapDefinition map, params Int32[] itemIDs) {
            if (map == null)
                return;

            TreeViewItem tviMap = FindTreeViewItem(map);

            if (tviMap != null) {
                foreach (Int32 itemId in itemIDs) {
                    TreeViewItem tviLayer = GetLayerByGroupId(tviMap.Items, itemId);

                    if (tviLayer != null) {
                        ILcItem lcItem = tviLayer.Tag as ILcItem;
                        ZoomLayeredNode zln = tviLayer.Header as ZoomLayeredNode;

                        if ((lcItem != null) && (zln != null)) {
                            {
                                LayerDefinition lDef = lcItem as LayerDefinition;
                                if (lDef != null) {
                                    zln.SetVisibleChecked(lDef.Visible.Value);
                                    zln.SetText(lDef.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for a non-group layer by id, descending only into groups. Overrides
        /// under display layers and theme categories are not searched, and the first match wins.
        /// </summary>
        private TreeViewItem GetChildByLayerId(ItemCollection items, Int32 i) {
            foreach (TreeViewItem tvi in items) {
                LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                if (layerDef != null) {
                    if (layerDef.Type != LayerType.Group) {
                        if (layerDef.Id == i) {
                            return tvi;
                        }
                    } else {
                        TreeViewItem tviChild = GetChildByLayerId(tvi.Items, i);

                        if (tviChild != null) {
                            return tviChild;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search for a group by id, descending only into groups. The first match wins.
        /// </summary>
        private TreeViewItem GetLayerByGroupId(ItemCollection items, Int32 i) {
            foreach (TreeViewItem tvi in items) {
                LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                if (layerDef != null) {
                    if (layerDef.Type == LayerType.Group) {
                        if (layerDef.Id == i) {
                            return tvi;
                        } else {
                            TreeViewItem tviChild = GetLayerByGroupId(tvi.Items, i);

                            if (tviChild != null) {
                                return tviChild;
                            }
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Must be set before any population or input handling, since most methods use
        /// LcView.LcController without a null check.
        /// </summary>
        public ILcView LcView {
            set {
                m_view = value;
            }
            get {
                return m_view;
            }
        }
        #endregion

        #region ILcLayerContainer Members
        // used for only toggling selectability when clicking the checkbox
        public void ToggleItemSelectedState(FrameworkElement fe) {
            TreeViewItem tvi = FindTreeViewItem(this.Items, fe);

            if (tvi != null) {
                // The item is found by reference equality between its Header and fe, anywhere in
                // the tree. It becomes the most recent click but not the shift-click anchor.
                m_tviMostRecentClick = tvi;
                this.ToggleSelectedState(tvi);
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Extends the selection through the base class's shift-click handling from the item whose
        /// header is fe, then reports the change. A header not in the tree does nothing.
        /// </summary>
        public void ShiftClickItem(FrameworkElement fe) {
            TreeViewItem tvi = FindTreeViewItem(this.Items, fe);

            if (tvi != null) {
                HandleShiftClick(tvi);
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// False when fe is not the header of any item in the tree.
        /// </summary>
        public Boolean IsItemSelected(FrameworkElement fe) {
            Boolean bSelected = false;

            TreeViewItem tvi = FindTreeViewItem(this.Items, fe);

            if (tvi != null) {
                bSelected = m_selectedItems.Contains(tvi);
            }

            return bSelected;
        }

        public void ClearSelection() {
            ClearSelection(true);
        }

        public void ClearSelection(bool bFireOnLayerSelectionChange) {
            Boolean bSelectionChanged = false;

            // The selection is copied first because each DeselectItem call can remove entries from
            // the list being enumerated.
            ArrayList itemsToClear = new ArrayList();

            foreach (TreeViewItem tvi in TreeViewSelectionCollection) {
                itemsToClear.Add(tvi);
            }

            foreach (Object oItem in itemsToClear) {
                TreeViewItem tvi = oItem as TreeViewItem;

                if (tvi != null) {
                    DeselectItem(tvi);
                    bSelectionChanged = true;
                }
            }

            // The change is reported only if something was selected, and the caller can suppress
            // it.
            if (bSelectionChanged && bFireOnLayerSelectionChange) {
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Replaces the selection with num consecutive children of a group, starting at the 1-based
        /// offset. Offset 0 counts as 1, and indices beyond the group are skipped. Example: groupId
        /// 5, offset 2 and num 3 select the children at indices 1, 2 and 3 of group 5.
        /// </summary>
        public void SelectGroupMembers(MapDefinition mapDef, Int32 groupId, Int32 offset, Int32 num) {
            if (offset == 0) {
                offset = 1;
            }

            foreach (TreeViewItem tviMap in Items) {
                if (tviMap.Tag == mapDef) {
                    ClearSelection();

                    TreeViewItem tviGroup = null;

                    // Handle the case where groupId is 0, this means all nodes at or below the map node, so simply use tviMap
                    if (groupId == 0) {
                        tviGroup = tviMap;
                        // At the map level the offset is shifted by one more, so offset 1 starts
                        // at the map's second child. Offset 0 with num 2 becomes offset 2 and
                        // selects indices 1 and 2.
                        offset++;
                    }
                    else {
                        tviGroup = GetLayerItemById(tviMap.Items, 0, groupId, false);
                    }

                    if (tviGroup == null) {
                        break;
                    }

                    for (int i = 0; i < num; i++) {
                        int index = i + offset - 1;
                        if ((index >= 0) && (tviGroup.Items.Count > index)) {
                            TreeViewItem tviLayer = tviGroup.Items[index] as TreeViewItem;

                            if (tviLayer != null) {
                                LayerDefinition layerDef = tviLayer.Tag as LayerDefinition;

                                if (layerDef != null) {
                                    // Groups are selected by group id and other layers by layer
                                    // id. Nothing is cleared, items are brought into view and
                                    // nothing is expanded. Each SelectItem call also fires
                                    // OnSelectionChanged.
                                    if (layerDef.Type == LayerType.Group) {
                                        SelectItem(mapDef, 0, layerDef.Id, false, true, false);
                                    } else {
                                        SelectItem(mapDef, layerDef.Id, 0, false, true, false);
                                    }
                                }
                            }
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Selects the group groupNum in the given map when groupNum is positive, otherwise the
        /// layer layerNum. The change is reported even when the map or item is not found.
        /// </summary>
        public void SelectItem(MapDefinition mapDef, Int32 layerNum, Int32 groupNum, bool bClearSelection, bool bringIntoView, bool bAutoExpand) {
            if (bClearSelection) {
                ClearSelection();
            }

            TreeViewItem tviMap = FindTreeViewItem(mapDef);

            if (tviMap != null) {
                TreeViewItem tviNodeToSelect;

                if (groupNum > 0) {
                    tviNodeToSelect = GetLayerItemById(tviMap.Items, 0, groupNum, false);
                } else {
                    tviNodeToSelect = GetLayerItemById(tviMap.Items, layerNum, 0, false);
                }

                SelectAndShowItem(tviNodeToSelect, groupNum, bringIntoView, bAutoExpand);
            }

            OnSelectionChanged();
        }

        /// <summary>
        /// Selects the item an ItemId describes: the map itself, a group, a layer or theme
        /// category, or an override found among its layer's children. layerDef is only checked for
        /// null. The change is reported only when bFireOnSelectionChanged is set.
        /// </summary>
        public void SelectItem(ItemId itemId, LayerDefinition layerDef, Boolean bClearSelection, Boolean bringIntoView, Boolean bAutoExpand, Boolean bFireOnSelectionChanged) {
            if ((itemId == null) || (layerDef == null)) {
                return;
            }

            if (bClearSelection) {
                ClearSelection();
            }

            TreeViewItem tviMap = FindTreeViewItem(itemId.MapId);

            if (tviMap != null) {
                if (itemId.IsMap) {
                    ToggleSelectedState(tviMap);
                } else {

                    TreeViewItem tviNodeToSelect;

                    if (itemId.GroupId > 0) {
                        tviNodeToSelect = GetLayerItemById(tviMap.Items, 0, itemId.GroupId, false);
                    } else {
                        tviNodeToSelect = GetLayerItemById(tviMap.Items, itemId.LayerId, 0, itemId.ThemeCategoryId, false);
                    }

                    // Overrides live under their display layer, so the second search runs in that
                    // layer's children with the override id passed as the layer id.
                    if (itemId.IsOverride) {
                        tviNodeToSelect = GetLayerItemById(tviNodeToSelect.Items, itemId.OverrideId, itemId.GroupId, itemId.IsLabelOverride);
                    }

                    SelectAndShowItem(tviNodeToSelect, itemId.GroupId, bringIntoView, bAutoExpand);
                }
            }

            if (bFireOnSelectionChanged) {
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Uses GetChildByLayerId, so only non-group layers can be expanded or collapsed this way.
        /// </summary>
        public void SetItemIsExpanded(ItemId item, Boolean isExpanded) {
            TreeViewItem tviMap = FindTreeViewItem(item.MapId);
            if (tviMap != null) {
                TreeViewItem tviNodeToSelect = GetChildByLayerId(tviMap.Items, item.LayerId);
                if (tviNodeToSelect != null) {
                    tviNodeToSelect.IsExpanded = isExpanded;
                }
            }
        }

        /// <summary>
        /// Expands each ancestor that is a display, theme or group layer and stops at the first
        /// ancestor of any other kind, so the map item is left as it is.
        /// </summary>
        private void EnsureAllParentLayersAreExpanded(TreeViewItem tvi) {
            if (tvi == null) {
                return;
            }

            TreeViewItem tviParent = tvi.Parent as TreeViewItem;

            if (tviParent == null) {
                return;
            }

            LayerDefinition layerDef = tviParent.Tag as LayerDefinition;

            if (layerDef == null) {
                return;
            }

            if ((layerDef.Type == LayerType.Display) || (layerDef.Type == LayerType.Theme) || (layerDef.Type == LayerType.Group)) {
                tviParent.IsExpanded = true;

                EnsureAllParentLayersAreExpanded(tviParent);
            }
        }

        /// <summary>
        /// Makes the item the most recent click and, unless Shift is held, the anchor for later
        /// shift-clicks. The item is toggled only if it is not already selected, so repeating the
        /// call never deselects it.
        /// </summary>
        private void SelectAndShowItem(TreeViewItem layerItem, Int32 groupId, Boolean bringIntoView, Boolean bAutoExpand) {
            if (layerItem != null) {
                m_tviMostRecentClick = layerItem;
                if (!InputUtility.IsShiftPressed) {
                    m_tviShiftClickRoot = layerItem;
                }

                if (!m_selectedItems.Contains(layerItem)) {
                    ToggleSelectedState(layerItem);
                    this.EnsureAllParentLayersAreExpanded(layerItem);
                }
                if (bringIntoView) {
                    // BringIntoView can also scroll sideways. The horizontal offset is saved and
                    // restored so that only the vertical scroll position changes.
                    ScrollViewer sv = this.ScrollViewer;
                    double horizOffset = 0;
                    if (sv != null) {
                        horizOffset = this.ScrollViewer.HorizontalOffset;
                    }

                    layerItem.BringIntoView();

                    if (sv != null) {
                        this.ScrollViewer.ScrollToHorizontalOffset(horizOffset);
                    }
                }
                // Only group selections expand the selected item.
                if ((groupId > 0) & bAutoExpand) {
                    layerItem.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Sets the group's item expanded. It never collapses it, and a group not found in the map
        /// does nothing.
        /// </summary>
        public void ToggleGroupCollapse(MapDefinition mapDef, Int32 groupId) {
            TreeViewItem tviMap = FindTreeViewItem(mapDef);

            if (tviMap != null) {
                TreeViewItem tviGroup = GetLayerItemById(tviMap.Items, 0, groupId, false);

                if (tviGroup != null) {
                    tviGroup.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Passes -1 as the theme category id, which means no category is sought.
        /// </summary>
        protected TreeViewItem GetLayerItemById(ItemCollection items, Int32 layerId, Int32 groupId, Boolean isLabelOverride) {
            return this.GetLayerItemById(items, layerId, groupId, -1 /* themeCategoryId */, isLabelOverride);
        }

        /// <summary>
        /// Depth-first search through items and the groups below them. With themeCategoryId below
        /// 0, a positive groupId finds the group with that id, and groupId 0 finds the non-group
        /// item with id layerId whose label-override status equals isLabelOverride. With
        /// themeCategoryId 0 or more, the layer with id layerId is found and its children are
        /// searched for the category with that parent and id. Display layers are not searched into,
        /// so overrides require their layer's Items to be passed in.
        /// </summary>
        protected TreeViewItem GetLayerItemById(ItemCollection items, Int32 layerId, Int32 groupId, Int32 themeCategoryId, Boolean isLabelOverride) {
            TreeViewItem tvi = null;

            if ((items != null) && (items.Count > 0)) {
                foreach (TreeViewItem tviLayer in items) {
                    LayerDefinition layerDef = tviLayer.Tag as LayerDefinition;

                    if (layerDef != null) {
                        if ((themeCategoryId > -1) && layerDef.Type == LayerType.ThemeCategory) {
                            if ((layerId == layerDef.ParentLayer) && (themeCategoryId == layerDef.Id)) {
                                tvi = tviLayer;
                                break;
                            }
                        }

                        if ((groupId == 0) && (layerDef.Type != LayerType.Group)) {
                            if (layerDef.Id == layerId) {
                                if ((isLabelOverride && (layerDef.Type == LayerType.LabelOverride)) || (!isLabelOverride && (layerDef.Type != LayerType.LabelOverride))) {
                                    if (themeCategoryId > -1) {
                                        tvi = GetLayerItemById(tviLayer.Items, layerId, groupId, themeCategoryId, isLabelOverride);

                                        if (tvi != null) {
                                            break;
                                        }
                                    } else {
                                        tvi = tviLayer;
                                        break;
                                    }
                                }
                            }
                        }

                        if (groupId > 0) {
                            if ((layerDef.Type == LayerType.Group)) {
                                if (layerDef.Id == groupId) {
                                    // A group is never a label override, so no group can match
                                    // when isLabelOverride is true.
                                    if ((isLabelOverride && (layerDef.Type == LayerType.LabelOverride)) || (!isLabelOverride && (layerDef.Type != LayerType.LabelOverride))) {
                                        tvi = tviLayer;
                                        break;
                                    }
                                }
                            }
                        }

                        if (layerDef.Type == LayerType.Group) {
                            tvi = GetLayerItemById(tviLayer.Items, layerId, groupId, themeCategoryId, isLabelOverride);

                            if (tvi != null) {
                                break;
                            }
                        }
                    }
                }
            }

            return tvi;
        }

        /// <summary>
        /// Sets the visible check on selected layer and group headers whose checkbox is enabled.
        /// Headers with a disabled checkbox keep their state.
        /// </summary>
        public void MarkSelectedItemsVisibility(Boolean b) {
            foreach (TreeViewItem tviNode in m_selectedItems) {
                ZoomLayeredNode node = tviNode.Header as ZoomLayeredNode;

                if ((node != null) && node.IsCheckBoxEnabled) {
                    node.SetVisibleChecked(b);
                }
            }
        }

        public void MarkSelectedItemsSelectable(Boolean b) {
            foreach (TreeViewItem tviNode in m_selectedItems) {
                LayerNode layerNode = tviNode.Header as LayerNode;

                if (layerNode != null) {
                    layerNode.SetSelectableChecked(b);
                }
            }
        }

        public void MarkSelectedItemsFilterState(Boolean b) {
            foreach (TreeViewItem tviNode in m_selectedItems) {
                LayerNode layerNode = tviNode.Header as LayerNode;

                if (layerNode != null) {
                    layerNode.SetFilterChecked(b);
                }
            }
        }

        /// <summary>
        /// Only one layer is editable at a time. Every layer in that map is unchecked, except
        /// the clicked one, which is checked only if editing is enabled and allowed. It is also
        /// made visible.
        /// </summary>
        public void MarkSelectedItemEditable(Boolean bEditable, LayerDefinition layerDef) {
            // Only the first top-level map item with the layer's map id is processed. The walk
            // covers every item beneath it, including groups and overrides.
            UIntPtr mapId = layerDef.MapId;

            // Find the map
            foreach (TreeViewItem tviMap in Items) {
                MapDefinition mapDef = tviMap.Tag as MapDefinition;

                if (mapDef != null) {
                    if (mapDef.Id == mapId) {
                        ProcessItemsForNewEditableState(tviMap.Items, bEditable, layerDef);
                        break;
                    }
                }
            }
        }

        public void MarkSelectedItemsAutolabel(Boolean b) {
            foreach (TreeViewItem tviNode in m_selectedItems) {
                LayerNode layerNode = tviNode.Header as LayerNode;

                if (layerNode != null) {
                    layerNode.SetAutolabelChecked(b);
                }
            }
        }

        public void MarkSelectedItemsSelectableLabels(Boolean b) {
            foreach (TreeViewItem tviNode in m_selectedItems) {
                MapNode mapNode = tviNode.Header as MapNode;

                if (mapNode != null) {
                    mapNode.SetSelectableLabelsChecked(b);
                }
            }
        }

        /// <summary>
        /// In HideInactiveMaps the tree is rebuilt unless it already holds exactly one item, tagged
        /// with the new active map. In the other modes the items stay. The active header goes bold
        /// and the others plain. CollapseInactiveMaps expands only the active map, or the sole map
        /// when just one is listed. The active map is scrolled into view.
        /// </summary>
        public void SetActiveWindow(UIntPtr oldActiveWinId, UIntPtr newActiveWinId) {
            if (m_mapDisplayCriteria == MapDisplayCriteria.HideInactiveMaps) {
                bool bUpdateFromScratch = false;
                if (this.Items.Count != 1) {
                    // Because this is the only time the list will contain multiple maps (other controls may be added to the list while
                    // in this particular view mode that are not for maps)
                    bUpdateFromScratch = true;
                } else {
                    TreeViewItem tviMap = this.Items[0] as TreeViewItem;
                    if (tviMap != null) {
                        MapDefinition mapDefinition = tviMap.Tag as MapDefinition;
                        if ((mapDefinition == null) || (mapDefinition.Id != newActiveWinId)) {
                            bUpdateFromScratch = true;
                        }
                    }
                }

                if (bUpdateFromScratch) {
                    this.UpdateList(newActiveWinId, true);
                }
            } else {
                // All Maps Collapsed / All Maps Expanded, modify the items inside
                bool bMapWasSelected = false;
                bool bChanged = false;

                foreach (TreeViewItem tviChild in this.Items) {
                    bool bIsNowActive = false;
                    MapNode mapNode = tviChild.Header as MapNode;
                    MapDefinition map = tviChild.Tag as MapDefinition;

                    if (map != null) {
                        if (map.Id == newActiveWinId) {
                            bIsNowActive = true;
                            bMapWasSelected = m_selectedItems.Contains(tviChild);
                        }
                    }

                    if (mapNode != null) {
                        mapNode.IsBold = bIsNowActive;
                        if (m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps) {
                            bool bShouldBeExpanded = bIsNowActive || (this.Items.Count == 1);

                            if (tviChild.IsExpanded != bShouldBeExpanded) {
                                tviChild.IsExpanded = bShouldBeExpanded;
                                bChanged = true;
                            }
                        }
                    }

                    if (bIsNowActive) {
                        // The last child is brought into view first and the map header second, so
                        // the map's rows are scrolled in while its header ends up on screen.
                        TreeViewItem tviLastChild = tviChild.Items[tviChild.Items.Count - 1] as TreeViewItem;

                        if (tviLastChild != null) {
                            tviLastChild.BringIntoView();
                        }

                        tviChild.BringIntoView();
                    }
                }

                // Remove the active map from the selection when collapsing (layers don't belong to the active map if that is the one getting de-activated)
                if (m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps) {
                    // In CollapseInactiveMaps the selection is cleared when any map's expansion
                    // changed, unless the newly active map is the only selected item.
                    if (!bMapWasSelected || m_selectedItems.Count > 1) {
                        if (bChanged) {
                            ClearSelection();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies or discards an open name edit, but only when exactly one item is selected and
        /// its header implements IEditableNode.
        /// </summary>
        public void FinishPendingNameEdit(bool bApply) {
            if (m_selectedItems.Count == 1) {
                IEditableNode editableNode = m_selectedItems[0].Header as IEditableNode;

                if ((editableNode != null) && (editableNode.IsEditing)) {
                    editableNode.ProcessEditedName(bApply);
                }
            }
        }

        public void RecordStateBeforeAddingLayer(MapDefinition mapDef, Int32 layerId) {
            // Not used (for the legacy version of this control)
        }
        #endregion

        #region Theme control methods
        /// <summary>
        /// Shows maps whose own title, or the title of any descendant layer, contains one of the
        /// search terms. Matching is against the lower-cased title, so only lower-case terms can
        /// match. null restores every item. An empty list hides every map, since no term can match.
        /// Top-level items without a MapDefinition keep their visibility.
        /// </summary>
        public void FilterItems(List<string> searchTerms) {
            if (searchTerms != null) {
                foreach (object o in Items) {
                    TreeViewItem treeViewItem = o as TreeViewItem;

                    if (treeViewItem != null) {
                        bool visible = false;

                        //checks if map "visible"
                        var map = treeViewItem.Tag as MapDefinition;
                        if (map != null) {
                            //foreach child item check if it is visible.
                            foreach (object o2 in treeViewItem.Items) {
                                TreeViewItem item = o2 as TreeViewItem;
                                // Every child is searched, not only up to the first match, because
                                // the search also sets the visibility of each descendant.
                                if (item != null && TreeItemVisibilitySearch(item, searchTerms)) {
                                    visible = true;
                                }
                            }
                            if (searchTerms.Any(x => map.Title.Value.ToLower().Contains(x)) || visible) {
                                treeViewItem.Visibility = Visibility.Visible;
                            }
                            else {
                                treeViewItem.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
            else {
                //re-shows all the items in treeview.
                foreach (object o in Items) {
                    TreeViewItem item = o as TreeViewItem;
                    if (item != null) {
                        TreeItemClearSearch(item);
                    }
                }
            }
        }

        /// <summary>
        /// Sets visibility bottom-up. A layer or map stays visible if its own title matches or any
        /// descendant is visible, so the path down to a match remains shown. Items with neither
        /// kind of tag keep their visibility and pass on whether any child is visible.
        /// </summary>
        private static bool TreeItemVisibilitySearch(TreeViewItem treeViewItem, List<string> searchTerms) {
            bool visible = false;

            //if the tree item contain children, run this series on each child
            foreach (object childObject in treeViewItem.Items) {
                if (TreeItemVisibilitySearch((TreeViewItem) childObject, searchTerms)) {
                    visible = true;
                }
            }

            //any parent item will return here
            var layer = treeViewItem.Tag as LayerDefinition;
            if (layer != null) {
                if (searchTerms.Any(x => layer.Title.Value.ToLower().Contains(x)) || visible) {
                    treeViewItem.Visibility = Visibility.Visible;
                    visible = true; //return false from empty child items
                }
                else {
                    treeViewItem.Visibility = Visibility.Collapsed;
                }
            }
            else {
                var mapDefinition = treeViewItem.Tag as MapDefinition;
                if (mapDefinition != null) {
                    if (searchTerms.Any(x => mapDefinition.Title.Value.ToLower().Contains(x)) || visible) {
                        treeViewItem.Visibility = Visibility.Visible;
                        visible = true; //return false from empty child items
                    }
                    else {
                        treeViewItem.Visibility = Visibility.Collapsed;
                    }
                }
            }
            return visible;
        }

        /// <summary>
        /// Makes the item and all its descendants visible again, undoing any search filter.
        /// </summary>
        private static void TreeItemClearSearch(TreeViewItem treeViewItem) {
            treeViewItem.Visibility = Visibility.Visible;

            foreach (object childObject in treeViewItem.Items) {
                TreeItemClearSearch((TreeViewItem) childObject);
            }
        }
        #endregion

        #region Expand/Collapse Handling
        /// <summary>
        /// Expanded is a routed event that bubbles. An item without its own handler, such as a
        /// group under a monitored map, reaches an ancestor's handler, so e.Source, not sender, is
        /// the item that expanded. Groups and legend-row themes copy the state into the model and
        /// re-record the map's expanded state; display and gridline layers only update the model.
        /// </summary>
        private void TreeViewItem_Expanded(Object sender, RoutedEventArgs e) {
            if (sender is TreeViewItem) {
                TreeViewItem tvi = e.Source as TreeViewItem;

                if (tvi != null) {
                    LayerNode layerNode = tvi.Header as LayerNode;
                    if (layerNode != null) {
                        LayerDefinition layerDefinition = tvi.Tag as LayerDefinition;
                        if (layerDefinition != null) {
                            if (layerDefinition.Type == LayerType.Group) {
                                layerDefinition.IsExpanded = true;
                                // The group node's view is rebuilt to match the new IsExpanded.
                                layerNode.UpdateView(layerDefinition, false /* showToolTips */, this.ShowLayerTypeIcons);

                                RecordExpandedState(layerDefinition.MapId);
                            } else if ((layerDefinition.Type == LayerType.Display) || (layerDefinition.Type == LayerType.Gridline)) {
                                layerDefinition.IsExpanded = true;
                            }
                        }
                    } else if (tvi.Header is ThemeNode) {
                        LayerDefinition layerDefinition = tvi.Tag as LayerDefinition;
                        if (layerDefinition != null && LayerShowsLegendRows(layerDefinition)) {
                            layerDefinition.IsExpanded = true;
                            RecordExpandedState(layerDefinition.MapId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes each non-null row view model. Callers own the rows returned by the controller
        /// and must call this on every path.
        /// </summary>
        public static void DisposeRowList(IEnumerable<LegendRowVm> rowList) {
            foreach (var item in rowList) {
                if (item != null) {
                    item.Dispose();
                }
            }
        }
        
        /// <summary>
        /// True only for theme layers whose theme is of the Ranges or Graduated type. Only these
        /// get category rows in the tree.
        /// </summary>
        private static Boolean LayerShowsLegendRows(LayerDefinition layerDefinition) {
            var ret = false;
            if (layerDefinition != null) {
                ret = (layerDefinition.Type == LayerType.Theme && layerDefinition.ThemeDefinition != null && ThemeTypeShowsLegendRows(layerDefinition.ThemeDefinition.Type));
            }
            return ret;
        }

        public static Boolean ThemeTypeShowsLegendRows(ThemeType themeType) {
            return (themeType == ThemeType.Ranges || themeType == ThemeType.Graduated);
        }

        private bool HasAllOthers(ThemeDefinition themeDefinition) {
            return themeDefinition != null && themeDefinition.HasAllOthers;
        }

        /// <summary>
        /// Fills a legend-row theme layer with one ThemeCategory item per displayed legend row. The
        /// theme's ThemeCategories list is rebuilt with fresh LayerDefinitions every time. Existing
        /// child items are reused in order when their count already equals the number of rows to
        /// show; otherwise they are all disposed and recreated. If the controller cannot supply
        /// rows, the rows are disposed and the children are left as they were.
        /// </summary>
        private void PopulateThemeItems(TreeViewItem tvi) {
            if (tvi == null) {
                return;
            }

            var tag = tvi.Tag as LayerDefinition;
            if (tag == null || !LayerShowsLegendRows(tag)) {
                return;
            }

            var items = tvi.Items;
            if (items == null) {
                return;
            }
            // The item is expanded before it is filled. When the call comes from PopulateMapItem,
            // RefreshTreeViewItemState afterwards sets the item back to the model's IsExpanded.
            tvi.IsExpanded = true;
            tag.ThemeCategories?.Clear();

            //create the theme category entries for each bin in the theme
            var legendRows = new ObservableCollection<LegendRowVm>();

            if (!LcView.LcController.GetThemeLegendRowList(tag, legendRows)) {
                DisposeRowList(legendRows);
                return;
            }

            var displayedCount = GetDisplayedItemCount(tag.ThemeDefinition, legendRows.Count);
            // Example: a theme showing 4 rows for which 6 rows are now to be displayed gives a
            // mismatch, so all nodes are recreated. If 4 rows are to be displayed again, the 4
            // items are reused and only their Tags and views change.
            var recreateAllNodes = (tvi.Items.Count != displayedCount);

            // After regenerating items below in this method, we need to select the layer again if it's selected
            bool selectThemeLayer = false;
            ThemeNode themeNode = null;
            if (recreateAllNodes) {
                // Not an update from within LC - we need to recreate ChildLayerDefinitions (and also make sure nothing in the ChildLayers group is referenced after this)
                if (this.TreeViewSelectionCollection.Count == 1) {
                    TreeViewItem selectedTviChild = this.TreeViewSelectionCollection[0];

                    themeNode = selectedTviChild.Header as ThemeNode;
                    if (themeNode == null) {
                        TreeViewItem parentTvi = selectedTviChild.Parent as TreeViewItem;

                        if (parentTvi != null) {
                            themeNode = parentTvi.Header as ThemeNode;
                        }
                    }

                    if (themeNode != null) {
                        selectThemeLayer = true;
                    }
                }

                // not keeping track here (since they are going to be completely deleted)
                foreach (var child in tvi.Items) {
                    // ClearLayerDef disposes each old category definition and detaches it from its
                    // item before the items are dropped.
                    ClearLayerDef(child as TreeViewItem);
                }
                ClearSelection();
                tvi.Items.Clear();
            }

            //sort and position the category rows based on the saved initial sort flag and position
            var collectionViewSource = new CollectionViewSource {
                Source = legendRows,
                Culture = Thread.CurrentThread.CurrentUICulture
            };

            // Rows are sorted through a CollectionViewSource in the current UI culture, using the
            // controller's saved row order and whether the theme has an all-others row.
            var order = LcView.LcController.GetThemeRowOrder(tag);
            LegendSorter.SortLegendRows(collectionViewSource, order, HasAllOthers(tag.ThemeDefinition), true);

            //create an entry in the theme category list for each row of the legend, an array of theme categories
            var enumerator = collectionViewSource.View.GetEnumerator();
            var childIndex = 0;
            var displayedItem = 0;
            // displayedItem counts the rows read, null rows included, so at most displayedCount
            // rows are read. For a graduated theme with negative symbols hidden, this reads the
            // first half of the sorted rows.
            while (enumerator.MoveNext() && displayedItem < displayedCount) {
                displayedItem++;
                var row = enumerator.Current as LegendRowVm;
                if (row == null) {
                    continue;
                }

                // Match recreateAllNodes above - since we are regenerating everything we have to create ChildLayerDefinitions on the way through
                var layerDef = new LayerDefinition(row.OriginalIndex, tag.Id, row.Label, LayerType.ThemeCategory) { MapId = tag.MapId };
                tag.ThemeCategories?.Add(layerDef);
                // The category's visible check is the inverse of whether the row is hidden in the
                // map.
                layerDef.Visible.Value = !row.IsHiddenInMap;

                TreeViewItem tviTC = null;
                ThemeItemNode tiNode = null;
                var bCreatedTVI = false;
                var bCreatedThemeItemNode = false;

                // Now see if there are TreeViewItems that can be recycled
                if (!recreateAllNodes && childIndex < tvi.Items.Count) {
                    // Existing items are taken in order only when not recreating. childIndex moves
                    // past each item that is reused.
                    tviTC = tvi.Items[childIndex++] as TreeViewItem;
                    if (tviTC != null) {
                        tiNode = tviTC.Header as ThemeItemNode;
                    }
                }

                // Must create a new ThemeItemNode
                if (tiNode == null) {
                    tiNode = new ThemeItemNode(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons) { LcView = this.LcView };
                    bCreatedThemeItemNode = true;
                } else {
                    tiNode.UpdateView(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons);
                }

                // Must create a new TreeViewItem
                if (tviTC == null) {
                    // Need a TreeViewItem to hang this guy off of:
                    tviTC = CreateTreeViewItem(layerDef, false /* monitorEvents */);
                    bCreatedTVI = true;
                } else {
                    // The previous category definition of the reused item is disposed before the
                    // new one is attached.
                    ClearLayerDef(tviTC);
                    tviTC.Tag = layerDef;
                }

                tiNode.LayerDefinition = layerDef;
                // A header is assigned only when a new node was created. A reused ThemeItemNode
                // was updated in place and is already the header.
                if (bCreatedThemeItemNode) {
                    tviTC.Header = tiNode;
                }
                if (bCreatedTVI) {
                    tvi.Items.Add(tviTC);
                }
            }

            // The selection is restored through LcLayerContainer, which finds the item by its
            // header and reports the change.
            if (selectThemeLayer) {
                LcView.LcLayerContainer.ToggleItemSelectedState(themeNode);
            }

            // The row view models are disposed once the category items have been built from them.
            DisposeRowList(legendRows);
        }

        /// <summary>
        /// For a graduated theme whose model hides the negative-value symbol, only half the bins
        /// are shown, using integer division: 10 bins give 5 and 7 bins give 3. Every other case
        /// returns binCount unchanged.
        /// </summary>
        public static Int32 GetDisplayedItemCount(ThemeDefinition themeDefinition, int binCount) {
            if (themeDefinition?.Type == ThemeType.Graduated) {
                var graduatedThemeModel = themeDefinition.ThemeModel as GraduatedSymbolThemeModel;
                if (graduatedThemeModel != null && !graduatedThemeModel.ShowNegativeValueSymbol) {
                    // Hide the negative values - displayed below the positive values in the tree
                    return binCount / 2;
                }
            }
            return binCount;
        }

        /// <summary>
        /// Disposes the LayerDefinition held in the item's Tag and clears the Tag. Items without
        /// one are left alone.
        /// </summary>
        private static void ClearLayerDef(FrameworkElement tvi) {
            if (tvi == null) {
                return;
            }
            var layerDef = tvi.Tag as LayerDefinition;
            if (layerDef == null) {
                return;
            }

            layerDef.Dispose();
            tvi.Tag = null;
        }

        /// <summary>
        /// Mirrors TreeViewItem_Expanded and first passes the collapsed item to the base class's
        /// UpdateSelectionOnCollapse. For a map collapse, that call is all that happens.
        /// </summary>
        private void TreeViewItem_Collapsed(object sender, RoutedEventArgs e) {
            TreeViewItem tvi = e.Source as TreeViewItem;

            if (tvi != null) {
                LayerNode layerNode = tvi.Header as LayerNode;
                if (layerNode != null) {
                    LayerDefinition layerDefinition = tvi.Tag as LayerDefinition;
                    if (layerDefinition != null) {
                        if (layerDefinition.Type == LayerType.Group) {
                            this.UpdateSelectionOnCollapse(tvi);
                            layerDefinition.IsExpanded = false;
                            layerNode.UpdateView(layerDefinition, false /* showToolTips */, this.ShowLayerTypeIcons);

                            RecordExpandedState(layerDefinition.MapId);
                        } else if ((layerDefinition.Type == LayerType.Display) || (layerDefinition.Type == LayerType.Gridline)) {
                            this.UpdateSelectionOnCollapse(tvi);
                            layerDefinition.IsExpanded = false;
                        }
                    }
                } else {
                    MapNode mapNode = tvi.Header as MapNode;

                    if (mapNode != null) {
                        this.UpdateSelectionOnCollapse(tvi);
                    } else if (tvi.Header is ThemeNode) {
                        LayerDefinition layerDefinition = tvi.Tag as LayerDefinition;
                        if (layerDefinition != null && LayerShowsLegendRows(layerDefinition)) {
                            this.UpdateSelectionOnCollapse(tvi);
                            layerDefinition.IsExpanded = false;
                            RecordExpandedState(layerDefinition.MapId);
                        }
                    }
                }
            }
        }
        #endregion

        #region Creating Tree View Items
        /// <summary>
        /// Takes a recycled or new item, tags it and lets it accept drops. bMonitorExpandCollapse
        /// attaches the expand and collapse handlers; ClearItemsForReuse detaches them again only
        /// for map, group and theme headers.
        /// </summary>
        private TreeViewItem CreateTreeViewItem(Object tagObject, Boolean bMonitorExpandCollapse) {
            TreeViewItem tvi = GetTreeViewItem();

            tvi.AllowDrop = true;
            tvi.Tag = tagObject;

            // Listen for expand/collapse events to track the expanded state
            if (bMonitorExpandCollapse) {
                tvi.Expanded += TreeViewItem_Expanded;
                tvi.Collapsed += TreeViewItem_Collapsed;
            }

            try {
                // UI automation gets an id built from the map or layer id and a name bound to the
                // model's Title.Value. Layers also get help text bound to ToolTipText.Value. Any
                // exception here is ignored, and the item is still returned.
                if (tagObject is MapDefinition) {
                    tvi.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "TreeViewItem_" + (tagObject as MapDefinition).Id.ToString());
                    tvi.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty,
                                   new System.Windows.Data.Binding {
                                       Path = new System.Windows.PropertyPath("Title.Value"),
                                       Source = tagObject
                                   });
                } else if (tagObject is LayerDefinition) {
                    tvi.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "TreeViewItem_Layer_" + (tagObject as LayerDefinition).Id);
                    tvi.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty,
                                   new System.Windows.Data.Binding {
                                       Path = new System.Windows.PropertyPath("Title.Value"),
                                       Source = tagObject
                                   });
                    tvi.SetBinding(System.Windows.Automation.AutomationProperties.HelpTextProperty,
                                   new System.Windows.Data.Binding {
                                       Path = new System.Windows.PropertyPath("ToolTipText.Value"),
                                       Source = tagObject
                                   });
                }
            } catch {
            }

            return tvi;
        }

        /// <summary>
        /// Creates the map item with a MapNode header built from the map's title and
        /// selectable-labels flag, then fills it with the map's layers.
        /// </summary>
        private TreeViewItem CreateMapItem(MapDefinition map) {
            TreeViewItem tviMapItem = CreateTreeViewItem(map, true /* monitor expand/collapse events */);
            MapNode mapNode = new MapNode(map.Title.Value, map.SelectableLabels.Value, this.ShowToolTips) { LcView = this.LcView };

            tviMapItem.Header = mapNode;

            PopulateMapItem(tviMapItem, map);

            return tviMapItem;
        }

        /// <summary>
        /// Turns the map's flat, ordered layer list into nested items. groupStack holds the map
        /// item at index 0 and then each open group. previousLayerGroup is the stack depth of the
        /// current parent, and thisLayerGroup is the id of the group last opened. A group must be
        /// listed before its members, with the members following directly, since each item is
        /// attached to whichever group is open at that point.
        /// </summary>
        private void PopulateMapItem(TreeViewItem tviMap, MapDefinition aMap) {
            ClearItemsForReuse(tviMap.Items);
            tviMap.Items.Clear();

            string selTableName = LcView.LcController.SelectionTableName;

            Int32 previousLayerGroup = 0;
            Int32 thisLayerGroup = 0;

            ArrayList groupStack = new ArrayList();
            groupStack.Add(tviMap);

            ArrayList expandedGroups = null;

            if (m_htExpanded != null && m_htExpanded.ContainsKey(aMap.Id)) {
                expandedGroups = m_htExpanded[aMap.Id] as ArrayList;
            } else {
                expandedGroups = null;
            }

            ArrayList expandedThemeLayerIds = null;

            if (_htExpandedThemes != null && _htExpandedThemes.ContainsKey(aMap.Id)) {
                expandedThemeLayerIds = _htExpandedThemes[aMap.Id] as ArrayList;
            }

            foreach (LayerDefinition layerDef in aMap.Layers) {
                // Display layers with override lists and legend-row themes get their own handlers.
                // Other items, groups included, rely on the bubbling event reaching the map item's
                // handler.
                Boolean bMonitorEvents = ((layerDef.Type == LayerType.Display) && ((layerDef.StyleOverrides != null) || (layerDef.LabelOverrides != null)));
                bMonitorEvents |= LayerShowsLegendRows(layerDef);

                TreeViewItem tviLayer = CreateTreeViewItem(layerDef, bMonitorEvents /* monitor expand/collapse events */);

                // Stored expanded state is written into the model before the node is built. Groups
                // are matched by title and legend-row themes by id.
                if (layerDef.Type == LayerType.Group) {
                    if (expandedGroups != null) {
                        if (expandedGroups.Contains(layerDef.Title.Value)) {
                            layerDef.IsExpanded = true;
                        }
                    }
                } else {
                    if (LayerShowsLegendRows(layerDef)) {
                        if (expandedThemeLayerIds != null) {
                            if (expandedThemeLayerIds.Contains(layerDef.Id)) {
                                layerDef.IsExpanded = true;
                            }
                        }
                    }
                }

                // Groups, themes and all other layer types each take a pooled or new node of their
                // own class.
                ZoomLayeredNode node = null;

                if (layerDef.Type == LayerType.Group) {
                    node = GetGroupLayerNode(layerDef);
                }
                else if (layerDef.Type != LayerType.Theme){
                    node = GetLayerNode(layerDef);
                }
                else if(layerDef.Type == LayerType.Theme) {
                    node = GetThemeNode(layerDef);
                }

                ToolTipService.SetInitialShowDelay(node, this.m_toolTipShowDelay);
                node.LcView = this.LcView;

                // For raster layers the view is built again now that LcView has been assigned.
                if (layerDef.Type == LayerType.Raster) {
                    LayerNode ln = node as LayerNode;
                    ln?.UpdateView(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons);
                }

                node.IsVisibleChecked = layerDef.Visible.Value;
                node.IsCheckBoxEnabled = layerDef.AllowVisibleToggle;
                node.IsZoomLayerHidden = layerDef.ZoomLayerHidden;

                LayerNode ln2 = node as LayerNode;
                if (ln2 != null) {
                    if (layerDef.Type == LayerType.LabelOverride || layerDef.Type == LayerType.StyleOverride) {
                        ln2.IsBold = false;
                    }
                    else {
                        // A layer is bold when it uses the controller's selection table. Overrides
                        // never are.
                        ln2.IsBold = DoesLayerUseTable(layerDef, selTableName);
                    }

                    if (layerDef.LabelProps != null) {
                        ln2.IsZoomLabelHidden = layerDef.LabelProps.ZoomLabelHidden.Value;
                    }
                }

                tviLayer.Header = node;

                // Override children are built only for display and gridline layers that have at
                // least one override.
                if (((layerDef.Type == LayerType.Display) || (layerDef.Type == LayerType.Gridline)) &&
                    ((layerDef.StyleOverrides != null && layerDef.StyleOverrides.Count > 0) || (layerDef.LabelOverrides != null && layerDef.LabelOverrides.Count > 0))) {
                    RefreshItemOverrides(tviLayer);
                }

                if (LayerShowsLegendRows(layerDef)) {
                    PopulateThemeItems(tviLayer);
                }

                // Example with layers G (group 5, parent 0), L1 (parent 5) and L2 (parent 0). G
                // goes to the map and is pushed at depth 1. L1 matches thisLayerGroup 5 and goes
                // under G. For L2, 0 differs from 5, so G is popped and L2 lands on the map at
                // depth 0. Popping stops early when an open group's id equals the layer's
                // ParentGroup.
                TreeViewItem parentItem = (TreeViewItem)groupStack[previousLayerGroup];

                if (thisLayerGroup != layerDef.ParentGroup) {
                    while ((previousLayerGroup > 0) && (groupStack.Count > 1)) {
                        groupStack.RemoveAt(groupStack.Count - 1);

                        previousLayerGroup--;

                        parentItem = (TreeViewItem)groupStack[previousLayerGroup];

                        if (previousLayerGroup > 0) {
                            LayerDefinition previousParentGroupDef = parentItem.Tag as LayerDefinition;

                            if (previousParentGroupDef != null) {
                                if (layerDef.ParentGroup == previousParentGroupDef.Id) {
                                    thisLayerGroup = layerDef.ParentGroup;
                                    break;
                                }
                            }
                        }
                    }
                }

                parentItem.Items.Add(tviLayer);

                // Each time a layer is added to a group, the group's remove and visibility-toggle
                // permissions are recomputed from the children added so far.
                if (parentItem.Tag is LayerDefinition) {
                    UpdateViewToggleForGroupLayerNode(parentItem);
                }

                // Applies the model's expanded and selected state to the new item.
                RefreshTreeViewItemState(tviLayer);

                UpdateViewToggleForLayerNode(tviLayer);

                // A group becomes the parent of the layers that follow it, until a layer with a
                // different ParentGroup pops it.
                if (layerDef.Type == LayerType.Group) {
                    previousLayerGroup++;
                    thisLayerGroup = layerDef.Id;
                    groupStack.Add(tviLayer);
                }
            }
        }

        /// <summary>
        /// Sets the visible checkbox from the model only for ordinary layers with a positive id.
        /// Overrides, themes, groups and id 0 keep whatever state the node already has.
        /// </summary>
        private void UpdateViewToggleForLayerNode(TreeViewItem tviNode) {
            if (tviNode != null) {
                LayerDefinition ldefNode = tviNode.Tag as LayerDefinition;
                ZoomLayeredNode node = tviNode.Header as ZoomLayeredNode;

                if ((ldefNode != null) && (node != null) &&
                    (ldefNode.Id > 0) && 
                    (ldefNode.Type != LayerType.StyleOverride) &&  (ldefNode.Type != LayerType.LabelOverride) &&
                    (ldefNode.Type != LayerType.Theme) && (ldefNode.Type != LayerType.Group)) { // (We decided to hide the checkboxes for the Theme nodes, as there's no difference between on group/off group and all it does is slow down performance because it has to re-calculate the view for everything below unnecessarily)
                    node.IsCheckBoxEnabled = ldefNode.AllowVisibleToggle;
                }
            }
        }

        /// <summary>
        /// A group allows removal or a visibility toggle only if every child does. Sub-groups are
        /// computed first so that their result feeds the parent, and the loop stops once both
        /// permissions are false. Example: children A (toggle allowed) and B (toggle not allowed)
        /// leave the group's checkbox disabled.
        /// </summary>
        private void UpdateViewToggleForGroupLayerNode(TreeViewItem tviGroupNode) {
            Boolean bAllowVisibleToggle = true;
            Boolean bAllowRemove = true;

            Boolean bAllowVisFalse = false;
            Boolean bAllowRemFalse = false;
            if (tviGroupNode != null) {
                LayerDefinition ldefNode = tviGroupNode.Tag as LayerDefinition;
                ZoomLayeredNode node = tviGroupNode.Header as ZoomLayeredNode;

                if ((ldefNode != null) && (node != null) && (ldefNode.Type == LayerType.Group)) {
                    foreach (TreeViewItem tviLayer in tviGroupNode.Items) {
                        LayerDefinition subLdef = tviLayer.Tag as LayerDefinition;

                        if (subLdef != null && subLdef.Type == LayerType.Group) {
                            UpdateViewToggleForGroupLayerNode(tviLayer);

                            subLdef = tviLayer.Tag as LayerDefinition; // Re-read the sub group after updating it
                        }

                        if (subLdef != null) {

                            if (!subLdef.AllowRemoveMap) {
                                bAllowRemFalse = true;
                                bAllowRemove = false;
                                if (bAllowVisFalse) {
                                    break;
                                }
                            }
                            if (!subLdef.AllowVisibleToggle) {
                                bAllowVisFalse = true;
                                bAllowVisibleToggle = false;
                                if (bAllowRemFalse) {
                                    break;
                                }
                            }
                        }
                    }

                    ldefNode.AllowRemoveMap = bAllowRemove;
                    ldefNode.AllowVisibleToggle = bAllowVisibleToggle;
                    node.IsCheckBoxEnabled = ldefNode.AllowVisibleToggle;
                }
            }
        }

        /// <summary>
        /// Reuses the first pooled LayerNode after resetting its selection, tooltips, bold flag,
        /// swatch background and height, and checkbox, then rebinds it and rebuilds its view. With
        /// no pool, or an empty one, a new node is created.
        /// </summary>
        private LayerNode GetLayerNode(LayerDefinition layerDef) {
            LayerNode layerNode = null;

            if ((m_cacheLayerNodes != null) && (m_cacheLayerNodes.Count > 0)) {
                layerNode = m_cacheLayerNodes[0];

                layerNode.SetSelected(false);
                layerNode.ClearToolTips();
                layerNode.IsBold = false;
                layerNode.SwatchesPanel.Background = null;
                layerNode.SwatchesPanel.Height = Double.NaN;
                layerNode.IsCheckBoxEnabled = true;
                m_cacheLayerNodes.RemoveAt(0);

                layerNode.LayerDefinition = layerDef;

                layerNode.UpdateView(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons);
            } else {
                layerNode = new LayerNode(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons);
            }

            return layerNode;
        }

        /// <summary>
        /// Reuses the first pooled GroupLayerNode after ending any open edit and deselecting it;
        /// otherwise creates a new one. Group nodes never show tooltips.
        /// </summary>
        private GroupLayerNode GetGroupLayerNode(LayerDefinition layerDef) {
            GroupLayerNode layerNode = null;

            if ((m_cacheGroupLayerNodes != null) && (m_cacheGroupLayerNodes.Count > 0)) {
                layerNode = m_cacheGroupLayerNodes[0];

                layerNode.EndEdit();
                layerNode.SetSelected(false);
                m_cacheGroupLayerNodes.RemoveAt(0);

                layerNode.LayerDefinition = layerDef;
                layerNode.UpdateView(layerDef, false /* showToolTips */, this.ShowLayerTypeIcons);
            } else {
                layerNode = new GroupLayerNode(layerDef, false /* showToolTips */, this.ShowLayerTypeIcons);
            }

            return layerNode;
        }
        
        /// <summary>
        /// Reuses the first pooled ThemeNode after deselecting and rebinding it; otherwise creates
        /// a new one.
        /// </summary>
        private ThemeNode GetThemeNode(LayerDefinition layerDef) {
            ThemeNode layerNode = null;

            if ((m_cacheThemeNodes != null) && (m_cacheThemeNodes.Count > 0)) {
                layerNode = m_cacheThemeNodes[0];

                layerNode.SetSelected(false);
                layerNode.LayerDefinition = layerDef;
                m_cacheThemeNodes.RemoveAt(0);

                layerNode.UpdateView(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons);
            } else {
                layerNode = new ThemeNode(layerDef, this.ShowToolTips, this.ShowLayerTypeIcons);
            }

            return layerNode;
        }

        /// <summary>
        /// Takes the first pooled TreeViewItem and deselects it, or creates a new item when there
        /// is no pool or it is empty.
        /// </summary>
        private TreeViewItem GetTreeViewItem() {
            TreeViewItem tvi = null;

            if ((m_cacheTVIs != null) && (m_cacheTVIs.Count > 0)) {
                tvi = m_cacheTVIs[0];

                m_cacheTVIs.RemoveAt(0);

                DeselectItem(tvi);
            } else {
                tvi = new TreeViewItem();
            }

            return tvi;
        }

        /// <summary>
        /// Reuse pools filled by ClearItemsForReuse and taken from the front by the Get methods.
        /// All four are null when RecycleControls is false.
        /// </summary>
        protected List<LayerNode> m_cacheLayerNodes = new List<LayerNode>();
        protected List<GroupLayerNode> m_cacheGroupLayerNodes = new List<GroupLayerNode>();
        protected List<ThemeNode> m_cacheThemeNodes = new List<ThemeNode>();
        protected List<TreeViewItem> m_cacheTVIs = new List<TreeViewItem>();

        /// <summary>
        /// Empties items depth-first, returning group, plain layer and theme headers to their pools
        /// and every TreeViewItem to m_cacheTVIs. Map headers and theme category headers are not
        /// pooled. With recycling off nothing is removed, and callers rely on their own
        /// Items.Clear() afterwards.
        /// </summary>
        private void ClearItemsForReuse(ItemCollection items) {
            if (m_cacheLayerNodes != null && m_cacheThemeNodes != null && m_cacheGroupLayerNodes != null && m_cacheTVIs != null && items != null) {
                while (items.Count > 0) {
                    TreeViewItem tvi = items[0] as TreeViewItem;
                    if (tvi != null) {
                        if ((tvi.Items != null) && (tvi.Items.Count > 0)) {
                            ClearItemsForReuse(tvi.Items);
                        }

                        if (tvi.Header is MapNode || tvi.Header is GroupLayerNode) {
                            tvi.Expanded -= TreeViewItem_Expanded;
                            tvi.Collapsed -= TreeViewItem_Collapsed;
                            if (tvi.Header is GroupLayerNode) {
                                m_cacheGroupLayerNodes.Add(tvi.Header as GroupLayerNode);
                            }
                        } else if (tvi.Header is LayerNode && !(tvi.Header is ThemeItemNode)) {
                            m_cacheLayerNodes.Add(tvi.Header as LayerNode);
                        } else if (tvi.Header is ThemeNode) {
                            tvi.Expanded -= TreeViewItem_Expanded;
                            tvi.Collapsed -= TreeViewItem_Collapsed;
                            // Theme items are collapsed before pooling so that a reused item
                            // starts collapsed.
                            tvi.IsExpanded = false;
                            m_cacheThemeNodes.Add(tvi.Header as ThemeNode);
                        }

                        // The header is detached so that the pooled node no longer has this item
                        // as its parent and can become another item's header.
                        tvi.Header = null;

                        m_cacheTVIs.Add(tvi);
                    }

                    items.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Turning recycling on starts with empty pools and discards anything pooled before.
        /// Turning it off drops the pools entirely.
        /// </summary>
        public Boolean RecycleControls {
            set {
                if (value) {
                    m_cacheLayerNodes = new List<LayerNode>();
                    m_cacheGroupLayerNodes = new List<GroupLayerNode>();
                    m_cacheThemeNodes = new List<ThemeNode>();
                    m_cacheTVIs = new List<TreeViewItem>();
                } else {
                    m_cacheLayerNodes = null;
                    m_cacheGroupLayerNodes = null;
                    m_cacheThemeNodes = null;
                    m_cacheTVIs = null;
                }
            }

            get {
                return (m_cacheTVIs != null);
            }
        }
        #endregion

        /// <summary>
        /// Case-insensitive match of the layer's table name against the selection table name,
        /// falling back to its GIDBaseTableName. A layer with no table name never matches.
        /// </summary>
        private Boolean DoesLayerUseTable(LayerDefinition item, String selTableName) {
            Boolean bUses = false;

            if (item != null && item.TableName != null && item.TableName.Value != null) {
                if (item.TableName.Value.Equals(selTableName, StringComparison.OrdinalIgnoreCase))
                {
                    bUses = true;
                }
                else if (item.GIDBaseTableName != null && item.GIDBaseTableName.Equals(selTableName, StringComparison.OrdinalIgnoreCase))
                {
                    bUses = true;
                }
            }

            return bUses;
        }

        /// <summary>
        /// Copies model state into an existing item without replacing it: expansion, the visible
        /// and zoom flags, and for LayerNode headers the editable, selectable and autolabel checks
        /// and the override children. refreshStyleSample rebuilds the node's view, and
        /// refreshThemeItems refills category rows, which only legend-row themes have.
        /// </summary>
        private void RefreshItemView(TreeViewItem tvi, Boolean refreshThemeItems, Boolean refreshStyleSample) {
            ILcItem lcItem = tvi.Tag as ILcItem;
            ILayerControlNode ilcn = tvi.Header as ILayerControlNode;

            if ((lcItem != null) && (ilcn != null)) {
                tvi.IsExpanded = lcItem.IsExpanded;

                LayerDefinition lDef = lcItem as LayerDefinition;
                ZoomLayeredNode zln = ilcn as ZoomLayeredNode;

                if ((zln != null) && (lDef != null)) {
                    zln.SetVisibleChecked(lDef.Visible.Value);
                    zln.IsZoomLayerHidden = lDef.ZoomLayerHidden;

                    LayerNode ln = ilcn as LayerNode;
                    if (ln != null) {
                        ln.SetEditableChecked(lDef.Editable.Value);
                        ln.SetSelectableChecked(lDef.Selectable.Value);
                        ln.SetAutolabelChecked(lDef.Autolabel.Value);
                        if (lDef.LabelProps != null) {
                            ln.IsZoomLabelHidden = lDef.LabelProps.ZoomLabelHidden.Value;
                        }

                        RefreshItemOverrides(tvi);
                    }

                    ILayerControlNode node2 = zln as ILayerControlNode;
                    if (node2 != null) {
                        if (refreshStyleSample) {
                            node2.UpdateView(lcItem, this.ShowToolTips, this.ShowLayerTypeIcons);
                        }

                        if (refreshThemeItems) {
                            PopulateThemeItems(tvi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes whether Remove Layer is enabled after lDef changed, by scanning the
        /// selection. For a selected group, its direct children decide: the child that is lDef
        /// applies lDef.AllowRemoveMap, and a sub-group reported as holding a non-removable layer
        /// disables removal. Either refusal marks the group non-removable and ends the scan. A
        /// selected ordinary item that is lDef applies lDef.AllowRemoveMap directly. The
        /// visible-toggle permission is then pushed up the group chain.
        /// </summary>
        private void UpdateTableChangesToLCView(TreeViewItem tvi) {
            ILcItem lcItem = tvi.Tag as ILcItem;
            ILayerControlNode ilcn = tvi.Header as ILayerControlNode;
            bool RemoveLayerDisabled = false;
            if ((lcItem != null) && (ilcn != null)) {
                LayerDefinition lDef = lcItem as LayerDefinition;
                ZoomLayeredNode zln = ilcn as ZoomLayeredNode;

                if ((zln != null) && (lDef != null)) {
                    foreach (TreeViewItem tviLayer in m_selectedItems) {
                        LayerDefinition ldefItem = tviLayer.Tag as LayerDefinition;
                        Int32 count = tviLayer.Items.Count;

                        if (ldefItem != null) {
                            // this checks if map has any AllowRemoveMap = false, if not then map and everything should be able to be removed
                            if (ldefItem.Type == LayerType.Group) {
                                if (count > 0) {
                                    foreach (TreeViewItem tviLayerChild in tviLayer.Items) {
                                        LayerDefinition ldefItemChild = tviLayerChild.Tag as LayerDefinition;
                                        if ((ldefItemChild != null) && (ldefItemChild.MapId == lDef.MapId)) {
                                            if ((ldefItemChild.Type != LayerType.StyleOverride) && (ldefItemChild.Type != LayerType.LabelOverride) &&
                                                (ldefItemChild.Type != LayerType.Theme) && (ldefItemChild.Type != LayerType.Group)) {
                                                if (LcView != null && ldefItemChild.Id == lDef.Id) {

                                                    if (lDef.AllowRemoveMap) {
                                                        LcView.IsRemoveLayerEnabled = true;
                                                    }
                                                    else {
                                                        LcView.IsRemoveLayerEnabled = false;
                                                        RemoveLayerDisabled = true;
                                                        break;
                                                    }

                                                }
                                            }
                                            else if (ldefItemChild.Type == LayerType.Group) {

                                                if (LcView != null && LcView.LcController != null) {
                                                    RemoveLayerDisabled = LcView.LcController.DoesGroupContainRemoveDisabledLayer(ldefItemChild.MapId, ldefItemChild.Id);

                                                    if (RemoveLayerDisabled) {
                                                        LcView.IsRemoveLayerEnabled = false;
                                                        break;
                                                    }
                                                    else {
                                                        LcView.IsRemoveLayerEnabled = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (RemoveLayerDisabled) {
                                        ldefItem.AllowRemoveMap = false;
                                        break;
                                    }
                                }

                            } else if ((ldefItem.Type != LayerType.StyleOverride) && (ldefItem.Type != LayerType.LabelOverride) && (ldefItem.Type != LayerType.Theme)
                                       && LcView != null && ldefItem.Id == lDef.Id && ldefItem.MapId == lDef.MapId) {
                                if (lDef.AllowRemoveMap) {
                                    LcView.IsRemoveLayerEnabled = true;
                                }
                                else { 
                                    LcView.IsRemoveLayerEnabled = false;
                                }
                            }
                        }
                    }

                    // This check runs last, so selecting every layer of a map disables removal
                    // whatever the scan above decided.
                    if (LcView != null && LcView.LcController != null) {
                        bool mapHasAllLayersSelected = LcView.LcController.DoesMapHaveAllLyrsSelected(this.SelectionCollection);

                        if (mapHasAllLayersSelected) {
                            LcView.IsRemoveLayerEnabled = false;
                        }
                    }


                    // for visible toggle checkbox updates
                    if (lDef.Id > 0) {
                        // Only layers with a positive id take part in the visible-toggle update.
                        zln.IsCheckBoxEnabled = lDef.AllowVisibleToggle;

                        int groupId = lDef.ParentGroup;
                        if (groupId > 0) {
                            MapDefinition mapDef = lDef.mapDef;
                            if (mapDef != null) {
                                TreeViewItem tviMap = this.FindTreeViewItem(mapDef);
                                if (tviMap != null) {
                                    UpdateParentGroupForVisibleToggle(tviMap.Items, groupId, lDef.AllowVisibleToggle);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the group's checkbox and AllowVisibleToggle to the child's value, then repeats for
        /// each enclosing group up to the map level. A true value re-enables the whole chain, just
        /// as a false value disables it.
        /// </summary>
        private void UpdateParentGroupForVisibleToggle(ItemCollection MapItems, Int32 GroupId, Boolean AllowVisibleToggle) {
            TreeViewItem tviGroup = null;
            tviGroup = GetLayerByGroupId(MapItems, GroupId);

            if (tviGroup != null) {
                GroupLayerNode node = tviGroup.Header as GroupLayerNode;

                if (node != null) {
                    node.IsCheckBoxEnabled = AllowVisibleToggle;

                    LayerDefinition ldef = node.LayerDefinition;
                    if (ldef != null) {
                        ldef.AllowVisibleToggle = AllowVisibleToggle;
                        if (ldef.ParentGroup > 0) {
                            UpdateParentGroupForVisibleToggle(MapItems, ldef.ParentGroup, AllowVisibleToggle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a display or gridline layer's children equal to its label overrides followed by
        /// its style overrides. If the count or any child's Tag differs, all children are released
        /// and rebuilt; otherwise each child is refreshed in place. Example: 2 label overrides and
        /// 1 style override need 3 children, with the style override expected at index 2.
        /// </summary>
        private void RefreshItemOverrides(TreeViewItem tvi) { 
            LayerDefinition ldef = tvi.Tag as LayerDefinition;
            if (ldef != null) {
                if (ldef.Type == LayerType.Display || ldef.Type == LayerType.Gridline) {
                    bool bRefresh = false;
                    if ((ldef.StyleOverrides?.Count ?? 0) + (ldef.LabelOverrides?.Count ?? 0) != tvi.Items.Count) {
                        bRefresh = true;
                    } else {
                        for (int i = 0; i < (ldef.LabelOverrides?.Count ?? 0); i++) {
                            LayerDefinition ldefSub = ldef.LabelOverrides[i];
                            TreeViewItem tviSub = tvi.Items[i] as TreeViewItem;
                            if (tviSub != null) {
                                if (ldefSub != tviSub.Tag) {
                                    bRefresh = true;
                                    break;
                                }
                            }
                        }

                        Int32 Cnt = ldef.LabelOverrides?.Count ?? 0;
                        for (int i = 0; i < (ldef.StyleOverrides?.Count ?? 0); i++) {
                            LayerDefinition ldefSub = ldef.StyleOverrides[i];
                            TreeViewItem tviSub = tvi.Items[i + Cnt] as TreeViewItem;
                            if (tviSub != null) {
                                if (ldefSub != tviSub.Tag) {
                                    bRefresh = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (bRefresh) {
                        // Clear the overrides from the selection list (can't check membership via foreach below because there may be an Item for a new LayerDefinition
                        foreach (TreeViewItem tviSubItem in tvi.Items) {
                            tviSubItem.Tag = null;
                            ClearTVIReferences(tviSubItem);
                        }

                        // Too bad, we have to start over:
                        tvi.Items.Clear();

                        // reset the selection count to 0 for the style & label overrides update
                        LcView.LcController.ShowSelectionCount(-1);

                        // Create the list items:
                        foreach (LayerDefinition ldefSub in ldef.LabelOverrides ?? Enumerable.Empty<LayerDefinition>()) {
                            // Rebuilt children get no expand handlers and a pooled or new
                            // LayerNode. The old children were cleared without being returned to
                            // the pools.
                            TreeViewItem tviSub = CreateTreeViewItem(ldefSub, false);
                            ZoomLayeredNode zln = GetLayerNode(ldefSub);
                            zln.LcView = LcView;
                            tviSub.Header = zln;
                            tvi.Items.Add(tviSub);
                        }
                        foreach (LayerDefinition ldefSub in ldef.StyleOverrides ?? Enumerable.Empty<LayerDefinition>()) {
                            TreeViewItem tviSub = CreateTreeViewItem(ldefSub, false);
                            ZoomLayeredNode zln = GetLayerNode(ldefSub);
                            zln.LcView = LcView;
                            tviSub.Header = zln;
                            tvi.Items.Add(tviSub);
                        }
                    } else {
                        // Update the display items
                        foreach (TreeViewItem tviSub in tvi.Items) {
                            RefreshItemView(tviSub, true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null map yields null.
        /// </summary>
        private TreeViewItem FindTreeViewItem(MapDefinition map) {
            if (map == null)
                return null;

            return FindTreeViewItem(map.Id);
        }

        /// <summary>
        /// Only top-level items with a MapNode header and a MapDefinition Tag are considered, so a
        /// map whose Tag was cleared for removal is not found.
        /// </summary>
        private TreeViewItem FindTreeViewItem(UIntPtr mapId) {
            TreeViewItem tviMap = null;

            foreach (TreeViewItem tvi in Items) {
                if ((tvi.Header is MapNode) && (tvi.Tag != null)) {
                    MapDefinition mapDef = tvi.Tag as MapDefinition;

                    if (mapDef != null) {
                        if (mapDef.Id == mapId) {
                            tviMap = tvi;
                            break;
                        }
                    }
                }
            }

            return tviMap;
        }

        /// <summary>
        /// Depth-first search for the item whose Header is fe by reference. Returns null when no
        /// item has that header.
        /// </summary>
        private TreeViewItem FindTreeViewItem(ItemCollection ic, FrameworkElement fe) {
            TreeViewItem tviFound = null;
            foreach (TreeViewItem tvi in ic) {
                if (tvi.Header == fe) {
                    tviFound = tvi;
                    break;
                } else {
                    TreeViewItem tviSub = FindTreeViewItem(tvi.Items, fe);

                    if (tviSub != null) {
                        tviFound = tviSub;
                        break;
                    }
                }
            }
            return tviFound;
        }

        /// <summary>
        /// Applies the model's IsExpanded and IsSelected to the item. A model that is not selected
        /// leaves the item's selection as it is.
        /// </summary>
        private void RefreshTreeViewItemState(TreeViewItem tvi) {
            if (tvi != null) {
                if (tvi.Tag != null) {
                    if (tvi.Tag is ILcItem) {
                        ILcItem lcItem = tvi.Tag as ILcItem;

                        tvi.IsExpanded = lcItem.IsExpanded;

                        if (lcItem.IsSelected) {
                            // We never call ClearSelection or DeselectAll here as this is only for when we are refreshing OUR view from data already in LC
                            SelectItem(tvi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks all descendants, children first. The item tagged with exactly layerClicked is
        /// checked editable and visible only when bEditable is set and its AllowEditing holds;
        /// every other LayerNode is unchecked.
        /// </summary>
        private void ProcessItemsForNewEditableState(ItemCollection items, Boolean bEditable, LayerDefinition layerClicked) {
            foreach (TreeViewItem tvi in items) {
                if (tvi.HasItems) {
                    ProcessItemsForNewEditableState(tvi.Items, bEditable, layerClicked);
                }

                LayerNode ln = tvi.Header as LayerNode;

                if (ln != null) {
                    if (bEditable && (tvi.Tag == layerClicked) && (tvi.Tag is LayerDefinition) && ((LayerDefinition)(tvi.Tag)).AllowEditing) {
                        ln.SetEditableChecked(true);
                        ln.SetVisibleChecked(true);
                    } else {
                        ln.SetEditableChecked(false);
                    }
                }
            }
        }

        /// <summary>
        /// A right-click whose shift-click anchor is not selected replaces the selection with that
        /// anchor before the context menu opens.
        /// </summary>
        private void LcLayerTree_MouseUp(Object sender, MouseButtonEventArgs e) {
            if ((e.ChangedButton == MouseButton.Right) && !m_selectedItems.Contains(m_tviShiftClickRoot)) {
                ClearSelection();
                this.SelectItem(m_tviShiftClickRoot);
                this.OnSelectionChanged();
            }

            if (e.ChangedButton == MouseButton.Right) {
                // If a focus change is still pending, the menu waits for FocusChangedTimeElapsed;
                // otherwise it opens now.
                if ((m_focusTimer != null) && m_focusTimer.IsEnabled) {
                    m_bShowContextMenuAfterTimer = true;
                } else {
                    LcView.LcController.ShowContextMenus(new Point(0, 0));
                }
            }

            if (!RunTimeConditionalCodeInfo.NewUx) {
                this.Focus();           //must occur after LcView.LcController.ShowContextMenus(new Point(0,0));  as context menu will close and stop transaction
            }
        }

        /// <summary>
        /// Reports the new selection to the controller and ends any open name edits, each through
        /// its property so the controller's editing flag follows. Under NewUx, a pending delayed
        /// focus is cancelled and the report goes through ManageFocusAfterSelectionChange, which
        /// puts keyboard focus back if the report moved it.
        /// </summary>
        public override void OnSelectionChanged() {
            if (!RunTimeConditionalCodeInfo.NewUx) {
                LcView.LcController.OnSelectionChanged(true);
            } else {
                m_focusElement = null;
                if (m_focusTimer.IsEnabled) {
                    m_focusTimer.Stop();
                }

                // If alt is pressed, fire the properties dialog
                if (InputUtility.IsAltPressed) {
                    LcView.LcController.RunMapBasicCommand("run menu command 3204", true, false);
                }

                ManageFocusAfterSelectionChange(true);
            }

            if (m_mnEditing != null) {
                m_mnEditing.EndEdit();
                m_mnEditing = null;
            }

            if (m_gnEditing != null) {
                m_gnEditing.EndEdit();
                m_gnEditing = null;
            }

            if (m_lnEditing != null) {
                m_lnEditing.EndEdit();
                m_lnEditing = null;
            }

            if (m_tnEditing != null) {
                m_tnEditing.EndEdit();
                m_tnEditing = null;
            }
        }

        public override void OnClickEmptySpace() {
            FinishPendingNameEdit(true);
        }

        /// <summary>
        /// Focuses the element on the next tick of the 5 ms focus timer, restarting the timer if it
        /// is already running. Tick is subscribed only while the timer is idle and unsubscribed
        /// when it elapses, so one handler is attached at a time.
        /// </summary>
        public void SetFocusAfterDelay(IInputElement focusElement) {
            if (focusElement == null) {
                return;
            }

            m_focusElement = focusElement;
            if (m_focusTimer.IsEnabled) {
                m_focusTimer.Stop();
            } else {
                m_focusTimer.Tick += FocusChangedTimeElapsed;
            }

            m_focusTimer.Start();
        }

        /// <summary>
        /// Moves focus only if it is not already on the element, and ignores any exception from
        /// doing so. Under NewUx in CollapseInactiveMaps, focusing a map item while nothing is
        /// selected selects that map. A context menu deferred by LcLayerTree_MouseUp is shown
        /// afterwards.
        /// </summary>
        private void FocusChangedTimeElapsed(object source, EventArgs e) {
            m_focusTimer.Stop();
            m_focusTimer.Tick -= FocusChangedTimeElapsed;

            if (m_focusElement != null && Keyboard.FocusedElement != m_focusElement) {
                try {
                    Keyboard.Focus(m_focusElement);

                    if (RunTimeConditionalCodeInfo.NewUx && m_mapDisplayCriteria == MapDisplayCriteria.CollapseInactiveMaps) {
                        TreeViewItem tvi = m_focusElement as TreeViewItem;
                        if (tvi != null && m_selectedItems.Count == 0) {

                            MapNode mapNode = tvi.Header as MapNode;
                            if (mapNode != null) {
                                // If they clicked a map but didn't actually select it, do so by force now since we got the focus
                                ToggleSelectedState(tvi);
                            }
                        }
                    }
                }
                catch (Exception) {
                }
            }

            m_focusElement = null;

            if (m_bShowContextMenuAfterTimer) {
                LcView.LcController.ShowContextMenus(new Point(0, 0));
                m_bShowContextMenuAfterTimer = false;
            }
        }

        /// <summary>
        /// Maps that were selected before the base select-all are deselected afterwards, and the
        /// change is reported once.
        /// </summary>
        protected override void OnSelectAll() {
            List<TreeViewItem> tviCurrentlySelectedMaps = new List<TreeViewItem>();
            foreach (TreeViewItem tvi in m_selectedItems) {
                if (tvi.Header != null && tvi.Header is MapNode) {
                    tviCurrentlySelectedMaps.Add(tvi);
                }
            }

            base.OnSelectAll();

            // Deselect all maps as maps must be selected individually
            foreach (TreeViewItem tvi in tviCurrentlySelectedMaps) {
                if (tvi.Header != null && tvi.Header is MapNode) {
                    this.DeselectItem(tvi);
                }
            }
            OnSelectionChanged();
        }

        /// <summary>
        /// Double-clicking a map expands it and, unless its name is being edited, activates it
        /// without keeping keyboard focus. A pending delayed focus is cancelled first so it cannot
        /// take focus back afterwards.
        /// </summary>
        public override void OnDoubleClick(MouseButtonEventArgs e) {
            base.OnDoubleClick(e);

            if (m_tviMostRecentClick != null && m_tviMostRecentClick.Header is MapNode) {
                m_tviMostRecentClick.IsExpanded = true;

                if (!(m_tviMostRecentClick.Header as MapNode).IsEditing) {

                    if (m_focusTimer.IsEnabled) {
                        m_focusElement = null;
                        m_focusTimer.Stop();
                    }
                    OnActivateSelectedMap(false /* keepKeyboardFocus */);
                }
            }
        }

        /// <summary>
        /// Places the drop marker relative to the target's top-left in tree coordinates. On a
        /// group, relative position 0 puts it under the header when expanded or at mid-height when
        /// collapsed, and 1 puts it under the header. When overrides are dragged onto a display
        /// layer it sits at mid-height. Elsewhere, a non-negative position puts it under the header
        /// and a negative one at the top, except above a table layer, where it goes under the
        /// header.
        /// </summary>
        protected override void GiveCustomDragFeedback(TreeViewItem tvi) {
            GeneralTransform trans = tvi.TransformToAncestor(this);

            Point position = trans.Transform(new Point(0, 0));
            LayerDefinition ldef = tvi.Tag as LayerDefinition;

            if (tvi.Header != null) {
                FrameworkElement header = tvi.Header as FrameworkElement;

                if (header == null) {
                    header = tvi;
                }

                if (tvi.Header is GroupLayerNode) {
                    if (m_relativePosition == 0) {

                        position.Y += (tvi.IsExpanded ? header.ActualHeight : (header.ActualHeight / 2.0));
                    } else if (m_relativePosition == 1) {
                        position.Y += header.ActualHeight;
                    }
                } else if (ldef != null && ldef.Type == LayerType.Display && m_dragOverrideCount > 0) {
                    LayerNode ln = tvi.Header as LayerNode;

                    if (ln != null) {
                        position.Y += ln.ActualHeight/2.0;
                    }
                } else {
                    if (m_relativePosition >= 0) {
                        // We are dropping after a layer (so further down they should see it)
                        position.Y += header.ActualHeight;
                    } else {
                        if (ldef != null && ldef.Type == LayerType.Table) {
                            // We are dropping before the first layer, which is a table layer, so they need to see it further down
                            position.Y += header.ActualHeight;
                        }
                    }
                }
            }

            m_view.ShowDragPointer(position);
        }

        /// <summary>
        /// A drop on a theme category is treated as a drop on its theme layer. The controller
        /// receives the target definition and the relative position only if a copy or a move is
        /// allowed there. Drag state is reset in every case.
        /// </summary>
        public override void OnDrop() {
            m_view.HideDragPointer();

            if (m_draggingOverTVI != null) {
                if (m_draggingOverTVI.Header is ZoomLayeredNode) {
                    if (m_draggingOverTVI.Tag is LayerDefinition) {
                        LayerDefinition ldef = m_draggingOverTVI.Tag as LayerDefinition;

                        if (ldef.Type == LayerType.ThemeCategory) {
                            TreeViewItem tviTheme = m_draggingOverTVI.Parent as TreeViewItem;
                            ldef = (tviTheme == null) ? null : tviTheme.Tag as LayerDefinition;
                        }

                        if (ldef != null) {
                            if (this.AllowCopyTo(null, m_draggingOverTVI) || this.AllowMoveTo(null, m_draggingOverTVI)) {
                                this.LcView.LcController.OnDrop(ldef, m_relativePosition);
                            }
                        }
                    }
                }

                m_pendingMouseUpTVI = null;
                m_draggingOverTVI = null;
            }

            m_bIsDragging = false;
        }

        /// <summary>
        /// Copy rules, checked against the first selected item only. A selection made only of
        /// themes cannot be copied, and the target must belong to a map and pass
        /// IsInsertionAllowed. Then either a non-group layer goes to a different map with no
        /// overrides dragged, or overrides go onto a display layer.
        /// </summary>
        public override Boolean AllowCopyTo(DragEventArgs e, TreeViewItem tvi) {
            // Allow to drag onto anything on a map node or layer node
            if (e != null && e.Data != null) {
                e.Data.GetData(typeof(TreeViewItem));
            }

            if (tvi != null) {
                // Don't try to copy themes, even though you can move them
                if(m_dragThemeCount > 0 && (m_selectedItems.Count == m_dragThemeCount)) {
                    return false;
                }
                
                LayerDefinition layerDef = tvi.Tag as LayerDefinition;
                if (layerDef != null) {
                    if (layerDef.MapId == UIntPtr.Zero) {
                        return false;
                    }

                    // can't copy items to the top/bottom of a table contained in the workspace
                    if (!IsInsertionAllowed(tvi, m_relativePosition)) {
                        return false;
                    }

                    if (m_selectedItems.Count > 0) {
                        LayerDefinition draggingLayerDef = m_selectedItems[0].Tag as LayerDefinition;

                        if (draggingLayerDef != null && draggingLayerDef.MapId != layerDef.MapId
                            && draggingLayerDef.Type != LayerType.Group && m_dragOverrideCount == 0) {
                            return true;
                        } else if (draggingLayerDef != null && m_dragOverrideCount > 0 && layerDef.Type == LayerType.Display) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A move stays in the source map, never involves overrides, cannot drop a group onto
        /// itself or inside a dragged group, and otherwise follows IsInsertionAllowed. A selection
        /// made only of themes is handled separately: exactly one theme may move, only to a
        /// neighbour one id away, in the direction the id difference requires, and only among
        /// themes of the same class.
        /// </summary>
        public override Boolean AllowMoveTo(DragEventArgs e, TreeViewItem tvi) {
            // Allow to drag onto anything on a map node or layer node
            if (tvi == null)
                return false;

            LayerDefinition layerDef = tvi.Tag as LayerDefinition;
            if (layerDef == null || m_selectedItems == null || m_selectedItems.Count == 0)
                return false;

            if (layerDef.MapId == UIntPtr.Zero) {
                return false;
            }

            // must be within the same map
            if (layerDef.MapId != m_dragSourceMapId) {
                return false;
            }

            // If selected items has overrides in it, don't allow drag and drop
            if (m_dragOverrideCount > 0) {
                return false;
            }

            if (m_dragGroupCount > 0) {
                if (layerDef.Type == LayerType.Group && m_dragGroupIDs.Contains(layerDef.Id)) {
                    return false;
                }

                if (IsLayerWithinASelectedGroup(tvi)) {
                    return false;
                }
            }

            // Special themes handling
            if (m_dragThemeCount > 0 && (m_selectedItems.Count == m_dragThemeCount)) {
                if (m_dragThemeCount > 1) {
                    // Only ONE theme can be moved at a time
                    return false;
                }

                LayerDefinition themeLayerDef = m_selectedItems[0].Tag as LayerDefinition;
                if (themeLayerDef == null) {
                    return false;
                }

                Int32 layerIdTheme = themeLayerDef.Id;
                // A category row stands for its parent theme layer when the distance is measured.
                // Example: dragging theme 4 onto a row of theme 3 gives a distance of 1, and since
                // 4 is greater than 3 the relative position must be negative.
                Int32 layerIdTarget = (layerDef.Type == LayerType.ThemeCategory) ? layerDef.ParentLayer : layerDef.Id;

                // Must be within one position of the target
                if (Math.Abs(layerIdTheme - layerIdTarget) != 1) {
                    return false;
                }

                if (layerIdTheme > layerIdTarget) {
                    // We want the insertion to be before the target item
                    if (m_relativePosition >= 0) {
                        return false;
                    }
                } else if (layerIdTheme < layerIdTarget) {
                    // We want the insertion to be after the target item
                    if (m_relativePosition < 0) {
                        return false;
                    }

                    // its children is still expanded, so not allowed to move to here
                    if (tvi.Items != null && tvi.Items.Count > 0 && tvi.IsExpanded) {
                        return false;
                    }
                }

                // Now all the rest of the rules online:
                if (layerDef.Type == LayerType.ThemeCategory) {
                    // On a category row the drop must go after the last row of its theme, with a
                    // positive relative position. On a theme layer both themes must be of the same
                    // class (modifier, object or dot), and a theme of any other type cannot be
                    // moved.
                    if (!IsItemTheLastThemeCategory(tvi) || m_relativePosition <= 0) {
                        return false;
                    }
                } else {
                    if (IsModifierTheme(themeLayerDef)) {
                        if (!IsModifierTheme(layerDef)) {
                            return false;
                        }
                    } else if (IsObjectTheme(themeLayerDef)) {
                        if (!IsObjectTheme(layerDef)) {
                            return false;
                        }
                    } else if (IsDotTheme(themeLayerDef)) {
                        if (!IsDotTheme(layerDef)) {
                            return false;
                        }
                    } else {
                        return false;
                    }
                }
            } else {
                // Check for insertion before/after things that you are not allowed to go between
                if (!IsInsertionAllowed(tvi, m_relativePosition)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when the item is a theme category and the last child of its theme layer's item.
        /// </summary>
        private bool IsItemTheLastThemeCategory(TreeViewItem tvi) {
            LayerDefinition layerDef = tvi.Tag as LayerDefinition;
            if (layerDef == null) {
                return false;
            }

            TreeViewItem tviParent = tvi.Parent as TreeViewItem;
            if (tviParent == null) {
                return false;
            }

            LayerDefinition parentDef = tviParent.Tag as LayerDefinition;
            if ((parentDef.Type != LayerType.Theme) || (layerDef.Type != LayerType.ThemeCategory)) {
                return false;
            }

            return (tviParent.Items.IndexOf(tvi) == (tviParent.Items.Count - 1));
        }

        /// <summary>
        /// While overrides are dragged, only display layers accept them. For a non-negative
        /// position, theme and category targets are refused, and an override target is accepted
        /// only if the next item in the flattened order is absent, a map, or not another override.
        /// For a negative position, layer id 0 and override targets are refused, and the previous
        /// flattened item must have a header that is neither a theme nor a theme category.
        /// </summary>
        private Boolean IsInsertionAllowed(TreeViewItem tvi, Int32 relativePosition) {
            LayerDefinition layerDef = tvi.Tag as LayerDefinition;
            if (layerDef == null) {
                return false;
            }

            // Only allowed to drop things onto Display items when overrides are being dragged:
            if (m_dragOverrideCount > 0) {
                return (layerDef.Type == LayerType.Display);
            }

            // Dropping things BEFORE the target item:
            if (relativePosition >= 0) {
                if ((layerDef.Type == LayerType.Theme) || (layerDef.Type == LayerType.ThemeCategory)) {
                    // Not allowed to insert a layer/group item between a theme and its categories
                    return false;
                } else if ((layerDef.Type == LayerType.LabelOverride) || (layerDef.Type == LayerType.StyleOverride)) {
                    // Not allowed to insert a layer/group item between overrides

                    int itemIndex = GetTreeViewItemIndex(tvi);

                    TreeViewItem tviNext = GetTreeViewItemByIndex(itemIndex + 1);

                    // If there IS no tviNext, or the next item is a map, we are at the end of this map's list
                    if (tviNext == null || tviNext.Tag is MapDefinition) {
                        return true;
                    }

                    LayerDefinition layerDefNext = tviNext.Tag as LayerDefinition;

                    if (layerDefNext == null || layerDefNext.Type == LayerType.StyleOverride || layerDefNext.Type == LayerType.LabelOverride) {
                        return false;
                    } else {
                        return true;
                    }
                }
            } else {
                // Dropping things AFTER the target item:

                // Not allowed to insert before the table layer (an intermittent exception is raised, but apparently this
                // doesn't affect behavior, so we're now preventing it to prevent the error logger from bugging users about it)
                if (layerDef.Id == 0) {
                    return false;
                }

                if (layerDef.Type == LayerType.LabelOverride || layerDef.Type == LayerType.StyleOverride) {
                    // Not allowed to insert a layer/group item above the first of the overrides
                    return false;
                }

                int itemIndex = GetTreeViewItemIndex(tvi);

                TreeViewItem tviPrev = GetTreeViewItemByIndex(itemIndex - 1);

                // There must be a previous item, and a theme or group can't be inserted between a theme layer and its category item(s):
                if (tviPrev == null || tviPrev.Header == null || (tviPrev.Header is ThemeNode) || (tviPrev.Header is ThemeItemNode)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Bars, pies and graduated themes form one class for theme moves; modifier themes are
        /// ranges, ranges-from and unique; dot themes are dot density alone.
        /// </summary>
        private Boolean IsObjectTheme(LayerDefinition layerDef) {
            if (layerDef == null || layerDef.Type != LayerType.Theme || layerDef.ThemeDefinition == null)
                return false;

            if ((layerDef.ThemeDefinition.Type == ThemeType.Bars) || (layerDef.ThemeDefinition.Type == ThemeType.Pies) || (layerDef.ThemeDefinition.Type == ThemeType.Graduated)) {
                return true;
            }

            return false;
        }

        private Boolean IsModifierTheme(LayerDefinition layerDef) {
            if (layerDef == null || layerDef.Type != LayerType.Theme || layerDef.ThemeDefinition == null)
                return false;

            if ((layerDef.ThemeDefinition.Type == ThemeType.Ranges) || (layerDef.ThemeDefinition.Type == ThemeType.RangesFrom) || (layerDef.ThemeDefinition.Type == ThemeType.Unique)) {
                return true;
            }

            return false;
        }

        private Boolean IsDotTheme(LayerDefinition layerDef) {
            if (layerDef == null || layerDef.Type != LayerType.Theme || layerDef.ThemeDefinition == null)
                return false;

            if ((layerDef.ThemeDefinition.Type == ThemeType.DotDensity)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts the selection by kind for the drag rules. Untagged items, such as maps, are not
        /// counted, and the source map id is taken from the last tagged item.
        /// </summary>
        protected override void BeginningDragDrop() {
            m_dragLayerCount = 0;
            m_dragThemeCount = 0;
            m_dragGroupCount = 0;
            m_dragSourceMapId = UIntPtr.Zero;
            m_dragOverrideCount = 0;
            m_dragGroupIDs.Clear();

            if (m_selectedItems != null) {
                foreach (TreeViewItem tvi in m_selectedItems) {
                    LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                    if (layerDef != null) {
                        m_dragSourceMapId = layerDef.MapId;

                        if (layerDef.Type == LayerType.Group) {
                            m_dragGroupCount++;
                            m_dragGroupIDs.Add(layerDef.Id);
                        } else if (layerDef.Type == LayerType.Theme) {
                            m_dragThemeCount++;
                        } else if (layerDef.Type == LayerType.StyleOverride || layerDef.Type == LayerType.LabelOverride) {
                            m_dragOverrideCount++;
                        } else {
                            m_dragLayerCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the target is a visual descendant of any selected item. It is consulted only
        /// while groups are being dragged.
        /// </summary>
        private Boolean IsLayerWithinASelectedGroup(TreeViewItem tvi) {
            if (m_dragGroupCount > 0 && m_selectedItems != null) {
                foreach (TreeViewItem tviGroup in m_selectedItems) {
                    if (tvi.IsDescendantOf(tviGroup)) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Debounces scroll changes: each change restarts the 5 ms timer, and widths are synced
        /// once after it elapses.
        /// </summary>
        System.Windows.Threading.DispatcherTimer m_timer = new System.Windows.Threading.DispatcherTimer();
        private void ScrollViewer_ScrollChanged(Object sender, RoutedEventArgs e) {
            if (m_timer.IsEnabled) {
                m_timer.Stop();
            } else {
                m_timer.Tick += ScrollViewer_ScrollChanged_TimeElapsed;
            }

            m_timer.Start();
        }

        private void ScrollViewer_ScrollChanged_TimeElapsed(object source, EventArgs e) {
            m_timer.Stop();
            m_timer.Tick -= ScrollViewer_ScrollChanged_TimeElapsed;

            SynchTreeViewItemsWidthWithTreeWidth(this.Items);
        }

        // This changes when the width of the tree changes or the horizontal offset is changed (ScrollViewer_ScrollChanged):
        private void SynchTreeViewItemsWidthWithTreeWidth(ItemCollection items) {
            // SimpleCheckedNode headers sync themselves. Other items with children sync a
            // SimpleRootNode header and recurse. Children of an item with a SimpleCheckedNode
            // header are not visited.
            foreach (TreeViewItem tvi in items) {
                if (tvi.Header is SimpleCheckedNode) {
                    (tvi.Header as SimpleCheckedNode).SynchWidthWithTreeWidth();
                } else {
                    if (tvi.HasItems) {
                        SimpleRootNode srn = tvi.Header as SimpleRootNode;

                        if (srn != null) {
                            srn.SynchWidthWithTreeWidth();
                        }

                        SynchTreeViewItemsWidthWithTreeWidth(tvi.Items);
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl+A selects all. Navigation keys are marked handled whatever happens next. Up and
        /// Down without Ctrl click the item above or below the last entry of the selection list,
        /// Left and Right collapse or expand a single selected item, and other keys go to
        /// OnKeyPressed.
        /// </summary>
        public override void OnPreviewKeyPressed(KeyEventArgs e) {
            if (this.HandleNavigationKeys) {
                if (InputUtility.IsCtrlPressed && (e.Key == Key.A)) {
                    OnSelectAll();
                    e.Handled = true;
                }

                if ((e.Key == Key.Up) || (e.Key == Key.Down) || (e.Key == Key.Home) || (e.Key == Key.End) || (e.Key == Key.Next) || (e.Key == Key.Prior)) {
                    e.Handled = true;
                }

                if ((e.Key == Key.Up) || (e.Key == Key.Down)) {
                    if (!InputUtility.IsCtrlPressed) {
                        int indexToClick = -1;

                        // Example: with the last selected entry at flattened index 3, Up clicks
                        // index 2 and Down clicks index 4, while Up at index 0 does nothing
                        // further. With an empty selection, Down starts at index 0 and Up does
                        // nothing.
                        if (m_selectedItems.Count > 0) {
                            TreeViewItem tviBottomMost = m_selectedItems[m_selectedItems.Count - 1];

                            indexToClick = GetTreeViewItemIndex(tviBottomMost);

                            if (e.Key == Key.Up) {
                                if (indexToClick > 0) {
                                    indexToClick--;
                                } else {
                                    return;
                                }
                            } else {
                                indexToClick++;
                            }
                        } else {
                            if (e.Key == Key.Down) {
                                indexToClick = 0;
                            }
                        }

                        // If still invalid, abort
                        if (indexToClick < 0)
                            return;


                        TreeViewItem tvi = GetTreeViewItemByIndex(indexToClick);

                        if (tvi != null) {
                            bool shiftPressed = InputUtility.IsShiftPressed;

                            if (!shiftPressed) {
                                m_tviShiftClickRoot = tvi;
                            }

                            // _processingNavigationKey is set only while HandleClickEvent runs,
                            // marking the click as coming from a key.
                            this._processingNavigationKey = true;
                            this.HandleClickEvent(tvi);
                            this._processingNavigationKey = false;

                            // We've got a keydown event not a mouse up event here,
                            // so reset this, it'll cause all items to deselect.
                            if (shiftPressed) {
                                m_pendingMouseUpTVI = null;
                            }

                            tvi.BringIntoView();

                            this.Focus();
                        }
                    }
                }

                if ((e.Key == Key.Right) || (e.Key == Key.Left)) {
                    if (m_selectedItems.Count == 1) {
                        TreeViewItem tvi = m_selectedItems[0];

                        if (tvi.Items.Count > 0) {
                            if (tvi.IsExpanded && (e.Key == Key.Left)) {
                                tvi.IsExpanded = false;
                            } else if (!tvi.IsExpanded && (e.Key == Key.Right)) {
                                tvi.IsExpanded = true;
                            }
                        }
                    }

                    e.Handled = true;
                } else {
                    OnKeyPressed(e);
                }
            }
        }

        /// <summary>
        /// Shift+P opens the properties dialog, F2 starts renaming, and Enter activates a selected
        /// map, keeping focus unless Ctrl is held. Shift with plus or minus expands or collapses
        /// maps and groups: only the selected ones without Ctrl, all of them with Ctrl. Plus and
        /// minus are marked handled even without Shift.
        /// </summary>
        public override void OnKeyPressed(KeyEventArgs e) {
            switch (e.Key) {
                case Key.P:
                    if (InputUtility.IsShiftPressed) {
                        e.Handled = true;
                        OnShowPropertiesDialog();
                    }
                    break;
                case Key.Home:
                    OnHomeKeyPressed();
                    break;
                case Key.End:
                    OnEndKeyPressed();
                    break;
                case Key.F2:
                    this.EditItemName();
                    break;
                case Key.Return:
                    this.OnActivateSelectedMap(!InputUtility.IsCtrlPressed);
                    break;
                case Key.Add:
                case Key.Subtract:
                case Key.OemPlus:
                case Key.OemMinus:
                    if (InputUtility.IsShiftPressed) {
                        bool expand = e.Key == Key.OemPlus || e.Key == Key.Add;

                        this.OnExpandCollapseGroups(expand, !InputUtility.IsCtrlPressed);

                    }
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Only a single selected map is activated, through the controller's selection change
        /// report.
        /// </summary>
        private void OnActivateSelectedMap(bool keepKeyboardFocus) {
            if (m_selectedItems.Count == 1) {
                if (m_selectedItems[0].Header != null && m_selectedItems[0].Header is MapNode) {
                    ManageFocusAfterSelectionChange(keepKeyboardFocus);
                }
            }
        }

        /// <summary>
        /// The controller is notified between snapshots of keyboard focus and the front document
        /// window. If either changed and keepKeyboardFocus is set, focus is put back at once and
        /// again on the focus timer.
        /// </summary>
        private void ManageFocusAfterSelectionChange(bool keepKeyboardFocus) { // Restore focus if needed
            IInputElement focusedElementBeforeOnSelectionChanged = Keyboard.FocusedElement;
            UIntPtr activeWindowBefore = LcView.LcController.GetFrontDocWindow();
            LcView.LcController.OnSelectionChanged(true);

            if (keepKeyboardFocus) {
                if (Keyboard.FocusedElement != focusedElementBeforeOnSelectionChanged || activeWindowBefore != LcView.LcController.GetFrontDocWindow()) {
                    Keyboard.Focus(focusedElementBeforeOnSelectionChanged);

                    SetFocusAfterDelay(focusedElementBeforeOnSelectionChanged);
                }
            }
        }

        /// <summary>
        /// With selectedItemsOnly, only selected map and group items change, and their descendants
        /// are left alone.
        /// </summary>
        private void OnExpandCollapseGroups(bool expand, bool selectedItemsOnly) {
            if (!selectedItemsOnly) {
                SetMapsGroupsExpanded(this.Items, expand);
            } else {
                foreach (TreeViewItem tvi in m_selectedItems.Where(item => item != null && (item.Header is MapNode || item.Header is GroupLayerNode))) {
                    tvi.IsExpanded = expand;
                }
            }
        }

        /// <summary>
        /// Sets every map and group at every depth, recursing only through map and group items.
        /// </summary>
        private void SetMapsGroupsExpanded(ItemCollection items, bool expand) {
            foreach (TreeViewItem tvi in items) {
                if (tvi.Header is MapNode || tvi.Header is GroupLayerNode) {
                    tvi.IsExpanded = expand;
                    SetMapsGroupsExpanded(tvi.Items, expand);
                }
            }
        }

        /// <summary>
        /// Runs only when LcView enables the properties dialog. The tree takes focus back whether
        /// or not the dialog opened, and exceptions are ignored.
        /// </summary>
        private void OnShowPropertiesDialog() {
            try {
                if (LcView.IsPropertiesDialogEnabled)
                    this.LcView.LcController.InvokeDisplayPropsView(-1);

                this.Focus();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Clicks the first top-level item unless it is already the only selected item, scrolls it
        /// into view, focuses the tree and makes it the shift-click anchor.
        /// </summary>
        private void OnHomeKeyPressed() {
            try {
                if (Items.Count > 0) {
                    TreeViewItem tviFirstMap = Items[0] as TreeViewItem;
                    if (tviFirstMap != null) {
                        // Do not select the first map again if it is already the only selected item
                        if (m_selectedItems.Count == 1 && m_selectedItems.Contains(tviFirstMap)) {
                            return;
                        }
                        HandleClickEvent(tviFirstMap);

                        tviFirstMap.BringIntoView();

                        this.Focus();

                        m_tviShiftClickRoot = tviFirstMap;
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Same as the Home key, but for the deepest last descendant found by GetLastChildNode.
        /// </summary>
        private void OnEndKeyPressed() {
            try {
                TreeViewItem tviBottomMost = null;

                if (Items.Count > 0) {
                    tviBottomMost = GetLastChildNode(Items);
                }

                if (tviBottomMost != null) {
                    // Do not select the last item again if it is already the only selected item
                    if (m_selectedItems.Count == 1 && m_selectedItems.Contains(tviBottomMost)) {
                        return;
                    }

                    HandleClickEvent(tviBottomMost);

                    tviBottomMost.BringIntoView();

                    this.Focus();

                    m_tviShiftClickRoot = tviBottomMost;
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Follows the last child down to the deepest last descendant, whether or not its ancestors
        /// are expanded. An empty collection yields null.
        /// </summary>
        private TreeViewItem GetLastChildNode(ItemCollection items) {
            TreeViewItem tviBottomMost = null;

            if (items.Count > 0) {
                tviBottomMost = items[items.Count - 1] as TreeViewItem;

                // Check for children of group layers, as they TOO subsequently need to be expanded, if necessary:
                if (tviBottomMost != null && tviBottomMost.Items !=null && tviBottomMost.Items.Count > 0) {
                    tviBottomMost = GetLastChildNode(tviBottomMost.Items);
                }
            }

            return tviBottomMost;
        }

        /// <summary>
        /// Starts renaming the single selected item; table layers cannot be renamed. Each node kind
        /// is recorded in its own editing property, and group edits start after a 0.2 second timer
        /// rather than at once.
        /// </summary>
        public override void EditItemName() {
            if (m_selectedItems.Count == 1) {
                TreeViewItem tvi = m_selectedItems[0];

                LayerNode ln = tvi.Header as LayerNode;

                if (ln != null) {
                    if (ln.LayerDefinition == null || (ln.LayerDefinition.Type == LayerType.Table)) {
                        return;
                    }

                    m_lnEditing = ln;
                    ln.BeginEdit();
                } else if (tvi.Header is ThemeNode) {
                    ThemeNode tn = tvi.Header as ThemeNode;
                    m_tnEditing = tn;
                    tn.BeginEdit();
                    return;
                } else if (tvi.Header is MapNode) {
                    MapNode mapNode = tvi.Header as MapNode;

                    m_mnEditing = mapNode;
                    mapNode.BeginEdit();
                } else if (tvi.Header is GroupLayerNode) {
                    GroupLayerNode gln = tvi.Header as GroupLayerNode;

                    m_gnEditing = gln;

                    System.Windows.Threading.DispatcherTimer dt = new System.Windows.Threading.DispatcherTimer();
                    dt.Interval = TimeSpan.FromSeconds(0.2);
                    dt.Tick += TimerOnTick;
                    dt.Start();
                }
            }
        }

        /// <summary>
        /// While a group edit is pending, stops its timer and begins the edit.
        /// </summary>
        private void TimerOnTick(Object sender, EventArgs e) {
            if (sender is System.Windows.Threading.DispatcherTimer) {
                if (m_gnEditing != null) {
                    (sender as System.Windows.Threading.DispatcherTimer).Stop();
                    m_gnEditing.BeginEdit();
                }
            }
        }

        /// <summary>
        /// Passes a single selected group to the controller for ungrouping. Other selections do
        /// nothing.
        /// </summary>
        public void Ungroup(Boolean bUngroupAll) {
            if (m_selectedItems.Count == 1) {
                TreeViewItem tvi = m_selectedItems[0];

                if (tvi.Header is GroupLayerNode) {
                    LayerDefinition ldef = tvi.Tag as LayerDefinition;

                    if (ldef != null) {
                        if (ldef.Type == LayerType.Group) {
                            this.LcView.LcController.Ungroup(ldef.MapId, ldef.Id, bUngroupAll);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the base toggle into the model's IsSelected, which RefreshTreeViewItemState
        /// reads to restore the selection after a rebuild.
        /// </summary>
        protected override void ToggleSelectedState(TreeViewItem tvi) {
            base.ToggleSelectedState(tvi);

            if (tvi != null) {
                if (tvi.Tag is ILcItem) {
                    (tvi.Tag as ILcItem).IsSelected = this.IsItemSelected(tvi);
                }
            }
        }

        /// <summary>
        /// Recomputes the bold flag for the layers under every map after the selection table
        /// changes, using DoesLayerUseTable.
        /// </summary>
        public void OnTableSelectionChanged() {
            // Now update the nodes to reflect this status:
            string selTableName = LcView.LcController.SelectionTableName;

            // Update the entire item list AGAIN to reflect whether they are "bold"
            foreach (TreeViewItem tviMap in Items) {
                if (tviMap.Header is MapNode) {
                    OnTableSelectionChanged(selTableName, tviMap.Items);
                }
            }
        }

        /// <summary>
        /// Descends into groups only. Overrides are set plain, and so is a layer header with no
        /// Tag.
        /// </summary>
        private void OnTableSelectionChanged(string selTableName, ItemCollection items) {
            foreach (TreeViewItem tvi in items) {
                LayerNode ln = tvi.Header as LayerNode;

                if (ln != null) {
                    LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                    if (layerDef == null) {
                        ln.IsBold = false;
                    } else {
                        if (layerDef.Type == LayerType.Group) {
                            OnTableSelectionChanged(selTableName, tvi.Items);
                        } else if (layerDef.Type == LayerType.LabelOverride || layerDef.Type == LayerType.StyleOverride) {
                            ln.IsBold = false;
                        } else {
                            ln.IsBold = DoesLayerUseTable(layerDef, selTableName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also clears the model's IsSelected, so the item is not restored as selected on the next
        /// rebuild.
        /// </summary>
        public override void DeselectItem(TreeViewItem tvi) {
            base.DeselectItem(tvi);

            if (tvi != null) {
                if (tvi.Tag is ILcItem) {
                    (tvi.Tag as ILcItem).IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Decides whether an item may join the selection. It refuses an item nested inside a
        /// selected item and a group that contains a selected item. It also refuses any pairing the
        /// first selected layer rejects with CanBeMultiSelectedWith, including an untagged item
        /// joining a layer selection. Header types must then all be the same, or together fit one
        /// entry of m_selectionScenarios.
        /// </summary>
        protected override Boolean AllowSelectionExtension(Object treeItemToAdd) {
            TreeViewItem tviLayer = treeItemToAdd as TreeViewItem;

            if (tviLayer == null)
                return false;

            if (m_selectedItems.Count < 1)
                return true;

            LayerDefinition ldefToAdd = tviLayer.Tag as LayerDefinition;

            if (ldefToAdd != null) {
                Boolean bIsGroup = (ldefToAdd.Type == LayerType.Group);

                foreach (TreeViewItem tvi in m_selectedItems) {
                    if (DoesItemContainItem(tvi, tviLayer)) {
                        return false;
                    } else {
                        if (bIsGroup) {
                            if (DoesItemContainItem(tviLayer, tvi)) {
                                return false;
                            }
                        }
                    }
                }
            }

            LayerDefinition existingLayerDef = m_selectedItems[0].Tag as LayerDefinition;
            if (existingLayerDef != null) {
                if (ldefToAdd == null) {
                    return false;
                } else {
                    if (!existingLayerDef.CanBeMultiSelectedWith(ldefToAdd)) {
                        return false;
                    }
                }

            }

            ArrayList alClass = new ArrayList();
            foreach (TreeViewItem tvi in m_selectedItems) {
                // Exact runtime types are compared, so a subclass of a scenario type counts as a
                // different type.
                Type t = tvi.Header.GetType();
                if (!alClass.Contains(t)) {
                    alClass.Add(t);
                }
            }

            Type tClassToAdd = tviLayer.Header.GetType();
            if (alClass.Contains(tClassToAdd)) {
                return true;
            } else {
                alClass.Add(tClassToAdd);

                Boolean bAllowed = false;

                // Example: selected LayerNode headers plus an added ThemeNode form the set
                // {LayerNode, ThemeNode}, which fits the one scenario, so the item is allowed;
                // adding a MapNode header would not fit. bScenarioMatches is set when a type falls
                // outside the scenario.
                foreach (ArrayList scenario in m_selectionScenarios) {
                    Boolean bScenarioMatches = false;

                    foreach (Type t in alClass) {
                        if (!scenario.Contains(t)) {
                            bScenarioMatches = true;
                            break;
                        }
                    }

                    if (!bScenarioMatches) {
                        bAllowed = true;
                        break;
                    }
                }

                return bAllowed;
            }
        }

        /// <summary>
        /// A drag needs every selected item to be a tagged layer from one map. Maps, table layers
        /// and theme categories block it, and overrides need the controller's permission.
        /// </summary>
        protected override Boolean AllowSelectionToDrag() {
            UIntPtr mapId = UIntPtr.Zero;

            foreach (TreeViewItem tvi in m_selectedItems) {
                if (tvi.Header is MapNode) {
                    return false;
                }

                LayerDefinition layerDef = tvi.Tag as LayerDefinition;

                if (layerDef == null) {
                    return false;
                }

                // Whether this is the first item in the selection, all items must be within the same map
                if (mapId == UIntPtr.Zero) {
                    mapId = layerDef.MapId;
                } else if (mapId != layerDef.MapId) {
                    return false;
                }

                if (layerDef.Type == LayerType.Table || layerDef.Type == LayerType.ThemeCategory) {
                    return false;
                }

                if (layerDef.Type == LayerType.StyleOverride || layerDef.Type == LayerType.LabelOverride) {
                    if (!this.LcView.LcController.AllowCopyingOverrides()) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Depth-first reference search through every descendant of tviGroup, at any depth.
        /// </summary>
        private Boolean DoesItemContainItem(TreeViewItem tviGroup, TreeViewItem tviPotentialChild) {
            foreach (TreeViewItem tvi in tviGroup.Items) {
                if (tvi == tviPotentialChild) {
                    return true;
                }

                if (DoesItemContainItem(tvi, tviPotentialChild)) {
                    return true;
                }
            }

            return false;
        }

        protected override TreeViewItem GetTreeViewItem(Object o) {
            return (o as TreeViewItem);
        }

        /// <summary>
        /// Selection is drawn by the header node. Headers that do not implement IMultiSelectNode
        /// show no selection.
        /// </summary>
        protected override void SetSelected(TreeViewItem treeViewItem, Boolean isSelected) {
            IMultiSelectNode multiSelectNode = treeViewItem.Header as IMultiSelectNode;

            if (multiSelectNode != null) {
                multiSelectNode.SetSelected(isSelected);
            }
        }

        protected override bool SelectedItemChanging(object treeItem) {
            return false;
        }
    }
}
