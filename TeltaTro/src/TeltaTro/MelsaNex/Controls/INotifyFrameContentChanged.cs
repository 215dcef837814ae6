namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Notifies listeners that the content of a frame has changed.
    /// </summary>
    public interface INotifyFrameContentChanged
    {
        /// <summary>
        /// Raised when the frame content changes so hosts can refresh.
        /// </summary>
        event FrameContentChangedEventHandler FrameContentChanged;
    }
}
