using TeltaTro.MelsaNex.ApplicationServices;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Base for shapes drawn on the layout canvas. Width and Height include the stroke, while Left
    /// and Top sit half a stroke outside the geometry. The shape must be assigned before any pen is
    /// cached, because caching a pen writes the shape's StrokeThickness.
    /// </summary>
    public abstract class CanvasShape
    {
        #region Constants

        #region Min Size Consts

        public const double MinShapeHeightWpfPixels = 1.0;
        public const double MinShapeWidthWpfPixels = 1.0;

        public const double MinShapeHeightInches = 1.0;
        public const double MinShapeWidthInches = 1.0;

        #endregion Min Size Consts

        /// <summary>
        /// The default radius to apply to the corner of a rounded rectangle.
        /// </summary>
        public const double DefaultRoundedCornerRadius = 0.25;    //in inches

        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets the type of this <see cref="CanvasShape"/>.
        /// </summary>
        public abstract CanvasShapeType Type { get; }

        /// <summary>
        /// Creates a new instance of this type of <see cref="CanvasShape"/> in its initial state (0 height and width, color from layout controller if being drawn)
        /// </summary>
        public abstract CanvasShape CreateInstance(ILayoutController controller);

        /// <summary>
        /// The starting point of the mouse drag that creates this canvas shape.
        /// </summary>
        public Point MousePoint1 { get; set; }

        /// <summary>
        /// The end point of the mouse drag that creates this canvas shape.
        /// Possibly not the actual drawing point, depending on modifier keys (amongst other things).
        /// </summary>
        public Point MousePoint2 { get; set; }

        /// <summary>
        /// The top coordinate of the bounding box for the shape.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// The left coordinate of the bounding box for the shape.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// The W coordinate of the bounding box for the shape.
        /// </summary>
        public double Width => !HasShape ? 0 : Shape.Width;

        /// <summary>
        /// The H coordinate of the bounding box for the shape.
        /// </summary>
        public double Height => !HasShape ? 0 : Shape.Height;

        /// <summary> Gets the actual width of the shape property that this object manages</summary>
        public double ActualWidth => !HasShape ? 0 : Shape.ActualWidth;

        /// <summary>Gets the actual height of the shape property that this object manages</summary>
        public double ActualHeight => !HasShape ? 0 : Shape.ActualHeight;

        /// <summary>
        /// The data required to reconstruct a <see cref="CanvasShape"/> its geometry.
        /// </summary>
        public Rect DrawnFrameBounds { get; set; }

        /// <summary>
        /// Gets the transform to scale the geometry for output.
        /// </summary>
        public Transform ScaleTransform { get; protected set; }

        /// <summary>
        /// Gets, or protected sets, the transform to initially translate the geometry for output or to TeltaTro pixels.
        /// </summary>
        public Transform InitialTranslateTransform { get; protected set; }

        /// <summary>
        /// Gets, or protected sets, the transform to be applied after any scaling.
        /// </summary>
        public Transform AdditionalTranslateTransform { get; protected set; }

        /// <summary>
        /// Gets the translate and scale transform.
        /// </summary>
        public Transform ScaleTranslateTransform
        {
            get
            {
                // The transforms are applied in the order they are added: first the initial
                // translate, then the scale, then the optional additional translate. Swapping the
                // first two would scale the offset as well.
                TransformGroup transformGroup = new TransformGroup();
                transformGroup.Children.Add(InitialTranslateTransform);
                transformGroup.Children.Add(ScaleTransform);
                // This transform is optional, so a null one is left out rather than added to the
                // group.
                if (AdditionalTranslateTransform is { }) { transformGroup.Children.Add(AdditionalTranslateTransform); }
                return transformGroup;
            }
        }

        /// <summary>
        /// Initializes the transform.
        /// </summary>
        public virtual void InitTransforms()
        {
            // Identity transforms, so the scaled geometry equals the drawn geometry until a
            // subclass sets a real scale.
            InitialTranslateTransform = new TranslateTransform(0, 0);
            ScaleTransform = new ScaleTransform(1, 1);
        }

        /// <summary>
        /// Sets the scale transform.
        /// </summary>
        /// <param name="xFactor"></param>
        /// <param name="yFactor"></param>
        public virtual void SetScaleTransform(double xFactor, double yFactor)
        {
        }

        /// <summary>
        /// Gets the largest thickness the pen will draw with.
        /// </summary>
        /// <returns>The largest thickness of the pen's pen passes.</returns>
        public double LargestThickness  // As will be drawn
        {
            get
            {
                double thick = 0;
                // If there is no shape or no pen, the thickness is 0, so the bounds math falls
                // back to the bare geometry.
                if (HasShape && StrokePen != null) { thick = StrokePen.GetLargestThickness(); }
                return thick;
            }
        }

        /// <summary>
        /// Gets the thickness to draw. For wide pens it is only the outside edge thickness as returned from GetPenPassThickness.
        /// </summary>
        public double DrawingThickness => StrokePen.HasPenDecoration ?
                    WpfPenPass.GetPenPassThickness(1.0, StrokePen.PenWidth, true) :
                    LargestThickness;

        #region Brush and Pen

        public WpfBrush BackgroundBrush { get; private set; }

        /// <summary>
        /// Updates the brush to reflect styling changes.
        /// </summary>
        /// <param name="wpfBrush">A non-null brush with updated styling information.</param>
        /// <param name="updateShapeFill">If true, the shapes fill property is changed to the new brush.</param>
        public void CacheBackgroundBrush(WpfBrush wpfBrush, bool updateShapeFill = false)
        {
            // A null brush leaves the cached brush and the fill unchanged.
            if (wpfBrush == null) { return; }
            // Polylines never take a background brush; their fill stays as it was created.
            if (IsLinear) { return; }
            if (!wpfBrush.Equals(BackgroundBrush))
            {
                BackgroundBrush = wpfBrush;
            }
            // This runs even when the brush did not change, so a caller can reapply the cached
            // brush to the shape.
            if (updateShapeFill) { Shape.Fill = BackgroundBrush.SystemBrush; }
        }

        public WpfPen StrokePen { get; private set; }

        /// <summary>
        /// Updates the pen to reflect styling changes.
        /// </summary>
        /// <param name="wpfPen">A non-null pen with updated styling information.</param>
        public void CacheStrokePen(WpfPen wpfPen)
        {
            if (wpfPen == null) { return; }
            // An equal pen is ignored, so the stroke thickness and pattern are only rewritten on a
            // real style change.
            if (!wpfPen.Equals(StrokePen))
            {
                StrokePen = wpfPen;
                // The thickness comes from the new pen's largest pass. This replaces any thickness
                // set when the shape was built from the first pass alone.
                Shape.StrokeThickness = LargestThickness;
                PenPattern = wpfPen.PenPattern;
            }
        }

        #endregion Brush and Pen

        /// <summary>
        /// Gets the colored brush from a <see cref="WpfPen"/> pen pass.
        /// </summary>
        /// <param name="wpfPen">>The <see cref="WpfPen"/>.</param>
        /// <param name="penpass">The pen pass.</param>
        /// <param name="forceUserColor"> If true then the the colors of returned brush are obtained from <see cref="WpfPen"/> PenColor.</param>
        /// <returns>A <see cref="Brush"/> object.</returns>
        public static System.Windows.Media.Brush GetColoredBrush(WpfPen wpfPen, int penpass, bool forceUserColor = false)
        {
            // No pen, no passes, or a null pass at that index gives a null brush rather than an
            // exception.
            if (wpfPen?.WpfPenPasses?[penpass] == null)
            {
                return null;
            }

            WpfPenPass wpfPenPass = wpfPen.WpfPenPasses[penpass];
            // The brush is cloned so that recoloring it never changes the brush shared by the pen
            // pass.
            System.Windows.Media.Brush brush = wpfPenPass.Pen.Brush.Clone();
            if (forceUserColor || wpfPenPass.IsUserColor)
            {
                // Only solid brushes take the user color; other brush kinds are returned as
                // cloned.
                if (brush is SolidColorBrush)
                {
                    (brush as SolidColorBrush).Color = wpfPen.PenColor;
                }
            }

            return brush;
        }

        /// <summary>
        /// Copies the <see cref="Shape"/> and its properties
        /// </summary>
        /// <param name="originalShape">The original <see cref="Shape"/></param>
        /// <returns>The copy of the original <see cref="Shape"/></returns>
        public static Shape CloneShape(Shape originalShape)
        {
            Shape copyShape = null;

            // The type is matched by its exact runtime name. A subclass or any other Shape type
            // falls through and yields null.
            switch (originalShape.GetType().Name)
            {
                case "Ellipse":
                    copyShape = new Ellipse();
                    break;

                case "Line":
                    copyShape = new Line();
                    break;

                case "Path":
                    copyShape = new Path();
                    break;

                case "Polygon":
                    copyShape = new Polygon();
                    break;

                case "Polyline":
                    copyShape = new Polyline();
                    break;

                case "Rectangle":
                    copyShape = new Rectangle();
                    break;

                default:
                    break;
            }

            if (copyShape is { })
            {
                // Every public property that can be read and written is copied by reference, so
                // the clone shares brushes, geometry and collections with the original.
                foreach (PropertyInfo propInfo in originalShape.GetType().GetProperties())
                {
                    if (propInfo.CanWrite && propInfo.CanRead)
                    {
                        propInfo.SetValue(copyShape, propInfo.GetValue(originalShape, null), null);
                    }
                }
            }

            return copyShape;
        }

        /// <summary>
        /// Pen Pattern which was used in DT version for Pen Passes.
        /// </summary>
        public short PenPattern { get; set; }

        /// <summary>
        /// Gets the shape.
        /// </summary>
        public Shape Shape { get; protected set; }

        /// <summary>
        /// Query if we have shape in this <see cref="CanvasShape"/>
        /// </summary>
        public bool HasShape => Shape is { };

        /// <summary>
        /// Initialize the visual bounds and any mins.
        /// </summary>
        public virtual void InitVisualBounds()
        {
            if (Shape is { })
            {
                double x0 = MousePoint1.X;
                double y0 = MousePoint1.Y;
                // The far corner comes from the current Width and Height, which already include
                // the stroke, so the stroke is taken off before it is added back.
                double thickness = LargestThickness;
                double x1 = x0 + Math.Max(Width - thickness, 0);
                double y1 = y0 + Math.Max(Height - thickness, 0);

                UpdateBoundsWithStrokeThickness(x0, y0, x1, y1);
                InitShapeMins();
            }
        }

        /// <summary>
        /// Initializes the shape mins.
        /// </summary>
        protected virtual void InitShapeMins()
        {
            if (Shape == null) { return; }
            // The minimum keeps a zero-sized shape at least one WPF pixel in each direction, so it
            // stays visible and can be hit.
            Shape.MinHeight = MinShapeHeightWpfPixels;
            Shape.MinWidth = MinShapeWidthWpfPixels;
        }

        /// <summary>
        /// Figure out the location and size of the shape to ensure that it includes the pen's thickness.
        /// </summary>
        /// <param name="x0">The left-most geometry point in WPF coordinates.</param>
        /// <param name="y0">The top-most geometry point in WPF coordinates.</param>
        /// <param name="x1">The right-most geometry point in WPF coordinates.</param>
        /// <param name="y1">The bottom-most geometry point in WPF coordinates.</param>
        protected void UpdateBoundsWithStrokeThickness(double x0, double y0, double x1, double y1)
        {
            // Converts the corner points to a size, for example (10,20)-(110,70) gives width 100
            // and height 50.
            UpdateShapeBoundsWithStrokeThickness(x0, y0, x1 - x0, y1 - y0);
        }

        /// <summary>
        /// Updates the shape bounds.
        /// </summary>
        /// <param name="geometryLeft">The left-most geometry point in WPF coordinates.</param>
        /// <param name="geometryTop">The top-most geometry point in WPF coordinates.</param>
        /// <param name="geometryWidth">The geometry width.</param>
        /// <param name="geometryHeight">The geometry height.</param>
        public void UpdateShapeBoundsWithStrokeThickness(double geometryLeft, double geometryTop, double geometryWidth, double geometryHeight)
        {
            try
            {
                // The shape is grown by the full stroke, half on each side. For example, a
                // geometry at left 10 with width 100 and a stroke of 4 gives Left 8 and Width 104.
                double strokeThickness = LargestThickness;
                double halfStrokeThickness = strokeThickness / 2;

                Left = geometryLeft - halfStrokeThickness;
                Top = geometryTop - halfStrokeThickness;
                // The value is clamped at 0, because a negative Width is invalid for a WPF
                // element.
                Shape.Width = Math.Max(geometryWidth + strokeThickness, 0);
                Shape.Height = Math.Max(geometryHeight + strokeThickness, 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forces an update of the given framework element.
        /// </summary>
        /// <param name="uiElement">The user interface element to be updated.</param>
        public static void ForceUpdate(UIElement uiElement)
        {
            // Measuring against infinity lets the element take its natural size, and Arrange then
            // places it at that size. This fills in ActualWidth and RenderedGeometry before they
            // are read.
            uiElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            uiElement.Arrange(new Rect(uiElement.DesiredSize));
            uiElement.UpdateLayout();
        }

        /// <summary>
        /// Gets the <see cref="CanvasShape"/> geometry minimum bounding rectangle.
        /// </summary>
        /// <remarks>
        /// The x and y parameters are the transform offsets to apply to the geometry before acquiring the minimum bounding rectangle.
        /// </remarks>
        /// <param name="x">The x offset to apply to the geometry.</param>
        /// <param name="y">The y offset to apply to the geometry.</param>
        /// <returns>The bounding rectangle other vs empty on failure.</returns>
        public virtual Rect GetGeometryMbr(double x, double y)
        {
            if (Shape != null)
            {
                ForceUpdate(Shape);

                TranslateTransform translation = new TranslateTransform(x, y);

                double thickness = LargestThickness;

                Point p1 = new Point(0, 0);
                // The stroke is taken back off the element size to get the geometry extent, for
                // example 104 - 4 gives 100.
                Point p2 = new Point(Width - thickness, Height - thickness);

                Point p1t = translation.Transform(p1);
                Point p2t = translation.Transform(p2);

                return new Rect(p1t, p2t);
            }

            return Rect.Empty;
        }

        /// <summary>
        /// Gets the scaled geometry.
        /// </summary>
        public Geometry GetScaledGeometry()
        {
            Geometry scaledGeometry = null;
            // An empty rectangle here means there is no shape, so null is returned.
            Rect drawingBounds = GetGeometryMbr(0, 0);
            if (!drawingBounds.IsEmpty)
            {
                // transforms the shape and its thickness to match the layout objects uniform scaleFactor
                scaledGeometry = Shape?.RenderedGeometry.Clone();
                ScaleGeometry(scaledGeometry, drawingBounds);
            }

            return scaledGeometry;
        }

        /// <summary>
        /// Scales the geometry.
        /// </summary>
        /// <param name="scaledGeometry">The geometry to scale.</param>
        /// <param name="shapeBounds">The shape bounds to base the scale on.</param>
        protected virtual void ScaleGeometry(Geometry scaledGeometry, Rect shapeBounds)
        {
            // The base class scales through ScaleTransform. Rectangle subclasses override this to
            // resize the geometry instead.
            if (scaledGeometry != null && !shapeBounds.IsEmpty)
            {
                scaledGeometry.Transform = ScaleTransform;
            }
        }

        /// <summary>
        /// True if a shape draw is in progress; false if the drawing process has finished.
        /// </summary>
        public bool IsDrawInProgress { get; protected set; }

        /// <summary>
        /// The layout controller.
        /// </summary>
        public ILayoutController Controller { get; protected set; }

        #endregion Properties

        #region Constructor

        protected CanvasShape()
        {
            // Only the parameterless constructor sets the points explicitly; the controller
            // constructor leaves them at their default.
            MousePoint1 = new Point();
            MousePoint2 = new Point();
        }

        protected CanvasShape(ILayoutController layoutcontroller)
        {
            Controller = layoutcontroller;
        }

        #endregion Constructor

        public bool IsRectOrEllipse => HasShape && (Shape is Rectangle || Shape is Ellipse);
        public bool IsLinear => HasShape && Shape is Polyline;
        public bool IsPolygon => HasShape && Shape is Polygon;

        /// <summary>
        /// gets or sets the shape draw option for the shape being created.
        /// </summary>
        public ShapeDrawOptions ShapeDrawOption { get; set; }

        /// <summary>
        /// Remove the underlying WPF shape from the specified canvas.
        /// </summary>
        /// <remarks> This method should be overriden if shape is polyline/polygon. and the drawing was interrupted arbitarily by map or MapTools command.</remarks>
        public virtual void RemoveShape(Canvas canvas)
        {
            // The Contains check makes removal a no-op when the shape was never added or was
            // already removed.
            if (canvas.Children.Contains(Shape))
            {
                canvas.Children.Remove(Shape);
            }
        }

        /// <summary>
        /// Updates the <see cref="Shape"/> Fill, StrokeThickness, Stroke, StrokeDashArray, StrokeDashCap and PenPattern as per the Layout controller if its not null
        /// </summary>
        public virtual void RefreshShapeStyle()
        {
            // Shapes built without a controller keep their fixed default style.
            if (Controller == null)
            {
                return;
            }

            // Linear shapes take the line pen and never a brush. Other shapes take the border pen
            // and the background brush, which is applied to the fill.
            if (IsLinear)
            {
                // For non-draw in progress linear shapes the data service should be taking care of these.
                CacheStrokePen(Controller.GetCurrentLineWpfPen());
                return;
            }

            CacheBackgroundBrush(Controller.GetCurrentBackgroundBrush(), true);
            CacheStrokePen(Controller.GetCurrentBorderWpfPen());
        }

        /// <summary>
        /// This method should be overriden if an operation was interrupted arbitarily by map or MapTools command(for ex., during drawing polyline/polygon), and the shape still part of canvas.
        /// </summary>
        /// <returns>Returns true if the draw operation was interrupted else returns false</returns>
        public virtual bool HandleInterruptedShapeDrawOperation(Canvas canvas) => false;

        /// <summary>
        /// Called when the shape is done being created.
        /// </summary>
        /// <remarks>
        /// Removes the shape from canvas children and raises shape added event.
        /// </remarks>
        public virtual void EndShapeDraw(DrawingCanvas canvas)
        {
            // The shape is taken off the canvas before the event is raised, so handlers see the
            // finished shape detached.
            RemoveShape(canvas);
            canvas.RaiseShapeAddedEvent(this);
        }

        /// <summary>
        /// Create a <see cref="CanvasShape"/> of a specified type.
        /// </summary>
        /// <param name="shape">Values corresponding to the shape of the Canvas Shape</param>
        /// <param name="left">Left Position of the <paramref name="shape"/> to create.</param>
        /// <param name="top">Offset of shape.</param>
        /// <param name="width">Width of the shape</param>
        /// <param name="height">Height of the shape.</param>
        /// <param name="isRounded">isRounded true if it is Rounded; otherwise, False.</param>
        /// <param name="penPattern">The pen pattern.</param>
        /// <returns>A new CanvasShape of the specified type.</returns>
        public static CanvasShape Create(Shape shape, double left, double top, double width, double height, bool isRounded, short penPattern)
        {
            if (shape == null)
            {
                return null;
            }

            // A width or height of zero or less gives no shape at all.
            if (WpfHelper.DoublesLtEq(width, 0, double.Epsilon))
            {
                return null;
            }

            if (WpfHelper.DoublesLtEq(height, 0, double.Epsilon))
            {
                return null;
            }

            CanvasShape canvasShape = null;
            // Only ellipses and rectangles are handled; any other Shape returns null. The
            // isRounded flag decides which rectangle wrapper is used.
            if (shape is Ellipse) { canvasShape = new EllipseCanvasShape((Ellipse)shape); }
            else if (shape is Rectangle)
            {
                if (isRounded) { canvasShape = new RoundedRectangleCanvasShape((Rectangle)shape); }
                else { canvasShape = new RectangleCanvasShape((Rectangle)shape); }
            }

            if (canvasShape != null)
            {
                // The drag points are rebuilt from the bounds, so MousePoint2 - MousePoint1 equals
                // (width, height).
                canvasShape.MousePoint1 = new Point(left, top);
                canvasShape.MousePoint2 = new Point(left + width, top + height);
                canvasShape.PenPattern = penPattern;
            }

            return canvasShape;
        }
    }
}
