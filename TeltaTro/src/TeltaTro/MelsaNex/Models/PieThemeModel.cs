/*
 * Settings for a pie-chart theme, tagged ThemeType.Pies: maximum size and its value, units, start
 * angle, graduation, half-pie form and orientation.
 */
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Models
{
	public class PieThemeModel : ThemeModelBase
	{
		public double MaxSize { get; set; }

		public short DimUnits { get; set; }

		public double ValueAtMaxSize { get; set; }

		public int IsGraduationMethod { get; set; }

		public short StartAngle { get; set; }

		public int GraduationMethod { get; set; }

		public bool IsHalfPie { get; set; }

		public short CurrentUnit { get; set; }

		public ThemeObjOrientation Orientation { get; set; }

		public PieThemeModel() : base(ThemeType.Pies) { }

	}
}
