/*
 * A multi-binding converter that turns the first bound value into a WPF brush: a GDI+ Bitmap
 * becomes an ImageBrush, and an ISwatchDrawing becomes a DrawingBrush around its InternalDrawing.
 * An optional second value sets the brush opacity, which defaults to 1.0. An optional third value
 * names the bitmap colour to make transparent. Any other input, or an exception in the bitmap
 * path, gives null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TeltaTro.MelsaNex.Controls
{
    public class BitmapConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Bitmap is tested before ISwatchDrawing, and an empty values array falls through to
            // null.
            if (values.Length != 0 && values[0] is System.Drawing.Bitmap)
                return BitmapToBrush(values);
            if (values.Length != 0 && values[0] is ISwatchDrawing)
                return DrawingToBrush(values);
            return null;
        }

        private static double GetOpacity(object[] values)
        {
            double ret = 1.0;
            // Only a boxed double counts here, so an int or string at index 1 leaves the opacity
            // at 1.0.
            if (values.Length > 1 && values[1] is Double)
                ret = (Double)values[1];
            return ret;
        }

        private static System.Drawing.Color GetTransparentColor(object[] values)
        {
            // Without a Color at index 2, pixels matching the system window colour become
            // transparent.
            System.Drawing.Color ret = System.Drawing.SystemColors.Window;
            if (values.Length > 2 && values[2] is System.Drawing.Color)
                ret = (System.Drawing.Color)values[2];
            return ret;
        }

        private static object DrawingToBrush(object[] values)
        {
            ISwatchDrawing SD = values[0] as ISwatchDrawing;
            if (SD == null)
                return null;
            // Stretch.None keeps the drawing at its own size instead of scaling it to fill the
            // target.
            DrawingBrush DB = new DrawingBrush(SD.InternalDrawing) { Stretch = Stretch.None};
            Double opacity = GetOpacity(values);
            DB.Opacity = opacity;
            return DB;
        }

        private static Brush BitmapToBrush(object[] values)
        {
            try
            {
                System.Drawing.Bitmap bm = null;
                if (values.Length != 0 && values[0] is System.Drawing.Bitmap)
                    bm = (System.Drawing.Bitmap)values[0];
                if (bm == null)
                    return null;
                Double opacity = GetOpacity(values);
                // MakeTransparent changes the bound Bitmap itself, so the source object keeps the
                // transparency after conversion.
                bm.MakeTransparent(GetTransparentColor(values));
                System.Windows.Media.Imaging.BitmapImage bi = SwatchHelper.ToBitmapImage(bm);
                if (bi == null)
                    return null;
                ImageBrush IB = new ImageBrush(bi) { Stretch = Stretch.None, Opacity = opacity };
                return IB;
            }
            catch (Exception)
            {
                // Any failure while making the bitmap transparent or converting it yields no
                // brush, and the binding does not throw.
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
