using System.Windows.Controls;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Host of a style swatch in a layer list row. The row's template puts the swatch image in it
    /// and wires its mouse press to the style dialog; derived swatches draw their own content.
    /// </summary>
    public class LayersItemSwatchControl : UserControl
    {
    }
}
