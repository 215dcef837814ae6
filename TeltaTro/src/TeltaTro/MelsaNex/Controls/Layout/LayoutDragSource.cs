namespace TeltaTro.MelsaNex.Controls.Layout
{
    /// <summary>
    /// Where an item dragged onto a layout comes from
    /// </summary>
    public enum LayoutDragSource
    {
        /// <summary>
        /// NotSupported is -1, so a zero value still means a valid workspace source.
        /// </summary>
        NotSupported = -1,
        TeltaTroWindowWorkspace = 0,
        TableList = 1,
        LayerControl = 2,
        TeltaTroWindowWorkspaceU = 3,
    }
}
