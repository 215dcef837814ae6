/*
 * Three placements with implicit values, making Repeat zero and the default.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum DecorationPlacement
    {
        Repeat,
        Start,
        End
    }
}
