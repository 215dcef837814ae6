using System.Collections.Generic;
using System.Windows;
using TeltaTro.MelsaNex.Controls;
using Xunit;

namespace TeltaTro.Tests.Controls
{
    public class SnapEngineImplTests
    {
        // DesignerCanvas makes its engine with a grid of 20 and hands a dragged frame's MBR to it.
        [Fact]
        public void Move_SnapsTheCornerToTheGridAndKeepsTheSize()
        {
            var engine = new SnapEngineImpl(20);
            var mbr = new Rect(23, 47, 30, 10);
            var guidelines = new List<Guideline>();

            Assert.True(engine.SnapToGrid(ref mbr, true, new List<double>(), new List<double>(), guidelines));

            Assert.Equal(new Rect(20, 40, 30, 10), mbr);
            Assert.Empty(guidelines);
        }

        [Fact]
        public void Move_AGuideWithinTheThresholdWinsOverTheGridAndIsReported()
        {
            var engine = new SnapEngineImpl(20);
            // The right edge (53) is 2 from the vertical guide at 55; the left edge is far from it.
            var mbr = new Rect(23, 47, 30, 10);
            var guidelines = new List<Guideline>();

            engine.SnapToGrid(ref mbr, true, new List<double> { 100 }, new List<double> { 55 }, guidelines);

            Assert.Equal(new Rect(25, 40, 30, 10), mbr);
            var guide = Assert.Single(guidelines);
            Assert.Equal(55, guide.Position);
            Assert.Equal(GuidelineOrientation.Vertical, guide.Orientation);
        }

        [Theory]
        [InlineData(1.0, 20, 40)]    // threshold 8: the guide is 9 from the left edge, out of reach; the grid decides
        [InlineData(2.0, 32, 40)]    // threshold 16: the left edge moves the 9 to the guide
        public void Move_TheScaleSetsHowFarAGuideReaches(double scale, double expectedX, double expectedY)
        {
            var engine = new SnapEngineImpl(20) { Scale = scale };
            var mbr = new Rect(23, 47, 30, 10);

            engine.SnapToGrid(ref mbr, true, new List<double>(), new List<double> { 32 }, null);

            Assert.Equal(new Point(expectedX, expectedY), mbr.TopLeft);
        }

        [Fact]
        public void Move_WithoutGridOrGuidesLeavesTheRectAndAnEmptyRectIsNotSnapped()
        {
            var engine = new SnapEngineImpl(20);
            var mbr = new Rect(23, 47, 30, 10);
            engine.SnapToGrid(ref mbr, false, null, null, null);
            Assert.Equal(new Rect(23, 47, 30, 10), mbr);

            var flat = new Rect(23, 47, 0, 10);
            Assert.False(engine.SnapToGrid(ref flat, true, null, null, null));
            Assert.Equal(new Rect(23, 47, 0, 10), flat);
        }

        [Theory]
        [InlineData(SnapEdge.Left, 20, 47, 33, 10)]     // left edge to the grid: the rect widens, the right edge stays
        [InlineData(SnapEdge.Right, 23, 47, 37, 10)]    // right edge 53 -> 60: only the width changes
        [InlineData(SnapEdge.Top, 23, 40, 30, 17)]
        [InlineData(SnapEdge.Bottom, 23, 47, 30, 13)]   // bottom 57 -> 60
        public void Resize_MovesOnlyTheDraggedEdgeToTheGrid(SnapEdge edge, double x, double y, double width, double height)
        {
            var engine = new SnapEngineImpl(20);
            var mbr = new Rect(23, 47, 30, 10);

            Assert.True(engine.SnapToGrid(ref mbr, true, new HashSet<SnapEdge> { edge }, null, null, null));

            Assert.Equal(new Rect(x, y, width, height), mbr);
        }

        [Fact]
        public void Resize_AGuideWinsOverTheGridAndASnapThatWouldCollapseTheRectIsDropped()
        {
            var engine = new SnapEngineImpl(20);
            var mbr = new Rect(23, 47, 30, 10);
            var guidelines = new List<Guideline>();

            engine.SnapToGrid(ref mbr, true, new HashSet<SnapEdge> { SnapEdge.Right }, null, new List<double> { 50 }, guidelines);
            Assert.Equal(new Rect(23, 47, 27, 10), mbr);
            Assert.Equal(50, Assert.Single(guidelines).Position);

            // A 2 wide rect whose right edge would snap back onto its left edge keeps its size.
            var narrow = new Rect(41, 47, 2, 10);
            Assert.False(engine.SnapToGrid(ref narrow, true, new HashSet<SnapEdge> { SnapEdge.Right }, null, null, null));
            Assert.Equal(new Rect(41, 47, 2, 10), narrow);
        }

        [Fact]
        public void GridIsAnchoredAtTheOriginAndTheIncrementFallsBackToTheMinimum()
        {
            var engine = new SnapEngineImpl(20) { Origin = new Point(5, 5) };
            double x = 27, y = 2;
            engine.SnapToGrid(ref x, ref y);
            Assert.Equal(25, x);
            Assert.Equal(5, y);    // left of or above the origin snaps to the origin

            Assert.Equal(SnapEngineImpl.MinIncrement, new SnapEngineImpl(0).Increment);
            Assert.Equal(SnapEngineImpl.MinIncrement, new SnapEngineImpl(-4).Increment);
        }
    }
}
