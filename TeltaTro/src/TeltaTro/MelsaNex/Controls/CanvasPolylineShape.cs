using TeltaTro.MelsaNex.ApplicationServices;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.Windows.Application;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Polyline, or polygon when _creatingPolygon is set, built point by point. While a drawing is
    /// in progress, the last point is a preview that follows the mouse.
    /// </summary>
    public class CanvasPolylineShape : CanvasShape
    {
        /// <summary>
        /// Default constructor used by server.
        /// </summary>
        public CanvasPolylineShape()
        {
            ShapeDrawOption = ShapeDrawOptions.DrawPolylineOrPolygon;
        }

        public CanvasPolylineShape(Polyline polyline)
        {
            // A polyline passed in from outside gets round joins and caps regardless of its
            // current settings.
            polyline.StrokeLineJoin = PenLineJoin.Round;
            polyline.StrokeStartLineCap = PenLineCap.Round;
            polyline.StrokeEndLineCap = PenLineCap.Round;
            Shape = polyline;
            ShapeDrawOption = ShapeDrawOptions.DrawPolylineOrPolygon;
        }

        public CanvasPolylineShape(ILayoutController controller, bool createPolyline = true) : base(Preconditions.CheckNotNull(controller))
        {
            ShapeDrawOption = ShapeDrawOptions.DrawPolylineOrPolygon;
            double lineWidth = Controller.GetCurrentLineWidth();
            if (createPolyline)
            {
                CreatePolylineShape(Controller.GetCurrentLineWpfPen(), lineWidth);
            }
        }

        void CreatePolylineShape(WpfPen wpfPen, double lineWidth)
        {
            // The initial thickness comes from the first pass; CacheStrokePen then sets it to the
            // largest pass thickness.
            var strokeThickness = WpfPenHelper.PenThickness(lineWidth, wpfPen.WpfPenPasses[0].WidthAdjustment);
            Shape = CreateNewPolylineShape(wpfPen.WpfPenPasses[0], strokeThickness);
            CacheStrokePen(wpfPen);
        }

        public static Polyline CreateNewPolylineShape(WpfPenPass wpfPenPass, double strokeThickness)
        {
            Pen mediaPen = wpfPenPass.Pen;
            return new Polyline()
            {
                Fill = Brushes.Transparent,
                StrokeThickness = strokeThickness,
                Stroke = mediaPen.Brush,
                StrokeDashArray = mediaPen.DashStyle.Dashes,
                StrokeDashCap = mediaPen.DashCap,
                StrokeLineJoin = mediaPen.LineJoin,
                StrokeStartLineCap = mediaPen.StartLineCap,
                StrokeEndLineCap = mediaPen.EndLineCap
            };
        }

        protected bool _creatingPolygon { get; set; }

        #region Polyline Properties

        protected PointCollection _shapePoints
        {
            get
            {
                if (!HasShape) { return null; }
                // The cast follows _creatingPolygon, so that flag must match the real shape type
                // or the cast throws.
                return _creatingPolygon ?
                    ((Polygon)Shape).Points : ((Polyline)Shape).Points;
            }
        }

        /// <summary>
        /// Returns the number of points in the polyline
        /// </summary>
        public int PointsCount => _shapePoints.Count;

        /// <summary>
        /// This is the minimum number of real vertices: 3 for a polygon and 2 for a line.
        /// </summary>
        private int _minimumNumberOfPoints => _creatingPolygon ? 3 : 2;
        #endregion

        /// <summary>
        /// Gets the point collection from shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="geometryTransform">The geometry transform.</param>
        /// <returns>The point collection.</returns>
        public static PointCollection GetPointCollectionFromShape(Shape shape, double x, double y, Transform geometryTransform)
        {
            PointCollection points = new PointCollection();
            if (shape != null)
            {
                PointCollection shapePoints = null;
                if (shape is Polygon polygon)
                {
                    shapePoints = polygon.Points;
                }
                else if (shape is Polyline)
                {
                    shapePoints = ((Polyline)shape).Points;
                }

                if (shapePoints != null && shapePoints.Count > 0)
                {
                    TranslateTransform offsetTransform = new TranslateTransform(x, y);
                    foreach (Point point in shapePoints)
                    {
                        // The geometry transform is applied first and the offset second, so the
                        // offset is never scaled. A null transform means the offset alone is
                        // applied.
                        Point pointTransformed = offsetTransform.Transform(geometryTransform?.Transform(point) ?? point);
                        points.Add(pointTransformed);
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Adds points
        /// </summary>
        public void AddPoints(Point point)
        {
            PointCollection shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
            shapePoints.Add(point);
        }

        /// <summary>
        /// Gets a point from the underlying <see cref="Shape"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the point to retrieve.</param>
        /// <returns></returns>
        public Point GetPointAt(int index)
        {
            if (index < PointsCount && index >= 0)
            {
                return _shapePoints[index];
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Adds preview points.
        /// </summary>
        public void AddPreviewPoints(Point point)
        {
            // We Add the initial preview point at the end of the Points list and when user moves the mouse we update the last point.
            PointCollection shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
            // The preview point is appended at the end; later mouse moves overwrite it in place.
            shapePoints.Add(point);
        }

        /// <summary>
        /// Updates the preview point to reflect the current preview position.
        /// </summary>
        /// <param name="index">The zero-based index of the point to update.</param>
        /// <param name="point">The new position information.</param>
        public void UpdatePreviewPointAt(int index, Point point)
        {
            if (index < PointsCount && index >= 0)
            {
                PointCollection shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
                // The collection is checked again before writing; an out-of-range index is ignored
                // without an error.
                if (shapePoints != null && index < shapePoints.Count)
                {
                    shapePoints[index] = point;
                }
            }
        }

        /// <summary>
        /// Removes the point at the provided index.
        /// </summary>
        /// <param name="index">Index of point to remove.</param>
        public void RemoveAt(int index)
        {
            if (index < PointsCount && index >= 0)
            {
                PointCollection shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
                shapePoints.RemoveAt(index);
            }
        }

        protected virtual void RemoveLastDuplicatePoint()
        {
            if (PointsCount > 1)
            {
                Point lastPoint = _shapePoints[PointsCount - 1];
                Point previousPoint = _shapePoints[PointsCount - 2];
                // Only an exact repeat of the previous point is dropped, and at most one is
                // removed.
                if (lastPoint == previousPoint)
                {
                    int index = PointsCount - 1;
                    PointCollection shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
                    if (shapePoints != null && index >= 0 && index < shapePoints.Count)
                    {
                        shapePoints.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the visual bounds and any mins.
        /// </summary>
        public override void InitVisualBounds()
        {
            // An empty rendered geometry means layout has not run yet, so the shape is forced
            // through layout first.
            if (Shape.RenderedGeometry.Bounds.IsEmpty)
            {
                // Shape has not been rendered yet, ForceUpdate before using shape values
                ForceUpdate(Shape);
            }

            // Fewer points than the minimum leave the bounds and drag points unchanged.
            if (_shapePoints.Count >= _minimumNumberOfPoints)
            {
                // Gather all the required data given the shape's geometry.
                double minX = _shapePoints[0].X, maxX = _shapePoints[0].X, minY = _shapePoints[0].Y, maxY = _shapePoints[0].Y;
                for (int i = 1; i < _shapePoints.Count; i++)
                {
                    Point point = _shapePoints[i];
                    if (point.X < minX) { minX = point.X; }
                    if (point.Y < minY) { minY = point.Y; }
                    if (point.X > maxX) { maxX = point.X; }
                    if (point.Y > maxY) { maxY = point.Y; }
                }
                double thick = LargestStrokeThickness;

                MousePoint1 = new Point(minX - thick / 2, minY - thick / 2);
                MousePoint2 = new Point(maxX - thick / 2, maxY - thick / 2);

                UpdateBoundsWithStrokeThickness(minX, minY, maxX, maxY);
                InitShapeMins();
            }
        }

        private double LargestStrokeThickness
        {
            get
            {
                var maxThickness = 0.0;
                if (Shape != null)
                {
                    maxThickness = Math.Max(maxThickness, Shape.StrokeThickness);
                }
                return maxThickness;
            }
        }

        /// <summary>
        /// Clears all the points in the Shape.
        /// </summary>
        public void ClearPoints()
        {
            PointCollection shapePoints;
            shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
            shapePoints.Clear();
        }

        /// <summary>
        /// Moves every point by the given offsets (the frame was moved).
        /// </summary>
        public void RepositionPolyline(double horizontalChange, double verticalChange)
        {
            if (!HasShape) { return; }
            PointCollection shapePoints = _shapePoints;
            for (int i = 0; i < shapePoints.Count; i++)
            {
                shapePoints[i] = new Point(shapePoints[i].X + horizontalChange, shapePoints[i].Y + verticalChange);
            }
        }

        /// <summary>
        /// The top edge was dragged: the bottom edge stays and the Y values scale to the new height,
        /// initialHeight + deltaHeight. The other three work the same way for their edge.
        /// </summary>
        public void UpdatePointsDuringDragUp(double initialTop, double initialHeight, double deltaHeight) =>
            ScalePoints(false, initialTop + initialHeight, initialHeight, deltaHeight);

        public void UpdatePointsDuringDragDown(double initialTop, double initialHeight, double deltaHeight) =>
            ScalePoints(false, initialTop, initialHeight, deltaHeight);

        public void UpdatePointsDuringDragLeft(double initialLeft, double initialWidth, double deltaWidth) =>
            ScalePoints(true, initialLeft + initialWidth, initialWidth, deltaWidth);

        public void UpdatePointsDuringDragRight(double initialLeft, double initialWidth, double deltaWidth) =>
            ScalePoints(true, initialLeft, initialWidth, deltaWidth);

        private void ScalePoints(bool horizontal, double fixedEdge, double initialSize, double deltaSize)
        {
            if (!HasShape || initialSize <= 0) { return; }
            double factor = (initialSize + deltaSize) / initialSize;
            PointCollection shapePoints = _shapePoints;
            for (int i = 0; i < shapePoints.Count; i++)
            {
                Point point = shapePoints[i];
                shapePoints[i] = horizontal
                    ? new Point(fixedEdge + (point.X - fixedEdge) * factor, point.Y)
                    : new Point(point.X, fixedEdge + (point.Y - fixedEdge) * factor);
            }
        }

        /// <summary>
        /// Gets the type of this <see cref="CanvasShape"/>.
        /// </summary>
        public override CanvasShapeType Type => CanvasShapeType.Polyline;

        /// <summary>
        /// Remove the underlying WPF shape from the specified canvas.
        /// </summary>
        /// <remarks> This method should be overriden if Shape is polyline/polygon, since shape was still drawing/creating.</remarks>
        public override void RemoveShape(Canvas canvas)
        {
            // A drawing in progress is reset and emptied before removal, so a later reuse starts
            // without stale points.
            if (IsDrawInProgress)
            {
                ShapeDrawOption = ShapeDrawOptions.None;
                IsDrawInProgress = false;
                ClearPoints();
            }
            base.RemoveShape(canvas);
        }

        public virtual void StartDrawing(Point actualPosition)
        {
            // The style is refreshed on every start, which undoes any style changed while an
            // earlier drawing was interrupted.
            IsDrawInProgress = true;
            // Return the shape style to what it was before it was interupted and modified it just for this new instance of drawing
            if (HasShape)
            {
                RefreshShapeStyle();
            }

            MousePoint1 = actualPosition;
            AddPoints(actualPosition);
        }

        public void AddPointToShapeBeingDrawn(Point actualPosition)
        {
            Point pointTodraw = actualPosition;
            // Only Shift alone or Ctrl alone constrains a point; any other combination leaves it
            // as given.
            if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (PointsCount > 1)
                {
                    // Don't apply key modifiers on the first point
                    pointTodraw = AlterPolylinePointOnKeyPressDrawing(actualPosition);
                }
            }

            // Points with a negative coordinate are dropped rather than added.
            if (pointTodraw.X >= 0 && pointTodraw.Y >= 0)
            {
                AddPoints(pointTodraw);
            }
        }

        public void ShowPreviewLinesOnShapeBeingDrawn(Point actualPosition)
        {
            if (PointsCount > 0)
            {
                Point pointTodraw = actualPosition;
                if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (PointsCount > 1)
                    {
                        // Don't apply key modifiers on the first point
                        pointTodraw = AlterPolylinePointOnKeyPressDrawing(actualPosition);
                    }
                }

                // Here Shape is of type Polyline/Polygon and we draw preview point.
                if (PointsCount == 1)
                {
                    // On the second tick we add the point but shapePoints.Count == 1
                    AddPreviewPoints(pointTodraw);
                    return;
                }
                UpdatePreviewPointAt(PointsCount - 1, pointTodraw);
            }
        }

        private Point AlterPolylinePointOnKeyPressDrawing(Point actualPosition)
        {
            Point pointTodraw = actualPosition;

            // With Ctrl and at least two fixed points, the two previous fixed points guide the new
            // position. Otherwise the constraint is taken from the last fixed point only, since
            // the final point is the preview.
            if (PointsCount > 2 && Keyboard.Modifiers == ModifierKeys.Control)
            {
                pointTodraw = PositionHelper.GetModifiedPosition(GetPointAt(PointsCount - 3), GetPointAt(PointsCount - 2), actualPosition);
            }
            else if (PointsCount > 1)
            {
                if (Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
                    pointTodraw = PositionHelper.GetModifiedPosition(GetPointAt(PointsCount - 2), actualPosition);
            }

            return pointTodraw;
        }

        /// <summary>
        /// Finishes the creation of the Shape.
        /// </summary>
        /// <remarks>
        /// This should be called when the Shape is finished being created, and before
        /// raising the <see cref="DrawingCanvas.ShapeAdded"/> event.
        /// </remarks>
        /// <returns>Returns true if the shape creation was completed; otherwise returns false</returns>
        public virtual bool CompleteDraw()
        {
            var isComplete = false;
            // The count must exceed the minimum because the last point is the live preview. For
            // example, a polyline needs 3 points: two fixed points plus the preview.
            if (PointsCount > _minimumNumberOfPoints)
            {
                RemoveLastDuplicatePoint();
                InitVisualBounds();
                IsDrawInProgress = false;
                isComplete = true;
            }
            return isComplete;
        }

        /// <summary>
        /// Handles the Key operations for a shape being drawn.
        /// </summary>
        /// <param name="key">The key.</param>
        public void HandleKeyOperationsOnShape(Key key)
        {
            if ((ShapeDrawOption == ShapeDrawOptions.DrawPolylineOrPolygon) && (IsDrawInProgress))
            {
                if (key == Key.Back)          // Backspace 
                {
                    // Index Count-2 is the last fixed point, which keeps the preview point.
                    // Requiring more than 2 keeps the starting point.
                    if (PointsCount > 2)      // prevent the removal of the starting point.
                    {
                        RemoveAt(PointsCount - 2);
                    }
                }

                if (key == Key.RightCtrl || key == Key.LeftCtrl || key == Key.LeftShift || key == Key.RightShift)
                {
                    if (PointsCount > 1)
                    {
                        // Don't apply key modifiers on the first point
                        Point pointTodraw = AlterPolylinePointOnKeyPressDrawing(GetPointAt(PointsCount - 1));
                        UpdatePreviewPointAt(PointsCount - 1, pointTodraw);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance of this type of <see cref="CanvasPolylineShape"/> in its initial state (0 height and width, color from layout controller if being drawn)
        /// </summary>
        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            if (controller == null)
            {
                return new CanvasPolylineShape();
            }

            return new CanvasPolylineShape(controller);
        }

        /// <summary>
        /// This method should be overriden if an operation was interrupted arbitarily by map or MapTools command(for ex., during drawing polyline/polygon), and the shape still part of canvas.
        /// </summary>
        public override bool HandleInterruptedShapeDrawOperation(Canvas canvas)
        {
            bool isHandled = false;
            if (HasShape && IsDrawInProgress && (ShapeDrawOption == ShapeDrawOptions.DrawPolylineOrPolygon))
            {
                // we only want to handle the undo or redo of the last point added.
                if (PointsCount > _minimumNumberOfPoints)
                {
                    int index = PointsCount - 1;
                    PointCollection shapePoints = _creatingPolygon ? ((Polygon)Shape).Points : ((Polyline)Shape).Points;
                    shapePoints.RemoveAt(index);
                    InitVisualBounds();
                    RefreshShapeStyle();
                    isHandled = true;
                }
                else
                {
                    ClearPoints();
                    base.RemoveShape(canvas);
                }

                IsDrawInProgress = false;
            }
            return isHandled;
        }

        /// <summary>
        /// Initializes the transform.
        /// </summary>
        public override void InitTransforms()
        {
            InitVisualBounds();
            // Left and Top sit half a stroke outside the geometry, so the margin is added back.
            // For example, Left 8 with a stroke of 4 gives a geometry left of 10, translated by
            // -10 to the origin.
            double margin = LargestThickness / 2.0;
            // The shape needs to be scaled with the stroke thickness still in mind
            // Calculate the base translate and initial scale for the shape
            double left = Left + margin;
            double top = Top + margin;
            InitialTranslateTransform = new TranslateTransform(-left, -top);
            ScaleTransform = new ScaleTransform(1, 1);
        }

        /// <summary>
        /// Sets the scale transform.
        /// </summary>
        public override void SetScaleTransform(double xFactor, double yFactor)
        {
            // The factors are applied after the initial translate, so they scale around the
            // geometry's top-left corner.
            ScaleTransform = new ScaleTransform(xFactor, yFactor);
        }
    }
}
