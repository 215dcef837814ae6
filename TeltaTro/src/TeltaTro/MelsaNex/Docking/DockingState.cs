/*
 * Holds a docking window's layout state: whether it floats, its floating rectangle, and its docked
 * side, pin flag and size. Constructing a DockWindowState creates both sub-states with default
 * values, so each one is present whatever Floating says.
 */
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Windows.Interop;
using XtremeDockingPane;
using System.Windows.Controls;
using TeltaTro.MelsaNex.NativeInterop;

namespace TeltaTro.MelsaNex.Docking
{
    internal class FloatingState
    {
        public RECT Rect;
        public FloatingState()
        {
            // By default the rectangle is 450 by 350 with its top-left corner at (100, 100), which
            // puts right at 550 and bottom at 450.
            Rect.left = 100;
            Rect.top = 100;
            Rect.right = Rect.left + 450;
            Rect.bottom = Rect.top + 350;
        }
    }

    internal class DockedState
    {
        public DockingDirection Position;
        public bool Pinned;
        public int CX;
        public int CY;
        public DockedState()
        {
            Position = DockingDirection.DockLeftOf;
            Pinned = true;
            CX = 400;
            CY = 300;
        }
    }

    internal class DockWindowState
    {
        /// <summary>
        /// Not set in the constructor, so it defaults to false and a new state starts out docked.
        /// </summary>
        public bool Floating;
        public FloatingState FloatState;
        public DockedState DockState;

        public DockWindowState()
        {
            FloatState = new FloatingState();
            DockState = new DockedState();
        }
    }
}
