// Stand-in for the host's layer display properties controller (ILcDisplayPropsController), as
// far as the insert-style dialog uses it. InsertStylePicker records and prints the swatch kind
// asked for and, as the host's style picker would, hands back a new swatch (now red) in the
// layer's LcDisplayPropsInfo. Members no job here reaches throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Drawing;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.Stubs
{
    public class StubLcDisplayPropsController : ILcDisplayPropsController
    {
        private readonly LcDisplayPropsInfo _propsInfo;

        public StubLcDisplayPropsController(LcDisplayPropsInfo propsInfo)
        {
            _propsInfo = propsInfo;
        }

        /// <summary>The swatch kinds asked for, in order.</summary>
        public List<StyleSwatchType> Picked { get; } = new List<StyleSwatchType>();
        public int HelpCount { get; private set; }

        public bool InsertStylePicker(int swatchType)
        {
            var kind = (StyleSwatchType)swatchType;
            Picked.Add(kind);
            Console.WriteLine("InsertStylePicker: " + kind);
            switch (kind)
            {
                case StyleSwatchType.RegionSwatch:
                    _propsInfo.DefRegionSwatch = StubSwatches.Swatch(kind, Color.Red);
                    break;
                case StyleSwatchType.LineSwatch:
                    _propsInfo.DefLineSwatch = StubSwatches.Swatch(kind, Color.Red);
                    break;
                case StyleSwatchType.SymbolSwatch:
                    _propsInfo.DefPointSwatch = StubSwatches.Swatch(kind, Color.Red);
                    break;
            }
            return true;
        }

        public void ShowHelpIS()
        {
            HelpCount++;
            Console.WriteLine("ShowHelpIS");
        }

        public void InvokeView(IntPtr hWndParent, int nActTab) => throw new NotSupportedException();
        public LayerDefinitionList GetLayerDefinitionList() => throw new NotSupportedException();
        public void PreviewChanges() => throw new NotSupportedException();
        public bool StylePicker(int swatchType, bool bUseStacked) => throw new NotSupportedException();
        public void AdjustImageStylePicker(short sAlpha, IntPtr hWindow) => throw new NotSupportedException();
        public void GetTableColumns(string tableName, List<string> columnNames) => throw new NotSupportedException();
        public bool LabelStylePicker(int swatchType) => throw new NotSupportedException();
        public bool ShowExpressionDialog(ref string expName, string tableAlias) => throw new NotSupportedException();
        public bool ShowLayerTimePropertiesDialog(ref string mbExp, UIntPtr mapId, int layerId) => throw new NotSupportedException();
        public void ShowHelp() => throw new NotSupportedException();
        public string FormatZoomLevelDoubleValues(double dZoomValue) => throw new NotSupportedException();
        public bool DlgOverHideDisplay { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public bool DlgOverHideLabel { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public void SetRasterTranslucency(short sAlpha) => throw new NotSupportedException();
        public short GetRasterTranslucency() => throw new NotSupportedException();
        public void RefreshStyleSamples(LayerDefinitionList layerDefinitionList, bool bSkipObjectFetch) => throw new NotSupportedException();
        public void FreeStyleSamples(LayerDefinitionList layerDefinitionList) => throw new NotSupportedException();
        public void RaiseEvent() => throw new NotSupportedException();
        public bool StoreMetaData() => throw new NotSupportedException();
        public int GetCurrentLabelFontSize() => throw new NotSupportedException();
        public void SetCurrentLabelFontSize(short fontSize) => throw new NotSupportedException();
        public Color GetCurrentLabelColor() => throw new NotSupportedException();
        public void ShowColorGrid(int x, int y) => throw new NotSupportedException();
        public LayerDefinition GetParentLayerDefinition(LayerDefinition layerDef) => throw new NotSupportedException();
    }
}
