using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Interface to a SmartMaps "swatch" drawing, that is the object forming a legend swatch or the
    /// swatch within a symbol (point) theme
    /// </summary>
    public interface ISwatchDrawing
    {
        /// <summary>
        /// The underlying WPF drawing; check IsEmpty before rendering it.
        /// </summary>
        Drawing InternalDrawing { get; }

        bool IsEmpty { get; }

        bool IsImage { get; }

        /// <summary>
        /// Freeze makes the drawing immutable so it can be shared, and no later edits are possible.
        /// </summary>
        void Freeze();

        double Width { get; }

        double Height { get; }

        /// <summary>
        /// Returns whether the scaling mode could be applied.
        /// </summary>
        bool SetBitmapScalingMode(BitmapScalingMode value);
    }
}
