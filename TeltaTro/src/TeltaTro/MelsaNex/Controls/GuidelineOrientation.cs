/*
 * Unknown is -1, so a default or zeroed value reads as Horizontal, not Unknown.
 */
using System.Windows;

namespace TeltaTro.MelsaNex.Controls
{
    public enum GuidelineOrientation
    {
        Unknown = -1,
        Horizontal = 0,
        Vertical = 1,
    }
}
