namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// A table that can be added to a map as a layer.
    /// </summary>
    public class TableDefinition
    {
        /// <summary>
        /// The table's name; the add-layer list shows it (DisplayMember "Name").
        /// </summary>
        public string Name { get; set; }
    }
}
