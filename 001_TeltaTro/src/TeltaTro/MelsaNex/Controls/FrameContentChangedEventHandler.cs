namespace TeltaTro.MelsaNex.Controls
{
    public delegate void FrameContentChangedEventHandler(object sender, FrameContentChangedEventArgs args);

    /// <summary>
    /// Whether the frame content was edited or cleared.
    /// </summary>
    public enum FrameContentChangedEventType
    {
        ContentEdited,
        ContentCleared
    }
}
