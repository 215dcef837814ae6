using System.Windows.Input;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The keyboard modifiers that drag, drop and selection look at, and the drag cursors. The host
    /// assigns its own cursors; while one is null the system cursor stays.
    /// </summary>
    public static class InputUtility
    {
        public static bool IsCtrlPressed
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control; }
        }

        public static bool IsShiftPressed
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift; }
        }

        public static bool IsAltPressed
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt; }
        }

        /// <summary>
        /// True when Shift is the only modifier down.
        /// </summary>
        public static bool IsShiftOnlyPressed
        {
            get { return Keyboard.Modifiers == ModifierKeys.Shift; }
        }

        public static Cursor DragSingleMoveCursor { get; set; }

        public static Cursor DragMultiMoveCursor { get; set; }

        public static Cursor DragCopyCursor { get; set; }

        public static Cursor DragNoneCursor { get; set; }

        public static Cursor RotateCursor { get; set; }
    }
}
