/*
 * Holds a dragged item as XAML text, with an optional desired size.
 */
using System.Windows;

namespace TeltaTro.MelsaNex.Controls
{
	class DragObject
	{
		public string Xaml { get; set; }
		public Size? DesiredSize { get; set; }
	}
}
