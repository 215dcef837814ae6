/*
 * Snaps a new point to fixed angles around an earlier point, keeping its distance from that point.
 * The two-point form snaps the direction of the new point to one of eight compass directions. The
 * three-point form snaps the turn between the previous segment and the new one to a multiple of 45
 * degrees. Both take a distance and a direction and hand them to WpfHelper.GetPointOnLine to place
 * the result.
 */
using System;
using System.Windows;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
	public static class PositionHelper
	{
		/// <summary>
		/// Directions within 10 degrees of an axis snap to that axis (0, 90, 180 or 270); the rest
		/// snap to the nearest diagonal. Example: an angle of 85 gives 90, and 30 gives 45.
		/// </summary>
		public static Point GetModifiedPosition(Point previousPosition, Point presentPosition)
		{
			var X1 = previousPosition.X;
			var Y1 = previousPosition.Y;

			var X2 = presentPosition.X;
			var Y2 = presentPosition.Y;

			Point point = new Point(0, 0);

			var hypotenuse = Math.Sqrt(Math.Pow(X2 - X1, 2) + Math.Pow(Y2 - Y1, 2));
			var currAngle = WpfHelper.GetAngle(previousPosition, presentPosition);


			if (currAngle > 350 || currAngle < 10)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 0);
			}
			else if (currAngle > 170 && currAngle < 190)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 180);
			}
			else if (currAngle > 80 && currAngle < 100)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 90);
			}
			else if (currAngle > 260 && currAngle < 280)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 270);
			}
			else if (currAngle > 10 && currAngle < 80)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 45);
			}
			else if (currAngle > 100 && currAngle < 170)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 135);
			}
			else if (currAngle > 190 && currAngle < 260)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 225);
			}
			else if (currAngle > 280 && currAngle < 350)
			{
				point = WpfHelper.GetPointOnLine(previousPosition, hypotenuse, 315);
			}

			return point;
		}

		/// <summary>
		/// The turn angle is measured at previousPosition1 between the incoming segment and the new
		/// one, and its remainder modulo 45 corrects the absolute direction. Example: a turn of 100
		/// has remainder 10, so the direction drops by 10; a turn of 130 has remainder 40, so it
		/// rises by 5. A turn that is already an exact multiple of 45 falls in neither range and is
		/// left unchanged.
		/// </summary>
		public static Point GetModifiedPosition(Point previousPosition2, Point previousPosition1, Point presentPosition)
		{

			var X1 = previousPosition1.X;
			var Y1 = previousPosition1.Y;

			var X2 = presentPosition.X;
			var Y2 = presentPosition.Y;

			var hypotenuse = Math.Sqrt(Math.Pow(X2 - X1, 2) + Math.Pow(Y2 - Y1, 2));
			var angle = AngleFrom3PointsInDegrees(presentPosition, previousPosition2, previousPosition1);
			var angleChange = angle % 45;

			var newAngle = WpfHelper.GetAngle(previousPosition1, presentPosition);
			var modifiedAngle = newAngle;

			if ((angle > 0 && angle <= 22.5) ||
				(angle > 45 && angle <= 67.5) ||
				(angle > 90 && angle <= 112.5) ||
				(angle > 135 && angle <= 157.5) ||
				(angle > 180 && angle <= 202.5) ||
				(angle > 225 && angle <= 247.5) ||
				(angle > 270 && angle <= 292.5) ||
				(angle > 315 && angle <= 337.5))

			{
				modifiedAngle = newAngle - angleChange;
			}
			else if ((angle > 22.5 && angle < 45) ||
					 (angle > 67.5 && angle < 90) ||
					 (angle > 112.5 && angle < 135) ||
					 (angle > 157.5 && angle < 180) ||
					 (angle > 202.5 && angle < 225) ||
					 (angle > 247.5 && angle < 270) ||
					 (angle > 292.5 && angle < 315) ||
					 (angle > 337.5 && angle < 360))
			{
				angleChange = 45 - angleChange;
				modifiedAngle = newAngle + angleChange;
			}

			return WpfHelper.GetPointOnLine(previousPosition1, hypotenuse, modifiedAngle);
		}

		/// <summary>
		/// Atan2 is given the X offset first, so both directions are measured from the Y axis.
		/// Their difference lies strictly between -360 and 360, and a single +360 brings it into
		/// [0, 360).
		/// </summary>
		private static double AngleFrom3PointsInDegrees(Point p0, Point p1, Point c)
		{
			var retval = (Math.Atan2(p1.X - c.X, p1.Y - c.Y) - Math.Atan2(p0.X - c.X, p0.Y - c.Y)) * 180 / Math.PI;
			//Just want any degreesValue between zero and three-hundred and sixty
			if (retval < 0)
			{
				retval += 360;
			}

			return retval;
		}
	}
}
