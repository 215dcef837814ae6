/*
 * Vertical alignment valued Above 0, Center 1 and Below 2.
 */
namespace TeltaTro.MelsaNex.Models
{
    public enum VerticalAlignment
    {
        Above = 0,
        Center = 1,
        Below = 2,
    }
}
