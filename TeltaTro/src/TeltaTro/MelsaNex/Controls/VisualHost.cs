/*
 * Hosts the assigned Visual as its single visual child, and reports no children when none is set.
 */
using System.Windows;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
	public class VisualHost : UIElement
	{
		public Visual Visual { get; set; }

		protected override int VisualChildrenCount => (Visual == null) ? 0 : 1;

		protected override Visual GetVisualChild(int index)
		{
			return Visual;
		}
	}
}
