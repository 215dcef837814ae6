/*
 * Border settings with defaults of a 1-pixel black border and style number 2; the CanApply flags
 * start false.
 */
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Models
{
	public class StyleAttributes
	{
		public bool IsBorderWidthInPixels { get; set; } = true;

		public double BorderWidth { get; set; } = 1;

		public short BorderStyleNum { get; set; } = 2;

		public Color BorderColor { get; set; } = Colors.Black;

		public bool CanApplyBorderWidth { get; set; }

		public bool CanApplyBorderStyle { get; set; }

		public bool CanApplyBorderColor { get; set; }
	}
}
