/*
 * Settings for a ranged theme: range count, rounding text, distribution method and whether the
 * layer style is replaced.
 */
using TeltaTro.MelsaNex.Dialogs;


namespace TeltaTro.MelsaNex.Models
{
	public class RangeThemeModel : ThemeModelBase
	{
		public int Ranges { get; set; }
		public string RoundBy { get; set; }

		public bool ReplaceLayerStyle { get; set; }

		public RangeDistributionMethod RangeDistributionMethodType { get; set; }

		public RangeThemeModel() : base(ThemeType.Ranges) { }
	}
}
