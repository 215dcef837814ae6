using TeltaTro.MelsaNex.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Provide the capability to snap a double value to grid, and to snap Universe Rect (geometry MBR) to horizontal, vertical guides, and grid.
    /// The snap engine is not connected to UI directly. UI need to pass all required info to the snap engine.
    /// All x, y values are in Universe Coordinate System
    /// </summary>
    public class SnapEngineImpl : ISnapEngine
    {
        #region private members
        private double _increment;

        public double Threshold { get; private set; } = DefaultThreshold;
        #endregion

        #region Public Constructors
        /// <summary>
        /// construct the snap engine with grid size - in universe unit
        /// </summary>
        /// <param name="size">Set the Increment based on the given size</param>
        public SnapEngineImpl(double size)
        {
            // The setter validates the size, so a 0 or negative grid size becomes MinIncrement
            // (3.0).
            Increment = size;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Grid origin - in universe unit
        /// </summary>
        public Point Origin { get; set; }

        /// <summary>
        /// Snap Circle radius scale factor
        /// </summary>
        public double Scale
        {
            // Write-only; the threshold becomes 8 times the scale, clipped to the 0..100 range,
            // e.g. a scale of 2.5 gives 20 and a scale of 20 gives 100.
            set
            {
                // Adjust the Threshold when the drawing is scaled - e.g zoom in
                // assuming 8 screen pixel at scale 1.0
                Threshold = ClipThreshold(DefaultThreshold * value); // set the snap circle radius accordingly
            }
        }

        /// <summary>
        /// The gap between grid points - universal unit
        /// </summary>
        public double Increment
        {
            get { return _increment; }
            // Values below MinIncrement or above MaxIncrement fall back to MinIncrement rather
            // than clamping to the nearest bound, so a requested 0 or a negative size gives a 3.0
            // grid and never a divide by zero in TileX and TileY.
            set { _increment = value >= MinIncrement && value <= MaxIncrement ? value : MinIncrement; }
        }

        #endregion

        #region Public Static Mamber - For hook up to snap engine to UI only.

        /// <summary>
        /// Minimum Increment Value
        /// </summary>
        public static readonly double MinIncrement = 3.0;

        /// <summary>
        /// Maximum Increment Value
        /// </summary>
        public static readonly double MaxIncrement = double.MaxValue;

        #endregion



        #region Protected - snap helper

        /// <summary>
        /// X Value is in Universe Coordinate System
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        protected double ClipX(double x)
        {
            x -= Origin.X;
            // Points left of the origin clip to the origin, so any x below Origin.X snaps to
            // Origin.X and never to a grid line at a negative offset.
            return x < 0.0 ? 0 : x;
        }

        /// <summary>
        /// Y Value is in Universe Coordinate System
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        protected double ClipY(double y)
        {
            y -= Origin.Y;
            return y < 0.0 ? 0.0 : y;
        }

        /// <summary>
        /// X Value is in Universe Coordinate System
        /// Find the Closest Grid X based on the given x
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        protected double TileX(double x)
        {
            // Returns a grid index, not a coordinate; Math.Round uses banker's rounding, so a
            // point exactly halfway (e.g. 1.5 increments) goes to the even index 2, and 2.5 also
            // goes to 2.
            return Math.Round(ClipX(x) / _increment, 0);
        }

        /// <summary>
        /// Y Value is in Universe Coordinate System
        /// Find the Closest Grid Y based on the given y
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        protected double TileY(double y)
        {
            return Math.Round(ClipY(y) / _increment, 0);
        }

        /// <summary>
        /// Snap X to Grid
        /// </summary>
        /// <param name="x"></param>
        protected void SnapXToGrid(ref double x)
        {
            // Example: origin 10, increment 5, x 22 gives index round(12 / 5) = 2, so x becomes
            // 20.
            x = TileX(x) * _increment + Origin.X;
        }

        /// <summary>
        /// Snap Y to Grid
        /// </summary>
        /// <param name="y"></param>
        protected void SnapYToGrid(ref double y)
        {
            y = TileY(y) * _increment + Origin.Y;
        }

        /// <summary>
        /// snap the point to grid points. If the point is on the edge between girds, then X first, then Y.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SnapToGrid(ref double x, ref double y)
        {
            SnapXToGrid(ref x);
            SnapYToGrid(ref y);
        }

        /// <summary>
        /// Snap Universe Rect to Grid
        /// </summary>
        /// <param name="mbr">mbr</param>
        /// <param name="snapToGridEnabled">true if snap to grid</param>
        /// <param name="snapEdge">snap edge </param>
        /// <returns>true if snapped any edge</returns>
        public bool SnapToGrid(ref Rect mbr, bool snapToGridEnabled, SnapEdge snapEdge)
        {
            if (!snapToGridEnabled)
                return false;

            // Any named edge counts as snapped even when it already lies on the grid and does not
            // move.
            bool snapped = true;
            switch(snapEdge)
            {
                case SnapEdge.Left:
                    double left = mbr.Left;
                    SnapXToGrid(ref left);
                    mbr.X = left;
                    break;
                case SnapEdge.Top:
                    double top = mbr.Top;
                    SnapYToGrid(ref top);
                    mbr.Y = top;
                    break;
                case SnapEdge.Right:
                    double right = mbr.Right;
                    SnapXToGrid(ref right);
                    // The right edge is snapped by moving the whole rect, so the width is kept and
                    // only X shifts.
                    mbr.X += (right - mbr.Right);
                    break;
                case SnapEdge.Bottom:
                    double bottom = mbr.Bottom;
                    SnapYToGrid(ref bottom);
                    // Like Right, the bottom edge moves the whole rect and keeps the height.
                    mbr.Y += (bottom - mbr.Bottom);
                    break;
                default:
                    snapped = false;
                    break;
            }
            return snapped;
        }

        /// <summary>
        /// Snap Universe Rect mbr to Grid or Guidelines.
        /// </summary>
        /// <param name="mbr">mbr, all values must be in Universe Coordinate System</param>
        /// <param name="snapToGridEnabled">Should snap to grid</param>
        /// <param name="horizontalGuides">horizontal guideline values in Universe Coordinate System</param>
        /// <param name="verticalGuides">vertical guideline values in Universe Coordinate System</param>
        /// <param name="guidelines">guide lines being displayed on UI</param>
        /// <returns>true if snapped </returns>
        public bool SnapToGrid(ref Rect mbr, bool snapToGridEnabled,
                              List<double> horizontalGuides, List<double> verticalGuides, List<Guideline> guidelines)
        {
            if (!ValidMbr(mbr))
                return false;

            double edge; // guideline value the mbr snapped to
            // Grid positions are worked out from the original corner before any guide shift, so a
            // guide hit on one axis does not change the grid result on the other.
            var gridLeft = mbr.Left;
            var gridTop = mbr.Top;
            // if snap to grid is enabled, find the grid left and top, and set them to the mbr.
            if (snapToGridEnabled)
            {
                SnapToGrid(ref gridLeft, ref gridTop);
            }

            double deltaX;
            // Whichever of the left or right edge is nearer a vertical guide decides the shift;
            // the rect moves as a whole and keeps its size.
            if (SnapEdgeToGuide(mbr.Left, mbr.Right, verticalGuides, Threshold, out deltaX, out edge))
            {
                mbr.X += deltaX;
                SetSnappedGuideline(guidelines, edge, GuidelineOrientation.Vertical);
            }
            else
            {
                // we have found grid left, set it to mbr
                mbr.X = gridLeft;
            }

            double deltaY;
            if (SnapEdgeToGuide(mbr.Top, mbr.Bottom, horizontalGuides, Threshold, out deltaY, out edge))
            {
                mbr.Y += deltaY;
                SetSnappedGuideline(guidelines, edge, GuidelineOrientation.Horizontal);
            }
            else
            {
                // we have found grid top, set it to mbr
                mbr.Y = gridTop;
            }

            // Always true for a valid rect, even when neither guides nor grid moved it.
            return true;
        }


        /// <summary>
        /// Snap Universe Rect mbr to Grid or Guidelines.
        /// </summary>
        /// <param name="mbr">mbr, all values must be in Universe Coordinate System</param>
        /// <param name="snapToGridEnabled">whether to run snap-to-grid</param>
        /// <param name="snapEdges">set of mbr edges which are to be snapped</param>
        /// <param name="horizontalGuides">horizontal guideline values in Universe Coordinate System</param>
        /// <param name="verticalGuides">vertical guideline values in Universe Coordinate System</param>
        /// <param name="guidelines">guide lines being displayed on UI</param>
        /// <returns>true if snapped </returns>
        public bool SnapToGrid(ref Rect mbr, bool snapToGridEnabled, HashSet<SnapEdge> snapEdges,
                              List<double> horizontalGuides, List<double> verticalGuides, List<Guideline> guidelines)
        {
            if (!ValidMbr(mbr))
                return false;
            if (snapEdges == null)
                return false;

            bool snapped = false;
            // Each edge resizes the rect in place, so an edge handled later sees the bounds
            // already changed by earlier ones; HashSet order is not defined.
            foreach (SnapEdge edge in snapEdges)
            {
                double gridOrGuide;
                switch (edge)
                {
                    case SnapEdge.Left:
                        // A guide within Threshold wins over the grid; the grid is tried only when
                        // no guide is close enough.
                        if (SnapToGuide(mbr.Left, verticalGuides, out gridOrGuide, Threshold))
                        {
                            var newWidth = mbr.Width + (mbr.Left - gridOrGuide);
                            // A snap that would collapse or flip the rect (width not above zero)
                            // is dropped and the edge stays where it was.
                            if (newWidth.DoublesGt(0))
                            {
                                mbr.X = gridOrGuide;
                                mbr.Width = newWidth;
                                snapped = true;
                                SetSnappedGuideline(guidelines, gridOrGuide, GuidelineOrientation.Vertical);
                            }
                        }
                        else if (snapToGridEnabled)
                        {
                            gridOrGuide = mbr.Left;
                            SnapXToGrid(ref gridOrGuide);
                            var newWidth = mbr.Width + (mbr.Left - gridOrGuide);
                            if (newWidth.DoublesGt(0))
                            {
                                mbr.X = gridOrGuide;
                                mbr.Width = newWidth;
                                snapped = true;
                            }
                        }
                        break;
                    case SnapEdge.Top:
                        if (SnapToGuide(mbr.Top, horizontalGuides, out gridOrGuide, Threshold))
                        {
                            var newHeight = mbr.Height + (mbr.Top - gridOrGuide);
                            if (newHeight.DoublesGt(0))
                            {
                                mbr.Y = gridOrGuide;
                                mbr.Height = newHeight;
                                snapped = true;
                                SetSnappedGuideline(guidelines, gridOrGuide, GuidelineOrientation.Horizontal);
                            }
                        }
                        else if (snapToGridEnabled)
                        {
                            gridOrGuide = mbr.Top;
                            SnapYToGrid(ref gridOrGuide);
                            var newHeight = mbr.Height + (mbr.Top - gridOrGuide);
                            if (newHeight.DoublesGt(0))
                            {
                                mbr.Y = gridOrGuide;
                                mbr.Height = newHeight;
                                snapped = true;
                            }
                        }
                        break;
                    case SnapEdge.Right:
                        if (SnapToGuide(mbr.Right, verticalGuides, out gridOrGuide, Threshold))
                        {
                            // Moving the right edge changes only the width; X stays fixed.
                            var newWidth = mbr.Width + (gridOrGuide - mbr.Right);
                            if (newWidth.DoublesGt(0))
                            {
                                mbr.Width = newWidth;
                                snapped = true;
                                SetSnappedGuideline(guidelines, gridOrGuide, GuidelineOrientation.Vertical);
                            }
                        }
                        else if (snapToGridEnabled)
                        {
                            gridOrGuide = mbr.Right;
                            SnapXToGrid(ref gridOrGuide);
                            var newWidth = mbr.Width + (gridOrGuide - mbr.Right);
                            if (newWidth.DoublesGt(0))
                            {
                                mbr.Width = newWidth;
                                snapped = true;
                            }
                        }
                        break;
                    case SnapEdge.Bottom:
                        if (SnapToGuide(mbr.Bottom, horizontalGuides, out gridOrGuide, Threshold))
                        {
                            var newHeight = mbr.Height + (gridOrGuide - mbr.Bottom);
                            if (newHeight.DoublesGt(0))
                            {
                                mbr.Height = newHeight;
                                snapped = true;
                                SetSnappedGuideline(guidelines, gridOrGuide, GuidelineOrientation.Horizontal);
                            }
                        }
                        else if (snapToGridEnabled)
                        {
                            gridOrGuide = mbr.Bottom;
                            SnapYToGrid(ref gridOrGuide);
                            var newHeight = mbr.Height + (gridOrGuide - mbr.Bottom);
                            if (newHeight.DoublesGt(0))
                            {
                                mbr.Height = newHeight;
                                snapped = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            return snapped;
        }

        /// <summary>
        /// determine whether a mbr is valid, snapping can be executed only on valid mbrs
        /// </summary>
        /// <param name="mbr">mbr to be verified</param>
        /// <returns>true if valid; otherwise false</returns>
        private static bool ValidMbr(Rect mbr)
        {
            // Empty, zero-size or negative-size rects are rejected, so callers get false and the
            // rect is left untouched.
            return !mbr.IsEmpty && !mbr.Width.DoublesLtEq(0) && !mbr.Height.DoublesLtEq(0);
        }

        /// <summary>
        /// determine whether a snapping threshold is valid -
        /// (valid within the range determined by MinThreshold and MaxThreshold)
        /// </summary>
        /// <param name="threshold">threshold value to verify</param>
        /// <returns>true if valid, otherwise false</returns>
        private static bool ValidThreshold(double threshold)
        {
            return threshold.DoublesGtEq(MinThreshold) && threshold.DoublesLtEq(MaxThreshold);
        }

        /// <summary>
        /// record snapping guideline - if UI gets notification from snapping engine
        /// that some points were snapped, UI provides notification to guidelines, so that 
        /// guideline lines get displayed on snapped points
        /// </summary>
        /// <param name="guidelines">guidelines vessel</param>
        /// <param name="gridOrGuide">point to be snapped</param>
        /// <param name="orientation">guideline orientation, vertical or horizontal</param>
        private static void SetSnappedGuideline(List<Guideline> guidelines, double gridOrGuide, GuidelineOrientation orientation)
        {
            // A null list is allowed and just skips recording the guideline.
            guidelines?.Add(new Guideline(gridOrGuide, orientation));
        }

        /// <summary>
        /// clip the threshold to the maximum and minimum
        /// allowed values - defined by MinThreshold and
        /// MaxThreshold
        /// </summary>
        /// <param name="threshold">threshold value in normal units</param>
        /// <returns>threshold value (in normal units) clipped to maximum/minimum if previously
        /// set beyond the range</returns>
        private static double ClipThreshold(double threshold)
        {
            if (threshold.DoublesLt(MinThreshold))
                threshold = MinThreshold;
            else if (threshold.DoublesGt(MaxThreshold))
                threshold = MaxThreshold;
            return threshold;
        }

        #endregion

        #region protected - snap to guidelines
        /// <summary>
        /// snap a point to a guideline/guidelines: guidelines - multiple guidelines each guideline
        /// provides its own value and all guidelines are within a specific tolerance
        /// </summary>
        /// <param name="input">point to be snapped</param>
        /// <param name="guides">guidelines which provide their own values (guidelines must be sorted in ascending order)</param>
        /// <param name="guide">guideline the point snapped to (input, if snap engine was not able to snap)</param>
        /// <param name="threshold">tolerance in normal units (I used Nullable type here as a replacement of doubles in unmanaged C++)</param>
        /// <returns>true if input was snapped to guideline; false otherwise if guideline is set to double.PositiveInfinity</returns>
        protected bool SnapToGuide(double input, List<double> guides, out double guide, double? threshold = null)
        {
            bool snapped = false;
            guide = double.PositiveInfinity;
            if (guides != null && guides.Count > 0)
            {
                // BinarySearch needs guides sorted ascending; unsorted input gives arbitrary
                // nearest picks.
                int pos = guides.BinarySearch(input);
                if (pos >= 0 && pos < guides.Count)
                {
                    guide = input; // one of the guidelines is the same as the input
                    return true;
                }
                else if (pos < 0)
                {
                    // The bitwise complement of a negative result is the insertion index, the
                    // first element larger than input.
                    int ins = ~pos;
                    if (ins == 0)
                    {
                        guide = guides[0];
                    }
                    else if (ins == guides.Count)
                    {
                        guide = guides[guides.Count - 1];
                    }
                    else
                    {
                        // On an exact tie the higher guide wins, e.g. input 5 between 4 and 6
                        // snaps to 6.
                        guide = Math.Abs(input - guides[ins - 1]) < Math.Abs(input - guides[ins]) ? guides[ins - 1] : guides[ins];
                    }
                    snapped = true;
                    // Without a threshold (or with one outside 0..100) the nearest guide always
                    // counts as snapped, however far away.
                    if (threshold.HasValue)
                    {
                        if (!double.IsPositiveInfinity(guide) && ValidThreshold(threshold.Value))
                        {
                            snapped = (Math.Abs(input - guide) <= threshold.Value);
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// snap an mbr's edges to a guideline - a snapped edge offsets by dxEdge and
        /// would be at estimated guideline
        /// </summary>
        /// <param name="edge1">start of the edge</param>
        /// <param name="edge2">end or the edge</param>
        /// <param name="guides">guidelines which provide their own values (guidelines must be sorted in ascending order)</param>
        /// <param name="dxEdge">offset of the edge offset (set to double.PostiveInfinity if function returns error)</param>
        /// <param name="edge">guideline where the edge snapped to (set to double.PositiveInfinity if function returns error)</param>
        /// <param name="threshold">tolerance in normal units (Nullable type here is used as a replacement of doubles in unmanaged C++)</param>
        /// <returns>true on success; false on error</returns>
        protected bool SnapEdgeToGuide(double edge1, double edge2, List<double> guides, double? threshold, out double dxEdge, out double edge)
        {
            // Both outs stay infinite when nothing snaps, so a caller that ignores the result and
            // adds dxEdge would get an infinite position.
            dxEdge = double.PositiveInfinity;
            edge = double.PositiveInfinity;
            if (guides == null || guides.Count == 0)
                return false;
            bool snapped = false;
            double dxEdge1 = double.PositiveInfinity;
            double dxEdge2 = double.PositiveInfinity;

            double edge11;
            if (SnapToGuide(edge1, guides, out edge11, threshold))
            {
                dxEdge1 = edge11 - edge1; // offset snapped edge1 relative to edge1 (mbr.Left/Right or mbr.Top/Bottom
                snapped = true;
            }
            double edge22;
            if (SnapToGuide(edge2, guides, out edge22, threshold))
            {
                dxEdge2 = edge22 - edge2;
                snapped = true;
            }
            if (snapped)
            {
                // An unsnapped side keeps an infinite offset, so it never wins; on a tie edge1 is
                // preferred.
                if (Math.Abs(dxEdge1) <= Math.Abs(dxEdge2))
                {
                    dxEdge = dxEdge1;
                    edge = edge11;
                }
                else
                {
                    dxEdge = dxEdge2;
                    edge = edge22;
                }
            }
            return snapped;
        }

        #endregion

        #region private_const
        /// <summary>
        /// An arbitrary minimum allowed threshold
        /// </summary>
        private const double MinThreshold = 0;

        /// <summary>
        /// An arbitrary maximum allowed threshold
        /// </summary>
        private const double MaxThreshold = 100;

        /// <summary>
        /// Default Snap Circle Radius Value of 8 screen pixels at initial zoom to inch
        /// </summary>
        private const double DefaultThreshold = 8;
        #endregion
    }
}
