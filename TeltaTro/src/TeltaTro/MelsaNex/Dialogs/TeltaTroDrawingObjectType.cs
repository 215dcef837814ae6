namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The kinds of map objects a layer holds; a layer's predominant kind picks its style swatch.
    /// </summary>
    public enum TeltaTroDrawingObjectType
    {
        SymbolObj,
        LineObj,
        RegionObj,
        MiscObj
    }
}
