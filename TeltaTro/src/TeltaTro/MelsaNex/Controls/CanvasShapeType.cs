/*
 * Shape kinds with explicit, gapped values; None is zero and therefore the default.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum CanvasShapeType
    {
        None = 0,
        Line = 2,
        Polyline = 4,
        Polygon = 5,
        Rectangle = 7,
        RoundRect = 8,
        Ellipse = 9
    }
}
