using System.Drawing;
using System.Drawing.Imaging;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Conversions of the host's swatch and pattern bitmaps (System.Drawing) into WPF images.
    /// </summary>
    public static class SwatchHelper
    {
        /// <summary>
        /// A 1 bit per pixel copy (palette: black, white); the caller recolours it through the palette.
        /// </summary>
        public static Bitmap ToMonochromeBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            return bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format1bppIndexed);
        }

        public static BitmapImage ToBitmapImage(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        public static ImageSource ImageSourceFromBitmap(Bitmap bitmap)
        {
            return ToBitmapImage(bitmap);
        }

        /// <summary>
        /// Paints a two-colour pattern: dark pixels take the foreground colour, light ones the
        /// background colour, or stay transparent when transparentBackground is set.
        /// </summary>
        public static Bitmap ApplyColors(Bitmap pattern, System.Windows.Media.Color foreground, System.Windows.Media.Color background, bool transparentBackground)
        {
            var fore = System.Drawing.Color.FromArgb(foreground.A, foreground.R, foreground.G, foreground.B);
            var back = transparentBackground
                ? System.Drawing.Color.Transparent
                : System.Drawing.Color.FromArgb(background.A, background.R, background.G, background.B);
            var result = new Bitmap(pattern.Width, pattern.Height, PixelFormat.Format32bppArgb);
            for (int y = 0; y < pattern.Height; y++)
            {
                for (int x = 0; x < pattern.Width; x++)
                {
                    result.SetPixel(x, y, pattern.GetPixel(x, y).GetBrightness() < 0.5f ? fore : back);
                }
            }

            return result;
        }
    }
}
