/*
 * Carries the data of routed events raised on a designer canvas. The base type tags each event
 * with a kind and, depending on the constructor, a clicked point or a zoom rectangle. Two
 * subclasses record an item's old and new position, and for resizes also its old and new size.
 * Each subclass takes the item from the event source and sets its own event kind, so a handler can
 * switch on EventType before casting the args.
 */
using System.Windows;

namespace TeltaTro.MelsaNex.Controls
{
	public partial class DesignerCanvasEventArgs : RoutedEventArgs
	{
		public DesignerCanvasEventType EventType { get; set; }
		public Point ClickedPoint { get; set; }
		public Rect ZoomRect { get; set; }
		public DesignerCanvasPropertyChangingType PropertyChangingType { get; set; }
		/// <summary>
		/// This constructor and the source-only one mark the kind as Any. The other constructors
		/// leave every value they don't take at its struct default; for example, ClickedPoint stays
		/// (0,0) when a zoom rectangle is given.
		/// </summary>
		public DesignerCanvasEventArgs()
		{
			EventType = DesignerCanvasEventType.Any;
		}
		public DesignerCanvasEventArgs(RoutedEvent routedEvent, object source, DesignerCanvasEventType eventType, Rect rect)
			: base(routedEvent, source)
		{
			ZoomRect = rect;
			EventType = eventType;
		}

		public DesignerCanvasEventArgs(RoutedEvent routedEvent, object source, DesignerCanvasEventType eventType, Point clickedPoint)
			: base(routedEvent, source)
		{
			ClickedPoint = clickedPoint;
			EventType = eventType;
		}

		public DesignerCanvasEventArgs(RoutedEvent routedEvent, object source, DesignerCanvasEventType eventType)
			: base(routedEvent, source)
		{
			EventType = eventType;
		}

		public DesignerCanvasEventArgs(RoutedEvent routedEvent, object source)
			: base(routedEvent, source)
		{
			EventType = DesignerCanvasEventType.Any;
		}
	}

	public class DesignerItemMovedEventArgs : DesignerCanvasEventArgs
	{
		public DesignerItem Item { get; private set; }
		public Point OldPosition { get; private set; }
		public Point NewPosition { get; private set; }
		/// <summary>
		/// The kind is set after the base constructor, which has already set it to Any, so
		/// DesignerItemMoved is the final value.
		/// </summary>
		public DesignerItemMovedEventArgs(RoutedEvent routedEvent, object source, Point oldPosition, Point newPosition)
			: base(routedEvent, source)
		{
			// The cast uses as, so Item is null whenever the source is not a DesignerItem;
			// handlers must check for that.
			this.Item = source as DesignerItem;
			this.OldPosition = oldPosition;
			this.NewPosition = newPosition;
			this.EventType = DesignerCanvasEventType.DesignerItemMoved;
		}
	}
	public class DesignerItemResizedEventArgs : DesignerCanvasEventArgs
	{
		public DesignerItem Item { get; private set; }
		public Size OldSize { get; private set; }
		public Size NewSize { get; private set; }

		public Point OldPosition { get; private set; }
		public Point NewPosition { get; private set; }

		/// <summary>
		/// Both sizes and positions are kept, so a handler sees any change of origin as well as of
		/// extent; the kind is set last, replacing Any.
		/// </summary>
		public DesignerItemResizedEventArgs(RoutedEvent routedEvent, object source, Size oldSize, Size newSize, Point oldPosition, Point newPosition)
			: base(routedEvent, source)
		{
			this.Item = source as DesignerItem;

			this.OldSize = oldSize;
			this.NewSize = newSize;

			this.OldPosition = oldPosition;
			this.NewPosition = newPosition;
			this.EventType = DesignerCanvasEventType.DesignerItemResized;
		}
	}
}
