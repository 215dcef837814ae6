/*
 * Settings for a graduated-symbol theme: symbol size, maximum size value, vary-by method and
 * whether negative values get a symbol.
 */
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Models
{
	public class GraduatedSymbolThemeModel : ThemeModelBase
	{
		public bool ShowNegativeValueSymbol { get; set; }

		public ushort SymbolSize { get; set; }

		public double SymbolMaxSizeValue { get; set; }

		public GraduatedMethodVaryBy Method { get; set; }

		public GraduatedSymbolThemeModel() : base(ThemeType.Graduated) { }
	}
}
