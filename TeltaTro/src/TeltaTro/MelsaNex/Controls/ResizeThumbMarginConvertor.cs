using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// The resize thumb margin convertor.
	/// </summary>
	public class ResizeThumbMarginConvertor : IValueConverter
	{
		/// <summary>
		/// Converts the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The thickness with its non-zero sides set to the negated value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The parameter must be a Thickness. Sides that are zero after truncation to int are
			// left untouched, and every other side becomes the negated value. Example: value 5
			// with parameter 1,0,0,1 gives -5,0,0,-5.
			if (parameter != null)
			{
				var thick = (Thickness)parameter;

				// A value that is not an int returns the parameter unchanged.
				if (value is int retVal)
				{
					if ((int)thick.Left != 0)
					{
						thick.Left = retVal * -1;
					}

					if ((int)thick.Right != 0)
					{
						thick.Right = retVal * -1;
					}

					if ((int)thick.Top != 0)
					{
						thick.Top = retVal * -1;
					}

					if ((int)thick.Bottom != 0)
					{
						thick.Bottom = retVal * -1;
					}
				}

				return thick;
			}

			// With no parameter, the binding receives null.
			return null;
		}

		/// <summary>
		/// Convert back.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <preliminary />
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
