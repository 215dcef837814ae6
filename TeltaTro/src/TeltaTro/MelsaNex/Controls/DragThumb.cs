using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// The drag thumb.
	/// </summary>
	public class DragThumb : Thumb
	{
		/// <summary>
		/// The starting point.
		/// </summary>
		private Point _startPoint;

		/// <summary>
		/// The initial mbr.
		/// </summary>
		private Rect _initialMbr;

		/// <summary>
		/// The initial position collection.
		/// </summary>
		private readonly Dictionary<int, Point> _initialPositionCollection = new Dictionary<int, Point>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DragThumb" /> class.
		/// </summary>
		public DragThumb()
		{
			DragStarted += DragThumbDragStarted;
			DragDelta += DragThumbDragDelta;
			DragCompleted += DragThumbDragCompleted;
		}

		/// <summary>
		/// Drags the thumb drag started.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DragStartedEventArgs"/> instance containing the event data.</param>
		private void DragThumbDragStarted(object sender, DragStartedEventArgs e)
		{
			DesignerItem item;
			DesignerCanvas designer;
			if (!GetCurrentContext(out item, out designer))
			{
				return;
			}

			item.OnDragThumbStarted(sender, e);

			_startPoint = Mouse.GetPosition(designer);

			// Only DesignerItem entries are kept. DragDelta filters the same way, so list indexes
			// line up between the two handlers.
			IList<ISelectable> selectedDesignerItems = designer.SelectedItems.Where(x => x is DesignerItem).ToList();
			for (var index = 0; index < selectedDesignerItems.Count; index++)
			{
				var selectedDesignerItem = selectedDesignerItems[index] as DesignerItem;
				if (selectedDesignerItem == null || !selectedDesignerItem.IsSelected)
				{
					continue;
				}

				// Keyed by position in the filtered selection, not by item. Entries are
				// overwritten on each drag, never removed.
				_initialPositionCollection[index] = new Point(Canvas.GetLeft(selectedDesignerItem), Canvas.GetTop(selectedDesignerItem));
			}

			// The MBR is captured only while snapping is on. Otherwise the value from an earlier
			// drag stays in the field.
			if (designer.SnapActive && designer.GetDesignerItemMBR(item, out Rect mbr))
			{
				_initialMbr = mbr;
			}
		}

		/// <summary>
		/// Gets the current context.
		/// </summary>
		/// <param name="designerItem">The designer item.</param>
		/// <param name="designerCanvas">The designer canvas.</param>
		/// <returns>
		/// <c>true</c> if a selected designer item on a designer canvas was found, <c>false</c> otherwise.
		/// </returns>
		private bool GetCurrentContext(out DesignerItem designerItem, out DesignerCanvas designerCanvas)
		{
			designerItem = DataContext as DesignerItem;
			designerCanvas = null;
			if (designerItem == null)
			{
				return false;
			}

			if (!designerItem.IsSelected)
			{
				return false;
			}

			designerCanvas = VisualTreeHelper.GetParent(designerItem) as DesignerCanvas;
			return designerCanvas != null;
		}

		/// <summary>
		/// Drags the thumb drag completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="dragCompletedEventArgs">The <see cref="DragCompletedEventArgs" /> instance containing the event data.</param>
		private void DragThumbDragCompleted(object sender, DragCompletedEventArgs dragCompletedEventArgs)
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
		/// Drags the thumb drag delta.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
		private void DragThumbDragDelta(object sender, DragDeltaEventArgs e)
		{
			DesignerItem item;
			DesignerCanvas designer;
			if (!GetCurrentContext(out item, out designer))
			{
				return;
			}

			designer.RemoveSmartGuides();

			// Measured from the drag start, not from the last event. Each item is placed at its
			// initial position plus this delta, so errors never accumulate.
			var delta = Point.Subtract(Mouse.GetPosition(designer), _startPoint);

			// To support multiple DesignerItems, multi-select and group move
			var selectedDesignerItems = designer.SelectedItems
				.Where(x => x is DesignerItem).ToList();

			// Don't transition ANY of the elements into the void
			for (var i = 0; i < selectedDesignerItems.Count; i++)
			{
				// Any item that would cross MinCanvasCoord cancels the whole event, so the group
				// never moves apart.
				if (!_initialPositionCollection.TryGetValue(i, out Point itemPosition))
				{
					continue;
				}

				var left = itemPosition.X + delta.X;
				var top = itemPosition.Y + delta.Y;

				if ((left < designer.MinCanvasCoord.X)
					|| (top < designer.MinCanvasCoord.Y))
				{
					return;
				}
			}

			// The item under this thumb is moved first, with snapping. Its real displacement is
			// then applied to the rest of the selection.
			for (var index = 0; index < selectedDesignerItems.Count; index++)
			{
				var selectedDesignerItem = selectedDesignerItems[index] as DesignerItem;
				if (selectedDesignerItem == null || selectedDesignerItem != item)
				{
					continue;
				}
				GetInitialPosition(selectedDesignerItem, index, out var initialLeft, out var initialTop);

				// Only Alt on its own suspends snapping. Alt combined with another modifier still
				// snaps.
				if (designer.SnapActive && Keyboard.Modifiers != ModifierKeys.Alt)
				{
					var mbr = _initialMbr;
					if (!mbr.IsEmpty)
					{
						mbr.X += delta.X;
						mbr.Y += delta.Y;
						var snapMbr = mbr;
						var snaps = new List<Guideline>();
						if (designer.SnapMbrToGrid(ref snapMbr, SnapAction.Move, snaps, null))
						{
							designer.DisplaySmartGuides(snaps);
						}

						// Add the snap correction to the delta. Example: the moved MBR left is 100
						// and it snaps to 104, so delta.X grows by 4.
						delta.X += snapMbr.Left - mbr.Left;
						delta.Y += snapMbr.Top - mbr.Top;
					}
				}

				MoveItem(selectedDesignerItem, initialLeft, initialTop, delta);

				// Re-read the offset that was actually applied, so the other items move by the
				// same snapped amount.
				delta.X = (Canvas.GetLeft(selectedDesignerItem) - initialLeft);
				delta.Y = (Canvas.GetTop(selectedDesignerItem) - initialTop);

				break;
			}

			// Other selected items follow with the same delta and are not snapped on their own.
			for (var index = 0; index < selectedDesignerItems.Count; index++)
			{
				var selectedDesignerItem = selectedDesignerItems[index] as DesignerItem;
				if (selectedDesignerItem != null && selectedDesignerItem != item)
				{
					GetInitialPosition(selectedDesignerItem, index, out var initialLeft, out var initialTop);
					MoveItem(selectedDesignerItem, initialLeft, initialTop, delta);
				}
			}

			designer.InvalidateMeasure();
			e.Handled = true;
		}
		private static void MoveItem(UIElement item, double left, double top, Vector deltaVector)
		{
			if (item == null)
			{
				return;
			}

			Canvas.SetLeft(item, left + deltaVector.X);
			Canvas.SetTop(item, top + deltaVector.Y);
		}

		/// <summary>
		/// Gets the initial position.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="key">The key.</param>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		private void GetInitialPosition(UIElement item, int key, out double left, out double top)
		{
			// Falls back to the current Canvas position when nothing was recorded for the key. An
			// unset (NaN) Left or Top counts as 0.
			left = 0;
			top = 0;
			if (item == null)
			{
				return;
			}

			left = Canvas.GetLeft(item);
			top = Canvas.GetTop(item);
			if (_initialPositionCollection.TryGetValue(key, out Point initials))
			{
				left = initials.X;
				top = initials.Y;
			}

			if (double.IsNaN(left))
			{
				left = 0;
			}

			if (double.IsNaN(top))
			{
				top = 0;
			}
		}
	}
}
