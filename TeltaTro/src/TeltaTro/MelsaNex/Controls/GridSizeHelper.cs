/*
 * Maps preset grid-spacing lists for five measurement units to spacing values. Callers can count
 * the presets for a unit, get a preset's size in WPF pixels or in its own unit, format a label, or
 * find the preset nearest to a pixel size. Every switch sends any unit other than Cm, Mm, Point or
 * Pica to the inch tables. The size getters clamp the index into range, but the label getter
 * returns an empty string for an out-of-range index.
 */
using System;

namespace TeltaTro.MelsaNex.Controls
{
    public class GridSizeHelper
    {
		/// <summary>
		/// Only the names are used in this class; every switch treats an unlisted value like Inch.
		/// </summary>
		public enum GridUnit
		{
			Inch = 2,
			Mm = 5,
			Cm = 6,
			Point = 11,
			Pica = 12,
		}

		/// <summary>
		/// The lists differ in length (9 for points and picas, 8 for mm, 10 for inches and cm). The
		/// inch and cm lists each have a parallel label array of equal length, so one index picks
		/// both the value and its fraction label.
		/// </summary>
		private static readonly double[] _gridSizesPoints = { 6, 9, 12, 18, 24, 36, 48, 60, 72 };
		private static readonly double[] _gridSizesPicas = { 0.5, 0.75, 1, 1.5, 2, 3, 4, 5, 6 };
		private static readonly double[] _gridSizesMm = { 1, 2, 2.5, 3.333, 5, 10, 20, 30 };
		private static readonly double[] _gridSizesInches = { 1.0 / 24, 1.0 / 16, 1.0 / 12, 1.0 / 10, 1.0 / 8, 1.0 / 5, 1.0 / 4, 1.0 / 3, 1.0 / 2, 1 };
		private static readonly string[] _gridSizesInchStr = { "1/24", "1/16", "1/12", "1/10", "1/8", "1/5", "1/4", "1/3", "1/2", "1" };
		private static readonly double[] _gridSizesCm = { 0.1, 0.125, 1.0 / 6, 0.2, 0.25, 1.0 / 3, 0.5, 1, 2, 3 };
		private static readonly string[] _gridSizesCmStr = { "1/10", "1/8", "1/6", "1/5", "1/4", "1/3", "1/2", "1", "2", "3" };

		private const string _sizeUnitStr = "{0} {1}";

		public static int GetGridSizeCount(GridUnit gridunit)
		{
			int retVal;

			switch (gridunit)
			{
				case GridUnit.Cm:
					retVal = _gridSizesCm.Length;
					break;
				case GridUnit.Mm:
					retVal = _gridSizesMm.Length;
					break;
				case GridUnit.Point:
					retVal = _gridSizesPoints.Length;
					break;
				case GridUnit.Pica:
					retVal = _gridSizesPicas.Length;
					break;
				default:
					retVal = _gridSizesInches.Length;
					break;
			}

			return retVal;
		}

		public static double GetGridSize(GridUnit paperunit, int idx)
		{
			return InternalGetGridSize(paperunit, idx, true);
		}

		public static double GetGridSizeInPaperUnit(GridUnit paperunit, int idx)
		{
			return InternalGetGridSize(paperunit, idx, false);
		}

		/// <summary>
		/// The index is clamped first: -3 becomes 0, and 20 becomes 7 for Mm. Cm, mm and pica
		/// values are divided by 2.54, 25.4 and 6 to get inches before conversion to pixels.
		/// Example: 2.5 mm becomes about 0.098 inch.
		/// </summary>
		private static double InternalGetGridSize(GridUnit paperunit, int idx, bool pixelSize)
		{
			idx = Math.Max(idx, 0);
			idx = Math.Min(idx, GetGridSizeCount(paperunit)-1);

			double retVal;

			switch (paperunit)
			{
				case GridUnit.Cm:
					retVal = _gridSizesCm[idx];
					retVal = (pixelSize) ? Base.WpfHelper.InchesToWpfPixels(retVal / 2.54) : retVal;
					break;
				case GridUnit.Mm:
					retVal = _gridSizesMm[idx];
					retVal = (pixelSize) ? Base.WpfHelper.InchesToWpfPixels(retVal / 25.4) : retVal;
					break;
				case GridUnit.Point:
					retVal = _gridSizesPoints[idx];
					retVal = (pixelSize) ? Base.WpfHelper.PointsToWpfPixels(retVal) : retVal;
					break;
				case GridUnit.Pica:
					retVal = _gridSizesPicas[idx];
					retVal = (pixelSize) ? Base.WpfHelper.InchesToWpfPixels(retVal / 6.0) : retVal;
					break;
				default:
					retVal = _gridSizesInches[idx];
					retVal = (pixelSize) ? Base.WpfHelper.InchesToWpfPixels(retVal) : retVal;
					break;
			}

			return retVal;
		}



		/// <summary>
		/// Example: Inch, index 4 and unit name "in" give "1/8 in". Mm, point and pica values are
		/// formatted as numbers with the current culture.
		/// </summary>
		public static string GetGridSizeString(GridUnit unit, int idx, string unitName)
		{
			switch (unit)
			{
				case GridUnit.Cm:
					if (idx >= 0 && idx < _gridSizesCm.Length)
						return String.Format(_sizeUnitStr, _gridSizesCmStr[idx], unitName);
					break;
				case GridUnit.Mm:
					if (idx >= 0 && idx < _gridSizesMm.Length)
						return String.Format(_sizeUnitStr, _gridSizesMm[idx], unitName);
					break;
				case GridUnit.Point:
					if (idx >= 0 && idx < _gridSizesPoints.Length)
						return String.Format(_sizeUnitStr, _gridSizesPoints[idx], unitName);
					break;
				case GridUnit.Pica:
					if (idx >= 0 && idx < _gridSizesPicas.Length)
						return String.Format(_sizeUnitStr, _gridSizesPicas[idx], unitName);
					break;
				default:
					if (idx >= 0 && idx < _gridSizesInches.Length)
						return String.Format(_sizeUnitStr, _gridSizesInchStr[idx], unitName);
					break;
			}

			return "";
		}

		/// <summary>
		/// This is a linear scan comparing currentGridSize with each preset's pixel size, so the
		/// input must be in pixels. The strict comparison keeps the earlier index on ties. If every
		/// difference is at least 999.9, the result is 0.
		/// </summary>
		public static int GetClosestGridSizeIndex(double currentGridSize, GridUnit gridUnit)
		{
			var numItems = GetGridSizeCount(gridUnit);
			var mindiff = 999.9;
			var minidx = 0;

			for( int idx = 0; idx < numItems; idx++)
			{
				var diff = Math.Abs(currentGridSize - GetGridSize(gridUnit, idx));
				if (diff < mindiff)
				{
					mindiff = diff;
					minidx = idx;
				}
			}

			return minidx;
		}
    }
}
