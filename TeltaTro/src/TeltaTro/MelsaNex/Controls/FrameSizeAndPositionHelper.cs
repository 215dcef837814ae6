/*
 * Adjusts the points of a polyline shape inside a designer item when a thumb moves or resizes the
 * item's frame. The helper keeps the thumb it was built with and reads that thumb's horizontal and
 * vertical alignment to work out which edge or corner is being dragged. A move shifts every point
 * by the drag change. A resize passes the initial frame bounds and the deltas to the polyline's
 * per-edge update methods. Content that is not a shape frame control holding a CanvasPolylineShape
 * is left unchanged.
 */
using System;

namespace TeltaTro.MelsaNex.Controls
{
    public class FrameSizeAndPositionHelper
    {
        /// <summary>
        /// The thumb whose alignment identifies the dragged handle. It is set once in the
        /// constructor and read on every resize.
        /// </summary>
        System.Windows.Controls.Primitives.Thumb _thumb;

        public FrameSizeAndPositionHelper(System.Windows.Controls.Primitives.Thumb thumb)
        {
            _thumb = thumb;
        }

        /// <summary>
        /// Only polyline content is updated. Any other content, or a frame control with a different
        /// shape, returns with nothing changed.
        /// </summary>
        public void UpdateContentFieldsDuringResize(DesignerItem item, double intialLeft, double initialTop, double initialWidth, double initialHeight, double deltaWidth, double deltaHeight)
		{
            if (item.Content is Layout.IShapeFrameControl && ((Layout.IShapeFrameControl)item.Content).CanvasShape is CanvasPolylineShape)
            {
                //resize polyline points
                UpdatePolylinePointsDuringResize(item, intialLeft, initialTop, initialWidth, initialHeight, deltaWidth, deltaHeight);
            }
        }

        /// <summary>
        /// The horizontal and vertical changes are passed unchanged to the polyline, which moves
        /// its points by that offset.
        /// </summary>
        public void UpdateContentFieldsDuringMove(DesignerItem item, double horizontalChange, double verticalChange)
        {
            if (item.Content is Layout.IShapeFrameControl && ((Layout.IShapeFrameControl)item.Content).CanvasShape is CanvasPolylineShape)
            {
                CanvasPolylineShape pline = ((Layout.IShapeFrameControl)item.Content).CanvasShape as CanvasPolylineShape;
                //translate polyline points
                pline.RepositionPolyline(horizontalChange, verticalChange);                   
            }
        }

        private void UpdatePolylinePointsDuringResize(DesignerItem item, double intialLeft, double initialTop, double initialWidth, double initialHeight, double deltaWidth, double deltaHeight)
        {

            CanvasPolylineShape pline = ((Layout.IShapeFrameControl)item.Content).CanvasShape as CanvasPolylineShape;
            if (pline != null)
            {
                // A handle centred on one axis is an edge handle, so only one dimension changes.
                // For example, Center/Top is the top edge and passes the initial top, the initial
                // height and deltaHeight. Alignment pairs that match none of these checks, such as
                // Center/Center, leave the points unchanged.
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Center && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Top)
                {
                    pline.UpdatePointsDuringDragUp(initialTop, initialHeight, deltaHeight);
                }
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Center && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
                {
                    pline.UpdatePointsDuringDragDown(initialTop, initialHeight, deltaHeight);
                }
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Left && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Center)
                {
                    pline.UpdatePointsDuringDragLeft(intialLeft, initialWidth, deltaWidth);
                }
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Right && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Center)
                {
                    pline.UpdatePointsDuringDragRight(intialLeft, initialWidth, deltaWidth);
                }
                // A corner handle changes both dimensions. Each axis is updated only when its
                // delta is non-zero, and the width is always updated before the height.
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Left && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Top)
                {
                    // Equals(0) is an exact comparison, so any non-zero delta, however small,
                    // triggers the horizontal update.
                    if (!deltaWidth.Equals(0))
                    {
                        pline.UpdatePointsDuringDragLeft(intialLeft, initialWidth, deltaWidth);
                    }
                    if (!deltaHeight.Equals(0))
                    {
						pline.UpdatePointsDuringDragUp(initialTop, initialHeight, deltaHeight);
                    }
                }
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Right && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Top)
                {
                    if (!deltaWidth.Equals(0))
                    {
                        pline.UpdatePointsDuringDragRight(intialLeft, initialWidth, deltaWidth);
                    }
                    if (!deltaHeight.Equals(0))
                    {
                        pline.UpdatePointsDuringDragUp(initialTop, initialHeight, deltaHeight);
                    }
                }
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Left && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
                {
					if (!deltaWidth.Equals(0))
                    {
                        pline.UpdatePointsDuringDragLeft(intialLeft, initialWidth, deltaWidth);
                    }
					if (!deltaHeight.Equals(0))
                    {
                        pline.UpdatePointsDuringDragDown(initialTop, initialHeight, deltaHeight);
                    }
                }
                // For a bottom-right drag with deltaWidth 0 and deltaHeight 10, only
                // UpdatePointsDuringDragDown runs.
                if (_thumb.HorizontalAlignment == System.Windows.HorizontalAlignment.Right && _thumb.VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
                {
                    if (!deltaWidth.Equals(0))
                    {
                        pline.UpdatePointsDuringDragRight(intialLeft, initialWidth, deltaWidth);
                    }
                    if (!deltaHeight.Equals(0))
                    {
                        pline.UpdatePointsDuringDragDown(initialTop, initialHeight, deltaHeight);
                    }
                }
            }
        }
    }
}
