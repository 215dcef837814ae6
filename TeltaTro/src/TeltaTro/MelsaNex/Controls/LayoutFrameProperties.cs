using System;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// all properties needed for the layout frame to work.
    /// Title, SubTitle, Logo, Credits, MapNorthArrow blocks
    /// consist of a FrameControl and LayoutFrameProperties
    /// 
    /// Units are in the native layout container "paper units" value
    /// which is initialized on layout frame added creation according
    /// to the 'PaperUnitType' 
    /// 
    /// CenterX/CenterY are used to maintain pixel precision and
    /// avoid rounding errors when switching between paper unit types
    /// </summary>
    public class LayoutFrameProperties : INotifyPropertyChanged, System.ICloneable, System.IEquatable<LayoutFrameProperties>
    {
        /// <summary>
        /// default text used for name of empty frames
        /// </summary>
        public const string DefaultFrameName = "";

        /// <summary>
        /// Fields have no range checks of their own; the public setters enforce the rules and raise
        /// PropertyChanged, and CopyFrom writes these fields directly.
        /// </summary>
        private short _paperUnitType;
        private string _paperUnitTypeString;
        private double _centerX;
        private double _centerY;
        private double _boundsX1;
        private double _boundsY1;
        private double _width;
        private double _height;
        private double? _itemAspectRatio;
        private double _canvasMinimumX;
        private double _canvasMinimumY;
        private double _canvasMaximumX;
        private double _canvasMaximumY;
        private double _minWidth;
        private double _maxWidth;
        private double _minHeight;
        private double _maxHeight;
        private bool _showLinePicker;
        private BasicLineType _basicLineType;
        /// <summary>
        /// Pen and brush start as the transparent pen and brush rather than null, so a new frame
        /// draws no visible border or fill.
        /// </summary>
        private WpfPen _borderPen = WpfPen.TransparentPen;
        private WpfBrush _backgroundBrush = WpfBrush.TransparentBrush;
        private Dictionary<string, string> _metadata;
        private double _rotationAngle;
        /// <summary>
        /// A new frame starts at int.MaxValue, above every other frame, until a real stacking order
        /// is assigned.
        /// </summary>
        private int _zIndex = int.MaxValue;
        private string _name = DefaultFrameName;
        private WorkspaceVersionType _workspaceVersion = WorkspaceVersionType.Default;

        /// <summary>
        /// A control template can be created to display border shapes on page. These are Basic Shapes and do not support general UX
        /// </summary>
        public enum BasicLineType
        {
            /// <summary>
            /// Frame does not contain a basic shape, or is is not a border frame
            /// </summary>
            None = 0,
            /// <summary>
            /// Frame contains a Diagonal Line Shape, frame has may have a shape
            /// </summary>
            Diagonal = 1,
            /// <summary>
            /// Frame contains a Horizontal Line Shape, frame has may have a shape
            /// </summary>
            Horizontal = 2,
            /// <summary>
            /// Frame contains a Vertical Line Shape, frame has may have a shape
            /// </summary>
            Vertical = 3,
        }

        /// <summary>
        /// ctor sets the minimum canvas coordinates and default values
        /// </summary>
        public LayoutFrameProperties(Point minCoord)
        {
            // The canvas minimum is stored first because the center and bounds setters drop any
            // value below it. Those fields start at 0, so a positive minimum leaves them below it
            // until they are set.
            MinCanvasXCoord = minCoord.X;
            MinCanvasYCoord = minCoord.Y;
            _itemAspectRatio = null;
            _showLinePicker = false;
            // Metadata starts empty, never null; its setter throws on null.
            _metadata = new Dictionary<string, string>();
        }

        /// <summary>
        /// paper unit type being used by the layout
        /// </summary>
        public short PaperUnitType
        {
            get { return _paperUnitType; }
            set
            {
                if (_paperUnitType != value)
                {
                    _paperUnitType = value;
                    NotifyPropertyChanged("PaperUnitType");
                }
            }
        }

        /// <summary>
        /// 3 letter, constant string associated with unit type e.g. INC, CM etc.
        /// </summary>
        public string UnitTypeStringValue
        {
            get { return _paperUnitTypeString; }
            set
            {
                if (_paperUnitTypeString != value)
                {
                    _paperUnitTypeString = value;
                    NotifyPropertyChanged("UnitTypeStringValue");
                }
            }            
        }

        /// <summary>
        /// Center X location, wrt to paper units
        /// </summary>
        public double CenterX
        {
            get { return _centerX; }
            set
            {
                // A value below MinCanvasXCoord is dropped silently: no exception, no
                // PropertyChanged, and the old value stays. With a minimum of 0.5, setting 0.25
                // changes nothing.
                if (!WpfHelper.DoublesEqual(_centerX, value))
                {
                    if (value >= MinCanvasXCoord)
                    {
                        _centerX = value;
                        NotifyPropertyChanged("CenterX");
                    }
                }
            }
        }

        /// <summary>
        /// Center Y location, wrt to paper units
        /// </summary>
        public double CenterY
        {
            get { return _centerY; }
            set
            {
                // Same rule as CenterX, checked against MinCanvasYCoord.
                if (!WpfHelper.DoublesEqual(_centerY, value))
                {
                    if (value >= MinCanvasYCoord)
                    {
                        _centerY = value;
                        NotifyPropertyChanged("CenterY");
                    }
                }
            }
        }

        /// <summary>
        /// Bounds X1 location, wrt to paper units
        /// </summary>
        public double X1
        {
            get { return _boundsX1; }
            set
            {
                // Same silent rejection below MinCanvasXCoord as CenterX.
                if (!WpfHelper.DoublesEqual(_boundsX1, value))
                {
                    if (value >= MinCanvasXCoord)
                    {
                        _boundsX1 = value;
                        NotifyPropertyChanged("X1");
                    }
                }
            }
        }

        /// <summary>
        /// Bounds Y1 location, wrt to paper units
        /// </summary>
        public double Y1
        {
            get { return _boundsY1; }
            set
            {
                // Same silent rejection below MinCanvasYCoord as CenterY.
                if (!WpfHelper.DoublesEqual(_boundsY1, value))
                {
                    if (value >= MinCanvasYCoord)
                    {
                        _boundsY1 = value;
                        NotifyPropertyChanged("Y1");
                    }
                }
            }
        }

        /// <summary>
        /// Bounds width, wrt to paper units
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                // The value must differ, be at least MinimumWidth, and be above 0 unless
                // ShowLinePicker is on. Any failed check leaves the width unchanged with no
                // notice.
                if (!WpfHelper.DoublesEqual(_width, value) && (value >= MinimumWidth))
                {
                    // Don't allow 0 width unless showing the line picker.
                    if ((value > 0) || ShowLinePicker)
                    {
                        _width = value;
                        if (ItemAspectRatio.HasValue)
                        {
                            // Height follows from the new width. The Height setter then recomputes
                            // Width, and that call stops because the result equals the stored
                            // width. With ratio 0.5 and width 4: height 2, then width 2 / 0.5 = 4,
                            // no change. Height's notice is raised before Width's. If the computed
                            // height fails Height's checks, the new width stays and the height
                            // keeps its old value.
                            RecalculateHeigthFromAspectRatio();
                        }
                        NotifyPropertyChanged("Width");
                    }
                }
            }
        }

        /// <summary>
        /// Bounds height, wrt to paper units
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                // Mirror of Width: at least MinimumHeight, and 0 only while ShowLinePicker is on.
                if ((!WpfHelper.DoublesEqual(_height, value)) && (value >= MinimumHeight))
                {
                    // Don't allow 0 height unless showing the line picker.
                    if ((value > 0) || ShowLinePicker)
                    {
                        _height = value;
                        if (ItemAspectRatio.HasValue)
                        {
                            // Width follows from the new height. The cascade stops when Width's
                            // setter sees the same value. With ratio 0.5 and height 3: width 6,
                            // then height 3 again.
                            RecalculateWidthFromAspectRatio();
                        }
                        NotifyPropertyChanged("Height");
                    }
                }
            }
        }

        /// <summary>
        /// If set, Container height will be calculated when the Width changes based on the Width 
        /// of the Container and the ItemAspectRatio
        /// </summary>
        public double? ItemAspectRatio
        {
            get { return _itemAspectRatio; }
            set
            {
                // No equality check, so this always notifies. Setting a ratio does not resize the
                // current width or height; only later size changes use it. The ratio is height
                // divided by width.
                _itemAspectRatio = value;
                NotifyPropertyChanged("ItemAspectRatio");
            }
        }

        /// <summary>
        /// Canvas recalculates whenever a change is detected in the SVG map view port or resize canvas
        /// This is not the page size at zoom map, but rather the offset of the blue rectangle to the Canvas edge
        /// </summary>
        public double MinCanvasXCoord
        {
            get { return _canvasMinimumX; }
            set
            {
                if (!WpfHelper.DoublesEqual(_canvasMinimumX, value))
                {
                    _canvasMinimumX = value;
                    NotifyPropertyChanged("MinCanvasXCoord");
                }
            }
        }

        /// <summary>
        /// Canvas recalculates whenever a change is detected in the SVG map view port or resize canvas
        /// This is not the page size at zoom map, but rather the offset of the blue rectangle to the Canvas edge
        /// </summary>
        public double MinCanvasYCoord
        {
            get { return _canvasMinimumY; }
            set
            {
                if (!WpfHelper.DoublesEqual(_canvasMinimumY, value))
                {
                    _canvasMinimumY = value;
                    NotifyPropertyChanged("MinCanvasYCoord");
                }
            }
        }

        /// <summary>
        /// Canvas recalculates whenever a change is detected in the SVG map view port or resize canvas
        /// This is not the page size at zoom map, but rather the offset of the blue rectangle to the Canvas edge
        /// </summary>
        public double MaxCanvasXCoord
        {
            get { return _canvasMaximumX; }
            set
            {
                if (!WpfHelper.DoublesEqual(_canvasMaximumX, value))
                {
                    _canvasMaximumX = value;
                    NotifyPropertyChanged("MaxCanvasXCoord");
                }
            }
        }

        /// <summary>
        /// Canvas recalculates whenever a change is detected in the SVG map view port or resize canvas
        /// This is not the page size at zoom map, but rather the offset of the blue rectangle to the Canvas edge
        /// </summary>
        public double MaxCanvasYCoord
        {
            get { return _canvasMaximumY; }
            set
            {
                if (!WpfHelper.DoublesEqual(_canvasMaximumY, value))
                {
                    _canvasMaximumY = value;
                    NotifyPropertyChanged("MaxCanvasYCoord");
                }
            }
        }

        /// <summary>
        /// Format double to a string n3 join, then convert back to double to trim the whitespace
        /// </summary>
        /// <param name="value">Value to trim whitespace</param>
        /// <returns></returns>
        public static double ToDoubleN3(double value)
        {
            // "N3" rounds to three decimals and adds group separators. Both steps use the current
            // culture, so the parse reads back what the format wrote. 1234.56789 becomes
            // "1,234.568", then 1234.568.
            return Convert.ToDouble(value.ToString("N3"));
        }

        /// <summary>
        /// the minimum frame width
        /// </summary>
        public double MinimumWidth
        {
            get { return _minWidth; }
            set
            {
                if (!WpfHelper.DoublesEqual(_minWidth, value))
                {
                    // The stored minimum is rounded, so 0.12345 is kept as 0.123. The Width setter
                    // checks against this rounded value.
                    _minWidth = ToDoubleN3(value);
                    NotifyPropertyChanged("MinimumWidth");
                }
            }
        }

        /// <summary>
        /// the maximum frame width - not used
        /// </summary>
        public double MaximumWidth
        {
            get { return _maxWidth; }
            set
            {
                if (!WpfHelper.DoublesEqual(_maxWidth, value))
                {
                    _maxWidth = ToDoubleN3(value);
                    NotifyPropertyChanged("MaximumWidth");
                }
            }
        }

        /// <summary>
        /// the minimum frame height
        /// </summary>
        public double MinimumHeight
        {
            get { return _minHeight; }
            set
            {
                if (!WpfHelper.DoublesEqual(_minHeight, value))
                {
                    // Rounded like MinimumWidth; the Height setter checks against this stored
                    // value.
                    _minHeight = ToDoubleN3(value);
                    NotifyPropertyChanged("MinimumHeight");
                }
            }
        }

        /// <summary>
        /// the maximum frame height - not used
        /// </summary>
        public double MaximumHeight
        {
            get { return _maxHeight; }
            set
            {
                if (!WpfHelper.DoublesEqual(_maxHeight, value))
                {
                    _maxHeight = ToDoubleN3(value);
                    NotifyPropertyChanged("MaximumHeight");
                }
            }
        }

        /// <summary>
        /// True to indicated that the controller should show the linepicker
        /// Set back to False after the line picker closes
        /// </summary>
        public bool ShowLinePicker
        {
            get { return _showLinePicker; }
            set
            {
                // Always notifies, even when the value is the same. Turning this off does not
                // alter a width or height already set to 0.
                _showLinePicker = value;
                NotifyPropertyChanged("ShowLinePicker");
            }
        }

        /// <summary>
        /// Bounds Width changed by an external event
        /// - cascade effect to bounds HEIGHT to preserve
        ///   aspect ratio of original (when added)
        /// </summary>
        private void RecalculateHeigthFromAspectRatio()
        {
            // remember that the aspectRatio is a calculated value
            // based on the original width/height of the FrameContainer.
            // Do not change this.
            if (ItemAspectRatio.HasValue)
            {
                // Height = ratio × Width, set through the Height setter, which starts the reverse
                // step.
                Height = ItemAspectRatio.Value * Width;
            }
        }

        /// <summary>
        /// Bounds Height changed by an external event
        /// - cascade effect to bounds WIDTH to preserve
        ///   aspect ratio of original (when added)
        /// </summary>
        private void RecalculateWidthFromAspectRatio()
        {
            // the aspectRatio is a metric based on the original width/height
            if (ItemAspectRatio.HasValue)
            {
                // Inverse of the height step: Width = Height / ratio, set through the Width
                // setter.
                Width = Height / ItemAspectRatio.Value;
            }
        }

        /// <summary>
        /// Pen used to define the linetype and color of this item's border
        /// </summary>
        public WpfPen BorderPen
        {
            get { return _borderPen; }
            set
            {
                // While the current pen is null, any assigned value replaces it and notifies.
                if (_borderPen == null || !_borderPen.Equals(value))
                {
                    _borderPen = value;
                    NotifyPropertyChanged("BorderPen");
                }
            }
        }

        /// <summary>
        /// The basic shape, Diagonal, Horizontal or Vertical, assigned to this item as a border
        /// </summary>
        public BasicLineType LineType
        {
            get { return _basicLineType; }
            set
            {
                if (_basicLineType != value)
                {
                    _basicLineType = value;
                    NotifyPropertyChanged("LineType");
                }
            }
        }


        /// <summary>
        /// Brush used to paint the background color and fill the layout frame control.
        /// </summary>
        public WpfBrush BackgroundBrush
        {
            get { return _backgroundBrush; }
            set
            {
                // While the current brush is null, any assigned value replaces it and notifies.
                if (_backgroundBrush == null || !_backgroundBrush.Equals(value))
                {
                    _backgroundBrush = value;
                    NotifyPropertyChanged("BackgroundBrush");
                }
            }
        }

        /// <summary>
        /// Z index of the layout frame.
        /// </summary>
        public int ZIndex
        {
            get { return _zIndex; }
            set
            {
                if (_zIndex != value)
                {
                    _zIndex = value;
                    NotifyPropertyChanged("ZIndex");
                }
            }
        }

        /// <summary>
        /// Metadata associated to the layout frame.
        /// </summary>
        public Dictionary<string, string> Metadata
        {
            get { return _metadata; }
            set
            {
                // Null is rejected, so Metadata is never null after construction.
                if (value == null)
                {
                    throw new ArgumentNullException("Metadata");
                }
                // Replacing the dictionary raises no PropertyChanged.
                if (_metadata == null || !_metadata.Equals(value))
                {
                    _metadata = value;
                }
            }
        }

        /// <summary>
        /// To support evolving workspaces, this property will be used at workspace save
        /// time to trigger the layout to write out a version string with the next file save
        /// </summary>
        public WorkspaceVersionType WorkspaceVersion
        {
            get { return _workspaceVersion; }
            set
            {
                // The version only moves up; lower or equal values are ignored and no notice is
                // raised. ResetWorkspaceVersion is the only way back to Default.
                if (value > _workspaceVersion)
                {
                    _workspaceVersion = value;
                }
            }
        }

        public void ResetWorkspaceVersion()
        {
            _workspaceVersion = WorkspaceVersionType.Default;
        }

        /// <summary>
        /// Name associated to the layout frame.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Null throws. An empty name is allowed; it is the default for a new frame and is
                // not written at save.
                if (value == null)
                {
                    throw new ArgumentNullException("Name");
                }
                if ((_name == null) || (!_name.Equals(value)))
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Used at layout save to know if the process needs to store a name in
        /// the workspace
        /// </summary>
        public bool NeedToPersistName
        {
            get 
            {
                return (!string.IsNullOrEmpty(Name));  
            }
        }

        /// <summary>
        /// Helper for the layout save process - to build the optional Name "NAME text" clause
        /// </summary>
        public string OptionalNameClause(ILayoutController controller)
        {
            string name = string.Empty;
            if (NeedToPersistName)
            {
                // The leading space lets the clause be appended straight after the preceding text;
                // a frame named Title gives ` Name "Title"`. Without a controller, the name is
                // written as is.
                name = " Name \"" + ((controller != null) ? controller.ConvertNameForWorkspace(Name) : Name) + "\"";
            }
            return name;
        }

        public void CheckEmptyFrameDefaultName()
        {
            // A null or empty name is left as it is.
            if (string.IsNullOrEmpty(Name))
            {
                return;
            }
            
            // The deprecated default text is replaced by the current one. The match ignores
            // surrounding whitespace and case, under the current culture.
            if (string.Equals(Name.Trim(), landetia.Properties.Resources.Layout_EmptyFrame_DefaultText_Deprecated, 
                    StringComparison.CurrentCultureIgnoreCase))
                Name = landetia.Properties.Resources.Layout_EmptyFrame_DefaultText;
        }

        /// <summary>
        /// Rotation angle of this item - in radians
        /// </summary>
        public double RotationAngle
        {
            get { return _rotationAngle; }
            set
            {
                if (!WpfHelper.DoublesEqual(_rotationAngle, value))
                {
                    _rotationAngle = value;
                    NotifyPropertyChanged("RotationAngle");
                }
            }
        }

        // no local event since layout controller has its own event
        // handlers for property changed events for each frame
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            // The null-conditional call lets this run with no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
        #region IEquatable<LayoutFrameProperties> implementation

        public virtual bool Equals(LayoutFrameProperties prop)
        {
            // A null argument is never equal.
            if (prop == null)
                return false;

            // backing field {pen,brush} .Equals implementation 
            // handles the null check
            return _basicLineType == prop.LineType &&
                   (_backgroundBrush?.Equals(prop.BackgroundBrush) ?? true) &&
                   (_borderPen?.Equals(prop.BorderPen) ?? true) &&
                   WpfHelper.DoublesEqual(_boundsX1, prop.X1) &&
                   WpfHelper.DoublesEqual(_boundsY1, prop.Y1) &&
                   WpfHelper.DoublesEqual(_canvasMaximumX, prop.MaxCanvasXCoord) &&
                   WpfHelper.DoublesEqual(_canvasMaximumY, prop.MaxCanvasYCoord) &&
                   WpfHelper.DoublesEqual(_canvasMinimumX, prop.MinCanvasXCoord) &&
                   WpfHelper.DoublesEqual(_canvasMinimumY, prop.MinCanvasYCoord) &&
                   WpfHelper.DoublesEqual(_centerX, prop.CenterX) &&
                   WpfHelper.DoublesEqual(_centerY, prop.CenterY) &&
                   WpfHelper.DoublesEqual(_height, prop.Height) &&
                   _itemAspectRatio.HasValue == prop.ItemAspectRatio.HasValue &&
                   (!_itemAspectRatio.HasValue || WpfHelper.DoublesEqual(_itemAspectRatio.Value, prop.ItemAspectRatio.Value)) &&
                   WpfHelper.DoublesEqual(_maxHeight, prop.MaximumHeight) &&
                   WpfHelper.DoublesEqual(_maxWidth, prop.MaximumWidth) &&
                   WpfHelper.DoublesEqual(_minHeight, prop.MinimumHeight) &&
                   WpfHelper.DoublesEqual(_minWidth, prop.MinimumWidth) &&
                   _name == prop.Name &&
                   _paperUnitType == prop.PaperUnitType &&
                   _paperUnitTypeString == prop.UnitTypeStringValue &&
                   WpfHelper.DoublesEqual(_rotationAngle, prop.RotationAngle) &&
                   _showLinePicker == prop.ShowLinePicker &&
                   WpfHelper.DoublesEqual(_width, prop.Width) &&
                   _workspaceVersion == prop.WorkspaceVersion &&
                   _zIndex == prop.ZIndex;
        }

        #endregion

        #region Override Equals, GetHashCode
        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplications wrap instead of throwing under a checked
                // build. Null reference fields add 0.
                int hash = (int)2166136261;
                hash = (hash * 16777634) ^ _basicLineType.GetHashCode();
                hash = (hash * 16777634) ^ (_backgroundBrush != null ? _backgroundBrush.GetHashCode() : 0);
                hash = (hash * 16777634) ^ (_borderPen != null ? _borderPen.GetHashCode() : 0);
                hash = (hash * 16777634) ^ _boundsX1.GetHashCode();
                hash = (hash * 16777634) ^ _boundsY1.GetHashCode();
                hash = (hash * 16777634) ^ _canvasMaximumX.GetHashCode();
                hash = (hash * 16777634) ^ _canvasMaximumY.GetHashCode();
                hash = (hash * 16777634) ^ _canvasMinimumX.GetHashCode();
                hash = (hash * 16777634) ^ _canvasMinimumY.GetHashCode();
                hash = (hash * 16777634) ^ _centerX.GetHashCode();
                hash = (hash * 16777634) ^ _centerY.GetHashCode();
                hash = (hash * 16777634) ^ _height.GetHashCode();
                hash = (hash * 16777634) ^ (_itemAspectRatio != null ? _itemAspectRatio.GetHashCode() : 0);
                hash = (hash * 16777634) ^ _maxHeight.GetHashCode();
                hash = (hash * 16777634) ^ _maxWidth.GetHashCode();
                hash = (hash * 16777634) ^ _minHeight.GetHashCode();
                hash = (hash * 16777634) ^ _minWidth.GetHashCode();
                hash = (hash * 16777634) ^ (_name != null ? _name.GetHashCode() : 0);
                hash = (hash * 16777634) ^ _paperUnitType.GetHashCode();
                hash = (hash * 16777634) ^ (_paperUnitTypeString != null ? _paperUnitTypeString.GetHashCode() : 0);
                hash = (hash * 16777634) ^ _rotationAngle.GetHashCode();
                hash = (hash * 16777634) ^ _showLinePicker.GetHashCode();
                hash = (hash * 16777634) ^ _width.GetHashCode();
                hash = (hash * 16777634) ^ _workspaceVersion.GetHashCode();
                hash = (hash * 16777634) ^ _zIndex.GetHashCode();
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // `as` also matches subclasses, so a derived instance with equal fields compares
            // equal.
            var other = obj as LayoutFrameProperties;
            return other != null && this.Equals(other);
        }

        public static bool operator ==(LayoutFrameProperties prop1, LayoutFrameProperties prop2)
        {
            // Covers both sides null as well as the same instance.
            if (ReferenceEquals(prop1, prop2))
                return true;

            // The casts to object keep these null tests from calling this operator again.
            if ((object)prop1 == null || (object)prop2 == null)
                return false;

            return prop1.Equals(prop2);
        }

        public static bool operator !=(LayoutFrameProperties prop1, LayoutFrameProperties prop2) { return !(prop1 == prop2); }

        #endregion
        #region ICloneable implementation
        /// <summary>
        /// Copy constructor helper - to not create alias pens
        /// </summary>
        private void CopyFrom(LayoutFrameProperties prop)
        {
            // assignment operators
            _borderPen = new WpfPen(prop.BorderPen);
            // Fields are assigned directly, not through the setters. No PropertyChanged is raised,
            // and the minimum and coordinate checks and the aspect-ratio cascade are skipped, so
            // the copy holds exactly the source's values.
            _basicLineType = prop.LineType;
            // The copy gets its own brush object, as it does a pen above, rather than the source's
            // instance.
            _backgroundBrush = new WpfBrush(prop.BackgroundBrush);
            _boundsX1 = prop.X1;
            _boundsY1 = prop.Y1;
            _canvasMaximumX = prop.MaxCanvasXCoord;
            _canvasMaximumY = prop.MaxCanvasYCoord;
            _canvasMinimumX = prop.MinCanvasXCoord;
            _canvasMinimumY = prop.MinCanvasYCoord;
            _centerX = prop.CenterX;
            _centerY = prop.CenterY;
            _height = prop.Height;
            _itemAspectRatio = prop.ItemAspectRatio;
            _maxHeight = prop.MaximumHeight;
            _maxWidth = prop.MaximumWidth;
            _minHeight = prop.MinimumHeight;
            _minWidth = prop.MinimumWidth;
            _name = prop.Name;
            _paperUnitType = prop.PaperUnitType;
            _paperUnitTypeString = prop.UnitTypeStringValue;
            _rotationAngle = prop.RotationAngle;
            _showLinePicker = prop.ShowLinePicker;
            _width = prop.Width;
            _workspaceVersion = prop.WorkspaceVersion;
            _zIndex = prop.ZIndex;
            _metadata = new Dictionary<string, string>(prop.Metadata, prop.Metadata.Comparer);
        }

        /// <summary>
        /// Clone function to make a copy
        /// </summary>
        public object Clone()
        {
            // The copy constructor does not run the Point constructor; every field comes from this
            // instance.
            return new LayoutFrameProperties(this);
        }

        /// <summary>
        /// Copy ctor to support Clone()
        /// </summary>
        public LayoutFrameProperties(LayoutFrameProperties other)
        {
            // A null source throws NullReferenceException on its first property read.
            CopyFrom(other);
        }
        #endregion
    }
}
