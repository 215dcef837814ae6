using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// A decoration (arrow head, tick, symbol) that a pen pass draws along a line: its drawing,
    /// where it is placed and how it repeats. Lengths are in decoration units, scaled by the pen width.
    /// </summary>
    public class PenPassDecoration
    {
        public PenPassDecoration(DrawingGroup decoration, double spacingSize, int skip, double repeatSpacing, double initialOffset,
            bool isUserColor, double widthAdjustment, DecorationPlacement placement, double almostToEndLength, bool useBisectedClipping)
        {
            Decoration = decoration;
            SpacingSize = spacingSize;
            Skip = skip;
            RepeatSpacing = repeatSpacing;
            InitialOffset = initialOffset;
            IsUserColor = isUserColor;
            WidthAdjustment = widthAdjustment;
            Placement = placement;
            AlmostToEndLength = almostToEndLength;
            UseBisectedClipping = useBisectedClipping;
        }

        public PenPassDecoration(PenPassDecoration copy)
            : this(copy.Decoration?.Clone(), copy.SpacingSize, copy.Skip, copy.RepeatSpacing, copy.InitialOffset, copy.IsUserColor,
                copy.WidthAdjustment, copy.Placement, copy.AlmostToEndLength, copy.UseBisectedClipping)
        {
            ClipAcrossSegments = copy.ClipAcrossSegments;
        }

        public DrawingGroup Decoration { get; }
        public double SpacingSize { get; }
        public int Skip { get; }
        public double RepeatSpacing { get; }
        public double InitialOffset { get; }
        public bool IsUserColor { get; }
        public double WidthAdjustment { get; }
        public DecorationPlacement Placement { get; }
        public double AlmostToEndLength { get; }
        public bool UseBisectedClipping { get; }

        /// <summary>
        /// Whether a repeated decoration that crosses a segment end is drawn clipped rather than skipped.
        /// </summary>
        public bool ClipAcrossSegments { get; set; }
    }
}
