/*
 * Wraps a WPF Polygon as a canvas shape that can be built empty, around an existing Polygon, or
 * from a layout controller's current background brush and border pen. The controller path converts
 * the pen width to WPF pixels, builds the Polygon through the static factory, then caches the pen
 * and brush. StartDrawing marks drawing in progress, restyles any existing shape and records the
 * first point. CreateInstance chooses the constructor by whether a controller is given.
 */
using System;
using System.Windows;
using System.Windows.Media;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.Windows.Controls.MapViewControl;
using System.Windows.Shapes;

namespace TeltaTro.MelsaNex.Controls
{
    public class CanvasPolygonShape : CanvasPolylineShape
    {
        public CanvasPolygonShape()
        {
            _creatingPolygon = true;
            ShapeDrawOption = ShapeDrawOptions.DrawPolylineOrPolygon;
        }

        public override CanvasShapeType Type => CanvasShapeType.Polygon;

        public CanvasPolygonShape(Polygon polygon)
        {
            _creatingPolygon = true;
            Shape = polygon;
            ShapeDrawOption = ShapeDrawOptions.DrawPolylineOrPolygon;
        }

        /// <summary>
        /// A null controller throws ArgumentNullException before the base constructor runs, so
        /// CreatePolygonShape below can read Controller.
        /// </summary>
        public CanvasPolygonShape(ILayoutController controller) : base(Preconditions.CheckNotNull(controller), false)
        {
            _creatingPolygon = true;

            ShapeDrawOption = ShapeDrawOptions.DrawPolylineOrPolygon;
            CreatePolygonShape(Controller.GetCurrentBackgroundBrush(), Controller.GetCurrentBorderWpfPen());
        }

        private void CreatePolygonShape(WpfBrush wpfBrush, WpfPen wpfPen)
        {
            var width = Controller.PenWidthToWpfPixels(wpfPen.PenWidth);
            // Only the first pen pass supplies the width adjustment, and the factory also styles
            // the stroke from that pass alone.
            var widthAdjustment = wpfPen.WpfPenPasses[0].WidthAdjustment;
            var strokeThickness = WpfPenHelper.PenThickness(width, widthAdjustment);
            Shape = CreateNewPolygonShape(wpfBrush, wpfPen, strokeThickness);
            CacheStrokePen(wpfPen);
            CacheBackgroundBrush(wpfBrush, false);

        }

        public static Polygon CreateNewPolygonShape(WpfBrush wpfBrush, WpfPen wpfPen, double strokeThickness)
        {
            var pen = wpfPen.WpfPenPasses[0].Pen;
            // A null brush leaves Fill null; the dash pattern and cap come from the first pass's
            // pen, and joins are always rounded.
            return new Polygon { Fill = wpfBrush?.SystemBrush, StrokeThickness = strokeThickness, Stroke = pen.Brush, StrokeDashArray = pen.DashStyle.Dashes, StrokeDashCap = pen.DashCap, StrokeLineJoin = System.Windows.Media.PenLineJoin.Round };
        }

        public override void StartDrawing(Point actualPosition)
        {
            IsDrawInProgress = true;

            if (HasShape)
            {
                // Reapplies the current style to an already created shape before the first point
                // is added.
                RefreshShapeStyle();
            }
            // The first click becomes MousePoint1 and is also added as the polygon's first vertex.
            MousePoint1 = actualPosition;
            AddPoints(actualPosition);
        }

        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            return controller == null ? new CanvasPolygonShape() : new CanvasPolygonShape(controller);
        }
    }
}
