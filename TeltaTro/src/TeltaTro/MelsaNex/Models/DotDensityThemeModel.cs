/*
 * Settings for a dot-density theme, tagged ThemeType.DotDensity, with dot shape method, color,
 * size and value per dot.
 */
using TeltaTro.MelsaNex.Dialogs;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Models
{
	public class DotDensityThemeModel : ThemeModelBase
	{
		/// <summary>
		/// Dots start black, and the constructor sets the method to circles.
		/// </summary>
		private Color _dotColor = Colors.Black;

		public DotDensityThemeModel() : base(ThemeType.DotDensity)
		{
			Method = ThemeDotDensityMethod.Circle;
		}

		public ThemeDotDensityMethod Method { get; set; }

		public Color DotColor
		{
			get => _dotColor;
			set => _dotColor = value;
		}

		public short Size { get; set; }

		public double ValuePerDot { get; set; }
	}
}
