/*
 * Declares gdi32's DeleteObject, which releases a GDI object handle such as a bitmap and returns
 * false on failure.
 */
using System;
using System.Runtime.InteropServices;

namespace TeltaTro.MelsaNex.NativeInterop
{
    /// <summary>
    /// Win32 functions called through P/Invoke.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("gdi32.dll", SetLastError = false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
