namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// A table that can be added to a map as a layer.
    /// </summary>
    public class TableDefinition
    {
    }
}
