/*
 * Resizes the DesignerItems selected on a DesignerCanvas when this thumb is dragged, with the
 * thumb's VerticalAlignment and HorizontalAlignment choosing which edges move. Drag start records
 * the mouse position on the canvas. Each delta takes its change from the mouse, from the Thumb's
 * own change, or from snapping the item's bounding rectangle through the canvas. The change is
 * then clamped against limits shared by all resizable selected items and tied to the aspect ratio
 * where one is set. It is applied to each item's Canvas position and to its Width or Height,
 * corrected for rotation. Drag completion notifies the item and clears smart guides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// The resize thumb.
	/// </summary>
	public class ResizeThumb : Thumb
	{
		/// <summary>
		/// The original position.
		/// </summary>
		private Point _originalPosition;

		/// <summary>
		/// Null until the first aspect-locked, snapped delta of a drag; it then fixes the leading
		/// axis for the rest of that drag. Drag start resets it.
		/// </summary>
		private bool? _snapHorizontalOnly;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResizeThumb" /> class.
		/// </summary>
		public ResizeThumb()
		{
			// The handlers work on the DesignerItem held in DataContext, so the thumb acts only
			// when its DataContext is such an item.
			DragStarted += ResizeThumbDragStarted;
			DragDelta += ResizeThumbDragDelta;
			DragCompleted += ResizeThumbDragCompleted;
		}
		/// <summary>
		/// Gets the current context.
		/// </summary>
		/// <param name="designerItem">The designer item.</param>
		/// <param name="designerCanvas">The designer canvas.</param>
		/// <returns>
		/// <c>true</c> if a designer item on a designer canvas was found, <c>false</c> otherwise.
		/// </returns>
		private bool GetCurrentContext(out DesignerItem designerItem, out DesignerCanvas designerCanvas)
		{
			// Selection isn't checked here, because the delta handler checks IsSelected itself.
			// The canvas must be the item's direct visual parent.
			designerItem = DataContext as DesignerItem;
			designerCanvas = null;
			if (designerItem == null)
			{
				return false;
			}

			designerCanvas = VisualTreeHelper.GetParent(designerItem) as DesignerCanvas;
			return designerCanvas != null;
		}

		/// <summary>
		/// Resizes the thumb drag completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="dragCompletedEventArgs">The <see cref="DragCompletedEventArgs" /> instance containing the event data.</param>
		private void ResizeThumbDragCompleted(object sender, DragCompletedEventArgs dragCompletedEventArgs)
		{
			DesignerItem item;
			DesignerCanvas designer;
			if (!GetCurrentContext(out item, out designer))
			{
				return;
			}

			item.OnDragThumbCompleted(sender, dragCompletedEventArgs);
			designer.RemoveSmartGuides();
		}
		/// <summary>
		/// True for a thumb centred on either axis, so it sits on an edge midpoint and changes only
		/// one dimension.
		/// </summary>
		private bool IsEdgeThumb => VerticalAlignment == VerticalAlignment.Center
									|| HorizontalAlignment == HorizontalAlignment.Center;

		/// <summary>
		/// This property's type is also Canvas, so calls such as Canvas.GetLeft in this class still
		/// bind to the static members of the Canvas type. The property is used only as the
		/// reference for mouse positions.
		/// </summary>
		private Canvas Canvas => MiVisualTreeHelper.FindParent<DesignerCanvas>(DataContext as DesignerItem);

		/// <summary>
		/// Whether the resize thumb can act on a DesignerItem
		/// </summary>
		/// <param name="item">The designer item</param>
		/// <returns>True if can act on the item</returns>
		private bool ActOnItem(DesignerItem item)
		{
			// An item with an AspectRatio is resized only from corner thumbs, and an item with
			// EnableResizing off is never resized. Excluded items also stay out of the shared
			// limits.
			return item != null && !(item.AspectRatio != null && IsEdgeThumb) && item.EnableResizing;
		}

		private void ResizeThumbDragStarted(object sender, DragStartedEventArgs e)
		{
			// Unlike the other handlers, this one doesn't look up or notify the item.
			_originalPosition = Mouse.GetPosition(Canvas);
			_snapHorizontalOnly = null;
		}

		/// <summary>
		/// Gets the delta.
		/// </summary>
		/// <param name="horizontalChange">The horizontal change.</param>
		/// <param name="verticalChange">The vertical change.</param>
		private void GetDelta(out double horizontalChange, out double verticalChange)
		{
			// Returns the movement since the previous call and moves the baseline, so deltas are
			// incremental. For example, baseline (100, 50) and mouse (104, 47) give 4 and -3, and
			// the new baseline is (104, 47).
			Point newPosition = Mouse.GetPosition(Canvas);
			verticalChange = newPosition.Y - _originalPosition.Y;
			horizontalChange = newPosition.X - _originalPosition.X;
			_originalPosition = newPosition;
		}

		private void GetSignedDelta(DragDeltaEventArgs eventArgs, out double horizontalChange, out double verticalChange)
		{
			GetDelta(out horizontalChange, out verticalChange);

			// Handle negatives properly
			if (horizontalChange > 0 && eventArgs.HorizontalChange < 0)
			{
				horizontalChange *= -1;
			}

			if (verticalChange > 0 && eventArgs.VerticalChange < 0)
			{
				verticalChange *= -1;
			}

			if (horizontalChange < 0 && eventArgs.HorizontalChange > 0)
			{
				horizontalChange = Math.Abs(horizontalChange);
			}

			if (verticalChange < 0 && eventArgs.VerticalChange > 0)
			{
				verticalChange = Math.Abs(verticalChange);
			}
		}

		/// <summary>
		/// Resizes the thumb drag delta.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
		// ReSharper disable once CognitiveComplexity
		private void ResizeThumbDragDelta(object sender, DragDeltaEventArgs eventArgs)
		{
			DesignerItem item;
			DesignerCanvas designer;
			if (!GetCurrentContext(out item, out designer))
			{
				return;
			}

			designer.RemoveSmartGuides();

			// The Thumb's changes are the defaults: rotated items without an aspect ratio keep
			// them, and snapping starts from them.
			double dragDeltaVertical = eventArgs.VerticalChange;
			double dragDeltaHorizontal = eventArgs.HorizontalChange;

			var doSnap = designer.SnapActive;

			if (!doSnap)
			{
				// A rotated, aspect-locked item takes the signed delta, and an unrotated item
				// takes the plain mouse delta.
				if (Math.Abs(item.RotationAngle) > 0)

				{
					if (item.AspectRatio != null)
					{
						GetSignedDelta(eventArgs, out dragDeltaHorizontal, out dragDeltaVertical);
					}
				}
				else
				{
					GetDelta(out dragDeltaHorizontal, out dragDeltaVertical);
				}
			}
			else
			{
				// The arguments go vertical first. When no snap happens, the Thumb's changes pass
				// through unchanged.
				GetSnapDelta(designer, item, ref dragDeltaVertical, ref dragDeltaHorizontal);
			}


			// Nothing is resized unless this thumb's item is selected; when it is, every selected
			// resizable item gets the same deltas.
			if (item.IsSelected)
			{
				var selectedDesignerItems = designer.SelectedItems
					.Where(x => x is DesignerItem)
					.Where(x => ActOnItem(x as DesignerItem)).ToList();

				// The limits come from the whole group, so one clamp holds for every item.
				CalculateDragLimits(selectedDesignerItems, out var minLeft, out var minTop, out var minDeltaHorizontal, out var minDeltaVertical);

				foreach (DesignerItem selectedDesignerItem in selectedDesignerItems)
				{
					// These need to be evaluated in the loop for each selectedDesignerItem
					double height = 0.0;
					if (selectedDesignerItem.RenderTransform is RotateTransform transform)
					{
						// Despite its name, height holds the rotation angle in radians, for
						// example π/2 for 90°. It stays 0 when RenderTransform is not a
						// RotateTransform.
						height = transform.Angle * Math.PI / 180.0;
					}

					Point transformOrigin = selectedDesignerItem.RenderTransformOrigin;
					double? deltaVertical = null;
					// From here on, a positive delta shrinks the item and a negative one grows it.
					switch (VerticalAlignment)
					{
						case VerticalAlignment.Top:
							// For example, minTop 10 with a drag of -25 gives -10, so the topmost
							// item stops at Top 0. minDeltaVertical 30 with a drag of 40 gives 30,
							// so the tightest item stops at MinHeight.
							deltaVertical = Math.Min(Math.Max(-minTop, dragDeltaVertical), minDeltaVertical);
							break;

						case VerticalAlignment.Bottom:
							// The value is negated, so a downward drag of 12 becomes -12 and grows
							// the item. Only the minimum-size limit applies at this edge.
							deltaVertical = Math.Min(-dragDeltaVertical, minDeltaVertical);
							break;

						default:
							// Nothing
							break;
					}

					double? deltaHorizontal = null;
					switch (HorizontalAlignment)
					{
						case HorizontalAlignment.Left:
							deltaHorizontal = Math.Min(Math.Max(-minLeft, dragDeltaHorizontal), minDeltaHorizontal);
							break;

						case HorizontalAlignment.Right:
							deltaHorizontal = Math.Min(-dragDeltaHorizontal, minDeltaHorizontal);
							break;

						default:
							// Nothing
							break;
					}

					if (selectedDesignerItem.AspectRatio != null)
					{
						// Afterwards vertical equals horizontal times the ratio whenever either
						// was set.
						CheckAspectRatio(ref deltaHorizontal, ref deltaVertical, selectedDesignerItem.AspectRatio.Value, doSnap);
						if (deltaHorizontal != null && deltaVertical != null)
						{
							// Keep the derived pair inside the edge and minimum-size limits, scaled together.
							double ratio = selectedDesignerItem.AspectRatio.Value;
							// Re-clamps the pair by its horizontal part. For example, ratio 2,
							// horizontal 20, minDeltaHorizontal 50 and minDeltaVertical 30 give
							// min(20, min(50, 15)) = 15, so vertical becomes 30.
							double limitedHorizontal = Math.Min(deltaHorizontal.Value, Math.Min(minDeltaHorizontal, minDeltaVertical / ratio));
							if (HorizontalAlignment == HorizontalAlignment.Left)
							{
								limitedHorizontal = Math.Max(limitedHorizontal, -minLeft);
							}

							if (VerticalAlignment == VerticalAlignment.Top)
							{
								limitedHorizontal = Math.Max(limitedHorizontal, -minTop / ratio);
							}

							// The pair is rewritten only when clamping changed it.
							if (limitedHorizontal != deltaHorizontal.Value)
							{
								deltaHorizontal = limitedHorizontal;
								deltaVertical = limitedHorizontal * ratio;
							}
						}
					}

					switch (VerticalAlignment)
					{
						case VerticalAlignment.Top:
							if (deltaVertical != null)
							{
								var designerItemLeft = Canvas.GetLeft(selectedDesignerItem);
								var designerItemTop = Canvas.GetTop(selectedDesignerItem);
								// Moves along the item's rotated vertical axis. The
								// transformOrigin.Y terms account for RenderTransformOrigin, which
								// is relative and so moves as the height changes. At angle 0 this
								// reduces to Top += d, with Left unchanged.
								Canvas.SetTop(selectedDesignerItem,
									designerItemTop + (deltaVertical.Value * Math.Cos(-height)) +
									(transformOrigin.Y * deltaVertical.Value * (1 - Math.Cos(-height))));
								Canvas.SetLeft(selectedDesignerItem,
									designerItemLeft + (deltaVertical.Value * Math.Sin(-height))
													 - (transformOrigin.Y * deltaVertical.Value *
														Math.Sin(-height)));
								// Height shrinks by d but never below MinHeight. ActualHeight is
								// used, so an item without an explicit Height still resizes.
								var designerItemHeight = Math.Max(selectedDesignerItem.MinHeight,
									selectedDesignerItem.ActualHeight - deltaVertical.Value);
								selectedDesignerItem.Height = designerItemHeight;
							}

							break;

						case VerticalAlignment.Bottom:
							if (deltaVertical != null)
							{
								var designerItemLeft = Canvas.GetLeft(selectedDesignerItem);
								var designerItemTop = Canvas.GetTop(selectedDesignerItem);
								// At angle 0 both correction terms vanish, so only Height changes;
								// for example, d = -12 adds 12.
								Canvas.SetTop(selectedDesignerItem,
									designerItemTop + (transformOrigin.Y * deltaVertical.Value *
													   (1 - Math.Cos(-height))));
								Canvas.SetLeft(selectedDesignerItem,
									designerItemLeft - (deltaVertical.Value * transformOrigin.Y *
														Math.Sin(-height)));
								var designerItemHeight = Math.Max(selectedDesignerItem.MinHeight,
									selectedDesignerItem.ActualHeight - deltaVertical.Value);
								selectedDesignerItem.Height = designerItemHeight;
							}

							break;

						default:
							// Nothing
							break;
					}

					switch (HorizontalAlignment)
					{
						case HorizontalAlignment.Left:
							if (deltaHorizontal != null)
							{
								var designerItemLeft = Canvas.GetLeft(selectedDesignerItem);
								var designerItemTop = Canvas.GetTop(selectedDesignerItem);
								// Mirrors the top edge along the rotated horizontal axis, using
								// the angle rather than its negation. At angle 0 this reduces to
								// Left += d.
								Canvas.SetTop(selectedDesignerItem,
									designerItemTop + (deltaHorizontal.Value * Math.Sin(height)) -
									(transformOrigin.X * deltaHorizontal.Value * Math.Sin(height)));
								Canvas.SetLeft(selectedDesignerItem,
									designerItemLeft + (deltaHorizontal.Value * Math.Cos(height)) +
									(transformOrigin.X * deltaHorizontal.Value * (1 - Math.Cos(height))));
								var designerItemWidth = Math.Max(selectedDesignerItem.MinWidth,
									selectedDesignerItem.ActualWidth - deltaHorizontal.Value);
								selectedDesignerItem.Width = designerItemWidth;
							}

							break;

						case HorizontalAlignment.Right:
							if (deltaHorizontal != null)
							{
								var designerItemLeft = Canvas.GetLeft(selectedDesignerItem);
								var designerItemTop = Canvas.GetTop(selectedDesignerItem);
								Canvas.SetTop(selectedDesignerItem,
									designerItemTop - (transformOrigin.X * deltaHorizontal.Value *
													   Math.Sin(height)));
								Canvas.SetLeft(selectedDesignerItem, designerItemLeft +
																	 (deltaHorizontal.Value * transformOrigin.X *
																	  (1 - Math.Cos(height))));
								var designerItemWidth = Math.Max(selectedDesignerItem.MinWidth,
									selectedDesignerItem.ActualWidth - deltaHorizontal.Value);

								selectedDesignerItem.Width = designerItemWidth;
							}

							break;

						default:
							// Nothing
							break;
					}
				}
			}

			eventArgs.Handled = true;
		}

		// Do nothing if there is no designer or item, or Alt suppresses snapping
		// Track which edge handles we have accounted for
		// Get the original bounds and make a new edges HashSet to track altered edges
		// Adjust the bounds accordingly.
		// Snap the bounds
		// Query the bounds changes and use this to calculate the delta
		private void GetSnapDelta(DesignerCanvas designer, DesignerItem designerItem, ref double verticalChange,
								 ref double horizontalChange)
		{
			if ((null == designer) || (designerItem == null))
			{
				return;
			}

			if (Keyboard.Modifiers == ModifierKeys.Alt)
			{
				return;
			}

			// If the bounds can't be read or are empty, the passed-in changes stay as they are.
			if (!designer.GetDesignerItemMBR(designerItem, out Rect originalBounds))
			{
				return;
			}

			if (originalBounds.IsEmpty)
			{
				return;
			}

			// The set starts empty, so each Add succeeds. It ends with at most one vertical and
			// one horizontal edge, telling SnapMbrToGrid which edges moved.
			var toSnap = originalBounds;
			var edges = new HashSet<SnapEdge>();
			switch (this.VerticalAlignment)
			{
				case VerticalAlignment.Top:
					if (edges.Add(SnapEdge.Top))
					{
						// Changing Y keeps Height, so the candidate rectangle shifts and only its
						// Top is read back.
						toSnap.Y = toSnap.Y + verticalChange;
					}

					break;

				case VerticalAlignment.Bottom:
					if (edges.Add(SnapEdge.Bottom))
					{
						double height = toSnap.Height + verticalChange;
						// A change that would make the height zero or negative leaves the
						// candidate height as it was.
						if (WpfHelper.DoublesGt(height, 0d, double.Epsilon))
						{
							toSnap.Height = height;
						}
					}

					break;

				default:
					// Do nothing
					break;
			}

			switch (this.HorizontalAlignment)
			{
				case HorizontalAlignment.Left:
					if (edges.Add(SnapEdge.Left))
					{
						toSnap.X = toSnap.X + horizontalChange;
					}

					break;

				case HorizontalAlignment.Right:
					if (edges.Add(SnapEdge.Right))
					{
						double width = toSnap.Width + horizontalChange;
						if (WpfHelper.DoublesGt(width, 0d, double.Epsilon))
						{
							toSnap.Width = width;
						}
					}

					break;

				default:
					// Do nothing
					break;
			}

			var snaps = new List<Guideline>();
			// Only on a successful snap are guides shown and each moved edge's change replaced by
			// its offset from the original edge. For example, Bottom 200 snapped to 210 gives 10.
			if (designer.SnapMbrToGrid(ref toSnap, SnapAction.Resize, snaps, edges) == true)
			{
				designer.DisplaySmartGuides(snaps);
				foreach (SnapEdge edge in edges)
				{
					switch (edge)
					{
						case SnapEdge.Bottom:
							{
								verticalChange = toSnap.Bottom - originalBounds.Bottom;
								break;
							}

						case SnapEdge.Top:
							{
								verticalChange = toSnap.Top - originalBounds.Top;
								break;
							}

						case SnapEdge.Left:
							{
								horizontalChange = toSnap.Left - originalBounds.Left;
								break;
							}

						case SnapEdge.Right:
							{
								horizontalChange = toSnap.Right - originalBounds.Right;
								break;
							}
					}
				}
			}
		}

		/// <summary>
		/// Finds the smallest Left and Top and the smallest slack above MinWidth and MinHeight. For
		/// example, heights 100 and 60 with minimums 20 and 40 give minDeltaVertical 20. A NaN
		/// coordinate sets its running value to 0.
		/// </summary>
		private static void CalculateDragLimits(IEnumerable<ISelectable> selectedDesignerItems,
										 out double minLeft,
										 out double minTop,
										 out double minDeltaHorizontal,
										 out double minDeltaVertical)
		{
			minLeft = double.MaxValue;
			minTop = double.MaxValue;
			minDeltaHorizontal = double.MaxValue;
			minDeltaVertical = double.MaxValue;
			foreach (DesignerItem item in selectedDesignerItems)
			{
				var left = Canvas.GetLeft(item);
				var top = Canvas.GetTop(item);

				minLeft = double.IsNaN(left) ? 0 : Math.Min(left, minLeft);
				minTop = double.IsNaN(top) ? 0 : Math.Min(top, minTop);

				minDeltaVertical = Math.Min(minDeltaVertical, item.ActualHeight - item.MinHeight);
				minDeltaHorizontal = Math.Min(minDeltaHorizontal, item.ActualWidth - item.MinWidth);
			}
		}

		/// <summary>
		/// Picks a leading axis and derives the other as vertical = horizontal × ratio. For
		/// example, ratio 0.5, horizontal 10 and vertical 3 give vertical 5. With both null,
		/// nothing changes.
		/// </summary>
		private void CheckAspectRatio(ref double? dragDeltaHorizontal, ref double? dragDeltaVertical, double aspectRatio, Boolean bSnapActive)
		{
			double? chosenChange = null;
			var verticalUsed = false;

			if (dragDeltaVertical != null && dragDeltaHorizontal != null)
			{
				if (bSnapActive == true)
				{
					// While snapping, the leader is chosen once per drag by the larger magnitude,
					// with ties going to horizontal.
					if (_snapHorizontalOnly == null)
					{
						_snapHorizontalOnly = Math.Abs(dragDeltaHorizontal.Value) >= Math.Abs(dragDeltaVertical.Value);
					}

					if (_snapHorizontalOnly.Value)
					{
						chosenChange = dragDeltaHorizontal;
					}
					else
					{
						chosenChange = dragDeltaVertical;
						verticalUsed = true;
					}
				}
				else
				{
					// Without snapping, the leader is chosen again on every call, and ties still
					// go to horizontal.
					if (Math.Abs(dragDeltaVertical.Value) > Math.Abs(dragDeltaHorizontal.Value))
					{
						chosenChange = dragDeltaVertical;
						verticalUsed = true;
					}
					else
					{
						chosenChange = dragDeltaHorizontal;
					}
				}
			}
			else if (dragDeltaVertical != null)
			{
				chosenChange = dragDeltaVertical;
				verticalUsed = true;
			}
			else if (dragDeltaHorizontal != null)
			{
				chosenChange = dragDeltaHorizontal;
			}

			if (chosenChange != null)
			{
				if (verticalUsed)
				{
					dragDeltaVertical = chosenChange;
					dragDeltaHorizontal = chosenChange / aspectRatio;
				}
				else
				{
					dragDeltaVertical = chosenChange * aspectRatio;
					dragDeltaHorizontal = chosenChange;
				}
			}
		}
	}
}
