/*
 * A WPF Rectangle with corner radii, treated as a rounded-rectangle canvas shape. With a
 * controller, sizes and radii given in inches are converted to WPF pixels. The Rectangle is styled
 * from the controller's border pen and background brush, and both are then cached on the shape.
 * Without a controller, CreateInstance falls back to a fixed black-bordered default. ScaleGeometry
 * resizes the rendered rectangle geometry to the drawing bounds rather than applying
 * ScaleTransform.
 */
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TeltaTro.MelsaNex.Controls
{
    public class RoundedRectangleCanvasShape : CanvasShape
    {
        /// <summary>
        /// Only the parameterless constructor assigns these. The other constructors leave them at 0
        /// and set the Rectangle radii directly.
        /// </summary>
        public double RadX { get; set; }

        public double RadY { get; set; }

        public RoundedRectangleCanvasShape()
        {
            RadX = 50;
            // These radii go into the Rectangle as WPF pixels unchanged, unlike the controller
            // path, which converts from inches.
            RadY = 50;

            // RoundedRectangle is a Rectangle with RadiusX and RadiusY set
            Shape = new Rectangle()
            {
                Fill = Brushes.Transparent,
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                RadiusX = RadX,
                RadiusY = RadY
            };
        }

        public RoundedRectangleCanvasShape(ILayoutController controller, double radX = DefaultRoundedCornerRadius, double radY = DefaultRoundedCornerRadius, double width = 1, double height = 1) : base(Preconditions.CheckNotNull(controller))
        {
            double borderWidth = Controller.GetCurrentBorderWidth();
            width = WpfHelper.InchesToWpfPixels(width);
            height = WpfHelper.InchesToWpfPixels(height);
            // With the default DefaultRoundedCornerRadius, each radius is 0.25 inch before
            // conversion.
            radX = WpfHelper.InchesToWpfPixels(radX);
            radY = WpfHelper.InchesToWpfPixels(radY);
            WpfPen wpfPen = Controller.GetCurrentBorderWpfPen();
            WpfBrush wpfBrush = Controller.GetCurrentBackgroundBrush();
            // The stroke width comes from the current border width adjusted by the first pen pass.
            double strokeThickness = WpfPenHelper.PenThickness(borderWidth, wpfPen.WpfPenPasses[0].WidthAdjustment);

            Shape = CreateNewRoundedRectangleShape(wpfBrush, wpfPen, strokeThickness, width, height, radX, radY);
            // When this pen differs from the cached one, CacheStrokePen overwrites
            // Shape.StrokeThickness with the pen's largest thickness.
            CacheStrokePen(wpfPen);
            // updateShapeFill is false, so this only records the brush; Fill is already set above.
            CacheBackgroundBrush(wpfBrush);
        }

        public RoundedRectangleCanvasShape(Rectangle roundedRect) => Shape = roundedRect;
        
        public static Rectangle CreateNewRoundedRectangleShape(WpfBrush wpfBrush, WpfPen wpfPen, double strokeThickness, double width, double height, double radiusX, double radiusY)
        {
            // wpfPen must be non-null and have at least one pen pass.
            Pen mediaPen = wpfPen.WpfPenPasses[0].Pen;
            return new Rectangle()
            {
                Fill = wpfBrush?.SystemBrush,
                StrokeThickness = strokeThickness,
                Stroke = mediaPen.Brush,
                StrokeDashArray = mediaPen.DashStyle.Dashes,
                StrokeDashCap = mediaPen.DashCap,
                RadiusX = radiusX,
                RadiusY = radiusY,
                Width = width,
                Height = height
            };
        }

        public override CanvasShapeType Type => CanvasShapeType.RoundRect;

        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            if (controller == null)
            {
                return new RoundedRectangleCanvasShape();
            }

            return new RoundedRectangleCanvasShape(controller, DefaultRoundedCornerRadius, DefaultRoundedCornerRadius, 1, 1);
        }

        protected override void ScaleGeometry(Geometry scaledGeometry, Rect shapeBounds)
        {
            if (scaledGeometry != null && !shapeBounds.IsEmpty)
            {
                if (scaledGeometry is RectangleGeometry rectGeometry)
                {
                    // The geometry takes the rect from GetGeometryMbr(0, 0). For example, Width
                    // 100, Height 60 and thickness 2 give a Rect of 0,0,98,58. Any other geometry
                    // type is left unchanged.
                    rectGeometry.Rect = new Rect(shapeBounds.X, shapeBounds.Y, shapeBounds.Width, shapeBounds.Height);
                }
            }
        }
    }
}
