namespace TeltaTro.MelsaNex
{
    /// <summary>
    /// One entry of one of the host's own context menus. It appears only in the signatures
    /// of the host's controller interfaces; the host fills it.
    /// </summary>
    public struct ContextMenuStruct
    {
    }
}
