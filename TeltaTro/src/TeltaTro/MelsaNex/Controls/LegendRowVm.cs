/*
 * A legend row view model built on LabelRow that adds a hidden-in-map flag, a row margin and two
 * integer style fields. It also holds one ToolSettingsWrapper, which InitStyleDefs creates from a
 * handle and GetStyleDefs returns. Replacing the wrapper disposes the old one, and Dispose
 * releases the current one.
 */
using System;
using System.Windows;
using TeltaTro.MelsaNex.Interop;

namespace TeltaTro.MelsaNex.Controls
{
    public class LegendRowVm : LabelRow
    {
        /// <summary>
        /// Default margin leaves 6 units of space on the right of the row and none on the other
        /// sides.
        /// </summary>
        private Thickness _rowMargin = new Thickness(0, 0, 6, 0);
        protected ToolSettingsWrapper _toolSettings;
        private bool _isHiddenInMap = true;
        private bool _disposed;

        public LegendRowVm(int origIndex, string label, bool isVisible, bool isHiddenInMap)
            : base(origIndex, label, null, isVisible)
        {
            IsHiddenInMap = isHiddenInMap;
        }

        public LegendRowVm(int origIndex, string label, long? count, bool isVisible, bool isHiddenInMap)
            : base(origIndex, label, count, isVisible)
        {
            IsHiddenInMap = isHiddenInMap;
        }

        /// <summary>
        /// Passes a null label and count to LabelRow, so derived rows can fill in their text
        /// themselves.
        /// </summary>
        protected LegendRowVm(int origIndex, bool isVisible, bool isHiddenInMap)
            : base(origIndex, null, null, isVisible)
        {
            IsHiddenInMap = isHiddenInMap;
        }

        public int StyleType { get; set; }

        public int CollectionFlags { get; set; }

        public Thickness RowMargin
        {
            get { return _rowMargin; }
            set
            {
                _rowMargin = value;
                NotifyPropertyChanged(nameof(RowMargin));
            }
        }

        public void InitStyleDefs(UIntPtr fHandle)
        {
            // Disposes any earlier wrapper before replacing it, so calling this again does not
            // leave the old one undisposed.
            _toolSettings?.Dispose();
            _toolSettings = new ToolSettingsWrapper { FHandle = fHandle };
        }

        public ToolSettingsWrapper GetStyleDefs()
        {
            // Returns null until InitStyleDefs has been called.
            return _toolSettings;
        }

        /// <summary> Dispose of this class instance. </summary>
        protected override void Dispose(bool disposing)
        {
            // The guard makes sure the wrapper is disposed at most once, but the base Dispose
            // still runs on every call.
            if (!_disposed)
            {
                _toolSettings?.Dispose();
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        public bool Tag { get; set; }

        public bool IsHiddenInMap
        {
            get { return _isHiddenInMap; }
            set
            {
                _isHiddenInMap = value;
                NotifyPropertyChanged(nameof(IsHiddenInMap));
            }
        }
    }
}
