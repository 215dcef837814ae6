/*
 * Keeps the guide adorners of one canvas in two lists, vertical and horizontal, each sorted
 * ascending by ReferencePosition, and answers snapping queries from them. Add puts an adorner in
 * the list for its orientation, re-sorts it and subscribes to the adorner's PropertyChanged.
 * Because the adorner raises that event after a drag, the list is re-sorted whenever a guide
 * moves. The nearest-guide searches rely on this order: left and top scan from the end, right and
 * bottom from the start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TeltaTro.MelsaNex.Controls
{
    public class GuidelineAdornerSet
    {
        /// <summary>
        /// Orders adorners by ReferencePosition, with nulls first; positions within the
        /// EqualDoubles tolerance compare as equal, for example 1000 and 1000.5.
        /// </summary>
        internal class GuidelineComparer : IComparer<GuidelineAdorner>
        {
            public int Compare(GuidelineAdorner x, GuidelineAdorner y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }

                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                if (EqualDoubles(x.ReferencePosition,y.ReferencePosition))
                {
                    return 0;
                }

                if (x.ReferencePosition<y.ReferencePosition)
                {
                    return -1;
                }

                return 1;
            }

        }
		
		readonly GuidelineComparer _guidelineComparer;
        /// <summary>
        /// Both lists stay in ascending ReferencePosition order; the Find methods depend on it.
        /// </summary>
        readonly List<GuidelineAdorner> _horizontalGuidelines = new List<GuidelineAdorner>();
        readonly List<GuidelineAdorner> _verticalGuidelines = new List<GuidelineAdorner>();

        public GuidelineAdornerSet()
        {
			_guidelineComparer = new GuidelineComparer();
        }

        /// <summary>
        /// Appends each list's positions in ascending order to the caller's lists, without clearing
        /// them first.
        /// </summary>
        public void ToReferencePositions(List<double> horizontalGuides, List<double> verticalGuides)
        {
            if (horizontalGuides == null)
            {
                horizontalGuides = new List<double>();
            }

            if (verticalGuides == null)
            {
                verticalGuides = new List<double>();
            }

            foreach (GuidelineAdorner guideline in _horizontalGuidelines)
            {
                horizontalGuides.Add(guideline.ReferencePosition);
            }

            foreach (GuidelineAdorner guideline in _verticalGuidelines)
            {
                verticalGuides.Add(guideline.ReferencePosition);
            }
        }

        /// <summary>
        /// Tests if two doubles, test A and test B, are equal. This function has been taken from http://www.codeproject.com/KB/cs/float_comparison.aspx
        /// <param name="a">Value A</param>
        /// <param name="b">Value B</param>
        /// <returns>True if equal, otherwise false.</returns>
        /// </summary>
        static bool EqualDoubles(double a, double b)
        {
            // The allowed difference is 0.1% of the smaller magnitude: 1000 and 1000.9 differ by
            // 0.9, within the 1.0 limit, so they match; if either value is 0 the limit is 0 and
            // only exact equality matches.
            return Math.Abs(a - b) <= (Math.Abs(a) > Math.Abs(b) ? Math.Abs(b) : Math.Abs(a)) * 0.001;
        }

        public bool HasVerticalGuidelines
        {
            get
            {
                return _verticalGuidelines.Count > 0;
            }
        }

        public bool HasHorizontalGuidelines
        {
            get
            {
                return _horizontalGuidelines.Count > 0;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return !HasVerticalGuidelines && !HasHorizontalGuidelines;
            }
        }

        /// <summary>
        /// Returns false if an ArgumentException escapes the add or sort, and then attaches no
        /// handler; on success, the adorner's later position reports re-sort its list.
        /// </summary>
        public bool Add(GuidelineAdorner guideline)
        {
            try
            {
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
            guideline.PropertyChanged +=
                GuidelineReferencePositionChanged;
            return true;
        }

        /// <summary>
        /// Detaches the re-sort handler first, then removes the adorner from the list for its
        /// orientation; returns whether it was found there.
        /// </summary>
        public bool Remove(GuidelineAdorner guideline)
        {
            guideline.PropertyChanged -=
                GuidelineReferencePositionChanged;
            if (guideline.Orientation == GuidelineOrientation.Vertical)
            {
                return _verticalGuidelines.Remove(guideline);
            }
            return _horizontalGuidelines.Remove(guideline);
        }

        /// <summary>
        /// True when a guide of the same orientation lies within the EqualDoubles tolerance of the
        /// given position; a null guideline or any other orientation gives false.
        /// </summary>
        public bool Exists(Guideline guideline)
        {
            if (guideline == null)
            {
                return false;
            }

            if (guideline.Orientation == GuidelineOrientation.Vertical)
            {
                return ExistsInList(_verticalGuidelines, guideline.Position);
            }

            if (guideline.Orientation == GuidelineOrientation.Horizontal)
            {
                return ExistsInList(_horizontalGuidelines, guideline.Position);
            }            
            
            return false;
        }

        protected bool ExistsInList(List<GuidelineAdorner> guidelineAdorners, double position)
        {
            if (guidelineAdorners == null)
            {
                return false;
            }

            foreach (GuidelineAdorner adorner in guidelineAdorners)
            {
                if (EqualDoubles(adorner.ReferencePosition, position))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Largest position at or below x, found by scanning the sorted list from the end: with
        /// guides at 100, 250 and 400, x = 300 returns the guide at 250 and x = 50 returns null.
        /// </summary>
        protected GuidelineAdorner FindNearestLeftVerticalGuideline(double x)
        {
            GuidelineAdorner found = null;
            for (int i = _verticalGuidelines.Count - 1; i >= 0; i--)
            {
                GuidelineAdorner check = _verticalGuidelines[i];
                if (check.ReferencePosition <= x)
                {
                    found = check;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Smallest position at or above x, taken as the first match from the start: with guides at
        /// 100, 250 and 400, x = 300 returns the guide at 400.
        /// </summary>
        protected GuidelineAdorner FindNearestRightVerticalGuideline(double x)
        {
            GuidelineAdorner found = null;
            foreach (GuidelineAdorner check in _verticalGuidelines)
            {
                if (check.ReferencePosition >= x)
                {
                    found = check;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Largest horizontal guide position at or below y, scanning the sorted list from the end.
        /// </summary>
        protected GuidelineAdorner FindNearestTopHorizontalGuideline(double y)
        {
            GuidelineAdorner found = null;
            for (int i = _horizontalGuidelines.Count - 1; i >= 0; i--)
            {
                GuidelineAdorner check = _horizontalGuidelines[i];
                if (check.ReferencePosition <= y)
                {
                    found = check;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Smallest horizontal guide position at or above y, scanning from the start.
        /// </summary>
        protected GuidelineAdorner FindNearestBottomHorizontalGuideline(double y)
        {
            GuidelineAdorner found = null;
            foreach (GuidelineAdorner check in _horizontalGuidelines)
            {
                if (check.ReferencePosition >= y)
                {
                    found = check;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Left and Right search vertical guides, Top and Bottom horizontal ones. On a match, pos
        /// is overwritten with that guide's position and true is returned, however far away the
        /// guide is; otherwise pos is unchanged and the result is false, which also holds for any
        /// other direction.
        /// </summary>
        public bool FindNearestGuideline(SnapDirection snapDirection, ref double pos)
        {
            GuidelineAdorner nearest = null;

            switch (snapDirection)
            {
                case SnapDirection.Left:
                    nearest = FindNearestLeftVerticalGuideline(pos);
                    break;
                case SnapDirection.Right:
                    nearest = FindNearestRightVerticalGuideline(pos);
                    break;
                case SnapDirection.Top:
                    nearest = FindNearestTopHorizontalGuideline(pos);
                    break;
                case SnapDirection.Bottom:
                    nearest = FindNearestBottomHorizontalGuideline(pos);
                    break;
            }

            if (nearest != null)
            {
                pos = nearest.ReferencePosition;
                return true;
            }

            return false;
        }

		/// <summary>
		/// Any PropertyChanged from a subscribed adorner re-sorts the list for its orientation,
		/// keeping the order the Find methods need.
		/// </summary>
		protected void GuidelineReferencePositionChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is GuidelineAdorner guideline)
			{
				
				if (guideline.Orientation==GuidelineOrientation.Vertical)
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
        /// Empties both lists; the adorners themselves are left as they are.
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
