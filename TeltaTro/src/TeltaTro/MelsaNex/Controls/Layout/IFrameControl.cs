/*
 * Declares what a layout frame's hosting control exposes: setup from an ILayoutController with a
 * starting width and height, resizing, property-change notification, MapBasic output and cleanup.
 */
using System.ComponentModel;
using TeltaTro.MelsaNex.Controllers;

namespace TeltaTro.MelsaNex.Controls.Layout
{
    /// <summary>
    /// Interface to the control hosting a layout frame
    /// </summary>
    internal interface IFrameControl
    {
        void CleanupUnmanaged();
        ILayoutController Controller { get; }
        void Dispose();
        double FrameHeight { get; }
        double FrameWidth { get; }
        string GetMbString(LayoutFrameProperties layoutFrameProperties);
        void InitializeFrame(ILayoutController controller, double width, double height);
        event PropertyChangedEventHandler PropertyChanged;
        void Resize(double width, double height);
    }
}
