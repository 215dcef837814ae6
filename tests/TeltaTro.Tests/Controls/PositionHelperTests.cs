using System;
using System.Windows;
using TeltaTro.MelsaNex.Controls;
using Xunit;

namespace TeltaTro.Tests.Controls
{
    // Shift or Ctrl while drawing a polyline: the new segment is turned to a multiple of 45 degrees
    // and keeps its length.
    public class PositionHelperTests
    {
        [Theory]
        [InlineData(100, 5, 0)]        // nearly horizontal
        [InlineData(100, 90, 45)]      // screen y grows downward: down and right
        [InlineData(-5, 100, 90)]
        [InlineData(-100, -95, 225)]
        [InlineData(60, -100, 315)]
        public void TwoPoints_TurnsTheSegmentToTheNearest45Degrees(double dx, double dy, double expectedAngle)
        {
            var start = new Point(10, 20);
            var result = PositionHelper.GetModifiedPosition(start, new Point(10 + dx, 20 + dy));

            AssertOnLine(start, Math.Sqrt(dx * dx + dy * dy), expectedAngle, result);
        }

        [Theory]
        [InlineData(200, 30, 0)]      // a slight turn is undone: the line goes on straight
        [InlineData(200, 80, 45)]     // a 39 degree turn becomes 45
        public void ThreePoints_TurnsRelativeToThePreviousSegment(double x, double y, double expectedAngle)
        {
            var previous = new Point(100, 0);
            var result = PositionHelper.GetModifiedPosition(new Point(0, 0), previous, new Point(x, y));

            AssertOnLine(previous, Math.Sqrt((x - 100) * (x - 100) + y * y), expectedAngle, result);
        }

        private static void AssertOnLine(Point start, double length, double angleDegrees, Point actual)
        {
            var radians = angleDegrees * Math.PI / 180;
            Assert.Equal(start.X + length * Math.Cos(radians), actual.X, 6);
            Assert.Equal(start.Y + length * Math.Sin(radians), actual.Y, 6);
        }
    }
}
