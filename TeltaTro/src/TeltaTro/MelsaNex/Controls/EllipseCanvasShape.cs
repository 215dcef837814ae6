/*
 * Wraps a WPF Ellipse as a canvas shape. The default constructor uses a fixed transparent fill
 * with a black 2-pixel stroke, one constructor wraps a given Ellipse, and the controller
 * constructor sizes and styles the ellipse from the controller's current border and background.
 * ScaleGeometry refits an EllipseGeometry to a bounding rectangle.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Controls
{
    public class EllipseCanvasShape : CanvasShape
    {
        public EllipseCanvasShape()
        {
            Shape = new Ellipse
            {
                Fill = Brushes.Transparent,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
        }

        public EllipseCanvasShape(ILayoutController controller, double width = 1.0, double height = 1.0) : base(
            Preconditions.CheckNotNull(controller))
        {
            // The border width is passed to PenThickness as returned, with no pixel conversion,
            // unlike the inch sizes below.
            var borderWidth = Controller.GetCurrentBorderWidth();
            // Width and height arrive in inches (1.0 by default) and are converted to WPF pixels
            // before the Ellipse is sized.
            width = WpfHelper.InchesToWpfPixels(width);
            height = WpfHelper.InchesToWpfPixels(height);
            var wpfBorderPen = Controller.GetCurrentBorderWpfPen(); 
            var wpfBackgroundBrush = Controller.GetCurrentBackgroundBrush();
            var strokeThickness = WpfPenHelper.PenThickness(borderWidth, wpfBorderPen.WpfPenPasses[0].WidthAdjustment);

            Shape = CreateNewEllipseShape(wpfBackgroundBrush, wpfBorderPen, strokeThickness, width, height);
            CacheStrokePen(wpfBorderPen);
            CacheBackgroundBrush(wpfBackgroundBrush, false);
        }

        public EllipseCanvasShape(Ellipse ellipse)
        {
            Shape = ellipse;
        }

        public static Ellipse CreateNewEllipseShape(WpfBrush wpfBrush, WpfPen wpfPen, double strokeThickness, double width, double height)
        {
            var pen = wpfPen.WpfPenPasses[0].Pen;
            // A null brush gives no Fill; stroke brush, dashes and cap come only from the pen's
            // first pass.
            return new Ellipse { Fill = wpfBrush?.SystemBrush, StrokeThickness = strokeThickness, Stroke = pen.Brush, StrokeDashArray = pen.DashStyle.Dashes, StrokeDashCap = pen.DashCap, Width = width, Height = height };
        }

        public override CanvasShapeType Type => CanvasShapeType.Ellipse;

        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            return controller == null ? new EllipseCanvasShape() : new EllipseCanvasShape(controller);
        }

        protected override void ScaleGeometry(Geometry scaledGeometry, Rect shapeBounds)
        {
            // A null geometry, an empty rectangle or a geometry that is not an EllipseGeometry is
            // left unchanged.
            if (scaledGeometry != null && !shapeBounds.IsEmpty)
            {
                if (scaledGeometry is EllipseGeometry geometry)
                {
                    // For bounds Left 10, Top 20, Width 100, Height 40, the center is (60, 40),
                    // RadiusX is 50 and RadiusY is 20, so the ellipse fills the rectangle.
                    double halfWidth = shapeBounds.Width / 2.0;
                    double halfHeight = shapeBounds.Height / 2.0;

                    geometry.Center = new Point(shapeBounds.Left + halfWidth, shapeBounds.Top + halfHeight);
                    geometry.RadiusX = halfWidth;
                    geometry.RadiusY = halfHeight;
                }
            }
        }
    }
}
