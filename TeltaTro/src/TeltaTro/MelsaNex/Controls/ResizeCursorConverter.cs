using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// The resize cursor converter.
	/// </summary>
	public class ResizeCursorConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts to.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The object</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Called multiple times to convert up to 4 values , based on which one changes first;
			// By now we expect that we have all 4 values, in order:
			// 1) HorizontalAlignment
			// 2) VerticalAlignment
			// 3) selectable item angle (rotation)
			// 4) CanRotate (IsSelected) flag
			// We use only the first three to determine the resize cursor
			Cursor cursor = Cursors.Arrow;
			// Any other number of values, or a false fourth value, yields the arrow cursor.
			if (values.Length == 4)
			{
				// Check the last element
				if (!(bool)values[3])
				{
					return cursor;
				}

				var horizontal = values[0].ToString();
				var vertical = values[1].ToString();
				// Converted with the binding culture, so any numeric type, or a
				// numeric string, is accepted.
				double angle = System.Convert.ToDouble(values[2], culture);

				bool isVerticalEdge = horizontal == "Center" && vertical == "Top" || horizontal == "Center" &&
											vertical == "Bottom";
				var isDiagonalRight = (horizontal == "Right" && vertical == "Top") || (horizontal == "Left" && vertical == "Bottom");
				var isHorizontalEdge = horizontal == "Left" && vertical == "Center" || horizontal == "Right" &&
											vertical == "Center";
				var isDiagonalLeft = (horizontal == "Left" && vertical == "Top") || (horizontal == "Right" && vertical == "Bottom");
				if (isVerticalEdge)
				{
					cursor = Cursors.SizeNS;
				}
				else if (isDiagonalRight)
				{
					cursor = Cursors.SizeNESW;
				}
				else if (isHorizontalEdge)
				{
					cursor = Cursors.SizeWE;
				}
				else if (isDiagonalLeft)
				{
					cursor = Cursors.SizeNWSE;
				}

				// Adjust for actual angle
				if (Math.Abs(angle) >= 0.1)
				{
					// Normalize angle
					angle = NormalizeOrientation(angle);

					// Each case covers a 22.5-degree band, and opposite bands (+180) share a
					// cursor. Example: 45 gives 2, so a top or bottom edge shows SizeNWSE. Exact
					// multiples of 360 normalize to 0, match no case, and keep the base cursor.
					switch ((int)Math.Ceiling(angle / 22.5))
					{
						case 1:
						case 8:
						case 9:
						case 16:
							{
								// Do nothing, original cursors
								if (isVerticalEdge)
								{
									cursor = Cursors.SizeNS;
								}
								else if (isDiagonalRight)
								{
									cursor = Cursors.SizeNESW;
								}
								else if (isHorizontalEdge)
								{
									cursor = Cursors.SizeWE;
								}
								else if (isDiagonalLeft)
								{
									cursor = Cursors.SizeNWSE;
								}

								break;
							}

						case 2:
						case 3:
						case 10:
						case 11:
							{
								if (isVerticalEdge)
								{
									cursor = Cursors.SizeNWSE;
								}
								else if (isDiagonalRight)
								{
									cursor = Cursors.SizeNS;
								}
								else if (isHorizontalEdge)
								{
									cursor = Cursors.SizeNESW;
								}
								else if (isDiagonalLeft)
								{
									cursor = Cursors.SizeWE;
								}

								break;
							}

						case 4:
						case 5:
						case 12:
						case 13:
							{
								// Adjust 90 + k*180 degrees - swap cursor
								if (isVerticalEdge)
								{
									cursor = Cursors.SizeWE;
								}
								else if (isDiagonalRight)
								{
									cursor = Cursors.SizeNWSE;
								}
								else if (isHorizontalEdge)
								{
									cursor = Cursors.SizeNS;
								}
								else if (isDiagonalLeft)
								{
									cursor = Cursors.SizeNESW;
								}

								break;
							}

						case 6:
						case 7:
						case 14:
						case 15:
							{
								if (isVerticalEdge)
								{
									cursor = Cursors.SizeNESW;
								}
								else if (isDiagonalRight)
								{
									cursor = Cursors.SizeWE;
								}
								else if (isHorizontalEdge)
								{
									cursor = Cursors.SizeNWSE;
								}
								else if (isDiagonalLeft)
								{
									cursor = Cursors.SizeNS;
								}

								break;
							}
					}
				}
			}

			return cursor;
		}

		/// <summary>
		/// Converts the back.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetTypes">The target types.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>
		/// The object
		/// </returns>
		/// <exception cref="System.NotSupportedException">Not needed</exception>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		// Normalize any angle into [0, 360)
		private static double NormalizeOrientation(double angle)
		{
			// The % keeps the sign of the angle, so negative results are shifted up. Example: -30
			// becomes 330.
			var result = angle % 360;
			if (result < 0)
			{
				result += 360;
			}

			return result;
		}
	}
}
