/*
 * Settings for a bar-chart theme, tagged ThemeType.Bars: the graduation method and what it varies
 * by, bar width and height, stacking, unit, orientation and AtValue.
 */
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Models
{
	public class BarThemeModel : ThemeModelBase
	{
		public BarThemeModel() : base(ThemeType.Bars) { }

		public GraduatedMethod GraduationMethod { get; set; }

		public GraduatedMethodVaryBy MethodVaryBy { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public bool IsStacked { get; set; }

		public short CurrentUnit { get; set; }

		public ThemeObjOrientation Orientation { get; set; }

		public double AtValue { get; set; }
	}
}
