/*
 * Extends IFrame with a window handle, an Active flag, content invalidation, window removal and
 * two events. Activating uses the delegate declared here, and Activated uses a plain EventHandler.
 */
#region

using System;
using System.Windows;
using System.Windows.Media.Animation;

#endregion

namespace TeltaTro.MelsaNex.Controls
{
    public delegate void FrameActivatingEventHandler(object sender, FrameActivatingEventArgs e);

    public interface IActivatableFrame : IFrame
    {
        event FrameActivatingEventHandler Activating;
        event EventHandler                Activated;

        IntPtr FrameWin { get; }
        bool Active { get; set; }
        void InvalidateContent();
        bool RemoveFrameWindow(IntPtr frameWin);
    }
}
