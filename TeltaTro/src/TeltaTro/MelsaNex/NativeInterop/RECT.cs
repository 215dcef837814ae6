/*
 * Win32 RECT layout for native calls: four sequential ints, so their order must stay left, top,
 * right, bottom.
 */
using System.Runtime.InteropServices;

namespace TeltaTro.MelsaNex.NativeInterop
{
    /// <summary>
    /// The Win32 RECT structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
