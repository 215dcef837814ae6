using System;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Tells a frame's DesignerItem what happened to the frame content.
    /// </summary>
    public class FrameContentChangedEventArgs : EventArgs
    {
        public FrameContentChangedEventArgs(FrameContentChangedEventType eventType)
        {
            EventType = eventType;
        }

        public FrameContentChangedEventType EventType { get; }
    }
}
