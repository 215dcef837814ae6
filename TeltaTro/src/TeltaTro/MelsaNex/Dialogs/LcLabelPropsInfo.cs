using System;
using System.Drawing;
using System.Linq;
using TeltaTro.MelsaNex.Collections;
using TeltaTro.MelsaNex.Interop;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Properties signifying label info for a Layer.
    /// </summary>
    public class LcLabelPropsInfo : PropertyContainer
    {
        private bool _disposed;

        /// <summary>
        /// Constructor to set the initial state of the label objects
        /// </summary>
        public LcLabelPropsInfo()
        {
            HasExpression = CreateViewProperty<bool>();
            Expression = CreateViewProperty<string>();
            TranslucencyFactor = CreateViewProperty<short>();
            Line_Type = CreateViewProperty<int>();
            Orientation_Type = CreateViewProperty<int>();
            DefPosition = CreateViewProperty<int>();
            Offset = CreateViewProperty<int>();
            // The tool settings wrapper is added to the container after it is created, so the
            // container tracks it next to the view properties; Merge relies on that when it
            // removes and replaces it.
            ToolSettings = new ToolSettingsWrapper();
            Add(ToolSettings);
            Visibility_Mode = CreateViewProperty<int>();
            LabelMinZoom = CreateViewProperty<double>();
            LabelMaxZoom = CreateViewProperty<double>();
            ZoomLabelHidden = CreateViewProperty<bool>();
            ZoomUnit = CreateViewProperty<string>();
            MaxLblCount = CreateViewProperty<long>();
            AllowOverlap = CreateViewProperty<bool>();
            PositionRetry = CreateViewProperty<bool>();
            AllowDupText = CreateViewProperty<bool>();
            LblPartialObj = CreateViewProperty<bool>();
            CurvedLblOverhangPct = CreateViewProperty<short>();
            AutoPosition = CreateViewProperty<bool>();
            AutoSizes = CreateViewProperty<int>();
            AutoSizeStep = CreateViewProperty<int>();
            SuppressIfNoFit = CreateViewProperty<bool>();
            CurvedBestPosition = CreateViewProperty<bool>();
            CurvedFallback = CreateViewProperty<bool>();
            UseAbbreviation = CreateViewProperty<bool>();
            AbbreviationExpression = CreateViewProperty<string>();
            AllowCallouts = CreateViewProperty<bool>();
            // Each IsSet flag pairs with the value of the same name and records whether that value
            // is being changed. A merge copies each flag together with its value.
            IsSetAllowOverlap = CreateViewProperty<bool>();
            IsSetPositionRetry = CreateViewProperty<bool>();
            IsSetAllowDupText = CreateViewProperty<bool>();
            IsSetCurvedLblOverhangPct = CreateViewProperty<bool>();
            IsSetLblPartialObj = CreateViewProperty<bool>();
            IsSetTranslucencyFactor = CreateViewProperty<bool>();
            IsSetLine_Type = CreateViewProperty<bool>();
            IsSetOrientation_Type = CreateViewProperty<bool>();
            IsSetDefPosition = CreateViewProperty<bool>();
            IsSetOffset = CreateViewProperty<bool>();
            IsSetPen = CreateViewProperty<bool>();
            IsSetFont = CreateViewProperty<bool>();
            IsSetMax = CreateViewProperty<bool>();
            IsSetAuto = CreateViewProperty<bool>();
            IsSetAutoPosition = CreateViewProperty<bool>();
            IsSetAutoSizes = CreateViewProperty<bool>();
            IsSetAutoSizeStep = CreateViewProperty<bool>();
            IsSetSuppressIfNoFit = CreateViewProperty<bool>();
            IsSetCurvedBestPosition = CreateViewProperty<bool>();
            IsSetCurvedFallback = CreateViewProperty<bool>();
            IsSetUseAbbreviation = CreateViewProperty<bool>();
            HasAbbreviationExpression = CreateViewProperty<bool>();
            IsSetAllowCallouts = CreateViewProperty<bool>();
        }

        /// <summary>
        /// Flag to indicate if the layer contains expression
        /// </summary>
        public ViewProperty<bool> HasExpression { get; set; }

        /// <summary>
        /// Label expression
        /// </summary>
        public ViewProperty<string> Expression { get; set; }

        /// <summary>
        /// Text background TranslucencyFactor
        /// </summary>
        public ViewProperty<short> TranslucencyFactor { get; set; }

        /// <summary>
        /// Line type for label callout
        /// </summary>
        public ViewProperty<int> Line_Type { get; set; }

        /// <summary>
        /// Layer rotation orientation
        /// </summary>
        public ViewProperty<int> Orientation_Type { get; set; }

        /// <summary>
        /// Layer default position
        /// </summary>
        public ViewProperty<int> DefPosition { get; set; }

        /// <summary>
        /// Layer Offset
        /// </summary>
        public ViewProperty<int> Offset { get; set; }

        /// <summary>
        /// Callout line swatch
        /// </summary>
        public Bitmap LblLineSwatch { get; set; }

        /// <summary>
        /// Font swatch
        /// </summary>
        public Bitmap LblFontSwatch { get; set; }

        /// <summary>
        /// Gets or sets the tool settings wrapper.
        /// </summary>
        /// <value>The tool settings wrapper.</value>
        public ToolSettingsWrapper ToolSettings { get; set; }

        /// <summary>
        /// Visibility_Mode is a combined integer of Label Detail and Label Display
        /// </summary>
        public ViewProperty<int> Visibility_Mode { get; set; }

        /// <summary>
        /// The unit of measurement used for the label zoom.
        /// </summary>
        public ViewProperty<string> ZoomUnit { get; set; }

        /// <summary>
        /// The is to set the hidden mode (true) or scaled mode (false) for out of zoom range labels
        /// </summary>
        public ViewProperty<bool> ZoomLabelHidden { get; set; }

        /// <summary>
        /// The minimum label zoom needed to display the label.
        /// </summary>
        public ViewProperty<double> LabelMinZoom { get; set; }

        /// <summary>
        /// The maximum label zoom needed to display the label.
        /// </summary>
        public ViewProperty<double> LabelMaxZoom { get; set; }

        /// <summary>
        /// The maximum number of lables that can be shown for a layer.
        /// </summary>
        public ViewProperty<long> MaxLblCount { get; set; }

        /// <summary>
        /// Set to true to allow labels to overlap.
        /// </summary>
        public ViewProperty<bool> AllowOverlap { get; set; }

        /// <summary>
        /// When LblAuto is set the auto positioning method used is retried.
        /// </summary>
        public ViewProperty<bool> PositionRetry { get; set; }

        /// <summary>
        /// Set to true to allow identical text that is adjacent to display as one label
        /// </summary>
        public ViewProperty<bool> AllowDupText { get; set; }

        /// <summary>
        /// Set to true allows a label to  be displayed for partially displayed objects
        /// </summary>
        public ViewProperty<bool> LblPartialObj { get; set; }

        /// <summary>
        /// Overhang percentage of curved label above or below an arc.
        /// </summary>
        public ViewProperty<short> CurvedLblOverhangPct { get; set; }

        /// <summary>
        /// Set to true sets position if set, other choose automatically
        /// </summary>
        public ViewProperty<bool> AutoPosition { get; set; }

        /// <summary>
        /// Value to indicate auto size labels
        /// </summary>
        public ViewProperty<int> AutoSizes { get; set; }

        /// <summary>
        /// Value to indicate step percent to reduce text size 
        /// </summary>
        public ViewProperty<int> AutoSizeStep { get; set; }

        /// <summary>
        /// Set to true to not label an obj not enough space otherwise shrink text to fit
        /// </summary>
        public ViewProperty<bool> SuppressIfNoFit { get; set; }

        /// <summary>
        /// Set to true automatically positions curved label, false curved label fits with default position.
        /// </summary>
        public ViewProperty<bool> CurvedBestPosition { get; set; }

        /// <summary>
        /// Set to true allow curved label to have different curvature if text won't fits with original curvature
        /// </summary>
        public ViewProperty<bool> CurvedFallback { get; set; }

        /// <summary>
        /// Set to true to allow abbreviation
        /// </summary>
        public ViewProperty<bool> UseAbbreviation { get; set; }

        /// <summary>
        /// Expression used when label is too long and needs to be abbreviated
        /// </summary>
        public ViewProperty<string> AbbreviationExpression { get; set; }

        /// <summary>
        /// Boolean value indicating if the allowing callout lines are allowed in labels.
        /// </summary>
        public ViewProperty<bool> AllowCallouts { get; set; }

        /// <summary>
        /// Set to true if allow overlap flag is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAllowOverlap { get; set; }

        /// <summary>
        /// Set to true if position retry flag is being changed
        /// </summary>
        public ViewProperty<bool> IsSetPositionRetry { get; set; }

        /// <summary>
        /// Set to true if allow duplicate label flag is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAllowDupText { get; set; }

        /// <summary>
        /// Set to true if curved label overhang is being changed
        /// </summary>
        public ViewProperty<bool> IsSetCurvedLblOverhangPct { get; set; }

        /// <summary>
        /// Set to true if partial object label flag is being changed
        /// </summary>
        public ViewProperty<bool> IsSetLblPartialObj { get; set; }

        /// <summary>
        /// Set to true if lbl background translucency is being changed
        /// </summary>
        public ViewProperty<bool> IsSetTranslucencyFactor { get; set; }

        /// <summary>
        /// Set to true if callout line is being changed
        /// </summary>
        public ViewProperty<bool> IsSetLine_Type { get; set; }

        /// <summary>
        /// Set to true if label orientation is being changed
        /// </summary>
        public ViewProperty<bool> IsSetOrientation_Type { get; set; }

        /// <summary>
        /// Set to true if label default position is being changed
        /// </summary>
        public ViewProperty<bool> IsSetDefPosition { get; set; }

        /// <summary>
        /// Set to true if label offset is being changed
        /// </summary>
        public ViewProperty<bool> IsSetOffset { get; set; }

        /// <summary>
        /// Set to true if label font is being changed
        /// </summary>
        public ViewProperty<bool> IsSetFont { get; set; }

        /// <summary>
        /// Set to true if label line is being changed
        /// </summary>
        public ViewProperty<bool> IsSetPen { get; set; }

        /// <summary>
        /// Set to true if label max count is being changed
        /// </summary>
        public ViewProperty<bool> IsSetMax { get; set; }

        /// <summary>
        /// Set to true if label auto size count is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAuto { get; set; }

        /// <summary>
        /// Set to true if label auto position is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAutoPosition { get; set; }

        /// <summary>
        /// Set to true if label auto sizes is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAutoSizes { get; set; }

        /// <summary>
        /// Set to true if label step percent is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAutoSizeStep { get; set; }

        /// <summary>
        /// Set to true if label supress if no fit is being changed
        /// </summary>
        public ViewProperty<bool> IsSetSuppressIfNoFit { get; set; }

        /// <summary>
        /// Set to true if label curved best position is being changed
        /// </summary>
        public ViewProperty<bool> IsSetCurvedBestPosition { get; set; }

        /// <summary>
        /// Set to true if label curved fallback is being changed
        /// </summary>
        public ViewProperty<bool> IsSetCurvedFallback { get; set; }

        /// <summary>
        /// Set to true if label abbreviation is being changed
        /// </summary>
        public ViewProperty<bool> IsSetUseAbbreviation { get; set; }

        /// <summary>
        /// Set to true if label expression is not empty
        /// </summary>
        public ViewProperty<bool> HasAbbreviationExpression { get; set; }

        /// <summary>
        /// Set to true if label allow callout is being changed
        /// </summary>
        public ViewProperty<bool> IsSetAllowCallouts { get; set; }
        /// <summary>
        /// Layer Definition used to get the label information
        /// </summary>
        public LayerDefinition layerDef { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Clone of this LabelProperties object.</returns>
        public object Clone()
        {
            // Clone and Merge check for disposal first because Dispose sets every property to
            // null, and any use after that would dereference null.
            CheckDispose();
            // The fresh instance already holds its own properties and tool settings wrapper from
            // the constructor, and Merge then fills them from this object.
            LcLabelPropsInfo cloneObject = new LcLabelPropsInfo();

            cloneObject.Merge(this);

            // Reset runs after Merge, so the clone starts with the merged values as its reset
            // state.
            cloneObject.Reset();
            return cloneObject;
        }
        /// <summary>
        /// Merges values from the LabelProperties passed in.
        /// </summary>
        /// <param name="lblPropsInfo">LabelProperties object to retrieve values from.</param>
        public void Merge(LcLabelPropsInfo lblPropsInfo)
        {
            CheckDispose();
            // A null source expression leaves the current expression as it is. Every other value
            // below is copied even when it is null or default, so the source overwrites this
            // object for those settings.
            if (lblPropsInfo.Expression.Value != null)
            {
                Expression.Value = lblPropsInfo.Expression.Value;
            }

            // Each swatch is copied with Bitmap.Clone, so this object and the source own separate
            // bitmaps and disposing one leaves the other's swatch usable. A null source swatch
            // clears this one.
            LblLineSwatch = lblPropsInfo.LblLineSwatch != null ? (Bitmap)lblPropsInfo.LblLineSwatch.Clone() : null;
            LblFontSwatch = lblPropsInfo.LblFontSwatch != null ? (Bitmap)lblPropsInfo.LblFontSwatch.Clone() : null;
            TranslucencyFactor.Value = lblPropsInfo.TranslucencyFactor.Value;
            Line_Type.Value = lblPropsInfo.Line_Type.Value;
            Orientation_Type.Value = lblPropsInfo.Orientation_Type.Value;
            DefPosition.Value = lblPropsInfo.DefPosition.Value;
            Offset.Value = lblPropsInfo.Offset.Value;

            // A live tool settings handle is merged in place so the native object stays the same;
            // a zero handle means there is nothing to merge into, so the source settings are
            // cloned instead.
            if (ToolSettings.FHandle != UIntPtr.Zero)
            {
                ToolSettings.Merge(lblPropsInfo.ToolSettings);
            }
            else
            {
                // The old wrapper is removed from the container before it is replaced, so the
                // container never holds the discarded wrapper next to the new one.
                Remove(ToolSettings);
                ToolSettings = (ToolSettingsWrapper)lblPropsInfo.ToolSettings.Clone();
                // The clone is added back so the container tracks the new wrapper as it tracked
                // the one made in the constructor.
                Add(ToolSettings);
            }

            Visibility_Mode.Value = lblPropsInfo.Visibility_Mode.Value;
            LabelMinZoom.Value = lblPropsInfo.LabelMinZoom.Value;
            LabelMaxZoom.Value = lblPropsInfo.LabelMaxZoom.Value;
            ZoomLabelHidden.Value = lblPropsInfo.ZoomLabelHidden.Value;
            ZoomUnit.Value = lblPropsInfo.ZoomUnit.Value;
            MaxLblCount.Value = lblPropsInfo.MaxLblCount.Value;
            AllowOverlap.Value = lblPropsInfo.AllowOverlap.Value;
            PositionRetry.Value = lblPropsInfo.PositionRetry.Value;
            AllowDupText.Value = lblPropsInfo.AllowDupText.Value;
            LblPartialObj.Value = lblPropsInfo.LblPartialObj.Value;
            CurvedLblOverhangPct.Value = lblPropsInfo.CurvedLblOverhangPct.Value;
            AutoPosition.Value = lblPropsInfo.AutoPosition.Value;
            AutoSizes.Value = lblPropsInfo.AutoSizes.Value;
            AutoSizeStep.Value = lblPropsInfo.AutoSizeStep.Value;
            SuppressIfNoFit.Value = lblPropsInfo.SuppressIfNoFit.Value;
            CurvedBestPosition.Value = lblPropsInfo.CurvedBestPosition.Value;
            CurvedFallback.Value = lblPropsInfo.CurvedFallback.Value;
            UseAbbreviation.Value = lblPropsInfo.UseAbbreviation.Value;
            AbbreviationExpression.Value = lblPropsInfo.AbbreviationExpression.Value;
            AllowCallouts.Value = lblPropsInfo.AllowCallouts.Value;
            IsSetAllowOverlap.Value = lblPropsInfo.IsSetAllowOverlap.Value;
            IsSetPositionRetry.Value = lblPropsInfo.IsSetPositionRetry.Value;
            IsSetAllowDupText.Value = lblPropsInfo.IsSetAllowDupText.Value;
            IsSetLblPartialObj.Value = lblPropsInfo.IsSetLblPartialObj.Value;
            IsSetCurvedLblOverhangPct.Value = lblPropsInfo.IsSetCurvedLblOverhangPct.Value;
            IsSetTranslucencyFactor.Value = lblPropsInfo.IsSetTranslucencyFactor.Value;
            IsSetLine_Type.Value = lblPropsInfo.IsSetLine_Type.Value;
            IsSetOrientation_Type.Value = lblPropsInfo.IsSetOrientation_Type.Value;
            IsSetDefPosition.Value = lblPropsInfo.IsSetDefPosition.Value;
            IsSetOffset.Value = lblPropsInfo.IsSetOffset.Value;
            IsSetPen.Value = lblPropsInfo.IsSetPen.Value;
            IsSetFont.Value = lblPropsInfo.IsSetFont.Value;
            IsSetMax.Value = lblPropsInfo.IsSetMax.Value;
            IsSetAuto.Value = lblPropsInfo.IsSetAuto.Value;
            // HasExpression is copied from the source even when the expression itself was kept
            // because the source value was null, so the flag and the text can disagree after a
            // merge.
            HasExpression.Value = lblPropsInfo.HasExpression.Value;
            IsSetAutoPosition.Value = lblPropsInfo.IsSetAutoPosition.Value;
            IsSetAutoSizes.Value = lblPropsInfo.IsSetAutoSizes.Value;
            IsSetAutoSizeStep.Value = lblPropsInfo.IsSetAutoSizeStep.Value;
            IsSetSuppressIfNoFit.Value = lblPropsInfo.IsSetSuppressIfNoFit.Value;
            IsSetCurvedBestPosition.Value = lblPropsInfo.IsSetCurvedBestPosition.Value;
            IsSetCurvedFallback.Value = lblPropsInfo.IsSetCurvedFallback.Value;
            IsSetUseAbbreviation.Value = lblPropsInfo.IsSetUseAbbreviation.Value;
            HasAbbreviationExpression.Value = lblPropsInfo.HasAbbreviationExpression.Value;
            IsSetAllowCallouts.Value = lblPropsInfo.IsSetAllowCallouts.Value;
            // The layer definition is shared by reference, not copied, so both objects point at
            // the same definition after the merge.
            layerDef = lblPropsInfo.layerDef;
        }

        /// <summary>
        /// Dispose/release resource
        /// </summary>
        /// <param name="disposing">True to dispose managed resources, false to dispose unmanaged</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes Dispose safe to call more than once; later calls skip the release and
            // do not call the base class again.
            if (_disposed == false)
            {
                try
                {
                    if (disposing)
                    {
                        // Only the swatch bitmaps are disposed here. The view properties and the
                        // tool settings are set to null without being disposed in this method.
                        if (LblLineSwatch != null)
                        {
                            LblLineSwatch.Dispose();
                            LblLineSwatch = null;
                        }
                        if (LblFontSwatch != null)
                        {
                            LblFontSwatch.Dispose();
                            LblFontSwatch = null;
                        }
                        HasExpression = null;
                        Expression = null;
                        TranslucencyFactor = null;
                        Line_Type = null;
                        Orientation_Type = null;
                        DefPosition = null;
                        Offset = null;
                        ToolSettings = null;
                        Visibility_Mode = null;
                        LabelMinZoom = null;
                        LabelMaxZoom = null;
                        ZoomLabelHidden = null;
                        ZoomUnit = null;
                        MaxLblCount = null;
                        AllowOverlap = null;
                        PositionRetry = null;
                        AllowDupText = null;
                        LblPartialObj = null;
                        CurvedLblOverhangPct = null;
                        AutoPosition = null;
                        AutoSizes = null;
                        AutoSizeStep = null;
                        SuppressIfNoFit = null;
                        CurvedBestPosition = null;
                        CurvedFallback = null;
                        UseAbbreviation = null;
                        AbbreviationExpression = null;
                        AllowCallouts = null;
                        IsSetAllowOverlap = null;
                        IsSetPositionRetry = null;
                        IsSetAllowDupText = null;
                        IsSetCurvedLblOverhangPct = null;
                        IsSetLblPartialObj = null;
                        IsSetTranslucencyFactor = null;
                        IsSetLine_Type = null;
                        IsSetOrientation_Type = null;
                        IsSetDefPosition = null;
                        IsSetOffset = null;
                        IsSetPen = null;
                        IsSetFont = null;
                        IsSetMax = null;
                        IsSetAuto = null;
                        IsSetAutoPosition = null;
                        IsSetAutoSizes = null;
                        IsSetAutoSizeStep = null;
                        IsSetSuppressIfNoFit = null;
                        IsSetCurvedBestPosition = null;
                        IsSetCurvedFallback = null;
                        IsSetUseAbbreviation = null;
                        HasAbbreviationExpression = null;
                        IsSetAllowCallouts = null;
                        layerDef = null;
                    }
                    // The flag is set inside try, so base.Dispose in finally still runs when
                    // releasing the swatches throws; in that case the flag stays false.
                    _disposed = true;
                }
                finally
                {
                    // The base class is always given the chance to release its own resources, even
                    // if clearing the members above fails.
                    base.Dispose(disposing);
                }
            }
        }
    }
    /// <summary>
    /// Property collection of Label information of type LcLabelPropsInfo.
    /// </summary>
    public class LcLabelPropsInfoList : PropertyCollection<LcLabelPropsInfo>
    {
        /// <summary>
        /// Internally constructs a new LcLabelPropsInfoList object and adds a clone of each item to it.
        /// </summary>
        /// <returns>The clone of LcLabelPropsInfoList object.</returns>
        /// <exception cref="ObjectDisposedException">If this object has been disposed of.</exception>
        public object Clone()
        {
            CheckDispose();

            // Each item is cloned on its own, so the new list shares no swatch bitmaps with this
            // one.
            LcLabelPropsInfoList cloneObject = new LcLabelPropsInfoList();
            foreach (var item in this)
            {
                // A clone that is not an LcLabelPropsInfo is skipped, so the new list can hold
                // fewer items than this one.
                LcLabelPropsInfo cloneItem = item.Clone() as LcLabelPropsInfo;
                if (cloneItem != null)
                {
                    cloneObject.Add(cloneItem);
                }
            }

            return cloneObject;
        }

        /// <summary>
        /// Merges the values from the given list.
        /// </summary>
        /// <param name="sourceList">The source list.</param>
        public void Merge(LcLabelPropsInfoList sourceList)
        {
            // This list is checked for disposal, but the source list is not; a null source list
            // throws when its count is read.
            CheckDispose();

            // Not merging at all if this and sourceList have different count
            if (sourceList.Count == Count)
            {
                // Using for loop to stay away from exception: collection has been changed during Enumeration
                for (int i = 0; i < Count; i++)
                {
                    // Layer order could be different: don't match them by their Ids
                    this[i].Merge(sourceList[i]);
                }
            }
        }
    }
}
