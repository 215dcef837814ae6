namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Enumeration for what tab is currently displayed in the Layer properties dialog.
    /// </summary>
    public enum LayerPropTab
    {
        /// <summary>
        /// DefaultTab is -1, so zero stands for the layer display tab.
        /// </summary>
        DefaultTab = -1,
        LayerDisplay =0,
        LabelDisplay = 1,
        LabelingRules = 2
    }
}
