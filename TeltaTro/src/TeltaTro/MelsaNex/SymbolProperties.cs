namespace TeltaTro.MelsaNex
{
    /// <summary>
    /// A symbol style (shape, size, color, font) as the host's symbol pickers and MRU list hand it over. It appears only in the signatures
    /// of the host's controller interfaces; the host fills it.
    /// </summary>
    public class SymbolProperties
    {
    }
}
