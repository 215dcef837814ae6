/*
 * Horizontal alignment with fixed values Left 0, Center 1 and Right 2.
 */
namespace TeltaTro.MelsaNex.Models
{
    public enum HorizontalAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
