/*
 * Draws one draggable guide line across a DesignerCanvas as an adorner: a vertical guide spans the
 * full canvas height at a fixed X, a horizontal one the full width at a fixed Y, and both ends are
 * recomputed when the canvas resizes. Dragging with the left button captures the mouse and moves
 * the line with the pointer. When the canvas's ShowGuidelineRuler is on, the drag also adds a
 * child visual with a crossing ruler line and two labels giving the guide's distances to the
 * canvas edges. Releasing the button removes that visual and raises PropertyChanged for
 * ReferencePosition, which GuidelineAdornerSet uses to re-sort its lists. Presses over a visible
 * ResizeThumb or RotateThumb beneath the line go to that thumb, and a right click can open a menu
 * that hides the guide and asks the canvas to remove it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// The only visual child is the ruler visual held in _ourVisuals; the guide line itself is
	/// drawn in OnRender.
	/// </summary>
	public class GuidelineAdorner : Adorner, INotifyPropertyChanged
	{
        DesignerCanvas _designerCanvas;
        /// <summary>
        /// Dashed, half-opacity pen for the visible line; its brush also colors the ruler labels.
        /// </summary>
        Pen _pen;
		/// <summary>
		/// Invisible 8-wide pen stroked over the line in OnRender to widen the area that takes
		/// mouse hits.
		/// </summary>
		Pen _penTransparent;
        Pen _penRuler;
		Point _end;
        Point _start;
        /// <summary>
        /// Gates ruler drawing during a drag; OnMouseDown and every OnMouseMove set it, and
        /// OnMouseUp clears it.
        /// </summary>
        bool _boolDrawRuler;

        /// <summary>
        /// Filled by HitTestCallback during one HitTest call and cleared at its start; it holds at
        /// most one thumb because the callback stops after the first match.
        /// </summary>
        readonly System.Collections.ArrayList _hitResultsList = new System.Collections.ArrayList();
        /// <summary>
        /// Owned by this adorner and only ever given _rulerHelpVisual, once, so it has zero or one
        /// entries.
        /// </summary>
        VisualCollection _ourVisuals;
        DrawingVisual _rulerHelpVisual;

        /// <summary>
        /// Builds a guide at the point start for a guide drawn interactively; only this constructor
        /// attaches the remove context menu.
        /// </summary>
        public GuidelineAdorner(DesignerCanvas canvas, Point start, GuidelineOrientation orientation, Color color)
            : base(canvas)
		{
			if (canvas==null)
			{
				throw new ArgumentNullException();
			}
            
            // Init must come first, because Reset below reads Orientation and _designerCanvas,
            // which Init sets.
            Init(canvas, orientation, color);

            // Create menu item for context menus (right mouse button)
            MenuItem menuItem = new MenuItem 
			{
                Header = landetia.Properties.Resources.LG_GUIDELINES_MENUITEM_REMOVE
            };
            menuItem.Click += this.RemoveThisGuideline;
			
            this.ContextMenu = new ContextMenu();
            this.ContextMenu.Items.Add(menuItem);
            this.ContextMenu.Closed += this.ContextMenuClosed;

            // Only the coordinate matching the orientation is kept; the line is then stretched
            // edge to edge across the canvas.
            Reset(start);
        }

        /// <summary>
        /// Shared setup for both constructors: stores the canvas, builds the three pens, subscribes
        /// to canvas resizing and creates the ruler visual without adding it as a child yet.
        /// </summary>
        void Init(DesignerCanvas canvas, GuidelineOrientation orientation, Color color)
        {
            _designerCanvas = canvas;
            Orientation = orientation;

            SolidColorBrush brush = new SolidColorBrush(color) { Opacity = 0.5 };
            _pen = new Pen(brush, 1) { DashStyle = DashStyles.Dash };

            brush = new SolidColorBrush(color) { Opacity = 0.6 };
            _penRuler = new Pen(brush, 0.6) { DashStyle = DashStyles.Dash };

            brush = new SolidColorBrush(Colors.Transparent);
            _penTransparent = new Pen(brush, 8);
            // Keeps the line spanning the canvas after a resize, through
            // DesignerCanvasSizeChanged.
            _designerCanvas.SizeChanged += DesignerCanvasSizeChanged;

            _ourVisuals = new VisualCollection(this);
            _rulerHelpVisual = new DrawingVisual();
            _boolDrawRuler = false;
        }

        /// <summary>
        /// Rebuilds an adorner from a stored Guideline, taking its orientation and Position; no
        /// context menu is created here, so OnMouseRightButtonDown finds ContextMenu null and opens
        /// nothing.
        /// </summary>
        public GuidelineAdorner(DesignerCanvas canvas, Guideline guideline, Color color)
            : base(canvas)
        {
            if (canvas == null || guideline == null)
            {
                throw new ArgumentNullException();
            }

            Init(canvas, guideline.Orientation, color);
            // Same layout as Reset: a vertical guide at Position 120 on a 600-high canvas runs
            // from (120,0) to (120,600).
            if (Orientation == GuidelineOrientation.Vertical)
            {
                _start.X = guideline.Position;
                _start.Y = 0;
                _end.X = guideline.Position;
                _end.Y = _designerCanvas.RenderSize.Height;
            }
            else
            {
                _start.X = 0;
                _start.Y = guideline.Position;
                _end.X = _designerCanvas.RenderSize.Width;
                _end.Y = guideline.Position;
            }
        }

        public GuidelineOrientation Orientation { get; private set; }
		
		/// <summary>
		/// The guide's one meaningful coordinate: X for a vertical guide, Y for a horizontal one;
		/// GuidelineAdornerSet sorts and snaps by it.
		/// </summary>
		public double ReferencePosition
		{
			get
			{
				if (Orientation==GuidelineOrientation.Vertical)
				{
					return _start.X;
				}
				else
				{
					return _start.Y;
				}
			}
		}

        /// <summary>
        /// How near, in canvas pixels, an edge must come to this guide to snap to it; the guide set sets it.
        /// </summary>
        public double SnapDistance { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Re-stretches the line to the new canvas size, keeping its position, then redraws.
        /// </summary>
        protected void DesignerCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Reset(_start);
            InvalidateVisual();
        }

        /// <summary>
        /// Moves the guide to start while keeping it edge to edge. For example, start (120, 45) on
        /// a vertical guide gives the line (120,0)-(120,H), and the 45 is ignored.
        /// </summary>
        protected void Reset(Point start)
        {
            if (Orientation == GuidelineOrientation.Vertical)
            {
                _start.X = start.X;
                _start.Y = 0;
                _end.X = start.X;
                _end.Y = _designerCanvas.RenderSize.Height;
            }
            else
            {
                _start.X = 0;
                _start.Y = start.Y;
                _end.X = _designerCanvas.RenderSize.Width;
                _end.Y = start.Y;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs before OnMouseMove; when a thumb with its own cursor lies under the pointer, that
        /// cursor is shown, and handling the preview also marks the bubbling MouseMove handled, so
        /// OnMouseMove does not replace the cursor.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            var hitElement = HitTest(this, e);
            if (hitElement?.Cursor != null)
            {
                Cursor = hitElement.Cursor;
                e.Handled = true;
            }
        }

        /// <summary>
        /// A press over a resize or rotate thumb is re-raised on that thumb and goes no further
        /// here; any other press captures the mouse and enables the ruler for the drag.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            var hitElement = HitTest(this, e);
			if (hitElement!=null)
			{
				hitElement.RaiseEvent(e);
                return;
            }

            if (!IsMouseCaptured)
            {
                this.CaptureMouse();
            }

            _boolDrawRuler = true;

            // Left unhandled so the press keeps routing up the tree.
            e.Handled = false;
        }

        /// <summary>
        /// Opens the context menu only if this adorner holds mouse capture at this point, releasing
        /// capture first so the menu can take input; the event is marked handled either way.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e) 
        {
            base.OnMouseRightButtonDown(e);

            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                if (ContextMenu != null)
                {
                    ContextMenu.PlacementTarget = this;
                    ContextMenu.IsOpen = true;
                }
            }
            e.Handled = true;
        }

		/// <summary>
		/// Drags the guide while the left button is down; without the button it only releases a
		/// leftover capture.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
            switch (Orientation)
            {
                case GuidelineOrientation.Horizontal:
                    this.Cursor = Cursors.ScrollNS;
                    break;
                case GuidelineOrientation.Vertical:
                    this.Cursor = Cursors.ScrollWE;
                    break;
                default:
                    this.Cursor = Cursors.Arrow;
                    break;
            }

        	if (e.LeftButton==MouseButtonState.Pressed)
			{
				if (!IsMouseCaptured)
				{
					this.CaptureMouse();
				}
				
				// If the user moves the mouse too fast, the new position might not be set to zero or max width
				// Must make sure this does not happen
			    if (e.GetPosition(this).X >= 0 &&
                    e.GetPosition(this).Y >= 0 &&
			        e.GetPosition(this).X <= _designerCanvas.RenderSize.Width &&
			        e.GetPosition(this).Y <= _designerCanvas.RenderSize.Height)
			    {
			        // On an 800-wide canvas, a pointer at X 805 fails the check above, so the
			        // guide stays at its last position rather than following the pointer.
			        Reset(e.GetPosition(_designerCanvas));
			    }

                
                // The ruler is built from the line's end point and the pointer, and is added as a
                // child only once per drag; OnMouseUp takes it out again.
                if (_boolDrawRuler && _designerCanvas.ShowGuidelineRuler)
                {
                    UpdateRulerHelpVisual(_end, e.GetPosition(this));
                    if (!_ourVisuals.Contains(_rulerHelpVisual))
                    {
                        _ourVisuals.Add(_rulerHelpVisual);
                    }
                }

				InvalidateVisual();
			}
			else if (IsMouseCaptured)
			{
				ReleaseMouseCapture();
			}

            // Set on every move, so clearing it in OnMouseUp lasts only until the next move.
            _boolDrawRuler = true;
			e.Handled = true;
		}

        /// <summary>
        /// A release ending a captured drag reports the new ReferencePosition so
        /// GuidelineAdornerSet can re-sort; the ruler visual is removed and ruler drawing disabled
        /// in every case.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                OnPropertyChanged("ReferencePosition");                
            }
            if (_ourVisuals.Contains(_rulerHelpVisual))
            {
                _ourVisuals.Remove(_rulerHelpVisual);
            }
            _boolDrawRuler = false;
            e.Handled = true;
        }
		
        /// <summary>
        /// The transparent 8-wide stroke shows nothing, but it gives a band around the line that
        /// receives mouse hits, so the 1-wide dashed line is easy to grab.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            dc.DrawLine(_pen, _start, _end);
            dc.DrawLine(_penTransparent, _start, _end);
        }

        /// <summary>
        /// Looks for elements near the mouse cursor that 
        /// are when clicked directly below user cursor
        /// </summary>
        FrameworkElement HitTest(object sender, MouseEventArgs e)
        {
            // The pointer position, relative to sender, is hit tested against the canvas's visual
            // tree; the result is the first visible resize or rotate thumb found, or null.
            var hitPoint = e.GetPosition((UIElement)sender);

            // Cleared per call so a thumb from an earlier test is never returned.
            _hitResultsList.Clear();
            
            VisualTreeHelper.HitTest(_designerCanvas, null, HitTestCallback,
                        new PointHitTestParameters(hitPoint));

            if (_hitResultsList.Count > 0)
            {                
                return _hitResultsList[0] as FrameworkElement;
            }

            return null;
        }           

        /// <summary>
        /// To be used together with VisualTreeHelper.HitTest to evaluate all visual objects 
        /// found at the current mouse position.
        /// </summary>      
        HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            // Each visual hit is mapped to its Thumb ancestor; hits outside any thumb, or in a
            // hidden thumb or another kind of thumb, let the search continue.
            var thumb = MiVisualTreeHelper.FindParent<Thumb>(result.VisualHit as Visual);
            if (thumb != null)
            {
                if (thumb.IsVisible)
                {
                    if (thumb is ResizeThumb || thumb is RotateThumb)
                    {
                        _hitResultsList.Add(thumb);
                        // Stop returning any more hit test results
                        return HitTestResultBehavior.Stop; 
                    }
                }
            }
            return HitTestResultBehavior.Continue;
        }

        #region Visual Root Chidren
        /// <summary>
        /// WPF reads children through these two members, so the ruler visual is rendered only while
        /// it is in _ourVisuals.
        /// </summary>
        protected override int VisualChildrenCount 
        {
            get
            {
                return _ourVisuals.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (_ourVisuals == null)
            {
                throw new ArgumentOutOfRangeException();
            }

            return _ourVisuals[index];
        }
        #endregion

        /// <summary>
        /// Redraws the ruler visual for the current drag. endPoint is the guide's far end, so its X
        /// is a vertical guide's position and its Y a horizontal guide's, and mousePoint is the
        /// pointer relative to this adorner. The result is a dashed line crossing the guide at the
        /// pointer, plus two whole-number labels: the guide's distance from the near canvas edge
        /// and from the far edge.
        /// </summary>
        private void UpdateRulerHelpVisual(Point endPoint, Point mousePoint)
        {
            Point start = new Point();
            Point end = new Point();
            Point valuePosition1 = new Point();
            Point valuePosition2 = new Point();
            string displayString1 = "";
            string displayString2 = "";

            // When the canvas sits in a ScrollViewer, the min and max values below narrow the
            // clamp range from the whole canvas to its visible part.
            ScrollContentPresenter csp = VisualTreeHelper.GetParent(_designerCanvas) as ScrollContentPresenter;

            double maxSVerticalRuler = _designerCanvas.RenderSize.Height;
            double maxSHorizontalRuler = _designerCanvas.RenderSize.Width;
            double minSVerticalRuler = 0;
            double minSHorizontalRuler = 0;

            if (csp != null)
            {
                if (csp.CanVerticallyScroll)
                {
                    // Example: canvas height 1000, ScrollableHeight 600 and VerticalOffset 100
                    // give max = 1000 - (600 - 100) = 500 and min = 600 - (1000 - 500) = 100, the
                    // top and bottom of the visible strip.
                    maxSVerticalRuler = _designerCanvas.RenderSize.Height - (csp.ScrollOwner.ScrollableHeight - csp.ScrollOwner.VerticalOffset);
                    minSVerticalRuler = csp.ScrollOwner.ScrollableHeight - (_designerCanvas.RenderSize.Height - maxSVerticalRuler);
                }

                if (csp.CanHorizontallyScroll)
                {
                    maxSHorizontalRuler = _designerCanvas.RenderSize.Width - (csp.ScrollOwner.ScrollableWidth - csp.ScrollOwner.HorizontalOffset);
                    minSHorizontalRuler = csp.ScrollOwner.ScrollableWidth - (_designerCanvas.RenderSize.Width - maxSHorizontalRuler);
                }
            }

            // The pointer is clamped in two passes, first to the canvas and the guide's end point,
            // then to the visible range; the later checks overwrite the earlier ones, and the
            // small offsets keep the ruler a few pixels inside the edge.
            double temporaryMousePointX = mousePoint.X;
            double temporaryMousePointY = mousePoint.Y;

            if (mousePoint.Y < 0)
            {
                temporaryMousePointY = 5;
            }

            if (mousePoint.Y > endPoint.Y)
            {
                temporaryMousePointY = endPoint.Y - 8;
            }

            if (mousePoint.X > endPoint.X)
            {
                temporaryMousePointX = endPoint.X - 10;
            }

            if (mousePoint.X < 0)
            {
                temporaryMousePointX = 5;
            }

            if (mousePoint.Y > maxSVerticalRuler)
            {
                temporaryMousePointY = maxSVerticalRuler - 8;
            }

            if (mousePoint.Y < minSVerticalRuler)
            {
                temporaryMousePointY = minSVerticalRuler + 8;
            }

            if (mousePoint.X > maxSHorizontalRuler)
            {
                temporaryMousePointX = maxSHorizontalRuler - 10;
            }

            if (mousePoint.X < minSHorizontalRuler)
            {
                temporaryMousePointX = minSHorizontalRuler + 10;
            }


            // A guide at X 300 on an 800-wide canvas gets the labels 300 and 500, with the ruler
            // drawn across the full width at the clamped pointer Y.
            if (Orientation == GuidelineOrientation.Vertical)
            {
                start.X = 0;
                start.Y = temporaryMousePointY;
                end.X = _designerCanvas.RenderSize.Width;
                end.Y = temporaryMousePointY;

                displayString1 = ((int)endPoint.X).ToString(CultureInfo.InvariantCulture);
                displayString2 = ((int)(_designerCanvas.RenderSize.Width - endPoint.X)).ToString(CultureInfo.InvariantCulture);

                // Each label sits midway between the guide and the visible edge on its side, 15
                // above the ruler: with visible range 0 to 800 and the guide at 300, they go at X
                // 150 and X 550. A pointer beyond the visible range pins that side's label near
                // the visible edge.
                if (mousePoint.X < minSHorizontalRuler)
                {
                    valuePosition1.X = minSHorizontalRuler + 10;
                }
                else
                {
                    valuePosition1.X = (endPoint.X + minSHorizontalRuler) / 2;
                }
                valuePosition1.Y = temporaryMousePointY - 15;

                if (mousePoint.X > maxSHorizontalRuler)
                {
                    valuePosition2.X = maxSHorizontalRuler - 10;
                }
                else
                {
                    valuePosition2.X = ((maxSHorizontalRuler - endPoint.X) / 2) + endPoint.X;
                }
                valuePosition2.Y = temporaryMousePointY - 15;
            }

            // Mirror of the vertical case: a vertical ruler at the clamped pointer X, with labels
            // 15 to its left, placed midway above and below the guide.
            if (Orientation == GuidelineOrientation.Horizontal)
            {
                start.X = temporaryMousePointX;
                start.Y = 0;
                end.X = temporaryMousePointX;
                end.Y = _designerCanvas.RenderSize.Height;

                displayString1 = ((int)endPoint.Y).ToString(CultureInfo.InvariantCulture);
                displayString2 = ((int)(_designerCanvas.RenderSize.Height - endPoint.Y)).ToString(CultureInfo.InvariantCulture);

                valuePosition1.X = temporaryMousePointX - 15;
                if (mousePoint.Y < minSVerticalRuler)
                {
                    valuePosition1.Y = minSVerticalRuler + 10;
                }
                else
                {
                    valuePosition1.Y = (endPoint.Y + minSVerticalRuler) / 2;
                }

                valuePosition2.X = temporaryMousePointX - 15;
                if (mousePoint.Y > maxSVerticalRuler)
                {
                    valuePosition2.Y = maxSVerticalRuler - 8;
                }
                else
                {
                    valuePosition2.Y = ((maxSVerticalRuler - endPoint.Y) / 2) + endPoint.Y;
                }
            }

            // RenderOpen replaces the visual's earlier content, so each move shows only the latest
            // ruler; the labels use the guide pen's brush and the display scale from WpfHelper.
            using (DrawingContext drawingContext = _rulerHelpVisual.RenderOpen())
            {
                drawingContext.DrawLine(_penRuler, start, end);
                var dpi = TeltaTro.MelsaNex.Base.WpfHelper.PixelsPerDensityIndependentPixel;
                FormattedText text1 = new FormattedText(displayString1, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                   new Typeface("Verdana"), 9, _pen.Brush, dpi);

                FormattedText text2 = new FormattedText(displayString2, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                   new Typeface("Verdana"), 9, _pen.Brush, dpi);                
                
                drawingContext.DrawText(text1, valuePosition1);
                drawingContext.DrawText(text2, valuePosition2);
            }
        }

		/// <summary>
		/// Hides the guide at once, passes this adorner to the canvas's RemoveGuideLineCommand,
		/// closes the menu and takes keyboard focus.
		/// </summary>
		private void RemoveThisGuideline(object o, RoutedEventArgs e)
		{
			this.Visibility = Visibility.Hidden;

            _designerCanvas.RemoveGuideLineCommand.Execute(this);
			
			if (ContextMenu!=null)
			{
				ContextMenu.IsOpen = false;
			}

			Focus();
		}

		/// <summary>
		/// Once the menu closes, makes this adorner the logically focused element within the
		/// canvas's focus scope.
		/// </summary>
		private void ContextMenuClosed(object sender, RoutedEventArgs e)
		{
			FocusManager.SetFocusedElement(_designerCanvas, this);
		}
	}
}
