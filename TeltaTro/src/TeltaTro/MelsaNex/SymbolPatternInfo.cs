namespace TeltaTro.MelsaNex
{
    /// <summary>
    /// The pattern of a symbol that the host draws a preview of. It appears only in the signatures
    /// of the host's controller interfaces; the host fills it.
    /// </summary>
    public class SymbolPatternInfo
    {
    }
}
