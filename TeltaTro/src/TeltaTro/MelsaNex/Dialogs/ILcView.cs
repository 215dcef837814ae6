using System.Windows;
using TeltaTro.MelsaNex.Controllers;
using System;
using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Event that will notify the map window that the selected layer has changed 
    /// not necessarily the index of the layer collection, because it can track groups
    /// </summary>
    public interface ILcView : IDialogOverrideSupport
    {
        /// <summary>
        /// Allows updating the layer contents of the treeview, as in the case that
        /// a user has removed a layer from the layer control's view, or the treemaker
        /// has cleared the treeview in advance of adding a new map.
        /// </summary>
        void UpdateList();

        /// <summary>
        /// When the flag is true, maps the user expanded or collapsed by hand keep their state.
        /// </summary>
        void UpdateList( bool bPreserveManuallyExpandedOrCollapsedMaps );

        /// <summary>
        /// Make sure to populate a map with proper data and thereafter call it whenever a 
        /// property of an item on an existing map/layer changes, in such a way as to force
        /// updating the view.
        /// </summary>
        /// <param name="map"></param>
        void UpdateList(MapDefinition map, params int[] itemID);

        /// <summary>
        /// Also chooses whether theme items and style samples are refreshed.
        /// </summary>
        void UpdateListEx(MapDefinition map, bool refreshThemeItems, bool refreshStyleSample, params int[] itemID);
        /// <summary>
        /// Refreshes only the given group items.
        /// </summary>
        void UpdateGroup(MapDefinition map, params int[] itemIDs);


        /// <summary>
        /// Force a list level update for a map and all of its layers
        /// This more heavy than the other signature since it involves
        /// replacing all items held by the map, rather than just 
        /// inserting the items for the layers.
        /// </summary>
        /// <param name="map">The map affected</param>
        void UpdateList(MapDefinition map);

        /// <summary>
        /// Updates to added layer node
        /// </summary>
        void UpdateListForLayerAdded(MapDefinition map);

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
        /// the focus elsewhere is the node is currently selected.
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
        /// Provides access to exernal users (specifically the map window's mouse click code for example),
        /// in determining recount the list of selected lists.
        /// </summary>
        System.Collections.Generic.List<ItemId> SelectionCollection { get; }
    
        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the properties button on and off.
        /// </summary>
        bool IsPropertiesDialogEnabled { get; set; }

        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the hotlink button on and off.
        /// </summary>
        bool IsHotlinkDialogEnabled { get; set; }
    
        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the Add Layer button on and off.
        /// </summary>
        bool IsAddLayerDialogEnabled {get; set;}
    
        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the Remove Layer button on and off.
        /// </summary>
        bool IsRemoveLayerEnabled {get; set;}

        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the Map Options button on and off.
        /// </summary>
        bool IsMapOptionsEnabled {get; set;}

        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the thematic mapping dialog button on and off.
        /// </summary>
        bool IsThemeDialogEnabled {get; set;}

        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn automatic redraw option on/off.
        /// </summary>
        bool IsAutomaticRedrawEnabled {get; set;}

        /// <summary>
        /// Allows the developer (or perhaps some end users) to turn the label priority button on and off.
        /// </summary>
        bool IsLabelPriorityEnabled {get; set;}

        /// <summary>
        /// Update the property.
        /// </summary>
        bool IsMapOptionsVisible {get; set;}

        /// <summary>
        /// LayerControlOps button in the UI.
        /// </summary>
        bool IsLayerListOptionsVisible {get; set;}

        /// <summary>
        /// Update/get value forwarded from LcSavedState.
        /// </summary>
        bool IsAutomaticRedrawVisible {get; set;}

        /// <summary>
        /// Update/get value forwarded from LcSavedState.
        /// </summary>
        bool IsHelpVisible {get; set;}

        /// <summary>
        /// Raise and lower layers and groups in the list of layers to render.
        /// </summary>
        bool IsMoveUpEnabled { get; set; }

        /// <summary>
        /// Raise and lower layers and groups in the list of layers to render.
        /// </summary>
        bool IsMoveDownEnabled { get; set; }
    
        /// <summary>
        /// Called when a map does not use future map drawing
        ///  
        /// </summary>
        void ForceAutomaticRedrawOn();
        /// <summary>
        /// Controller that handles the actions of this view.
        /// </summary>
        ILcController LcController { get; set; }
        /// <summary>
        /// Whether the view is shown at the moment.
        /// </summary>
        bool Visible { get; }
        /// <summary>
        /// Each call applies the flag to the selected layers or maps.
        /// </summary>
        void SetSelectedLayersVisibility(bool b);
        void SetSelectedLayersSelectable(bool b);
        void SetSelectedLayersFilterState(bool b);
        void SetSelectedLayersAutolabel(bool b);
        void SetSelectedMapsSelectableLabels(bool b);
        /// <summary>
        /// Only the given layer is changed.
        /// </summary>
        void SetSelectedLayerEditable(bool b, LayerDefinition layerDef);

        /// <summary>
        /// This property indicates that the LayerControl will allow the dialog to be 
        /// partially launched from clicking on the swatch in the name node.
        /// this can be useful when there is a limit on the number of tab pages open and the UI
        /// wants to limit the availability of a Property Sheet so that it does not launch from the layer control.
        /// 
        /// In such a case the UI can disallow the swatch from bringing up the property sheet instead
        /// the style dialog can be launched and the end user will have to open the properties themselves.
        /// </summary>
        bool LaunchDialogsFromSwatch { get; set;    }
    
        /// <summary>
        /// Bring up the style dialog.
        /// </summary>
        void ShowSymbolStyleDialog();

        /// <summary>
        /// Open the style dialog for the matching kind of layer.
        /// </summary>
        void ShowLineStyleDialog();

        void ShowRegionStyleDialog();

        void ShowTextStyleDialog();

        /// <summary>
        /// Image and grid style dialogs need the layer they apply to.
        /// </summary>
        void ShowImageStyleDialog(LayerDefinition layerDef);

        void ShowGridStyleDialog(LayerDefinition layerDef);

        /// <summary>
        /// Expose the layerContainer to launch dialogs for handling changes in property values.
        /// </summary>
        ILcLayerContainer LcLayerContainer { get; }

        /// <summary>
        /// Property to be able to directly find out what the associated map window
        /// is.
        /// </summary>
        System.UIntPtr ActiveWindowID { get; set; }

        /// <summary>
        /// Scale factors of the view, used when converting coordinates.
        /// </summary>
        double HorizontalScaleFactor { get; }
        double VerticalScaleFactor { get; }
        /// <summary>
        /// Text shown in the status area of the view.
        /// </summary>
        string StatusText { get; set; }

        /// <summary>
        /// User will not see a confirmation for the removal of a layer from the map window
        /// </summary>
        bool ConfirmRemovals();

        /// <summary>
        /// possible values are affected by user preferences, but dictate whether a co do they want the user to confirm removals and such.
        /// </summary>
        bool ShowRemovalConfirmations { get; set; }

        /// <summary>
        /// Size of the view.
        /// </summary>
        double Width { get; set; }

        double Height { get; set; }

        /// <summary>
        /// Update the drag and drop pointer, as this is drawn on a canvas not in the same coordinates of the ActiveMap window but the canvas
        /// Only Way to draw a hollow open hand.
        /// </summary>
        void ShowDragPointer(System.Windows.Point point);

        /// <summary>
        /// once a drag and drop operation is complete, remove this helper graphic.
        /// </summary>
        void HideDragPointer();


        /// <summary>
        /// Update the ZValue on button visibility states, for example.
        /// </summary>
        void RefreshSelectionControls();
    }

    /// <summary>
    /// Interface common to LC tree nodes that only support the notion of 'selected' - not 'current'.
    /// </summary>
    internal interface IMultiSelectNode 
    {
        /// <summary>
        /// Nodes that can only be selected or deselected.
        /// </summary>
        void SetSelected(bool isSelected);
    }
}
