// Stand-in for the host's style samples (swatches): a plain drawing of each style kind in one
// colour, the size of the dialogs' style buttons.
using System.Drawing;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.Stubs
{
    public static class StubSwatches
    {
        public static Bitmap Swatch(StyleSwatchType kind, Color color)
        {
            var bitmap = new Bitmap(64, 44);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            using (var pen = new Pen(color, 3))
            {
                switch (kind)
                {
                    case StyleSwatchType.RegionSwatch:
                        g.FillRectangle(brush, 14, 10, 36, 24);
                        g.DrawRectangle(Pens.Black, 14, 10, 36, 24);
                        break;
                    case StyleSwatchType.LineSwatch:
                        g.DrawLine(pen, 10, 32, 54, 12);
                        break;
                    case StyleSwatchType.SymbolSwatch:
                        g.FillEllipse(brush, 24, 14, 16, 16);
                        break;
                    case StyleSwatchType.TextSwatch:
                        using (var font = new Font(FontFamily.GenericSansSerif, 16))
                        {
                            g.DrawString("Aa", font, brush, 14, 8);
                        }
                        break;
                }
            }
            return bitmap;
        }
    }
}
