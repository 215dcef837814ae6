/*
 * Extends IFrame for frames that hold a shape. It pairs getters and setters for the shape's brush
 * and pen, and exposes setup from frame properties, minimum dimensions, a linear flag and the
 * shape's points.
 */
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls.Layout
{
    /// <summary>
    /// Interface to a layout frame holding a shape
    /// </summary>
    public interface IShapeFrameControl : IFrame
    {
        CanvasShape CanvasShape { get; set; }
        WpfBrush GetShapeBackgroundBrush();
        WpfPen GetShapeLineStyle();
        void InitializeComponent();
        void SetShapeBackgroundBrush(WpfBrush wpfBrush);
        void SetShapeLineStyle(WpfPen wpfPen);
        bool SetupStyleProperties(LayoutFrameProperties layoutFrameProperties);
        bool GetMinDimensions(out double minWidthWpf, out double minHeightWpf);
        bool IsLinear { get; }
        PointCollection GetPointCollection();
    }
}
