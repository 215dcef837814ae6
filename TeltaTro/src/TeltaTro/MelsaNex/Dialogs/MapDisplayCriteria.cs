namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Enumeration for the different states of the Show Layer in Each Map Basis
    /// UI element..
    /// </summary>
    public enum MapDisplayCriteria
    {
        /// <summary>
        /// How maps that are not active are shown in the layer list.
        /// </summary>
        ShowAll = 0,
        HideInactiveMaps =1,
        CollapseInactiveMaps =2
    }

}
