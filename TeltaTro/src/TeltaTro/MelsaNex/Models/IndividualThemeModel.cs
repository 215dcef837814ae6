/*
 * Settings for an individual-value theme, tagged ThemeType.Unique.
 */
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Models
{
	public class IndividualThemeModel : ThemeModelBase
	{
		public IndividualThemeModel() : base(ThemeType.Unique) { }

		public bool ReplaceLayerStyle { get; set; }
	}
}
