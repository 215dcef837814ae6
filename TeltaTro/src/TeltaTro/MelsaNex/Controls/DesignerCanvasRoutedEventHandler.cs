namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Routed event handler for DesignerCanvasEvents
    /// </summary>
    public delegate void DesignerCanvasRoutedEventHandler(object sender, DesignerCanvasEventArgs e);
}
