using TeltaTro.MelsaNex.Interop;
using System;
using System.Drawing;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Summary description for TableAdornmentInfo.
    /// </summary>
    public class TableAdornmentInfo : AdornmentInfo
    {
        /// <summary>
        /// A PaperUnit of -1 means no unit chosen yet; the scale bar dialog replaces it with the
        /// selected unit. The passed info is cloned, so the caller keeps ownership of its own
        /// object.
        /// </summary>
        public TableAdornmentInfo(CommonAdornmentInfo adornmentInfo)
        {
            PaperWidth = CreateViewProperty<double>();
            PaperWidth.Value = 1.0;
            PaperHeight = CreateViewProperty<double>();
            PaperHeight.Value = 0.1;
            PaperUnit = CreateViewProperty<short>();
            PaperUnit.Value = -1;
            TableFullName = CreateViewProperty<string>();
            TableFullName.Value = "";
            BackgroundToolSetting = new ToolSettingsWrapper();
            BackgroundOriginalToolSetting = new ToolSettingsWrapper();
            WasReset = false;
            AdornmentInformation = CreateViewProperty<CommonAdornmentInfo>();
            AdornmentInformation.Value = (CommonAdornmentInfo)adornmentInfo.Clone();
        }


        /// <summary>
        /// The paper width view property.
        /// </summary>
        public ViewProperty<double> PaperWidth { get; set; }

        /// <summary>
        /// The paper height view property.
        /// </summary>
        public ViewProperty<double> PaperHeight { get; set; }

        /// <summary>
        /// The paper unit view property.
        /// </summary>
        public  ViewProperty<short> PaperUnit { get; set; }



        /// <summary>
        /// The table full name view property.
        /// </summary>
        public ViewProperty<string> TableFullName { get; set; }

        /// <summary>
        /// Backgournd Fill Tool Settings
        /// </summary>
        public ToolSettingsWrapper BackgroundToolSetting { get; set; }

        /// <summary>
        /// Backgournd Fill Tool Settings
        /// </summary>
        public ToolSettingsWrapper BackgroundOriginalToolSetting { get; set; }

        /// <summary>
        /// The common adornment information.
        /// </summary>
        public ViewProperty<CommonAdornmentInfo> AdornmentInformation { get; set; }


        /// <summary>
        /// A little bitmap that displays the region style for the status bar background
        /// </summary>
        public Bitmap BackgroundRegionSwatch { get; set; }

        /// <summary>
        /// Whether this Adornment View was Clicked
        /// </summary>
        public bool WasReset { get; set; }

        /// <summary>
        /// Clone the adornment information.
        /// </summary>
        public object Clone()
        {
            // The constructor clones this copy again, so the intermediate clone is disposed once
            // the new object holds its own.
            CommonAdornmentInfo adornmentInfoClone =
                            (CommonAdornmentInfo)AdornmentInformation.Value.Clone();
            var tableAdornmentInfo = new TableAdornmentInfo(adornmentInfoClone);
            // Merge copies paper size, unit and background settings. Reset then runs on the copy,
            // never on this object.
            tableAdornmentInfo.Merge(this);
            tableAdornmentInfo.Reset();
            adornmentInfoClone.Dispose();
            return tableAdornmentInfo;
        }

        /// <summary>
        /// Clone the adornment information.
        /// </summary>
        public object Clone(CommonAdornmentInfo adornmentInfo)
        {
            CheckDispose();
            // The given object replaces this instance's AdornmentInformation as is, without
            // cloning; the returned copy gets its own clone of it. Throws ObjectDisposedException
            // after disposal.
            AdornmentInformation.Value = adornmentInfo;
            return Clone();
        }

        /// <summary>
        /// Merge base class values
        /// </summary>
        public void Merge(TableAdornmentInfo tableAdornmentInfo)
        {
            PaperWidth.Value = tableAdornmentInfo.PaperWidth.Value;
            PaperHeight.Value = tableAdornmentInfo.PaperHeight.Value;
            PaperUnit.Value = tableAdornmentInfo.PaperUnit.Value;
            // The current tool settings are disposed before being replaced by clones, so the two
            // objects never share them.
            BackgroundToolSetting.Dispose();
            BackgroundOriginalToolSetting.Dispose();
            BackgroundToolSetting = (ToolSettingsWrapper)tableAdornmentInfo.BackgroundToolSetting.Clone();
            BackgroundOriginalToolSetting = (ToolSettingsWrapper)tableAdornmentInfo.BackgroundOriginalToolSetting.Clone();
            // A null BackgroundRegionSwatch on the source leaves this one null.
            BackgroundRegionSwatch = tableAdornmentInfo.BackgroundRegionSwatch != null
                ? (Bitmap)tableAdornmentInfo.BackgroundRegionSwatch.Clone()
                : null;
        }

        protected void CheckDispose()
        {
            if (_disposed)
            {
                throw(new ObjectDisposedException("TableAdornmentInfo"));
            }
        }

        #region IDispose

        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            // A second call does nothing. The swatch is disposed only when disposing is true; the
            // tool settings are disposed in both cases. base.Dispose runs in finally, so it
            // happens even if one of these throws.
            if (!_disposed)
            {
                try
                {
                    if (disposing)
                    {
                        if( BackgroundRegionSwatch != null )
                            BackgroundRegionSwatch.Dispose();
                    }

                    if( BackgroundToolSetting != null )
                        BackgroundToolSetting.Dispose();
					
                    if( BackgroundOriginalToolSetting != null )
                        BackgroundOriginalToolSetting.Dispose();
					
                    _disposed = true;
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        #endregion

    }
}
