/*
 * Formats the first value of a multi-binding for display, either as a degrees/minutes/seconds
 * string or as a plain number, depending on the second value; conversion back is refused.
 */
using System;
using System.Text;
using System.Windows.Data;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// DegreeFormatConverter clas converts DMS data.
	/// </summary>
	public class DegreeFormatConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts string/double value
		/// </summary>
		public object Convert (object[] values, Type targetType, object parameter, 
								System.Globalization.CultureInfo culture)
		{
			if (values[0] is double)
			{
				double value = (double) values[0];

				// Only a boxed true in the second slot selects the DMS form; false, null or any
				// non-bool falls through to the plain number.
				if (values[1] is bool && (bool) values[1])
				{
					//Produce a degrees/minutes/seconds string
					StringBuilder sb = new StringBuilder ();
					sb.Append (UnitConversion.ConvertToDegrees (value)).Append ("° ");
					sb.Append (UnitConversion.ConvertToMinutes (value)).Append ("' ");
					sb.Append (UnitConversion.ConvertToSeconds (value, 5, 0)).Append ("\" ");
					return sb.ToString ();  
				}
					
				// The plain number uses the current culture, not the culture argument passed in.
				return value.ToString (System.Globalization.CultureInfo.CurrentCulture);
			}
			
			return values[0].ToString ();
		}

		/// <summary>
		/// Not supported
		/// </summary>
		public object[] ConvertBack (object value, Type[] targetTypes, object parameter, 
										System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException ();
		}

	}
} 
