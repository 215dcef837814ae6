/*
 * Lists shape drawing modes, with None at 0 and two drawing kinds after it.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum ShapeDrawOptions
    {
        None = 0,
        DrawPolylineOrPolygon = 1,
        DrawLine = 2,
    }
}
