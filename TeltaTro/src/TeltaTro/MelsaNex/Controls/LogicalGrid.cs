/*
 * Converts client coordinates to whole tile indexes measured from Origin and back again, so that a
 * point can be snapped to the nearest grid intersection. Increment is the tile size used both
 * ways, and it never goes below MinIncrement.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    public class LogicalGrid
    {
        public static readonly double MinIncrement = 3;

        public static readonly double MaxIncrement = Double.MaxValue;

        private double _increment;
        /// <summary>
        /// Points left of Origin clamp to offset 0, so they map to tile 0.
        /// </summary>
        protected double ClipX(double x)
        {
            x = x - Origin.X;
            return (x < 0 ? 0 : x);
        }
        protected double ClipY(double y)
        {
            y = y - Origin.Y;
            return (y < 0 ? 0 : y);
        }

        public LogicalGrid(int size)
        {
            Display = true;
            SnapEnabled = false;
            // Because of the setter's clamp, a size below 3 (for example 2) becomes an increment
            // of 3.
            Increment = size;
        }

        public Point Origin
        {
            get;
            set;
        }
        public bool SnapEnabled { get; set; }
        public bool Display { get; set; }

        public double Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                // Values below 3 fall back to 3. NaN also falls back, since both comparisons are
                // false.
                _increment = (((value >= MinIncrement) && (value <= MaxIncrement)) ? value : MinIncrement);
            }
        }

        /// <summary>
        /// Defaults to the system window brush. The setter rejects null by throwing
        /// ArgumentNullException.
        /// </summary>
        private Brush _gridLinesBrush = System.Windows.SystemColors.WindowBrush;
        public Brush GridLinesBrush
        {
            get
            {
                return _gridLinesBrush;

            }
            set
            {
                if (value != null)
                {
                    _gridLinesBrush = value;
                }
                else
                {
                    throw (new ArgumentNullException("value", "LogicalGrid.GridLinesBrush"));
                }
            }
        }

        public double TileX(double x)
        {
            // Math.Round rounds midpoints to even. With Increment 10 and Origin.X 5, x=30 gives
            // 2.5, which rounds to tile 2, while x=40 gives 3.5, which rounds to tile 4.
            return Math.Round(ClipX(x) / _increment, 0);
        }

        public double TileY(double y)
        {
            return Math.Round(ClipY(y) / _increment, 0);
        }

        /// <summary>
        /// The input is a tile index; it is multiplied by the increment and then offset by Origin
        /// to give a client coordinate.
        /// </summary>
        public double TileXToClient(double x)
        {
            return (x * _increment) + Origin.X;
        }

        public double TileYToClient(double y)
        {
            return (y * _increment) + Origin.Y;
        }

        /// <summary>
        /// Example with Increment 10 and Origin (5,5): x=23 gives 18/10 = 1.8, which rounds to tile
        /// 2, so x becomes 25. Points before Origin snap to Origin itself.
        /// </summary>
        public void SnapToGrid(ref double x, ref double y)
        {
            x = (TileX(x) * _increment) + Origin.X;
            y = (TileY(y) * _increment) + Origin.Y;
        }
    }
}
