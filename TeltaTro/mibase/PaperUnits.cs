namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// Units of length on paper (layout) or screen.
    /// </summary>
    public enum PaperUnits
    {
        Inches,
        Centimeters,
        Millimeters,
        Points,
        Picas
    }
}
