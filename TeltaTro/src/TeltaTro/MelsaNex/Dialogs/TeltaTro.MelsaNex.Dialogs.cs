/*
 * Lets WPF windows drop their title-bar icon and be shown modally over a native parent handle,
 * through user32 calls. RemoveIcon changes the extended style, clears both icons, then forces the
 * frame to redraw. ShowModal sets a native owner and disables it for as long as the dialog blocks.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Win32 utility function wrappers.
    /// </summary>
    public static class Win32Helper
    {
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;
        public const int WS_MINIMIZEBOX = 0x00020000;
        public const int WS_MAXIMIZEBOX = 0x00010000;
        public const int WS_EX_DLGMODALFRAME = 0x0001;
        /// <summary>
        /// These flags are combined in RemoveIcon so that only the frame is recalculated, while
        /// position, size and z-order stay as they are.
        /// </summary>
        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int SWP_NOZORDER = 0x0004;
        public const int SWP_FRAMECHANGED = 0x0020;
        /// <summary>
        /// The wParam picks the small or big icon slot, and a zero lParam clears that slot.
        /// </summary>
        public const uint WM_SETICON = 0x0080;
        public const int ICON_SMALL = 0;
        public const int ICON_BIG = 1;

        [DllImport("user32.dll", SetLastError = false)]
        public static extern Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, Int32 dwNewLong);

        [DllImport("user32.dll", SetLastError = false)]
        public static extern Int32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

        [DllImport("user32.dll", SetLastError = false)]
        public static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, Int32 x, Int32 y, Int32 width, Int32 height, UInt32 flags);

        [DllImport("user32.dll", SetLastError = false)]
        public static extern IntPtr SendMessage(IntPtr hwnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32", SetLastError = false)]
        static extern bool EnableWindow(IntPtr hwnd, bool bEnable);

        /// <summary>
        /// Removes icon from window.
        /// This has to run on window_loaded.
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            // Handle stays zero until the window's native source exists, which is why this has to
            // wait for Loaded.
            IntPtr handle = new WindowInteropHelper(window).Handle;
            int exStyle = GetWindowLong(handle, GWL_EXSTYLE);
            // The OR keeps the existing extended style bits and adds only the modal frame flag.
            SetWindowLong(handle, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);
            SendMessage(handle, WM_SETICON, (IntPtr)ICON_SMALL, IntPtr.Zero);
            SendMessage(handle, WM_SETICON, (IntPtr)ICON_BIG, IntPtr.Zero);
            // Style changes are applied only once SWP_FRAMECHANGED is sent. The zero coordinates
            // are ignored because of NOSIZE and NOMOVE.
            SetWindowPos(handle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }

        /// <summary>
        /// Works around issue with ShowDialog not making owner window modal.
        /// </summary>
        public static void ShowModal(IntPtr hwndParent, Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            // The native owner keeps the dialog above the parent handle.
            interopHelper.Owner = hwndParent;
            // ShowDialog blocks until the dialog closes, so the parent stays disabled for that
            // whole time and is re-enabled afterward.
            EnableWindow(hwndParent, false);
            window.ShowDialog();
            EnableWindow(hwndParent, true);
        }
    }
}
