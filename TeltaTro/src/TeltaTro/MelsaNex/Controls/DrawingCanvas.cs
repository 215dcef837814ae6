/*
 * Lets the user draw shapes on a WPF canvas with the mouse, driven by the current CanvasShape and
 * three flags. For rectangle-like tools, a press captures the mouse, records the first point,
 * styles the WPF shape and adds it hidden above every other child. Each move then sets the second
 * point and, for rectangles and ellipses, the shape's bounds, and the release finishes the draw.
 * Polyline and line tools instead add a point on each press and show preview segments while the
 * mouse moves. A polyline ends on a double click; a line ends on release. SymbolMode captures
 * presses and swallows moves without drawing.
 */
using TeltaTro.MelsaNex.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TeltaTro.MelsaNex.Controls
{
	public class DrawingCanvas : Canvas
	{
		/// <summary>
		/// Putting the in-progress shape at the largest possible z-index keeps it above every
		/// existing child.
		/// </summary>
		public const int DefaultZindex = int.MaxValue;

		/// <summary>
		/// RaiseShapeAddedEvent invokes this with null event args, so handlers get only the shape.
		/// </summary>
		public delegate void ShapeAddedHandler(CanvasShape shape, EventArgs e);

		public const double MinZoomLevel = 0.05;
		public const double MaxZoomLevel = 4.0;

		/// <summary>
		/// IsDrawing turns true when a press adds a rectangle-like shape, and a release resets it
		/// together with DrawModeOn. DrawModeOn arms the canvas for the next press.
		/// </summary>
		public bool IsDrawing { get; set; }
		public bool DrawModeOn { get; set; }
		public CanvasShape CanvasShape { get; set; }

		public bool SymbolMode { get; set; }

		public event ShapeAddedHandler ShapeAdded;

		/// <summary>
		/// The constructor is protected, so only derived canvases can be created.
		/// </summary>
		protected DrawingCanvas()
		{
			IsDrawing = false;
			DrawModeOn = false;
			SymbolMode = false;
			// The canvas takes keyboard focus (GrabKeyboardFocus, polyline drawing) to receive keys.
			Focusable = true;
		}

		/// <summary>
		/// While a polyline is drawn, Backspace takes back the last point and Shift or Ctrl turns
		/// the preview segment.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			(this.CanvasShape as CanvasPolylineShape)?.HandleKeyOperationsOnShape(e.Key);
		}

		/// <summary>
		/// Polyline draws are excluded here and stay open until a double click. The flags and mouse
		/// capture are released before the shape is finalised.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			if (this.DrawModeOn && this.CanvasShape != null && !IsCanvasPolylineDrawOperation)
			{
				this.ReleaseMouseCapture();

				this.DrawModeOn = false;
				this.IsDrawing = false;
				e.Handled = true;

				if (this.IsCanvasLineDrawOperation)
				{
					CompletePolylineDraw();
				}
				else if (!SymbolMode)
				{
					// Example: with points (10,20) and (50,80), LargestThickness 4 and
					// DrawingThickness 2, the shape grows by 2 each way. Its frame starts at
					// (8,18), half the largest thickness out from the top-left corner, with
					// CanvasShape's own Width and Height.
					this.CanvasShape.MousePoint2 = e.GetPosition(this);
					if (this.CanvasShape.HasShape)
					{
						var shape = this.CanvasShape.Shape;
						if (shape != null)
						{
							double leftMost = Math.Min(this.CanvasShape.MousePoint1.X, this.CanvasShape.MousePoint2.X);
							double topMost = Math.Min(this.CanvasShape.MousePoint1.Y, this.CanvasShape.MousePoint2.Y);
							var widthHeightAdjustment = this.CanvasShape.LargestThickness - this.CanvasShape.DrawingThickness;
							shape.Width = shape.ActualWidth + widthHeightAdjustment;
							shape.Height = shape.ActualHeight + widthHeightAdjustment;

							var adjustForThickness = this.CanvasShape.LargestThickness / 2;
							this.CanvasShape.DrawnFrameBounds = new Rect(leftMost - adjustForThickness, topMost - adjustForThickness, this.CanvasShape.Width, this.CanvasShape.Height);
							shape.Visibility = Visibility.Visible;
						}

						// EndShapeDraw runs whenever HasShape is true, even if Shape is null and
						// no bounds were set.
						this.CanvasShape.EndShapeDraw(this);
					}
				}
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// In symbol mode every move is swallowed, so nothing below the canvas reacts while a
			// symbol is placed.
			if (this.SymbolMode)
			{
				e.Handled = true;
				return;
			}

			if (this.IsDrawing && this.DrawModeOn && this.CanvasShape != null && !(this.CanvasShape is CanvasPolylineShape))
			{
				// The press added the shape hidden; it becomes visible only on the first move, so
				// a click without a drag shows nothing.
				this.CanvasShape.Shape.Visibility = Visibility.Visible;

				Point tmpPoint = new Point(0, 0);
				// This branch runs only when Shift is the sole modifier. The quadrant of the
				// cursor's angle picks a diagonal of 45, 135, 225 or 315 degrees, and the end
				// point is placed on it at the cursor's distance from the first point.
				if (Keyboard.Modifiers == ModifierKeys.Shift)
				{
					var X1 = this.CanvasShape.MousePoint1.X;
					var Y1 = this.CanvasShape.MousePoint1.Y;

					var X2 = e.GetPosition(this).X;
					var Y2 = e.GetPosition(this).Y;

					var hypotenuse = Math.Sqrt(Math.Pow(X2 - X1, 2) + Math.Pow(Y2 - Y1, 2));
					var currAngle = WpfHelper.GetAngle(this.CanvasShape.MousePoint1, e.GetPosition(this));
					if (currAngle > 0 && currAngle <= 90)
					{
						tmpPoint = WpfHelper.GetPointOnLine(this.CanvasShape.MousePoint1, hypotenuse, 45);
					}
					else if (currAngle > 90 && currAngle <= 180)
					{
						tmpPoint = WpfHelper.GetPointOnLine(this.CanvasShape.MousePoint1, hypotenuse, 135);
					}
					else if (currAngle > 180 && currAngle <= 270)
					{
						tmpPoint = WpfHelper.GetPointOnLine(this.CanvasShape.MousePoint1, hypotenuse, 225);
					}
					else if (currAngle > 270 && currAngle <= 360)
					{
						tmpPoint = WpfHelper.GetPointOnLine(this.CanvasShape.MousePoint1, hypotenuse, 315);
					}
				}
				else
				{
					tmpPoint = e.GetPosition(this);
				}

				this.CanvasShape.MousePoint2 = tmpPoint;

				// Left and top take the smaller coordinate minus half the pen, and the size is the
				// span plus the full pen. Example: points (100,50) and (40,90) with pen 4 give
				// Left 38, Top 48, Width 64 and Height 44.
				if (this.CanvasShape.IsRectOrEllipse)
				{
					var penThickness = this.CanvasShape.DrawingThickness;
					var adjustPosByThickness = penThickness / 2;
					this.CanvasShape.Shape.SetValue(Canvas.LeftProperty, this.CanvasShape.MousePoint1.X < this.CanvasShape.MousePoint2.X ? this.CanvasShape.MousePoint1.X - adjustPosByThickness : this.CanvasShape.MousePoint2.X - adjustPosByThickness);
					this.CanvasShape.Shape.SetValue(Canvas.TopProperty, this.CanvasShape.MousePoint1.Y < this.CanvasShape.MousePoint2.Y ? this.CanvasShape.MousePoint1.Y - adjustPosByThickness : this.CanvasShape.MousePoint2.Y - adjustPosByThickness);

					this.CanvasShape.Shape.Width = Math.Abs(this.CanvasShape.MousePoint2.X - this.CanvasShape.MousePoint1.X) + penThickness;
					this.CanvasShape.Shape.Height = Math.Abs(this.CanvasShape.MousePoint2.Y - this.CanvasShape.MousePoint1.Y) + penThickness;
				}
				e.Handled = true;
			}
			else if (this.DrawModeOn && this.CanvasShape != null)
			{
				// Previews appear only after the first click has started the shape
				// (IsDrawInProgress).
				if ((this.IsCanvasPolylineDrawOperation || this.IsCanvasLineDrawOperation) && this.CanvasShape.IsDrawInProgress)
				{
					((CanvasPolylineShape)this.CanvasShape).ShowPreviewLinesOnShapeBeingDrawn(e.GetPosition(this));

					e.Handled = true;
				}
			}
		}
		/// <summary>
		/// The preview event lets the canvas see a press before its children do.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			// A double click on a polyline completes it; the method returns early, so that press
			// adds no point.
			if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2 && this.IsCanvasPolylineDrawOperation)
			{
				this.CompletePolylineDraw();
				e.Handled = true;
				return;
			}

			if (this.SymbolMode)
			{
				if (!this.IsMouseCaptured)
				{
					this.CaptureMouse();
				}
				e.Handled = true;
			}
			else if (this.DrawModeOn)
			{
				// When DrawModeOn is set, CanvasShape must be set too, since it is read here
				// without a null check. Polyline shapes skip this block and go through
				// DrawPolyline instead.
				if (!this.IsDrawing && this.CanvasShape.HasShape && !(this.CanvasShape is CanvasPolylineShape))
				{
					if (!this.IsMouseCaptured)
					{
						this.CaptureMouse();
					}

					this.CanvasShape.MousePoint1 = e.GetPosition(this);

					// Make sure the guide item being drawn has the correct colors
					this.CanvasShape.RefreshShapeStyle();

					// Dashes are kept only when the stroke pen has no decoration.
					this.SetupPenForDrawing(this.CanvasShape.Shape, !this.CanvasShape.StrokePen.HasPenDecoration);

					var penThickness = this.CanvasShape.DrawingThickness;
					var adjustPosByThickness = penThickness / 2;
					// The shape is placed half a pen width up and left of the press point, and
					// grows by a full pen width, so the stroke lies around the point.
					this.CanvasShape.Shape.SetValue(Canvas.LeftProperty, this.CanvasShape.MousePoint1.X - adjustPosByThickness);
					this.CanvasShape.Shape.SetValue(Canvas.TopProperty, this.CanvasShape.MousePoint1.Y - adjustPosByThickness);

					this.CanvasShape.Shape.Width = this.CanvasShape.Shape.Width + penThickness;
					this.CanvasShape.Shape.Height = this.CanvasShape.Shape.Height + penThickness;

					this.CanvasShape.Shape.Visibility = Visibility.Hidden;
					Panel.SetZIndex(this.CanvasShape.Shape, DefaultZindex);

					this.Children.Add(this.CanvasShape.Shape);
					this.IsDrawing = true;
					e.Handled = true;
				}

				// IsDrawing is not set for polyline and line tools; their progress is tracked by
				// IsDrawInProgress on the shape.
				if (this.IsCanvasPolylineDrawOperation || this.IsCanvasLineDrawOperation)
				{
					this.DrawPolyline(e);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Does nothing when either the shape or CanvasShape is null. Otherwise it applies the
		/// pen's brush and drawing thickness, and clears the dash pattern unless dashes are
		/// allowed.
		/// </summary>
		private void SetupPenForDrawing(System.Windows.Shapes.Shape shape, bool allowDashes)
		{
			if (shape == null || this.CanvasShape == null)
				return;

			// Make sure the guide item being drawn has the correct colors
			shape.Stroke = CanvasShape.GetColoredBrush(this.CanvasShape.StrokePen, 0, true);
			shape.StrokeThickness = this.CanvasShape.DrawingThickness;
			if (!allowDashes)
			{
				shape.StrokeDashArray = null;
			}
		}

		/// <summary>
		/// The first press starts the shape, adds it to the canvas and takes keyboard focus, so
		/// OnKeyDown receives the keys that edit the polyline. Later presses only append a point.
		/// </summary>
		private void DrawPolyline(MouseButtonEventArgs e)
		{
			if (!this.CanvasShape.IsDrawInProgress)
			{
				((CanvasPolylineShape)this.CanvasShape).StartDrawing(e.GetPosition(this));
				var canvasLineShape = this.CanvasShape.Shape;

				// Make sure the guide item being drawn has the correct colors
				this.SetupPenForDrawing(canvasLineShape, !this.CanvasShape.StrokePen.HasPenDecoration);

				Panel.SetZIndex(canvasLineShape, DefaultZindex);
				this.Children.Add(canvasLineShape);
				Keyboard.Focus(this);
			}
			else
			{
				((CanvasPolylineShape)this.CanvasShape).AddPointToShapeBeingDrawn(e.GetPosition(this));
			}
		}

		/// <summary>
		/// Both checks need a non-null Shape, the matching CanvasShape type and the matching draw
		/// option.
		/// </summary>
		public bool IsCanvasPolylineDrawOperation => this.CanvasShape?.Shape != null && this.CanvasShape is CanvasPolylineShape && this.CanvasShape.ShapeDrawOption == ShapeDrawOptions.DrawPolylineOrPolygon;

		public bool IsCanvasLineDrawOperation => this.CanvasShape?.Shape != null && this.CanvasShape is CanvasLineShape && this.CanvasShape.ShapeDrawOption == ShapeDrawOptions.DrawLine;

		/// <summary>
		/// If CompleteDraw succeeds, the frame bounds come from the shape's Left, Top, Width and
		/// Height before it ends. Otherwise the shape is removed and draw mode is re-armed.
		/// </summary>
		private void CompletePolylineDraw()
		{
			if (!(this.CanvasShape is CanvasPolylineShape canvasPolyline))
				return;

			if (canvasPolyline.CompleteDraw())
			{
				this.CanvasShape.DrawnFrameBounds = new Rect(this.CanvasShape.Left, this.CanvasShape.Top, this.CanvasShape.Width, this.CanvasShape.Height);
				canvasPolyline.EndShapeDraw(this);
			}
			else
			{
				// The draw option is saved before RemoveShape and restored after it, so the same
				// tool stays armed for another try.
				var currOption = canvasPolyline.ShapeDrawOption;
				canvasPolyline.RemoveShape(this);
				this.DrawModeOn = true;
				canvasPolyline.ShapeDrawOption = currOption;
			}
		}

		public void RaiseShapeAddedEvent(CanvasShape canvasShape)
		{
			this.ShapeAdded?.Invoke(canvasShape, null);
		}

		/// <summary>
		/// Clears all three mode flags and the draw option before removing the shape, leaving the
		/// canvas idle.
		/// </summary>
		public void CancelDrawing()
		{
			this.SymbolMode = false;
			this.DrawModeOn = false;
			this.IsDrawing = false;
			if (this.CanvasShape != null)
			{
				this.CanvasShape.ShapeDrawOption = ShapeDrawOptions.None;
				this.CanvasShape.RemoveShape(this);
			}
		}

		/// <summary>
		/// Removes only a polyline still in progress; the mode flags are left untouched.
		/// </summary>
		public void RemovePolylineShapeBeingDrawn()
		{
			if (this.CanvasShape?.Shape != null && this.CanvasShape is CanvasPolylineShape && this.CanvasShape.IsDrawInProgress)
			{
				this.CanvasShape.RemoveShape(this);
			}
		}
	}
}
