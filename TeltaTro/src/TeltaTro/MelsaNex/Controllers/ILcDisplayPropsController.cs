/*
 * Declares the controller for a layer display properties dialog, opened under a parent handle on a
 * chosen tab. It serves layer definitions, table columns, style pickers, label font settings and
 * raster translucency to the view.
 */
#region

using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILcDisplayPropsController
    {
        void InvokeView(IntPtr hWndParent, int nActTab);
        LayerDefinitionList GetLayerDefinitionList();
        void PreviewChanges();
        bool StylePicker(int swatchType, bool bUseStacked);
        void AdjustImageStylePicker(short sAlpha, IntPtr hWindow);
        void GetTableColumns(string tableName, List<string> columnNames);
        bool LabelStylePicker(int swatchType);
        /// <summary>
        /// Both expression dialogs return bool and pass the expression by ref, so the dialog can
        /// write it back to the caller's variable.
        /// </summary>
        bool ShowExpressionDialog(ref string expName, string tableAlias);
        bool ShowLayerTimePropertiesDialog(ref string mbExp, UIntPtr mapId, int layerId);
        void ShowHelp();
        void ShowHelpIS();
        string FormatZoomLevelDoubleValues(double dZoomValue);
        bool DlgOverHideDisplay { get; set; }
        bool DlgOverHideLabel { get; set; }
        /// <summary>
        /// Translucency is a short alpha value, set and read through this pair.
        /// </summary>
        void SetRasterTranslucency(short sAlpha);
        short GetRasterTranslucency();
        /// <summary>
        /// RefreshStyleSamples and FreeStyleSamples both take the same LayerDefinitionList.
        /// </summary>
        void RefreshStyleSamples(LayerDefinitionList layerDefinitionList, bool bSkipObjectFetch);
        void FreeStyleSamples(LayerDefinitionList layerDefinitionList);
        void RaiseEvent();

        bool InsertStylePicker(int swatchType);
        bool StoreMetaData();
        int GetCurrentLabelFontSize();
        void SetCurrentLabelFontSize(short fontSize);
        System.Drawing.Color GetCurrentLabelColor();
        void ShowColorGrid(int x, int y);
        LayerDefinition GetParentLayerDefinition(LayerDefinition layerDef);
    }
}
