namespace TeltaTro.MelsaNex.Controls
{
    public delegate void FrameContentChangedEventHandler(object sender, FrameContentChangedEventArgs args);

    /// <summary>
    /// Whether the frame content was edited or cleared, or only needs to be redrawn.
    /// </summary>
    public enum FrameContentChangedEventType
    {
        ContentEdited,
        ContentCleared,
        InvalidateVisual
    }
}
