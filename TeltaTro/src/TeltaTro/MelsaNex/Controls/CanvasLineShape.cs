/*
 * A polyline canvas shape limited to two points, a straight line. Every constructor sets the draw
 * option to line drawing. CompleteDraw finishes only at exactly two points. It then runs the
 * inherited InitVisualBounds, which calls the InitShapeMins override here so the shape's minimum
 * size matches the minimum pen width instead of the base one-pixel minimum.
 */
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using System.Windows.Shapes;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// A <see cref="CanvasPolylineShape"/> that only allows two coordinates.
    /// </summary>
    public class CanvasLineShape : CanvasPolylineShape
    {
        public const double MinPenWidthPoints = 0.2;

        public CanvasLineShape() => ShapeDrawOption = ShapeDrawOptions.DrawLine;

        public override CanvasShapeType Type => CanvasShapeType.Line;

        protected override void InitShapeMins()
        {
            if (!HasShape) { return; }

            double minSize = WpfHelper.PointsToWpfPixels(MinPenWidthPoints);    // min line should be pen width points.
            Shape.MinHeight = minSize;
            Shape.MinWidth = minSize;
        }

        /// <summary>
        /// Passing true makes the base create the Polyline from the controller's current line pen.
        /// </summary>
        public CanvasLineShape(ILayoutController controller) : base(controller, true) => ShapeDrawOption = ShapeDrawOptions.DrawLine;

        public CanvasLineShape(Polyline polyline) : base(polyline) => ShapeDrawOption = ShapeDrawOptions.DrawLine;
        
        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            if(controller is null)
            {
                // The parameterless constructor creates no Polyline, so HasShape is false until a
                // Shape is set.
                return new CanvasLineShape();
            }

            return new CanvasLineShape(controller);
        }

        public override bool CompleteDraw()
        {
            var isComplete = false;
            // The polyline base needs more than two points and drops a trailing duplicate. Here a
            // third point, such as a preview point, keeps the draw open.
            if (PointsCount == 2)
            {
                InitVisualBounds();
                IsDrawInProgress = false;
                isComplete = true;
            }
            return isComplete;
        }
    }
}
