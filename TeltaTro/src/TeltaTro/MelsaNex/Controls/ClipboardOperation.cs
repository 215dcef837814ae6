/*
 * Three clipboard actions; Cut is zero, so it is the default value.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum ClipboardOperation
    {
        Cut,
        Copy,
        Paste
    }
}
