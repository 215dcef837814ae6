/*
 * Holds a guide line's orientation and position. It counts as valid only with a known orientation
 * and a finite position, so a default-constructed guideline (infinity, Unknown) is invalid.
 */
using System;

namespace TeltaTro.MelsaNex.Controls
{
	public class Guideline
	{
		public GuidelineOrientation Orientation { get; set; }
		public Double Position { get; set; }

		public Boolean Valid
		{
			get { return Orientation != GuidelineOrientation.Unknown && ValidPosition; }
		}

		private Boolean ValidPosition
		{
			get { return !Double.IsNaN(Position) && !Double.IsInfinity(Position); }
		}

		public Guideline()
		{
			Position = Double.PositiveInfinity;
			Orientation = GuidelineOrientation.Unknown;
		}

		public Guideline(double position, GuidelineOrientation orientation)
		{
			Position = position;
			Orientation = orientation;
		}
	}
}
