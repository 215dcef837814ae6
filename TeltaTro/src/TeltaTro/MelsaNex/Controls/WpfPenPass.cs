using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TeltaTro.MelsaNex.Base;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// "Controlling the order of application. The first pass draws a thick black line under a thinner yellow line, producing 
    /// a black outline around a yellow line. The second pass draws a pair of parallel white dashes. Dash gap decorations add 
    /// small offsets that draw alternating red and blue dot decorations in the gaps and on both sides of the white parallel dashes. 
    /// (Note that the red and blue dot decorations are below the yellow line because the dot decorations are added by the second pass."
    /// </summary>
    public class WpfPenPass : IEquatable<WpfPenPass>
    {
        // offsets for each decoration pen pass ("drawing")
         public List<PenPassDecoration> PenPassDecorations = new List<PenPassDecoration>();

        /// <summary>
        /// The pen is cloned, or a default pen is made for null, so the pass owns its pen.
        /// </summary>
        public WpfPenPass(Pen pen, bool isUserColor, double widthAdjustment)
        {
            Pen = pen?.Clone() ?? new Pen();
            IsUserColor = isUserColor;
            WidthAdjustment = widthAdjustment;
        }

        public WpfPenPass(Color color, bool isUserColor, double widthAdjustment) : this(WpfPenHelper.CreateNewPen(color), isUserColor, widthAdjustment)
        {

        }
        /// <summary>
        /// A copy of a null pass falls back to no user color and an adjustment of 1.0. The
        /// decorations are copied one by one, not shared.
        /// </summary>
        public WpfPenPass(WpfPenPass wpfPenPass) : this(wpfPenPass?.Pen, wpfPenPass?.IsUserColor ?? false, wpfPenPass?.WidthAdjustment ?? 1.0d)
        {
            if (wpfPenPass != null)
            {
                foreach (var penPassDecoration in wpfPenPass.PenPassDecorations)
                {
                    PenPassDecorations.Add(new PenPassDecoration(penPassDecoration));
                }
            }
        }

        public Pen Pen { get; }
        public bool IsUserColor { get; set; }
        public double WidthAdjustment { get; set; }


        public override int GetHashCode()
        {
            unchecked
            {
                // FNV-style mixing; a pen without a solid-color brush makes the running hash 0 at
                // that step.
                int hash = (int)2166136261 * 16777619;
                // Only color and thickness of the pen go into the hash, the same pen fields that
                // Equals compares.
                hash = (((Pen?.Brush as SolidColorBrush)?.Color.GetHashCode() ^ hash) ?? 0) * 16777619;
                hash = ((Pen?.Thickness.GetHashCode() ^ hash) ?? 0) * 16777619;
                hash = (hash ^ IsUserColor.GetHashCode()) * 16777619;
                hash = hash ^ WidthAdjustment.GetHashCode();
                return hash;
            }
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type match is needed, so a subclass instance never equals a base instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals(obj as WpfPenPass);
        }

        public bool Equals(WpfPenPass wpfPenPass)
        {
            if (wpfPenPass == null)
                return false;

            return WpfPenHelper.PensEqual(Pen, wpfPenPass.Pen) && IsUserColor == wpfPenPass.IsUserColor &&
                WpfHelper.DoublesEqual(WidthAdjustment, wpfPenPass.WidthAdjustment, double.Epsilon);
        }

        public bool HasPenDecoration
        {
            get
            {
                foreach (var penPassDecoration in PenPassDecorations)
                {
                    // Decorations that are null or have no children do not count.
                    if (penPassDecoration.Decoration != null && penPassDecoration.Decoration.Children.Count > 0)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Calculates the actual pen-pass thickness based on current DPI and Pen/WidthAdjustment
        /// </summary>
        /// <param name="widthAdjustment">1.0 = pen-width, negative = DeviceIndependent(DPI-adjusted) pixels</param>
        /// <param name="penWidth">In the current unit (pixels or points), scaled at whatever DPI we're currently using</param>
        /// <param name="allowHairline">True: Used for line geometry drawing; False: Map drawing will have already taken care of the scaling for us.</param>
        /// <returns></returns>
        public static double GetPenPassThickness(double widthAdjustment, short penWidth, bool allowHairline = true)
        {
            var dpiX = WpfHelper.DpiX;
            // The pen width is converted to WPF pixels at the current horizontal DPI before the
            // adjustment is applied.
            var wpfPenWidth = PenWidthConverter.PenWidthToWpfPixels(penWidth, dpiX);
            // this is the key adjustment: Hairline actually sets the Pen.Thickness to 1.0d and the bitmap effect is a 0.4 to keep the desired width.
            // This would need to be the actual pen width, I think, because "hairline" puts a semitransparent pixel on each side of the line to fake the
            // hairline width. Anyway, something came badly unstuck at some stage because unless we do this adjustment is the resulting Map Pen width 
            // is vastly different from the Styles pane and properties. Which might be what you want in "Drawing Lines" in the help but isn't what we want here
            var widthAdjustment2 = widthAdjustment;
            // With no hairline, a zero adjustment is treated as 1.0, the full pen width.
            if (!allowHairline)
                widthAdjustment2 = WpfHelper.DoublesEqual(widthAdjustment, 0.0d, double.Epsilon) ? 1.0d : widthAdjustment;
            return WpfPenHelper.PenThickness(wpfPenWidth, widthAdjustment2);
        }
        public double GetLargestThickness(short penWidth)
        {
            // Without decorations the pass width itself is the widest part.
            if (!HasPenDecoration)
            {
                // this is correct for map drawing and pen-testing - rather than line geometry, OLOB, etc.
                return GetPenPassThickness(WidthAdjustment, penWidth);
            }
            // With decorations only the widest decoration is returned, even if the pass stroke
            // itself is wider.
            return WpfPenHelper.GetThickestDecoration(PenPassDecorations, penWidth);
        }
    }
}
