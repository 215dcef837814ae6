namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Where a line's start point lies relative to its end point (LineCanvasShape.GetStartPointQuadrant).
    /// </summary>
    public enum LineDirection
    {
        StartPointInQUadrant1,
        StartPointInQuadrant2,
        StartPointInQuadrant3,
        StartPointInQuadrant4,
        HorizontalStartLeft,
        HorizontalStartRight,
        VerticalStartTop,
        VerticalStartBottom
    }
}
