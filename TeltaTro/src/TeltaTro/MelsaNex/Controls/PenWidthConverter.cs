using System;
using System.Globalization;
using System.Windows.Data;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
	/// <summary>
	/// Turns a win32 pen width (first value, a short) and a screen DPI (second value, a double)
	/// into a WPF line thickness.
	/// </summary>
	public class PenWidthConverter : IMultiValueConverter
	{
		private const short CPEN_POINTWIDTHOFFSET = 10;

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Zero thickness is returned whenever the bound values do not have the expected types.
			double penWidth = 0;

			if (values != null && values.Length == 2 && values[0] is short && values[1] is double)
			{
				short win32PenWidth = (short)values[0];
				double dpi = (double)values[1];

				penWidth = PenWidthToWpfPixels(win32PenWidth, dpi);
			}

			return penWidth;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Widths of 10 and up are point sizes encoded with an offset; smaller values are raw
		/// device pixels.
		/// </summary>
		public static double PenWidthToWpfPixels(short width, double dpi)
		{
			double penWidth;
			// With no usable DPI the raw width is returned unchanged, so pixel and point encodings
			// are not told apart.
			if (dpi <= 0)
			{
				penWidth = width;
			}
			else
			{
				if (!WidthIsPixels(width))
				{
					double points = WidthToPoint(width);
					// Convert the width to WPF device independent units
					penWidth = WpfHelper.PointsToWpfPixels(points);
				}
				else
				{
					penWidth = ((double)width).ConvertFromDeviceToWpf(dpi);	// Already in pixels so just convert from the device 
				}
			}

			return penWidth;
		}

		private static bool WidthIsPixels(short width)
		{
			// The win32 pen width is calculated as CPEN_POINTWIDTHOFFSET + 10*point width
			// so pixel values will be less than CPEN_POINTWIDTHOFFSET
			return width < CPEN_POINTWIDTHOFFSET;
		}

		/// <summary>
		/// Example: a width of 35 gives (35 - 10) / 10 = 2.5 points.
		/// </summary>
		private static double WidthToPoint(short width)
		{
			return (width - CPEN_POINTWIDTHOFFSET) / 10.0;
		}
	}
}
