namespace XtremeDockingPane
{
    /// <summary>
    /// Where a pane docks, as the host's docking panes take it. Only the member the saved docking
    /// state uses.
    /// </summary>
    public enum DockingDirection
    {
        DockLeftOf
    }
}
