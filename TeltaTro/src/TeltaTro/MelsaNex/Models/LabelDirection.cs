/*
 * Label direction, where Horizontal is 0 and FollowTheLine is 1.
 */
namespace TeltaTro.MelsaNex.Models
{
    public enum LabelDirection
    {
        Horizontal = 0,
        FollowTheLine = 1,
    }
}
