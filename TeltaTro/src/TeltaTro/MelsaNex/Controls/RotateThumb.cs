using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Dialogs;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Drag handle that rotates the DataContext DesignerItem about its render-transform origin,
    /// measured in its parent Canvas, and turns other selected rotatable frames by the same delta.
    /// </summary>
    public class RotateThumb : Thumb
    {
        #region Private members
        private Point _axisPoint;
        private Vector _startVector;
        private double _initialAngle;
        private Canvas _canvas;
        private DesignerItem _designerItem;
        /// <summary>
        /// Start angles of selected rotatable frames, keyed by their index in the canvas Children
        /// collection at drag start; entries are overwritten but never removed, so an index can
        /// keep an angle from an earlier drag.
        /// </summary>
        private readonly Dictionary<int, double> _intialAngleCollection = new Dictionary<int, double>();
        private RotateTransform _rotateTransform;

        #endregion

        #region Constructor

        public RotateThumb()
        {
            DragStarted += RotateThumbDragStarted;
            DragDelta += RotateThumbDragDelta;
            DragCompleted += RotateThumbDragCompleted;
            Cursor=InputUtility.RotateCursor;
        }

        #endregion

        /// <summary>
        /// Captures everything the delta handler needs: the item, its canvas, the axis, the start
        /// vector and every start angle, so each delta is applied to the start state rather than
        /// added on top of the last delta.
        /// </summary>
        void RotateThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            this._designerItem = DataContext as DesignerItem;

            // Without a DesignerItem or a Canvas parent the drag is ignored; the delta handler
            // checks the same fields and also does nothing.
            if (this._designerItem == null) return;

            //We want to rotate along the container -
            //so we need the parent container (eg. the canvas) here to get the
            //coordinates - not the DesignerItem itself!
            this._canvas = VisualTreeHelper.GetParent(this._designerItem) as Canvas;

            if (this._canvas == null) return;

            // iterate over every child in the canvas and load collection if child is selected and 
            // of type IFrame
            for (int i = 0; i < this._canvas.Children.Count; i++)
            {
                DesignerItem designerItem = this._canvas.Children[i] as DesignerItem;

                // Only selected items whose content is an IFrame with CanRotate have their start
                // angle recorded.
                if (designerItem != null)
                    if (designerItem.IsSelected)
                    if(designerItem.Content is IFrame && (designerItem.Content as IFrame).CanRotate)
                        this._intialAngleCollection[i] = designerItem.RotationAngle;
            }

            //calculate the axis of rotation: this is the designerItem's rendertransform origin.
            //we need this as a point having it's coordinates relative to the
            //DesignerCanvas i.e. its parent container.
            this._axisPoint = this._designerItem.TranslatePoint(new Point(this._designerItem.ActualWidth * this._designerItem.RenderTransformOrigin.X, this._designerItem.ActualHeight * this._designerItem.RenderTransformOrigin.Y), this._canvas);

            //calculate coordinates of mouse cursor now (at the beginning of the drag operation) 
            //relative to the axis of rotation
            this._startVector = Point.Subtract(Mouse.GetPosition(this._canvas), this._axisPoint);

            // fetch the RotateTransform cut-out of the elements RenderTransform-Property
            // so this can be used with or without a specfic RotateTransform

            this._rotateTransform = this._designerItem.RenderTransform as RotateTransform;

            // With no RotateTransform in place, a zero rotation is installed so the start angle is
            // 0 rather than a stale RotationAngle.
            if (this._rotateTransform == null)
            {
                this._rotateTransform = new RotateTransform(0);
                this._designerItem.RenderTransform = this._rotateTransform;
                this._initialAngle = 0;
            }
            else
            {
                //and get start-angle for this rotation
                this._initialAngle = this._designerItem.RotationAngle;
            }

            // Announces the start of a rotate change for the whole selection; the completed
            // handler closes it with an end or a cancel.
            this._designerItem.RaisePropertyChangingEventsForSelection(DesignerCanvasPropertyChangingType.Rotate, false);
        }

        protected void RotateThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // A drag ignored at its start (no DesignerItem) has nothing to end.
            if (this._designerItem == null) return;

            // A drag with no movement is reported as cancelled, so a simple click on the handle
            // records no change.
            if (!WpfHelper.PixelsEqual(e.HorizontalChange, 0) || !WpfHelper.PixelsEqual(e.VerticalChange, 0))
                this._designerItem.RaiseSelectionPropertyChangeEndEvent();
            else
                this._designerItem.RaiseSelectionPropertyChangeCancelEvent();
        }
        
        void RotateThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (this._designerItem == null || this._canvas == null) return;

            //rotation during drag can be calculated: calculate current mouse coordinates
            
            Vector currentPoint = Point.Subtract(Mouse.GetPosition(this._canvas), this._axisPoint);
            
            //calculate rotation angle between vector of start and vector to current position
            double rotationAngle = Vector.AngleBetween(this._startVector, currentPoint);

            // AngleBetween yields NaN when either vector has zero length, e.g. the cursor exactly
            // on the axis; the frame is skipped.
            if (double.IsNaN(rotationAngle))
                return;

            // fetch the RotateTransform cut-out of the elements RenderTransform-Property
            // so this can be used with or without a specfic RotateTransform
            this._rotateTransform = this._designerItem.RenderTransform as RotateTransform ?? new RotateTransform(0);

            // AngleBetween is negated before use, so it is the negated value that is added to
            // every start angle.
            double delta = rotationAngle * -1;
            
            // The new angle comes from the start angle plus the total change since drag start,
            // e.g. start 30 with AngleBetween -45 gives 75.
            double newAngle = this._initialAngle + delta;

            // normalize angle in 0 - 359.99 degree
            newAngle = NormalizeOrientation(newAngle);
            
            //finally change visualization: Rotate the designer item.
            this._designerItem.RotationAngle = newAngle;

            // also rotate selected frames

            RotateSelectedFrames(delta);
        }

        /// <summary>
        /// Sets each other selected rotatable frame to its own recorded start angle plus the same
        /// delta, normalised to 0 up to 360.
        /// </summary>
        private void RotateSelectedFrames(double angle)
        {
            for (int i = 0; i < this._canvas.Children.Count; i++)
            {
                DesignerItem designerItem = this._canvas.Children[i] as DesignerItem;


                // The dragged item is skipped by hash code, so only the other frames are turned
                // here.
                if (designerItem != null)
                    if (designerItem.IsSelected &&
                        designerItem.GetHashCode() != this._designerItem.GetHashCode() &&
                        designerItem.Content is IFrame && (designerItem.Content as IFrame).CanRotate)
                    {
                        // A frame not recorded at drag start falls back to the dragged item's
                        // angle, which is already updated for this delta.
                        double angleHolder = this._designerItem.RotationAngle;
                        if (this._intialAngleCollection.TryGetValue(i, out double angles1))
                        {
                            angleHolder = angles1;
                        }
                        var newAngle2 = NormalizeOrientation(angleHolder + angle);
                        designerItem.RotationAngle = newAngle2;
                    }
            }
        }


        /// <summary>
        /// Maps any angle into [0, 360): C# % keeps the dividend's sign, so -30 % 360 is -30, then
        /// +360 gives 330; 725 gives 5.
        /// </summary>
        private static double NormalizeOrientation(double angle)
        {
            double angleInDegrees = angle % 360;
            if (angleInDegrees < 0)
                angleInDegrees += 360;
            return angleInDegrees;
        }

    }

    /// <summary>
    /// Triples every side of the Thickness passed as parameter when the bound value is true;
    /// without a Thickness parameter it returns a fixed margin.
    /// </summary>
    public class RotateThumbMarginConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is Thickness)
            {
                var originalMargin = (Thickness) parameter;

                // A null value counts as false; a non-null value that is not a bool throws on the
                // cast.
                if (value != null && (bool)value)
                {
                    originalMargin.Left = 3*originalMargin.Left;
                    originalMargin.Right = 3*originalMargin.Right;
                    originalMargin.Top = 3*originalMargin.Top;
                    originalMargin.Bottom = 3*originalMargin.Bottom;
                }
                return originalMargin;
            }
            return new Thickness(0, 0, -25, -20);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Size of the rotate handle: the positive double parameter, or 6 by default, times 3.2 when
    /// the bound value is true (6 becomes 19.2).
    /// </summary>
    public class RotateThumbDimConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var originalDim = 6d;
            // The bound flag is only applied when the parameter is a double; otherwise 6 is
            // returned unscaled.
            if (parameter is double)
            {
                var temp = (double) parameter;
                if (WpfHelper.DoublesGt(temp,0.0))
                    originalDim = temp;
                if (value != null && (bool)value)
                    originalDim *= 3.2;
            }
            return originalDim;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
