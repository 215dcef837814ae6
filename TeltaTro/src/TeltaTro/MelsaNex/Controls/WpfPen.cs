/*
 * Models a drawing pen as a width, a pattern, a colour and a list of passes, each built with
 * WpfPenHelper. It lets pens be compared, finds their thickest stroke and writes them out as text
 * of the form "Pen(width,pattern,color)". Constructors either add one default pass or copy the
 * passes of another pen and take a new colour and width. Equality and hashing use only pattern,
 * width and colour, never the passes, and a hollow pattern reduces both checks to the pattern
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
    public class WpfPen : IEquatable<WpfPen>
    {
        private short _penWidth;
        private short _penPattern;
        /// <summary>
        /// The reference is readonly but the list is not, so callers can add or remove passes after
        /// construction.
        /// </summary>
        public readonly List<WpfPenPass> WpfPenPasses = new List<WpfPenPass>();

        /// <summary>
        /// The default pass is a round-capped, round-joined pen of width 1 in the pen colour;
        /// addPenPass false leaves the pass list empty.
        /// </summary>
        public WpfPen(short penWidth, short penPattern, Color penColor, DoubleCollection strokeDashArray = null, bool addPenPass = true, bool isSupportedStyle = true)
        {
            if (addPenPass)
            {
                var penPass = new WpfPenPass(
                    WpfPenHelper.CreateNewPen(penColor, 1D, strokeDashArray, 0, PenLineCap.Round, PenLineCap.Round, PenLineCap.Round, PenLineJoin.Round), true, 1D);
                WpfPenPasses.Add(penPass);
            }

            PenColor = penColor;
            PenWidth = penWidth;
            PenPattern = penPattern;
            IsSupportedStyle = isSupportedStyle;
        }

        /// <summary>
        /// A null source passes Transparent and 0 on, but the three-argument constructor ignores
        /// them in its null branch and builds a black width-1 pen.
        /// </summary>
        public WpfPen(WpfPen wpfPen)
            : this(wpfPen, wpfPen?.PenColor ?? Colors.Transparent, wpfPen?.PenWidth ?? (short) 0)
        {
        }

        /// <summary>
        /// Copies each pass of the source, but colour and width come from the arguments; a null
        /// source gives a black width-1 pen with pattern 2 marked unsupported.
        /// </summary>
        public WpfPen(WpfPen wpfPen, Color penColor, short penWidth)
        {
            if (wpfPen != null)
            {
                foreach (var pass in wpfPen.WpfPenPasses)
                {
                    // Each entry is a new WpfPenPass, so adding or removing passes on one pen
                    // leaves the other pen's list unchanged.
                    WpfPenPasses.Add(new WpfPenPass(pass));
                }

                PenPattern = wpfPen.PenPattern;
                IsSupportedStyle = wpfPen.IsSupportedStyle;
                PenColor = penColor;
                PenWidth = penWidth;
            }
            else
            {
                var penPass = new WpfPenPass(
                    WpfPenHelper.CreateNewPen(Colors.Black, 1D, null, 0, PenLineCap.Round, PenLineCap.Round, PenLineCap.Round, PenLineJoin.Round), true, 1D);
                WpfPenPasses.Add(penPass);
                PenPattern = 2;
                IsSupportedStyle = false;
                PenColor = Colors.Black;
                PenWidth = 1;
            }
        }

        /// <summary>
        /// This pattern value makes Equals and GetHashCode ignore width and colour.
        /// </summary>
        public const int PatHollow = 1;
        public Color PenColor { get; }

        public short PenWidth
        {
            get => _penWidth;
            // Negative widths are stored as 0.
            private set => _penWidth = Math.Max(value, (short) 0);
        }

        public short PenPattern
        {
            get => _penPattern;
            // Negative patterns are stored as 0, so patterns -3 and 0 compare equal.
            private set => _penPattern = Math.Max(value, (short) 0);
        }

        public bool IsSupportedStyle { get; }

        /// <summary>
        /// Pattern 1 is PatHollow, so this pen equals any other hollow pen, and each access builds
        /// a new instance.
        /// </summary>
        public static WpfPen TransparentPen => new WpfPen(0, 1, Colors.Transparent);

        public bool HasPenDecoration
        {
            get
            {
                if (WpfPenPasses != null)
                {
                    foreach (var pass in WpfPenPasses)
                    {
                        if (pass != null && pass.HasPenDecoration)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the largest value any pass reports for PenWidth, or 0 when there are no passes;
        /// passes giving 1.5 and 3 yield 3.
        /// </summary>
        public double GetLargestThickness()
        {
            var thickness = 0d;
            if (WpfPenPasses?.Count > 0)
            {
                foreach (var pass in WpfPenPasses)
                {
                    thickness = Math.Max(thickness, pass.GetLargestThickness(PenWidth));
                }
            }

            return thickness;
        }

        public override int GetHashCode()
        {
            unchecked // Allow arithmetic overflow, numbers just "wrap around"
            {
                // FNV-1a offset basis and prime; unchecked lets the multiplications wrap instead
                // of throwing.
                int hash = (int)2166136261;
                // Hollow pens hash on the pattern alone, so pens that Equals treats as equal also
                // get equal hashes.
                if (PenPattern == PatHollow)
                {
                    return (hash * 16777619) ^ PenPattern.GetHashCode();
                }

                hash = (hash * 16777619) ^ PenWidth.GetHashCode();
                hash = (hash * 16777619) ^ PenPattern.GetHashCode();
                hash = (hash * 16777619) ^ PenColor.GetHashCode();
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type never equals a
            // WpfPen through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals(obj as WpfPen);
        }

        /// <summary>
        /// Hollow pens equal one another whatever their width and colour, and GetHashCode ignores
        /// width and colour for them too; a null argument returns false.
        /// </summary>
        public bool Equals(WpfPen wpfPen)
        {
            // With a null argument the lifted comparison of a short to null is false, so the
            // method falls through to return false.
            if (PenPattern == wpfPen?.PenPattern)
            {
                if (wpfPen.PenPattern == PatHollow)
                {
                    return true;
                }

                // Passes are not compared, so pens with different pass lists can still be equal.
                return PenWidth == wpfPen.PenWidth && PenColor == wpfPen.PenColor;
            }

            return false;
        }

        /// <summary>
        /// A transparent colour writes pattern 1 whatever the stored pattern, so width 2, pattern 5
        /// and Transparent give "Pen(2,1,…)".
        /// </summary>
        public string ToMapBasicPen()
        {
            // Pen(width,pattern,color)
            return $"Pen({PenWidth},{((PenColor == Colors.Transparent) ? 1 : PenPattern)},{WpfHelper.ClrColorToRgbValue(PenColor)})";
        }
    }
}
