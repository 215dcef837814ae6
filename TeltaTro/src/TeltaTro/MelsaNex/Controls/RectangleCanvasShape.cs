using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Plain rectangle on the canvas. Output scaling sets the rectangle geometry to the measured
    /// bounds instead of applying a transform.
    /// </summary>
    public class RectangleCanvasShape : CanvasShape
    {
        #region Constructors

        /// <summary>
        /// Default constructor used by server.
        /// </summary>
        public RectangleCanvasShape() =>
            Shape = new Rectangle()
            {
                Fill = Brushes.Transparent,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };

        /// <summary>
        /// Width and height arrive in inches and are converted to WPF pixels. The initial stroke
        /// comes from the first pen pass only, and CacheStrokePen then replaces it with the largest
        /// pass thickness.
        /// </summary>
        public RectangleCanvasShape(ILayoutController controller, double width = 1f, double height = 1f) : base(Preconditions.CheckNotNull(controller))
        {
            double borderWidth = Controller.GetCurrentBorderWidth();
            width = WpfHelper.InchesToWpfPixels(width);
            height = WpfHelper.InchesToWpfPixels(height);
            WpfPen wpfPen = Controller.GetCurrentBorderWpfPen();
            WpfBrush wpfBrush = Controller.GetCurrentBackgroundBrush();
            double strokeThickness = WpfPenHelper.PenThickness(borderWidth, wpfPen.WpfPenPasses[0].WidthAdjustment);
            // The shape must exist before CacheStrokePen, which writes the shape's
            // StrokeThickness.
            Shape = CreateNewRectangleShape(wpfBrush, wpfPen, strokeThickness, width, height);
            CacheStrokePen(wpfPen);
            CacheBackgroundBrush(wpfBrush);
        }

        public RectangleCanvasShape(Rectangle rectangle) => Shape = rectangle;

        #endregion Constructors

        /// <summary>
        /// Creates a new rectangle shape with specific properties without adding it to the map.
        /// </summary>
        /// <param name="wpfBrush">Shape Background brush color used in shape computation (sometimes null)</param>
        /// <param name="wpfPen">Shape border pen object used in shape computation (sometimes null)</param>
        /// <param name="strokeThickness">Thickness in WPF pixels of line around shape</param>
        /// <param name="width">Shape width in WPF pixels</param>
        /// <param name="height">Shape height in WPF pixels</param>
        /// <returns>New rectangle shape for this base class</returns>
        public static Rectangle CreateNewRectangleShape(WpfBrush wpfBrush, WpfPen wpfPen, double strokeThickness, double width, double height)
        {
            // The stroke brush, dashes and cap are all taken from the first pen pass.
            Pen mediaPen = wpfPen?.WpfPenPasses[0].Pen;
            return new Rectangle()
            {
                Fill = wpfBrush?.SystemBrush,
                StrokeThickness = strokeThickness,
                Stroke = mediaPen?.Brush,
                StrokeDashArray = mediaPen?.DashStyle.Dashes ?? new DoubleCollection(),
                StrokeDashCap = mediaPen?.DashCap ?? PenLineCap.Flat,
                Width = width,
                Height = height
            };
        }

        /// <summary>
        /// Gets the type of this <see cref="RectangleCanvasShape"/>.
        /// </summary>
        public override CanvasShapeType Type => CanvasShapeType.Rectangle;

        /// <summary>
        /// Creates a new instance of this type of <see cref="RectangleCanvasShape"/> in its initial state (0 height and width, color from layout controller if being drawn)
        /// </summary>
        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            if (controller == null)
            {
                // Without a controller, a fixed black outline on a transparent fill is used.
                return new RectangleCanvasShape();
            }

            return new RectangleCanvasShape(controller);
        }

        protected override void ScaleGeometry(Geometry scaledGeometry, Rect shapeBounds)
        {
            if (scaledGeometry != null && !shapeBounds.IsEmpty)
            {
                if (scaledGeometry is RectangleGeometry rectGeometry)
                {
                    // Setting the rectangle directly keeps the stroke thickness unscaled, whereas
                    // a ScaleTransform would also scale the stroke.
                    rectGeometry.Rect = new Rect(shapeBounds.X, shapeBounds.Y, shapeBounds.Width, shapeBounds.Height);
                }
            }
        }
    }
}
