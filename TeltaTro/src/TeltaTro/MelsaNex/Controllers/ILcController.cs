/*
 * Declares the controller behind a layer-control view. The view reports selection changes, style
 * and move clicks, drops, renames and override requests. The controller answers with layer
 * definitions, editability checks, legend rows and theme data. Maps and groups are named by
 * UIntPtr map ids and int group ids, and layers by a UIntPtr window id and an int layer id.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Dialogs;
using Color = System.Windows.Media.Color;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILcController
    {
        LcViewInfo ViewInfo { get; }
        string SelectionTableName { get; }
        bool AllowSelectionExtension(ItemId itemId);
        void OnSelectionChanged(bool activateWindow);
        void OnDoubleClick();
        void OnSymbolStyleClicked();
        void OnLineStyleClicked();
        void OnRegionStyleClicked();
        void OnTextStyleClicked();
        void OnImageStyleClicked(LayerDefinition layerDef);
        void OnGridStyleClicked(LayerDefinition layerDef);
        void OnMoveUpClicked();
        void OnMoveDownClicked();
        /// <summary>
        /// Takes the layer under the drop and an int relativePosition giving placement against that
        /// layer.
        /// </summary>
        void OnDrop(LayerDefinition targetLayer, int relativePosition);
        void InvokeDisplayPropsView(int nActiveTab);
        void InvokeMapOptionsView();
        void InvokeOptionsView();
        void InvokeHotlinkPropsView();
        void InvokeAddLayerView(bool bAddToGroup);
        void InvokeThemeOptionsView();
        /// <summary>
        /// Overload of the parameterless form that names a specific LayerDefinition.
        /// </summary>
        void InvokeThemeOptionsView(LayerDefinition ld);
        void InvokeLabelPriorityView();
        void RemoveSelectedLayers();
        void ShowSelectionCount(int i);
        void FreezeMap(bool bFreeze);

        //rename ops initiated from inplace edit/shortcut path
        void RenameMap(UIntPtr mapID, string s);
        void RenameGroup(UIntPtr mapID, int groupID, string s);
        /// <summary>
        /// RenameMap and RenameGroup take a UIntPtr map id, while RenameLayer takes a UIntPtr
        /// window id and an int layer id.
        /// </summary>
        void RenameLayer(UIntPtr winID, int lyrID, string s);

        void DeleteFriendlyName(UIntPtr winID, int lyrID);
        void RefreshLayoutInfo(MapDefinition mapDef); //for auto friendly names
        string GetParentLayoutName(MapDefinition mapDef);
        void LcViewEntireLayer();
        void ShowLabelFont();
        void PreviewLabelFont();
        void MakeOtherLayersNonSelectable();
        /// <summary>
        /// Point is System.Windows.Point, from the System.Windows using.
        /// </summary>
        void ShowContextMenus(Point clickPoint);
        bool IsLayerEditable(ItemId selItemId);
        LayerDefinition GetLayerDefinition(ItemId selItemId);
        bool IsUserEditForcedOff(LayerDefinition layerDef);
        void SetIsViewEditing(bool edit);
        bool AllowCopyingOverrides();
        void ShowHelp();
        void Ungroup(UIntPtr mapId, int groupId, bool bUngroupAll);
        void LcAddStyleOverride();
        void LcAddLabelOverride();
        void LcSplitOverride();
        void LcRemoveOverride();
        bool DoesGroupContainRemoveDisabledLayer(UIntPtr MapId, int GroupId);
        bool DoesMapHaveAllLyrsSelected(List<ItemId> itemIdList);
        /// <summary>
        /// Both factors are ref doubles, so callers must assign them before the call and read the
        /// results after it.
        /// </summary>
        void GetDpiScaleFactors(System.Windows.Media.Visual visual, ref double horizontalFactor,
            ref double verticalFactor);
        void LcAddToLibrary();
        void LcViewMetadataFromLibrary();
        bool SynchronizingLayerSelections();
        bool ShouldViewShowMap(UIntPtr mapId);
        bool RunMapBasicCommand(string mbCommand, bool bReportErrors, bool bNoPost);
        UIntPtr GetFrontDocWindow();
        bool AreFriendlyNamesOn();
        /// <summary>
        /// Fills a caller-supplied ObservableCollection and returns bool; GetLegendRowList below
        /// has the same shape.
        /// </summary>
        bool GetThemeLegendRowList(LayerDefinition layerDef, ObservableCollection<LegendRowVm> rowList);
        bool GetLegendRowList(LayerDefinition layerDef, ObservableCollection<LegendRowVm> rowList);
        bool GetColorsFromInflections(LayerDefinition layerDef, System.Windows.Media.GradientStopCollection stops);
        Order GetThemeRowOrder(LayerDefinition layerDef);
        bool ThemeHasSymbols(LayerDefinition layerDef);
        /// <summary>
        /// Unlike ILayoutController.IsUIControlLicensed, this member also takes showError.
        /// </summary>
        bool IsUIControlLicensed(string featureId, bool showError);
    }
}
