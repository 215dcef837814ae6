using System;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// Paper unit conversion and the split of decimal degrees into degrees, minutes and seconds.
    /// </summary>
    public static class UnitConversion
    {
        /// <summary>
        /// How many of each unit make one inch.
        /// </summary>
        private static double PerInch(PaperUnits unit)
        {
            switch (unit)
            {
                case PaperUnits.Centimeters:
                    return 2.54;
                case PaperUnits.Millimeters:
                    return 25.4;
                case PaperUnits.Points:
                    return 72.0;
                case PaperUnits.Picas:
                    return 6.0;
                default:
                    return 1.0;
            }
        }

        public static double ConvertUnits(double value, PaperUnits from, PaperUnits to)
        {
            if (from == to)
                return value;
            return value / PerInch(from) * PerInch(to);
        }

        public static double ConvertToDecimalDegrees(int degrees, int minutes, int seconds)
        {
            return degrees + minutes / 60.0 + seconds / 3600.0;
        }

        /// <summary>
        /// The whole degrees of a decimal degree value.
        /// </summary>
        public static int ConvertToDegrees(double value)
        {
            return (int)value;
        }

        /// <summary>
        /// The whole minutes left after the whole degrees.
        /// </summary>
        public static int ConvertToMinutes(double value)
        {
            // Rounding first keeps a value such as 0.5 degrees from coming out as 29.999... minutes.
            return (int)Math.Round((value - ConvertToDegrees(value)) * 60.0, 6);
        }

        /// <summary>
        /// The seconds left after the whole degrees and minutes, rounded first to significantDigits
        /// decimals and then to maxPrecision decimals.
        /// </summary>
        public static int ConvertToSeconds(double value, int significantDigits, int maxPrecision)
        {
            var seconds = (value - ConvertToDegrees(value)) * 3600.0 - ConvertToMinutes(value) * 60.0;
            return (int)Math.Round(Math.Round(seconds, significantDigits), maxPrecision);
        }
    }
}
