/*
 * Label sides valued Top 0, Left 1, Right 2 and Bottom 3.
 */
namespace TeltaTro.MelsaNex.Models
{
    public enum LabelSides
    {
        Top = 0,
        Left = 1,
        Right = 2,
        Bottom = 3,
    }
}
