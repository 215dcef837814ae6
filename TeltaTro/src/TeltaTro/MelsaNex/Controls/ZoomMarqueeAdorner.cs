/*
 * An adorner over a DesignerCanvas that draws a dashed rubber-band rectangle while the left button
 * is dragged. On mouse up it removes itself from the canvas's adorner layer and asks the canvas to
 * zoom to that rectangle. The start point comes from the constructor, and the end point tracks
 * mouse moves in the adorner's own coordinates. Capture is held while the button is down.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    public class ZoomMarqueeAdorner : Adorner
    {
        private readonly DesignerCanvas _designerCanvas;
        private readonly Pen _rubberbandPen;

        /// <summary>
        /// Stays null until the first move with the left button pressed, and until then nothing is
        /// drawn or zoomed.
        /// </summary>
        private Point? _endPoint;
        private Point? _startPoint;

        private readonly Cursor _cursor;


        public ZoomMarqueeAdorner(DesignerCanvas designerCanvas, Point? dragStartPoint, Cursor cursor)
            : base(designerCanvas)
        {
            _designerCanvas = designerCanvas;
            _startPoint = dragStartPoint;
            _rubberbandPen = new Pen(Brushes.LightSlateGray, 1) { DashStyle = new DashStyle(new double[] { 2 }, 1) };
            _cursor = cursor;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_cursor != null)
            {
                Cursor = _cursor;
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (!IsMouseCaptured)
                    CaptureMouse();

                _endPoint = e.GetPosition(this);
                InvalidateVisual();
            }
            else
            {
                if (IsMouseCaptured)
                    ReleaseMouseCapture();
            }

            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
                ReleaseMouseCapture();

            // The adorner removes itself even when no drag happened, and zoom runs only if both
            // points exist.
            var layer = AdornerLayer.GetAdornerLayer(_designerCanvas);
            layer?.Remove(this);

            if (_startPoint.HasValue && _endPoint.HasValue)
                _designerCanvas.ZoomMarquee(new Rect(_startPoint.Value, _endPoint.Value));
            e.Handled = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // without a background the OnMouseMove event would not be fired
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));

            // A Rect built from two corners works for any drag direction, so start (50,40) and end
            // (10,10) give X 10, Y 10, width 40, height 30.
            if (_startPoint.HasValue && _endPoint.HasValue)
                dc.DrawRectangle(Brushes.Transparent, _rubberbandPen, new Rect(_startPoint.Value, _endPoint.Value));
        }
    }
}
