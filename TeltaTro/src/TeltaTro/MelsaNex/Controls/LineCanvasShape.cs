#region Using directives
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Serialization;
using System.Xml.Schema;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
#endregion


namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Class that encapsulates a line of type System.Windows.Shapes.Line and provides the ability to serialize for
    /// future recreation on a canvas 
    /// </summary>
    public class LineCanvasShape : CanvasShape
    {
        /// <summary>
        /// Default constructor. Encapsulates a blank line with
        /// transparent fill, 2 pixel line width and black line color
        /// </summary>
        public LineCanvasShape()
        {
            Shape = new Line { Fill = Brushes.Transparent, StrokeThickness = 2, Stroke = Brushes.Black, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round };
        }

        /// <summary>
        /// Initialize the line with a WPF Stroke brush, line width and positioning,
        /// but no specific starting points until the user updates these values.
        /// </summary>
        /// <param name="lineBrush">Brush color of the line, e.g. (Brush)new BrushConverter().ConvertFrom("Black");</param>
        /// <param name="lineWidth">Width of line, in points</param>
        /// <param name="isPixels">True if position and width are in pixels, false if in Inches</param>
        public LineCanvasShape(Brush lineBrush, double lineWidth, bool isPixels = true)
        {
            IsPixels = isPixels;
            Shape = new Line { Fill = lineBrush, StrokeThickness = lineWidth, Stroke = lineBrush, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round };
        }

        /// <summary>
        /// Initialize the line with a Brush class, width, and x and y end points.
        /// </summary>
        /// <param name="lineBrush">Brush color of the line, e.g. (Brush)new BrushConverter().ConvertFrom("Black");</param>
        /// <param name="lineWidth">Width of line, in points</param>
        /// <param name="x1">X1 on parent canvas, in inches</param>
        /// <param name="y1">Y1 on parent canvas, in inches</param>
        /// <param name="x2">X2 on parent canvas, in inches</param>
        /// <param name="y2">Y2 on parent canvas, in inches</param>
        public LineCanvasShape(Brush lineBrush, double lineWidth, double x1, double y1, double x2, double y2)
        {
            double x1Pixel = WpfHelper.InchesToWpfPixels(x1);
            double y1Pixel = WpfHelper.InchesToWpfPixels(y1);
            double x2Pixel = WpfHelper.InchesToWpfPixels(x2);
            double y2Pixel = WpfHelper.InchesToWpfPixels(y2);

            Shape = new Line { Fill = lineBrush, Stroke = lineBrush, StrokeThickness = lineWidth, X1 = x1Pixel, Y1 = y1Pixel, X2 = x2Pixel, Y2 = y2Pixel, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round };
        }

        /// <summary>
        /// Initialize the line shape with a System.Windows.Shapes.Line
        /// </summary>
        /// <param name="line"></param>
        /// <param name="isPixels">True if position and width are in pixels, false if in Inches</param>
        public LineCanvasShape(Line line, bool isPixels = true)
        {
            line.StrokeStartLineCap = PenLineCap.Round;
            line.StrokeEndLineCap = PenLineCap.Round;
            Shape = line;
            IsPixels = isPixels;
        }

        /// <summary>
        /// True if position and width are in pixels, false if in inches.
        /// </summary>
        public bool IsPixels { get; set; }

        public override CanvasShapeType Type => CanvasShapeType.Line;

        /// <summary>
        /// Without a controller, a black line; otherwise a line in the controller's current line pen and width.
        /// </summary>
        public override CanvasShape CreateInstance(ILayoutController controller)
        {
            if (controller == null)
            {
                return new LineCanvasShape();
            }

            WpfPen wpfPen = controller.GetCurrentLineWpfPen();
            return new LineCanvasShape(GetColoredBrush(wpfPen, 0), WpfPenHelper.PenThickness(controller.GetCurrentLineWidth(), wpfPen.WpfPenPasses[0].WidthAdjustment));
        }

        /// <summary>
        /// Reposition the line and optionally it's width and height.
        /// These values should come from the rectangular frame that is surrounding the line.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Line RepositionLine(Line line, double x, double y, double width = 0, double height = 0)
        {
            if (line != null)
            {
                double lineWidth = WpfHelper.DoublesEqual(width, 0) ? Math.Abs(line.X2 - line.X1) : width;
                double lineHeight = WpfHelper.DoublesEqual(height, 0) ? Math.Abs(line.Y2 - line.Y1) : height;

                // The direction is read from the current end points before they are overwritten.
                // The switch then rebuilds them inside the frame so the start point stays in the
                // same corner of the box. Without this, a move or resize would flip the line.
                switch (GetStartPointQuadrant(new Point(line.X1, line.Y1), new Point(line.X2, line.Y2)))
                {
                    case LineDirection.StartPointInQUadrant1:
                        // The start point is right of the end point and above it in screen terms
                        // (smaller Y). So X1 sits at the frame's right edge and Y1 at its top
                        // edge.
                        line.X1 = WpfHelper.InchesToWpfPixels(x) + lineWidth;
                        line.X2 = WpfHelper.InchesToWpfPixels(x);
                        line.Y1 = WpfHelper.InchesToWpfPixels(y);
                        line.Y2 = WpfHelper.InchesToWpfPixels(y) + lineHeight;
                        break;
                    case LineDirection.StartPointInQuadrant2:
                        line.X1 = WpfHelper.InchesToWpfPixels(x);
                        line.X2 = WpfHelper.InchesToWpfPixels(x) + lineWidth;
                        line.Y1 = WpfHelper.InchesToWpfPixels(y);
                        line.Y2 = WpfHelper.InchesToWpfPixels(y) + lineHeight;
                        break;
                    case LineDirection.StartPointInQuadrant3:
                        line.X1 = WpfHelper.InchesToWpfPixels(x);
                        line.X2 = WpfHelper.InchesToWpfPixels(x) + lineWidth;
                        line.Y1 = WpfHelper.InchesToWpfPixels(y) + lineHeight;
                        line.Y2 = WpfHelper.InchesToWpfPixels(y);
                        break;
                    case LineDirection.StartPointInQuadrant4:
                        line.X1 = WpfHelper.InchesToWpfPixels(x) + lineWidth;
                        line.X2 = WpfHelper.InchesToWpfPixels(x);
                        line.Y1 = WpfHelper.InchesToWpfPixels(y) + lineHeight;
                        line.Y2 = WpfHelper.InchesToWpfPixels(y);
                        break;
                    case LineDirection.HorizontalStartLeft:
                        line.X1 = WpfHelper.InchesToWpfPixels(x);
                        line.X2 = WpfHelper.InchesToWpfPixels(x) + lineWidth;
                        line.Y1 = WpfHelper.InchesToWpfPixels(y);
                        line.Y2 = WpfHelper.InchesToWpfPixels(y);
                        break;
                    case LineDirection.HorizontalStartRight:
                        line.X1 = WpfHelper.InchesToWpfPixels(x) + lineWidth;
                        line.X2 = WpfHelper.InchesToWpfPixels(x);
                        line.Y1 = WpfHelper.InchesToWpfPixels(y); ;
                        line.Y2 = WpfHelper.InchesToWpfPixels(y);
                        break;
                    case LineDirection.VerticalStartTop:
                        line.X1 = WpfHelper.InchesToWpfPixels(x);
                        line.X2 = WpfHelper.InchesToWpfPixels(x);
                        line.Y1 = WpfHelper.InchesToWpfPixels(y);
                        line.Y2 = WpfHelper.InchesToWpfPixels(y) + lineHeight;
                        break;
                    case LineDirection.VerticalStartBottom:
                        line.X1 = WpfHelper.InchesToWpfPixels(x);
                        line.X2 = WpfHelper.InchesToWpfPixels(x);
                        line.Y1 = WpfHelper.InchesToWpfPixels(y) + lineHeight;
                        line.Y2 = WpfHelper.InchesToWpfPixels(y);
                        break;
                }
            }
            return line;
        }

        /// <summary>
        /// Determine start point quadrant
        /// </summary>
        /// <param name="startpt"></param>
        /// <param name="endpt"></param>
        /// <returns></returns>
        public static LineDirection GetStartPointQuadrant(Point startpt, Point endpt)
        {
            // WPF Y grows downward, so "startpt.Y < endpt.Y" means the start point is above the
            // end point on screen.
            if (startpt.X < endpt.X && startpt.Y < endpt.Y)
            {
                return LineDirection.StartPointInQuadrant2;
            }
            else if (startpt.X < endpt.X && startpt.Y > endpt.Y)
            {
                return LineDirection.StartPointInQuadrant3;
            }
            else if (startpt.X > endpt.X && startpt.Y < endpt.Y)
            {
                return LineDirection.StartPointInQUadrant1;
            }
            else if (startpt.X > endpt.X && startpt.Y > endpt.Y)
            {
                return LineDirection.StartPointInQuadrant4;
            }
            else if (startpt.X < endpt.X && WpfHelper.DoublesEqual(startpt.Y, endpt.Y))
            {
                return LineDirection.HorizontalStartLeft;
            }
            else if (startpt.X > endpt.X && WpfHelper.DoublesEqual(startpt.Y, endpt.Y))
            {
                return LineDirection.HorizontalStartRight;
            }
            else if (WpfHelper.DoublesEqual(startpt.X, endpt.X) && startpt.Y < endpt.Y)
            {
                return LineDirection.VerticalStartTop;
            }
            else if (WpfHelper.DoublesEqual(startpt.X, endpt.X) && startpt.Y > endpt.Y)
            {
                return LineDirection.VerticalStartBottom;
            }

            // Identical start and end points match no case and get the enum's default value.
            // RepositionLine then handles the line according to whatever that member is.
            return default(LineDirection);
        }
    }
}
