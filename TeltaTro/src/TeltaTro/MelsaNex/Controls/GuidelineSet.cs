/*
 * Keeps vertical and horizontal guideline adorners in two lists, each sorted with a shared
 * comparer, and finds the guideline nearest to an edge so that the edge can snap to it. Add and
 * the PropertyChanged handler re-sort a list whenever it changes. The searches rely on that order
 * being ascending by ReferencePosition. The single-edge FindNearestGuideline moves one coordinate
 * onto a guideline, while the rectangle overload checks all four edges and reports the closest
 * match. The set's SnapDistance is pushed onto every guideline it already holds and onto each one
 * added later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TeltaTro.MelsaNex.Controls
{
    public class GuidelineSet
    {
        private readonly List<GuidelineAdorner> _horizontalGuidelines = new List<GuidelineAdorner>();
        private readonly List<GuidelineAdorner> _verticalGuidelines = new List<GuidelineAdorner>();
        /// <summary>
        /// Starts at 0, which Add copies onto new guidelines until the SnapDistance setter is given
        /// a positive value.
        /// </summary>
        private double _snapDistance;
        /// <summary>
        /// Only stored and exposed; none of the searches in this class read it.
        /// </summary>
        private bool _snapToGuideLineOn = true;

        private readonly GuidelineAdornerSet.GuidelineComparer _guidelineComparer;

        public GuidelineSet()
        {
            _guidelineComparer = new GuidelineAdornerSet.GuidelineComparer();
        }

        /// <summary>
        /// Relative comparison: the gap may be at most 0.1% of the smaller magnitude. For example,
        /// 1000 and 1000.5 differ by 0.5, which is within 1, so they count as equal. If either
        /// value is 0 the tolerance is 0, so only an exact match counts.
        /// </summary>
        private static bool EqualDoubles(double a, double b)
        {
            return (Math.Abs(a - b) <= (((Math.Abs(a) > Math.Abs(b)) ? Math.Abs(b) : Math.Abs(a)) * .001));
        }

        public double SnapDistance
        {
            get { return _snapDistance; }
            set
            {
                // Zero, negative and NaN values are ignored, as are changes within 0.1% of the
                // current value. The first positive value always applies, because the tolerance
                // against the initial 0 is 0.
                if (value > 0 && !EqualDoubles(_snapDistance, value))
                {
                    _snapDistance = value;
                    foreach (GuidelineAdorner guide in _verticalGuidelines)
                    {
                        guide.SnapDistance = _snapDistance;
                    }
                    foreach (GuidelineAdorner guide in _horizontalGuidelines)
                    {
                        guide.SnapDistance = _snapDistance;
                    }
                }
            }
        }

        public bool SnapToGuidelineOn
        {
            get { return _snapToGuideLineOn; }
            set { _snapToGuideLineOn = value; }
        }

        public bool HasVerticalGuidelines
        {
            get { return _verticalGuidelines.Count > 0; }
        }

        public bool HasHorizontalGuidelines
        {
            get { return _horizontalGuidelines.Count > 0; }
        }

        public bool IsEmpty
        {
            get { return !HasVerticalGuidelines && !HasHorizontalGuidelines; }
        }

        /// <summary>
        /// Returns false if sorting throws ArgumentException. In that case the guideline is not
        /// subscribed to PropertyChanged. Duplicates are not checked, so adding the same guideline
        /// twice stores it twice and subscribes twice.
        /// </summary>
        public bool Add(GuidelineAdorner guideline)
        {
            try
            {
                guideline.SnapDistance = _snapDistance;
                if (guideline.Orientation == GuidelineOrientation.Vertical)
                {
                    _verticalGuidelines.Add(guideline);
                    _verticalGuidelines.Sort(_guidelineComparer);
                }
                else
                {
                    _horizontalGuidelines.Add(guideline);
                    _horizontalGuidelines.Sort(_guidelineComparer);
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            // The subscription keeps the list re-sorted when the guideline changes later, so the
            // searches stay correct after a guideline is moved.
            guideline.PropertyChanged += GuidelineReferencePositionChanged;
            return true;
        }

        public bool Remove(GuidelineAdorner guideline)
        {
            // Orientation picks the list, and only the first matching entry is removed. The return
            // value is false when the guideline was not in that list.
            guideline.PropertyChanged -= GuidelineReferencePositionChanged;
            if (guideline.Orientation == GuidelineOrientation.Vertical)
            {
                return _verticalGuidelines.Remove(guideline);
            }
            return _horizontalGuidelines.Remove(guideline);
        }

        /// <summary>
        /// Scans from the high end and stops at the first guideline at or before x. That is the
        /// closest one on the left only because the list is in ascending order. Returns null if
        /// every guideline lies beyond x.
        /// </summary>
        protected GuidelineAdorner FindNearestLeftVerticalGuideline(double x)
        {
            GuidelineAdorner nearest = null;
            for (int i = _verticalGuidelines.Count - 1; i >= 0; --i)
            {
                GuidelineAdorner current = _verticalGuidelines[i];
                if (current.ReferencePosition <= x)
                {
                    nearest = current;
                    break;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Mirror of the left search: scans from the low end and stops at the first guideline at or
        /// after x.
        /// </summary>
        protected GuidelineAdorner FindNearestRightVerticalGuideline(double x)
        {
            GuidelineAdorner nearest = null;
            foreach (GuidelineAdorner current in _verticalGuidelines)
            {
                if (current.ReferencePosition >= x)
                {
                    nearest = current;
                    break;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The same backward scan as the left search, applied to horizontal guidelines. It finds
        /// the closest guideline at or above y, with smaller y meaning higher.
        /// </summary>
        protected GuidelineAdorner FindNearestTopHorizontalGuideline(double y)
        {
            GuidelineAdorner nearest = null;
            for (int i = _horizontalGuidelines.Count - 1; i >= 0; --i)
            {
                GuidelineAdorner current = _horizontalGuidelines[i];
                if (current.ReferencePosition <= y)
                {
                    nearest = current;
                    break;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The same forward scan as the right search, finding the closest horizontal guideline at
        /// or below y.
        /// </summary>
        protected GuidelineAdorner FindNearestBottomHorizontalGuideline(double y)
        {
            GuidelineAdorner nearest = null;
            foreach (GuidelineAdorner current in _horizontalGuidelines)
            {
                if (current.ReferencePosition >= y)
                {
                    nearest = current;
                    break;
                }
            }
            return nearest;
        }

        /// <summary>
        /// No snap distance limit is applied, so pos can jump to a guideline any distance away. pos
        /// is left unchanged when nothing is found, including for a direction not listed in the
        /// switch.
        /// </summary>
        public bool FindNearestGuideline(SnapDirection snapDirection, ref double pos)
        {
            GuidelineAdorner nearestGuideline = null;
            switch (snapDirection)
            {
                case SnapDirection.Left:
                    nearestGuideline = FindNearestLeftVerticalGuideline(pos);
                    break;

                case SnapDirection.Right:
                    nearestGuideline = FindNearestRightVerticalGuideline(pos);
                    break;

                case SnapDirection.Top:
                    nearestGuideline = FindNearestTopHorizontalGuideline(pos);
                    break;

                case SnapDirection.Bottom:
                    nearestGuideline = FindNearestBottomHorizontalGuideline(pos);
                    break;
            }

            if (nearestGuideline != null)
            {
                pos = nearestGuideline.ReferencePosition;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only guidelines outside or on the rectangle count: at or left of left, at or right of
        /// right, at or above top, at or below bottom. A vertical guideline between left and right
        /// is never returned.
        /// </summary>
        public GuidelineAdorner FindNearestGuideline(double left, double top, double right, double bottom, out SnapDirection snapDirection, out double distance)
        {
            GuidelineAdorner nearestGuideline = null;
            // double.MaxValue marks an edge with no guideline. The EqualDoubles checks below
            // reject it, so if all four edges lack guidelines the result is null, with direction
            // Left and distance double.MaxValue.
            double leftDistance = double.MaxValue;
            double rightDistance = double.MaxValue;
            double topDistance = double.MaxValue;
            double bottomDistance = double.MaxValue;
            snapDirection = SnapDirection.Left;
            distance = double.MaxValue;
            GuidelineAdorner nearestLeftGuideline = FindNearestLeftVerticalGuideline(left);
            if (nearestLeftGuideline != null)
            {
                leftDistance = Math.Abs(left - nearestLeftGuideline.ReferencePosition);
            }
            GuidelineAdorner nearestRightGuideline = FindNearestRightVerticalGuideline(right);
            if (nearestRightGuideline != null)
            {
                rightDistance = Math.Abs(right - nearestRightGuideline.ReferencePosition);
            }
            // Ties are settled in this order: left beats right, top beats bottom, and the x axis
            // beats the y axis.
            bool xLeft = leftDistance <= rightDistance;
            GuidelineAdorner nearestTopGuideline = FindNearestTopHorizontalGuideline(top);
            if (nearestTopGuideline != null)
            {
                topDistance = Math.Abs(top - nearestTopGuideline.ReferencePosition);
            }
            GuidelineAdorner nearestBottomGuideline = FindNearestBottomHorizontalGuideline(bottom);
            if (nearestBottomGuideline != null)
            {
                bottomDistance = Math.Abs(bottom - nearestBottomGuideline.ReferencePosition);
            }
            bool yTop = topDistance <= bottomDistance;
            double leastXDistance = xLeft ? leftDistance : rightDistance;
            double leastYDistance = yTop ? topDistance : bottomDistance;
            // Example: left=10 with a guideline at 8 gives 2, and right=50 with one at 53 gives 3,
            // so the x axis picks Left with 2. With no top guideline and bottom=40 with one at 45,
            // the y axis gives 5. Since 2 <= 5, the result is the guideline at 8, direction Left,
            // distance 2.
            if (leastXDistance <= leastYDistance)
            {
                if (xLeft)
                {
                    if (!EqualDoubles(leftDistance, double.MaxValue))
                    {
                        nearestGuideline = nearestLeftGuideline;
                        snapDirection = SnapDirection.Left;
                        distance = leftDistance;
                    }
                }
                else
                {
                    if (!EqualDoubles(rightDistance, double.MaxValue))
                    {
                        nearestGuideline = nearestRightGuideline;
                        snapDirection = SnapDirection.Right;
                        distance = rightDistance;
                    }
                }
            }
            else
            {
                if (yTop)
                {
                    if (!EqualDoubles(topDistance, double.MaxValue))
                    {
                        nearestGuideline = nearestTopGuideline;
                        snapDirection = SnapDirection.Top;
                        distance = topDistance;
                    }
                }
                else
                {
                    if (!EqualDoubles(bottomDistance, double.MaxValue))
                    {
                        nearestGuideline = nearestBottomGuideline;
                        snapDirection = SnapDirection.Bottom;
                        distance = bottomDistance;
                    }
                }
            }
            return nearestGuideline;
        }

        /// <summary>
        /// Any property change re-sorts the guideline's list, not just a change of
        /// ReferencePosition, so that the ordered scans keep working.
        /// </summary>
        protected void GuidelineReferencePositionChanged(object sender, PropertyChangedEventArgs e)
        {
            GuidelineAdorner guideline = sender as GuidelineAdorner;
            if (guideline != null)
            {
                if (guideline.Orientation == GuidelineOrientation.Vertical)
                {
                    _verticalGuidelines.Sort(_guidelineComparer);
                }
                else
                {
                    _horizontalGuidelines.Sort(_guidelineComparer);
                }
            }
        }

        /// <summary>
        /// Both lists are emptied. The PropertyChanged subscriptions made by Add are not touched
        /// here.
        /// </summary>
        public void ClearAllGuidelines()
        {
            if (HasHorizontalGuidelines)
            {
                _horizontalGuidelines.Clear();
            }
            if (HasVerticalGuidelines)
            {
                _verticalGuidelines.Clear();
            }
        }
    }
}
