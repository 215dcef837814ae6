using TeltaTro.MelsaNex.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Instruct the layer control to update itself in certain aspects
    /// </summary>
	public interface ILcLayerContainer
	{
        /// <summary>
        /// Refreshes the tree view by rebuilding the list of maps/layers.
        /// </summary>
        void UpdateList();

	    /// <summary>
	    /// Rebuilds the list; when the flag is true, maps the user expanded or collapsed keep their
	    /// state.
	    /// </summary>
	    void UpdateList(bool bPreserveManuallyExpandedOrCollapsedMaps);

        /// <summary>
        /// Force a list level update - needed in the case when the name of the layer changes.
        /// because the tree view/list will likely start failing to match the layer with the
        /// name
        /// </summary>
        /// <param name="map"></param>
        /// <param name="itemID"></param>
        void UpdateList(MapDefinition map, params int[] itemID);

	    /// <summary>
	    /// Like UpdateList, but also chooses whether theme items and style samples are refreshed.
	    /// </summary>
	    void UpdateListEx(MapDefinition map, bool refreshThemeItems, bool refreshStyleSample, params int[] itemID);

	    /// <summary>
	    /// Refreshes only the given group items of the map.
	    /// </summary>
	    void UpdateGroup(MapDefinition map, params int[] itemID);

        /// <summary>
        /// Force a list level update for a map and all of its layers
        /// This more heavy than the other signature since it involves
        /// replacing all items held by the map, rather than just 
        /// inserting the items for the layers.
        /// </summary>
        /// <param name="map">The map affected</param>
        void UpdateList(MapDefinition map, bool handlingLayerAdded = false);

        /// <summary>
        /// Must be called when a new map is added after the layer control
        /// is launched.
        /// </summary>
        /// <param name="map">The MapDefinition representing the map</param>
        void AddNewMap(MapDefinition map);

        /// <summary>
        /// Change a Map's title
        /// </summary>
        /// <param name="mapId">The Id of the map (HWND)</param>
        /// <param name="mapName">The new map name</param>
        void UpdateMapTitle(System.UIntPtr mapId, string mapName);

        /// <summary>
        /// Update the option to select text labels for all layers belonging
        /// to this map.
        /// </summary>
        /// <param name="mapId">The Id of the map (HWND)</param>
        /// <param name="bSelectableLabels">True to select text labels, false to allow
        /// selection of geometry features in the map</param>
        void UpdateMapSelectableLabels(System.UIntPtr mapId, bool bSelectableLabels);

        /// <summary>
        /// Remove a Layer Item in the layer control, putting the focus elsewhere if it
        /// is currently selected.
        /// </summary>
        /// <param name="mapId">The Id of the map (HWND)</param>
        /// <param name="layerId">The Id of the layer (HWND)</param>
        /// <param name="bIsGroup">True if it's the Id of a group</param>
        void RemoveLayerItem(System.UIntPtr mapId, int layerId, bool bIsGroup);

        /// <summary>
        /// Remove a Map Item in the layer control, along with all child items. Giving
        /// the focus elsewhere if the node is currently selected.
        /// </summary>
        /// <param name="mapId">The Id of the map (HWND)</param>
        void RemoveMapItem(System.UIntPtr mapId);
     
        /// <summary>
        /// Update the layers under the given item, ungrouping it.
        /// </summary>
        /// <param name="mapId">Id of the map (HWND)</param>
        /// <param name="layerId">Id of the layer (HWND)</param>
        void UngroupLayerItem(System.UIntPtr mapId, int layerId);

        /// <summary>
        /// How inactive maps are shown in the list.
        /// </summary>
        MapDisplayCriteria MapDisplayCriteria { get; set; }
        /// <summary>
        /// Display options for the layer list: tooltips, layer type icons and friendly names.
        /// </summary>
        bool ShowToolTips { get; set; }
        bool ShowLayerTypeIcons { get; set; }
        bool ShowFriendlyNames { get; set; }
        /// <summary>
        /// When true, friendly names are read from the TAB file.
        /// </summary>
        bool ReadFriendlyNamesFromTabFile { get; set; }
        /// <summary>
        /// When true, tree controls are reused rather than rebuilt.
        /// </summary>
        bool RecycleControls { get; set; }

        /// <summary>
        /// Returns a copy of the lists of Id's of selected items (both table Id's := int and HWND 's := IntPtr).
        /// </summary>
        List<ItemId> SelectionCollection { get; }
    
        /// <summary>
        /// Move the focus to the control given by focusElement after a delay that works.
        /// </summary>
        /// <param name="focusElement">Element to receive focus. If null do not attempt to set focus</param>
        void SetFocusAfterDelay( System.Windows.IInputElement focusElement = null );

        /// <summary>
        /// The view this container drives.
        /// </summary>
        ILcView LcView { get; set; }

        /// <summary>
        /// Toggle the selection state of a layer in the LayerControl.
        /// </summary>
        /// <param name="fe"></param>
        void ToggleItemSelectedState(FrameworkElement fe);
        /// <summary>
        /// Shift-click to select/desect an item.
        /// </summary>
        /// <param name="fe"></param>
        void ShiftClickItem(FrameworkElement fe);
        /// <summary>
        /// Is the item selected.
        /// </summary>
        /// <param name="fe"></param>
        /// <returns></returns>
        bool IsItemSelected(FrameworkElement fe);
        /// <summary>
        /// Deselect all selected items
        /// </summary>
        void ClearSelection();
        /// <summary>
        /// Passing false clears the selection without raising the layer selection changed event.
        /// </summary>
        void ClearSelection(bool bFireLayerSelectionChanged);
        /// <summary>
        /// Selects an item by map, layer and group number; bClearSelection drops the earlier
        /// selection first.
        /// </summary>
        void SelectItem(MapDefinition mapDef, int layerNum, System.Int32 groupNum, bool bClearSelection, bool bringIntoView, bool bAutoExpand);
        /// <summary>
        /// Selects an item by id, and can choose to skip the selection changed event.
        /// </summary>
        void SelectItem(ItemId itemId, LayerDefinition layerDef, bool bClearSelection, bool bringIntoView, bool bAutoExpand, bool bFireOnSelectionChanged);

        /// <summary> Expands or collapses the given item</summary>
        /// <param name="item">the item to expand or collapse</param>
        /// <param name="isExpanded">true to expand the item, false to collapse it</param>
        void SetItemIsExpanded( ItemId item, bool isExpanded );
    
        /// <summary>
        /// Toggles a group open or closed, and selects num members starting at offset.
        /// </summary>
        void ToggleGroupCollapse( MapDefinition mapDef, System.Int32 groupNum );
        void SelectGroupMembers( MapDefinition mapDef, System.Int32 groupId, int offset, int num );

        /// <summary>
        ///  Does an MELSANEX_LAYERCONTROL_SELECTIONCHANGED event to  Client
        /// </summary> 
        void OnSelectionChanged();

        /// <summary>
        /// Event for Mappables Table selection changed, to update command buttons.
        /// </summary>
        void OnTableSelectionChanged();
        /// <summary>
        /// Applies the flag to every selected item.
        /// </summary>
        void MarkSelectedItemsVisibility(bool b);
        void MarkSelectedItemsSelectable(bool b);
        void MarkSelectedItemsSelectableLabels(bool b);
        void MarkSelectedItemsFilterState(bool b);
        void MarkSelectedItemsAutolabel(bool b);
        /// <summary>
        /// Only the given layer is changed, not the whole selection.
        /// </summary>
        void MarkSelectedItemEditable(bool bEditable, LayerDefinition layerDef);
        /// <summary>
        /// Moves the list to the new active window.
        /// </summary>
        void SetActiveWindow(System.UIntPtr oldActiveWinId, System.UIntPtr newActiveWinId);

        /// <summary>
        /// The LcView sets this flag to determine if it should translate the pressing of Enter, F2, Home etc.
        /// into selection change events, or if it should ignore these messages (for example when the Layer Control is embedded in an MbxDlg)
        /// </summary>
        bool HandleNavigationKeys { get; set; }

        /// <summary>
        /// We need a Boolean so that the map window can ensure that on the next pass through the PeekMessage code the key
        /// messages (such as "Down Arrow") are never passed through TranslateMessage and DispatchMessage.
        /// For some reason, consistently good behavior can ONLY result if the key gets translated and dispatched while the
        /// Layer Control has an active focus. By using two passes through the PeekMessage code, we can try and make sure we guarantee this.
        /// </summary>
        bool ProcessingNavigationKey { get; }

        /// <summary>
        /// In CUI mode, we want that "F2" keystroke to do something, so there is a specific
        /// function to make this happen.
        /// </summary>
        void EditItemName();

        /// <summary>
        /// Ungroup the selected item 
        /// </summary>
        /// <param name="bUngroupAll">if true then recursively ungroup this group's group layers </param>
        void Ungroup(bool bUngroupAll);

        /// <summary>
        /// issues an MELSANEX_LAYERCONTROL_CHANGENAMEFINISHED via the SpatialManager to allow the map window to react to new layer names.
        /// 
        /// </summary>
        /// <param name="bApply"></param>
        void FinishPendingNameEdit(bool bApply);

        /// <summary>
        /// In the middle of an expand/collapse branch event.
        /// </summary>
        bool IsTreeBranchCollapsing { get; }

        /// <summary>
        /// Signifies layer control item currently in name edit mode.
        /// </summary>
        bool IsItemEditing { get; }

        /// <summary>
        /// Records the state before a layer is added so it can be restored afterwards.
        /// </summary>
        void RecordStateBeforeAddingLayer(MapDefinition mapDef, int layerId);
        /// <summary>
        /// Shows only the items that match the search terms; an empty list of terms presumably
        /// shows everything.
        /// </summary>
        void FilterItems(System.Collections.Generic.List<string> searchTerms);
	}
}
