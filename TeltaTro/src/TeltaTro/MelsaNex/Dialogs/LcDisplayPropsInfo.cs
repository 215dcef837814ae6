using System.Drawing;
using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Display properties of a layer: style override, display mode, zoom range and filter, the
    /// kinds of objects the layer holds and its style swatches.
    /// </summary>
    public class LcDisplayPropsInfo : PropertyContainer
    {
        private bool _disposed;

        public LcDisplayPropsInfo()
        {
            LayerName = CreateViewProperty<string>();
            StyleOverride = CreateViewProperty<bool>();
            Display_Mode = CreateViewProperty<int>();
            DisplayZoomRange = CreateViewProperty<bool>();
            DisplayMinZoom = CreateViewProperty<double>();
            DisplayMaxZoom = CreateViewProperty<double>();
            ZoomUnit = CreateViewProperty<string>();
            FilterExpression = CreateViewProperty<string>();
        }

        public ViewProperty<string> LayerName { get; set; }

        /// <summary>
        /// True when the layer's own style overrides the styles of its objects.
        /// </summary>
        public ViewProperty<bool> StyleOverride { get; set; }

        /// <summary>
        /// How the layer is displayed (off, in its zoom range, on).
        /// </summary>
        public ViewProperty<int> Display_Mode { get; set; }

        public ViewProperty<bool> DisplayZoomRange { get; set; }

        public ViewProperty<double> DisplayMinZoom { get; set; }

        public ViewProperty<double> DisplayMaxZoom { get; set; }

        /// <summary>
        /// The unit of measurement used for the display zoom.
        /// </summary>
        public ViewProperty<string> ZoomUnit { get; set; }

        public ViewProperty<string> FilterExpression { get; set; }

        public bool HasPointObj { get; set; }

        public bool HasLineObj { get; set; }

        public bool HasRegionObj { get; set; }

        public bool HasMiscObj { get; set; }

        public TeltaTroDrawingObjectType PredominantObjectType { get; set; }

        /// <summary>
        /// For a style override: whether it sets the style of each kind of object.
        /// </summary>
        public bool IsSetPointStyle { get; set; }

        public bool IsSetLineStyle { get; set; }

        public bool IsSetRegionStyle { get; set; }

        public bool IsSetMiscStyle { get; set; }

        public Bitmap SymbolSwatch { get; set; }

        public Bitmap LineSwatch { get; set; }

        public Bitmap RegionSwatch { get; set; }

        public Bitmap TextSwatch { get; set; }

        /// <summary>
        /// The default styles that the insert style dialog starts from.
        /// </summary>
        public Image DefRegionSwatch { get; set; }

        public Image DefLineSwatch { get; set; }

        public Image DefPointSwatch { get; set; }

        /// <summary>
        /// The copy is built empty, filled by Merge and then reset, so it starts clean.
        /// </summary>
        public object Clone()
        {
            CheckDispose();
            LcDisplayPropsInfo cloneObject = new LcDisplayPropsInfo();
            cloneObject.Merge(this, true);
            cloneObject.Reset();
            return cloneObject;
        }

        /// <summary>
        /// Copies the values of the source; its filter expression only when mergeFilters is set.
        /// The swatches are copied, so each object owns its own bitmaps.
        /// </summary>
        public void Merge(LcDisplayPropsInfo source, bool mergeFilters)
        {
            CheckDispose();
            LayerName.Value = source.LayerName.Value;
            StyleOverride.Value = source.StyleOverride.Value;
            Display_Mode.Value = source.Display_Mode.Value;
            DisplayZoomRange.Value = source.DisplayZoomRange.Value;
            DisplayMinZoom.Value = source.DisplayMinZoom.Value;
            DisplayMaxZoom.Value = source.DisplayMaxZoom.Value;
            ZoomUnit.Value = source.ZoomUnit.Value;
            if (mergeFilters)
            {
                FilterExpression.Value = source.FilterExpression.Value;
            }
            HasPointObj = source.HasPointObj;
            HasLineObj = source.HasLineObj;
            HasRegionObj = source.HasRegionObj;
            HasMiscObj = source.HasMiscObj;
            PredominantObjectType = source.PredominantObjectType;
            IsSetPointStyle = source.IsSetPointStyle;
            IsSetLineStyle = source.IsSetLineStyle;
            IsSetRegionStyle = source.IsSetRegionStyle;
            IsSetMiscStyle = source.IsSetMiscStyle;
            SymbolSwatch = source.SymbolSwatch != null ? (Bitmap)source.SymbolSwatch.Clone() : null;
            LineSwatch = source.LineSwatch != null ? (Bitmap)source.LineSwatch.Clone() : null;
            RegionSwatch = source.RegionSwatch != null ? (Bitmap)source.RegionSwatch.Clone() : null;
            TextSwatch = source.TextSwatch != null ? (Bitmap)source.TextSwatch.Clone() : null;
            DefRegionSwatch = source.DefRegionSwatch;
            DefLineSwatch = source.DefLineSwatch;
            DefPointSwatch = source.DefPointSwatch;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                try
                {
                    if (disposing)
                    {
                        SymbolSwatch?.Dispose();
                        LineSwatch?.Dispose();
                        RegionSwatch?.Dispose();
                        TextSwatch?.Dispose();
                        SymbolSwatch = null;
                        LineSwatch = null;
                        RegionSwatch = null;
                        TextSwatch = null;
                    }
                    _disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }
    }
}
