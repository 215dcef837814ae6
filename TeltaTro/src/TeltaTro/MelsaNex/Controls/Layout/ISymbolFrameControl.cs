namespace TeltaTro.MelsaNex.Controls.Layout
{
    /// <summary>
    /// Interface to a layout frame holding a symbol
    /// </summary>
    public interface ISymbolFrameControl : IFrame
    {
        /// <summary>
        /// A frame that holds a symbol swatch drawn at SymbolWidth by SymbolHeight.
        /// </summary>
        void InitializeComponent();
        ISwatchDrawing SymbolDrawing { get; set; }
        double SymbolHeight { get; set; }
        double SymbolWidth { get; set; }
        SymbolProperties Properties { get; set; }
    }
}
