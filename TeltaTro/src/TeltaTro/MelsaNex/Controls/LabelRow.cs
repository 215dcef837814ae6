/*
 * Holds the state of one legend row and announces every change through PropertyChanged, so a bound
 * view can redraw the label, count, visibility, order or swatch. Each setter stores the value and
 * then notifies without comparing it to the old one, so assigning the same value raises the event
 * again.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// One row of a legend list: its label, object count, visibility and swatch. DisplayIndex
    /// starts at the row's original index and is the key the list sorts on.
    /// </summary>
    public class LabelRow : INotifyPropertyChanged, IDisposable
    {
        private string _label;
        private long? _count;
        private bool _isVisible;
        private int _displayIndex;
        private Color _swatchColor;
        private ISwatchDrawing _swatchDrawing;

        public LabelRow(int origIndex, string label, long? count, bool isVisible)
        {
            OriginalIndex = origIndex;
            // OriginalIndex is get-only, so it keeps the position the row was created at, while
            // DisplayIndex can be changed later through its setter.
            _displayIndex = origIndex;
            // Through the virtual setter, so a subclass (RangeLegendRowVm) splits the label here.
            Label = label;
            // Count and visibility go straight to their fields, so the constructor raises
            // PropertyChanged for Label only.
            _count = count;
            _isVisible = isVisible;
        }

        public int OriginalIndex { get; }

        public virtual string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                NotifyPropertyChanged(nameof(Label));
            }
        }

        public long? Count
        {
            get { return _count; }
            set
            {
                _count = value;
                NotifyPropertyChanged(nameof(Count));
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        public int DisplayIndex
        {
            get { return _displayIndex; }
            set
            {
                _displayIndex = value;
                NotifyPropertyChanged(nameof(DisplayIndex));
            }
        }

        public Color SwatchColor
        {
            get { return _swatchColor; }
            set
            {
                _swatchColor = value;
                NotifyPropertyChanged(nameof(SwatchColor));
            }
        }

        public ISwatchDrawing SwatchDrawing
        {
            get { return _swatchDrawing; }
            set
            {
                _swatchDrawing = value;
                NotifyPropertyChanged(nameof(SwatchDrawing));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected so derived rows can announce their own properties; callers pass nameof so the
        /// name stays in step with the property.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing here; Dispose() calls it with true, and derived rows override it to release
        /// what they hold. LabelRow declares no finalizer, so SuppressFinalize only matters for a
        /// derived type that adds one.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
