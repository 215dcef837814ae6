using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// Conversions from GDI+ bitmaps and pack URIs to WPF image sources.
    /// </summary>
    public static class WpfMedia
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Loads an image from a pack URI; a path such as "/assembly;component/images/x.png" is taken
        /// relative to the application.
        /// </summary>
        public static BitmapSource UriToBitmapSource(string packUri)
        {
            var uri = packUri.StartsWith("/", StringComparison.Ordinal)
                ? new Uri("pack://application:,,," + packUri, UriKind.Absolute)
                : new Uri(packUri, UriKind.RelativeOrAbsolute);
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = uri;
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }

        public static BitmapSource BitmapToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null)
                return null;

            var hBitmap = bitmap.GetHbitmap();
            try
            {
                var source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
                source.Freeze();
                return source;
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// The top left width x height part of the bitmap (no more than the bitmap holds), or null
        /// when nothing is left.
        /// </summary>
        public static BitmapSource GetCroppedBitmap(System.Drawing.Bitmap bitmap, int width, int height)
        {
            var source = BitmapToBitmapSource(bitmap);
            if (source == null)
                return null;

            width = Math.Min(width, source.PixelWidth);
            height = Math.Min(height, source.PixelHeight);
            if (width <= 0 || height <= 0)
                return null;

            var cropped = new CroppedBitmap(source, new Int32Rect(0, 0, width, height));
            cropped.Freeze();
            return cropped;
        }
    }
}
