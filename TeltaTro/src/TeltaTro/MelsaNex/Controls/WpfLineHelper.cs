using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
    public class WpfLineHelper
    {
        /// <summary>
        /// Returns the outline polygons from the bisected segments.  The set of points are to be treated as a path (as
        /// opposed to a shape), i.e. are connected in sequential order, and if the isClosed flag is true, a segment is 
        /// created from the final point to the first point.
        /// </summary>
        public static List<PathGeometry> GetBisectedSegmentOutlinePolygons(IList<Point> points, bool isClosed, double thickness)
        {
            var segmentPathGeometryList = new List<PathGeometry>();
            // A closed path needs three points because its corners read points[Count - 2] and
            // points[1]; fewer leaves no segment, and an empty list is returned.
            var minPointCount = isClosed ? 3 : 2;
            if (points == null || points.Count < minPointCount || thickness < 0)
            {
                return segmentPathGeometryList;
            }

            var segmentLeftPoints = new List<Point>();
            var segmentRightPoints = new List<Point>();
            Point leftPoint, rightPoint;
            if (isClosed)
            {
                // Find intersecting line segments for the start point
                FindLeftRightIntersections(points[points.Count - 2], points[0], points[1], thickness, out leftPoint, out rightPoint);
                segmentLeftPoints.Add(leftPoint);
                segmentRightPoints.Add(rightPoint);
            }
            else
            {
                // Find relevant parallel edge points for the start point
                var pathLength = WpfPenHelper.Length(points[0], points[1]);
                // The first edge point is pulled back half the thickness behind points[0], so the
                // open start gets a square extension; e.g. thickness 4 on a 10-long first segment
                // gives fraction -0.2, two units before the start.
                var fraction = thickness / -2 / pathLength;
                var firstEdgePoint = WpfPenHelper.InterpolateAlongLine(points[0], points[1], fraction);
                // Only the start-side left and right points are kept; the p2-side outputs are
                // discarded.
                GetLeftRightEdgePoints(firstEdgePoint, points[1], thickness, out leftPoint, out Point _, out rightPoint, out Point _);
                segmentLeftPoints.Add(leftPoint);
                segmentRightPoints.Add(rightPoint);
            }

            // Each interior vertex yields one mitred left/right pair, and every pair after the
            // first closes one segment polygon, so the list always trails the points by one
            // segment.
            for (var i = 1; i <= points.Count - 2; i++)
            {
                FindLeftRightIntersections(points[i - 1], points[i], points[i + 1], thickness, out leftPoint, out rightPoint);
                segmentLeftPoints.Add(leftPoint);
                segmentRightPoints.Add(rightPoint);
                AddPolygonForSegmentUsingRecentNodes(segmentPathGeometryList, segmentLeftPoints, segmentRightPoints);
            }

            if (isClosed)
            {
                // Find intersecting line segments for the end/start of the closed cycle, using points [count - 2 (closed wraps to end), 0, 1]
                FindLeftRightIntersections(points[points.Count - 2], points[0], points[1], thickness, out leftPoint, out rightPoint);
                segmentLeftPoints.Add(leftPoint);
                segmentRightPoints.Add(rightPoint);
                AddPolygonForSegmentUsingRecentNodes(segmentPathGeometryList, segmentLeftPoints, segmentRightPoints);
            }
            else
            {
                // Find relevant parallel edge points for the end point
                GetLeftRightEdgePoints(points[points.Count - 2], points[points.Count - 1], thickness, out Point _, out leftPoint, out Point _, out rightPoint);
                // The polygon order is previous left, end left, end right, previous right, so the
                // outline walks one side forward and the other back.
                AddPolygonForSegment(segmentPathGeometryList, segmentLeftPoints[segmentLeftPoints.Count - 1], leftPoint, rightPoint, segmentRightPoints[segmentRightPoints.Count - 1]);
            }

            return segmentPathGeometryList;
        }

        /// <summary>
        /// Builds the quadrilateral from the last two left and last two right points; with fewer
        /// than two on either side nothing is added.
        /// </summary>
        private static void AddPolygonForSegmentUsingRecentNodes(ICollection<PathGeometry> segmentPathGeometryList, IReadOnlyList<Point> leftSidePoints, IReadOnlyList<Point> rightSidePoints)
        {
            if (leftSidePoints == null || leftSidePoints.Count <= 1 || rightSidePoints == null || rightSidePoints.Count <= 1 || segmentPathGeometryList == null)
            {
                return;
            }

            var p1 = leftSidePoints[leftSidePoints.Count - 2];
            var p2 = leftSidePoints[leftSidePoints.Count - 1];
            var p3 = rightSidePoints[rightSidePoints.Count - 1];
            var p4 = rightSidePoints[rightSidePoints.Count - 2];
            AddPolygonForSegment(segmentPathGeometryList, p1, p2, p3, p4);
        }

        private static void AddPolygonForSegment(ICollection<PathGeometry> segmentPathGeometryList, Point point1, Point point2, Point point3, Point point4)
        {
            if (segmentPathGeometryList == null)
            {
                return;
            }

            var pathGeometry = CreatePathGeometry(new List<Point> { point1, point2, point3, point4 }, true);
            segmentPathGeometryList.Add(pathGeometry);
        }

        /// <summary>
        /// Returns null for fewer than two points; the first point becomes the figure start and the
        /// rest one unstroked polyline segment.
        /// </summary>
        public static PathGeometry CreatePathGeometry(List<Point> listPoints, bool isClosed)
        {
            if (listPoints == null || listPoints.Count < 2)
            {
                return null;
            }

            var addToPath = new List<Point>();
            for (var i = 1; i < listPoints.Count; i++)
            {
                addToPath.Add(listPoints[i]);
            }

            var newPolyLine = new PolyLineSegment(addToPath, false);
            var pathSegmentList =
                new List<PolyLineSegment> { newPolyLine };
            var newPath = new PathFigure(listPoints[0], pathSegmentList, isClosed);
            return new PathGeometry(new PathFigureCollection{ newPath })
            {
                FillRule = FillRule.Nonzero // Required for properly orientated complex shape
            };
        }

        /// <summary>
        /// Calculates the intersection of left/right edges of segments p1p2 and p2p3 to determine the left and right points of a bisected line segment p2, represents the original end point of the previous segment p1p2
        /// </summary>
        private static void FindLeftRightIntersections(Point p1, Point p2, Point p3, double thickness, out Point leftPoint, out Point rightPoint)
        {
            // Get left and right lines for segment p1-p2
            Point lastLeft1,
                lastLeft2,
                lastRight1,
                lastRight2;
            // The previous segment's edges are offset at p2 and the next segment's at p2 as well,
            // so their intersection is the mitred corner at p2.
            GetLeftRightEdgePoints(p1, p2, thickness, out lastLeft1, out lastLeft2, out lastRight1, out lastRight2);

            Point nextLeft1,
                nextLeft2,
                nextRight1,
                nextRight2;
            GetLeftRightEdgePoints(p2, p3, thickness, out nextLeft1, out nextLeft2, out nextRight1, out nextRight2);

            // Find the intersection of the left edges of each segment
            bool hasIntersection, hasSegmentIntersection;
            Point closePoint1, closePoint2;
            FindIntersection(lastLeft1, lastLeft2, nextLeft1, nextLeft2, out hasIntersection, out hasSegmentIntersection, out leftPoint, out closePoint1, out closePoint2);
            // Parallel edges (a straight-through vertex) give NaN, so the corner falls back to the
            // end of the previous segment's edge, which is the correct offset point there.
            if (double.IsNaN(leftPoint.X))
            {
                leftPoint.X = lastLeft2.X;
            }

            if (double.IsNaN(leftPoint.Y))
            {
                leftPoint.Y = lastLeft2.Y;
            }

            // Now do the same for the right edges of each segment
            FindIntersection(lastRight1, lastRight2, nextRight1, nextRight2, out hasIntersection, out hasSegmentIntersection, out rightPoint, out closePoint1, out closePoint2);
            if (double.IsNaN(rightPoint.X))
            {
                rightPoint.X = lastRight2.X;
            }

            if (double.IsNaN(rightPoint.Y))
            {
                rightPoint.Y = lastRight2.Y;
            }
        }

        /// <summary>
        /// Gets the left and right parallel line of a line p1p2, at the thickness specified
        /// </summary>
        private static void GetLeftRightEdgePoints(Point p1, Point p2, double thickness, out Point left1, out Point left2, out Point right1, out Point right2)
        {
            var deltaX = p2.X - p1.X;
            var deltaY = p2.Y - p1.Y;
            var pathLength = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            var unitX = deltaX / pathLength;
            var unitY = deltaY / pathLength;
            var halfThickness = thickness / 2;
            left1 = new Point(p1.X - unitY * halfThickness, p1.Y + unitX * halfThickness);
            left2 = new Point(p2.X - unitY * halfThickness, p2.Y + unitX * halfThickness);
            right1 = new Point(p1.X + unitY * halfThickness, p1.Y - unitX * halfThickness);
            right2 = new Point(p2.X + unitY * halfThickness, p2.Y - unitX * halfThickness);
        }

        /// <summary>
        /// Finds the intersection of two lines 1: p1-p2 and 2: p3-p4, where linesIntersect and segmentsIntersect
        /// are set by reference as follows:
        ///
        /// line 1    line 2    linesIntersect   segmentIntersect  intersection
        /// p1 -- p2  p3 -- p4  true             true               true intersection point
        /// p1 -p2 -  p3 --p4   true             false              intersection point (if line was visible)
        /// parallel lines      false            false              NaN
        /// </summary>
        private static void FindIntersection(Point p1, Point p2, Point p3, Point p4,
            out bool linesIntersect, out bool segmentsIntersect,
            out Point intersection, out Point closePoint1, out Point closePoint2)
        {
            var line1DeltaX = p2.X - p1.X;
            var line1DeltaY = p2.Y - p1.Y;

            var line2DeltaX = p4.X - p3.X;
            var line2DeltaY = p4.Y - p3.Y;

            // A zero denominator means parallel or coincident lines; the division then yields
            // infinity or NaN, which the next test catches instead of testing the denominator.
            var denominator = line1DeltaY * line2DeltaX - line1DeltaX * line2DeltaY;
            // m is the parameter along line 1 and k along line 2, each 0 at the first point and 1
            // at the second, so both in 0 to 1 means the segments themselves cross.
            var m = ((p1.X - p3.X) * line2DeltaY + (p3.Y - p1.Y) * line2DeltaX) / denominator;
            if (double.IsInfinity(m) || double.IsNaN(m))
            {
                linesIntersect = false;
                segmentsIntersect = false;
                intersection = new Point(double.NaN, double.NaN);
                closePoint1 = new Point(double.NaN, double.NaN);
                closePoint2 = new Point(double.NaN, double.NaN);
                return;
            }
            linesIntersect = true;

            var k = ((p3.X - p1.X) * line1DeltaY + (p1.Y - p3.Y) * line1DeltaX) / -denominator;
            intersection = new Point(p1.X + line1DeltaX * m, p1.Y + line1DeltaY * m);
            segmentsIntersect = m >= 0 && m <= 1d && k >= 0 && k <= 1d;

            // Clamping to 0 to 1 turns the parameters into the nearest endpoint for the close
            // points; the intersection is already computed from the unclamped m.
            if (m < 0)
            {
                m = 0d;
            }
            else if (m > 1d)
            {
                m = 1d;
            }

            if (k < 0)
            {
                k = 0d;
            }
            else if (k > 1d)
            {
                k = 1d;
            }

            // closest point on segment 1 to the intersection point
            closePoint1 = new Point(p1.X + line1DeltaX * m, p1.Y + line1DeltaY * m);

            // closest point on segment 2 to the intersection point
            closePoint2 = new Point(p3.X + line2DeltaX * k, p3.Y + line2DeltaY * k);
        }

        /// <summary>
        /// Add the given node to the list if it is not a duplicate of the most recent, update the total path length
        /// </summary>
        private static void AddPathNode(IList<Point> nodes, Point nextNode, ref double totalLength)
        {
            if (nodes == null)
            {
                return;
            }

            // Consecutive duplicates are dropped so zero-length steps add no node and no length.
            if (nodes.Count == 0 || !nextNode.Equals(nodes[nodes.Count - 1]))
            {
                nodes.Add(nextNode);

                if (nodes.Count > 1)
                {
                    totalLength += Math.Abs(WpfPenHelper.Length(nodes[nodes.Count - 2], nodes[nodes.Count - 1]));
                }
            }
        }
        public static List<Point> GetPathNodes(Geometry geometry, out double totalLength)
        {
            var nodes = new List<Point>();
            totalLength = 0d;
            if (geometry == null)
            {
                return nodes;
            }

            // Flattening turns curves into line and polyline segments, which are the only segment
            // kinds the switch below reads.
            var flattenedPathGeometry = geometry.GetFlattenedPathGeometry();

            // Figures are appended into one list, so the length also includes the jump from one
            // figure's end to the next figure's start.
            foreach (var pathFigure in flattenedPathGeometry.Figures)
            {
                AddPathNode(nodes, pathFigure.StartPoint, ref totalLength);
                foreach (var pathSegment in pathFigure.Segments)
                {
                    switch (pathSegment)
                    {
                        case LineSegment segment:
                            AddPathNode(nodes, segment.Point, ref totalLength);
                            break;

                        case PolyLineSegment polyLineSegment:
                            foreach (var pathPoint in polyLineSegment.Points)
                            {
                                AddPathNode(nodes, pathPoint, ref totalLength);
                            }


                            break;
                    }
                }

                // A closed figure repeats its start point so its closing edge counts toward the
                // total length.
                if (pathFigure.IsClosed)
                {
                    AddPathNode(nodes, pathFigure.StartPoint, ref totalLength);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Determines whether any point of an open path figure lies off the horizontal axis.
        /// </summary>
        public static bool IsPathFigureLinearButNotStraightLine(PathFigure pathFigure)
        {
            if (pathFigure == null || pathFigure.IsClosed)
            {
                return false;
            }

            var startPoint = pathFigure.StartPoint;
            // Any point with a nonzero Y, compared at the smallest double tolerance, makes the
            // figure count as not lying on the horizontal axis; closed figures always return
            // false.
            if (!WpfHelper.DoublesEqual(startPoint.Y, 0d, double.Epsilon))
            {
                return true;
            }

            foreach (var pathSegment in pathFigure.Segments)
            {
                switch (pathSegment)
                {
                    case LineSegment lineSegment:

                        startPoint = lineSegment.Point;
                        if (!WpfHelper.DoublesEqual(startPoint.Y, 0d, double.Epsilon))
                        {
                            return true;
                        }

                        break;

                    case PolyLineSegment polyLineSegment:
                        foreach (var point in polyLineSegment.Points)
                        {
                            if (!WpfHelper.DoublesEqual(point.Y, 0d, double.Epsilon))
                            {
                                return true;
                            }
                        }

                        break;
                }
            }

            return false;
        }

        public static bool DecorationsRequireBisectedClipping(IEnumerable<PenPassDecoration> penPassDecorations)
        {
            // Throws if the sequence is null; the first decoration that needs bisected clipping
            // ends the search.
            foreach (var penPassDecoration in penPassDecorations)
            {
                if (penPassDecoration.UseBisectedClipping)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
