using System;
using System.Windows;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// Comparisons with a tolerance, unit conversions and geometry helpers for the WPF drawing code.
    /// WPF pixels are device independent: 96 to the inch.
    /// </summary>
    public static class WpfHelper
    {
        public const double WpfPixelsPerInch = 96.0;
        public const double PointsPerInch = 72.0;
        public const double DefaultTolerance = 1e-6;
        public const double PixelTolerance = 0.5;

        public static bool DoublesEqual(this double a, double b, double tolerance = DefaultTolerance)
        {
            return Math.Abs(a - b) <= tolerance;
        }

        public static bool DoublesGt(this double a, double b, double tolerance = DefaultTolerance)
        {
            return a - b > tolerance;
        }

        public static bool DoublesLt(this double a, double b, double tolerance = DefaultTolerance)
        {
            return b - a > tolerance;
        }

        public static bool DoublesGtEq(this double a, double b, double tolerance = DefaultTolerance)
        {
            return !DoublesLt(a, b, tolerance);
        }

        public static bool DoublesLtEq(this double a, double b, double tolerance = DefaultTolerance)
        {
            return !DoublesGt(a, b, tolerance);
        }

        /// <summary>
        /// True when the two values are less than half a pixel apart.
        /// </summary>
        public static bool PixelsEqual(this double a, double b)
        {
            return Math.Abs(a - b) < PixelTolerance;
        }

        public static double InchesToWpfPixels(double inches)
        {
            return inches * WpfPixelsPerInch;
        }

        public static double WpfPixelsToInches(double pixels)
        {
            return pixels / WpfPixelsPerInch;
        }

        public static double PointsToWpfPixels(double points)
        {
            return points * WpfPixelsPerInch / PointsPerInch;
        }

        /// <summary>
        /// Converts device pixels at the given dpi to WPF pixels.
        /// </summary>
        public static double ConvertFromDeviceToWpf(this double pixels, double dpi)
        {
            return pixels * WpfPixelsPerInch / dpi;
        }

        /// <summary>
        /// The angle of the line from one point to another, in degrees in (0, 360], measured in
        /// screen coordinates (y grows downward). Due east is 360, which DrawingCanvas's (0, 90] ...
        /// (270, 360] bands take in.
        /// </summary>
        public static double GetAngle(Point from, Point to)
        {
            var angle = Math.Atan2(to.Y - from.Y, to.X - from.X) * 180.0 / Math.PI;
            if (angle <= 0)
                angle += 360.0;
            return angle;
        }

        /// <summary>
        /// The point at the given distance from start along the given angle (degrees, as GetAngle
        /// returns them).
        /// </summary>
        public static Point GetPointOnLine(Point start, double length, double angle)
        {
            var radians = angle * Math.PI / 180.0;
            return new Point(start.X + length * Math.Cos(radians), start.Y + length * Math.Sin(radians));
        }

        /// <summary>
        /// The horizontal dpi of the screen.
        /// </summary>
        public static double DpiX
        {
            get
            {
                using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX;
                }
            }
        }

        /// <summary>
        /// Device pixels per WPF pixel, as FormattedText takes it.
        /// </summary>
        public static double PixelsPerDensityIndependentPixel
        {
            get { return DpiX / WpfPixelsPerInch; }
        }

        /// <summary>
        /// The color as a MapBasic RGB value: red * 65536 + green * 256 + blue.
        /// </summary>
        public static int ClrColorToRgbValue(System.Windows.Media.Color color)
        {
            return (color.R << 16) | (color.G << 8) | color.B;
        }
    }
}
