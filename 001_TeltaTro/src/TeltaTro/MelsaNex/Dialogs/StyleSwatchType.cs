namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The kind of style a swatch shows; passed to the style pickers as an int.
    /// </summary>
    public enum StyleSwatchType
    {
        SymbolSwatch,
        RegionSwatch,
        LineSwatch,
        TextSwatch
    }
}
