using TeltaTro.MelsaNex.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// An adorner for DesignerCanvas that displays selection-rubberband.
    /// </summary>
    public class RubberbandAdorner : Adorner
    {
        readonly DesignerCanvas _designerCanvas;
        readonly Pen _rubberbandPen;
        Point? _endPoint;
        Point? _startPoint;
        /// <summary>
        /// Snapshot of the selection taken at the first move with Shift or Ctrl held. It is
        /// re-added after each recompute so the marquee extends the old selection. Null means the
        /// marquee replaces the selection. It is cleared on mouse up.
        /// </summary>
        List<ISelectable> _previouslySelectedItems;
        /// <summary>
        /// Initializes new instance of RubberbandAdorner.
        /// </summary>
        /// <param name="designerCanvas">DesignerCanvas instance.</param>
        /// <param name="dragStartPoint">Starting point of rubberband drag.</param>
        public RubberbandAdorner(DesignerCanvas designerCanvas, Point? dragStartPoint)
            : base(designerCanvas)
        {
            _designerCanvas = designerCanvas;
            _startPoint = dragStartPoint;
            _rubberbandPen = new Pen(Brushes.LightSlateGray, 1) { DashStyle = new DashStyle(new double[] { 2 }, 1) };
        }

        /// <summary>
        /// Handler for Mouse Move event on canvas.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (InputUtility.IsShiftPressed || InputUtility.IsCtrlPressed)
            {
                if (_previouslySelectedItems == null)
                {
                    _previouslySelectedItems = new List<ISelectable>();
                    foreach (ISelectable item in _designerCanvas.SelectedItems)
                    {
                        _previouslySelectedItems.Add(item);
                    }
                }
            }
            // In pan mode the selection is left untouched, but the event is still marked handled.
            if (!_designerCanvas.IsPanMode)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (!IsMouseCaptured)
                    {
                        CaptureMouse();
                    }

                    _endPoint = e.GetPosition(this);
                    UpdateSelection();
                    InvalidateVisual();
                }
                else
                {
                    if (IsMouseCaptured)
                    {
                        ReleaseMouseCapture();
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handler for MouseUp event on canvas.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
            }

            // The adorner removes itself from the layer, so each drag needs a new instance. The
            // canvas is told about the end last.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(_designerCanvas);
            if (layer != null)
            {
                layer.Remove(this);
            }
            _previouslySelectedItems = null;
            e.Handled = true;
            _designerCanvas.OnMarqueeEnd();
        }

        /// <summary>
        /// Handler for rendering the rubberband adorner.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // without a background the OnMouseMove event would not be fired !
            // Alternative: implement a Canvas as a child of this adorner, like
            // the ConnectionAdorner does.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));

            if (_startPoint.HasValue && _endPoint.HasValue)
            {
                dc.DrawRectangle(Brushes.Transparent, _rubberbandPen, new Rect(_startPoint.Value, _endPoint.Value));
            }
        }

        /// <summary>
        /// An item is picked when its center falls inside the marquee, not when it is fully
        /// contained. Example: an item at (10,10) sized 40x20 has center (30,20).
        /// </summary>
        static Point Center(Rect rect)
        {
            return new Point(rect.Left + (rect.Width / 2), rect.Top + (rect.Height / 2));
        }

        /// <summary>
        /// Update selection by calculating selected rectangle and checking every item foud in the items canvas.
        /// </summary>
        void UpdateSelection()
        {
            // remove all items from selection

            _designerCanvas.ClearDesignerItemSelection(false);

            // The selection is rebuilt on every move, so items the rectangle no longer covers drop
            // out. Rect(Point, Point) handles a drag in any direction.
            if (_startPoint.HasValue && _endPoint.HasValue)
            {
                // calculate the current selection rectangle
                Rect selectionBounds = new Rect(_startPoint.Value, _endPoint.Value);

                // test all items if the fall into the selection rectangle. if yes - add them to the selection

                foreach (var designerItem in _designerCanvas.Children.OfType<DesignerItem>())
                {
                    if (designerItem != null && designerItem.IsVisible)
                    {
                        _designerCanvas.GetItemPosition(designerItem, out var x, out var y);
                        var itemRect = new Rect(x, y, designerItem.ActualWidth, designerItem.ActualHeight);
                        if (selectionBounds.Contains(Center(itemRect)))
                        {
                            // An ArgumentException for one item is ignored so the remaining items
                            // are still processed.
                            try
                            {
                                _designerCanvas.AddDesignerItemToSelection(designerItem);
                            }
                            catch (ArgumentException)
                            {
                            }
                        }
                    }
                }
            }
            // Prior items are added after the marquee items. Only DesignerItem instances are
            // restored; other ISelectable kinds are skipped.
            if (_previouslySelectedItems != null)
            {
                foreach (ISelectable selectableItem in _previouslySelectedItems)
                {
                    DesignerItem item = selectableItem as DesignerItem;
                    if (item != null)
                    {
                        try
                        {
                            _designerCanvas.AddDesignerItemToSelection(item);
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                }
            }
        }
    }
}
