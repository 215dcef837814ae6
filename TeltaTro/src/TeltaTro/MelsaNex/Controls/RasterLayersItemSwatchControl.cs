/*
 * A raster-layer swatch control. Its markup, loaded by InitializeComponent, can bind to the Brush
 * dependency property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    public partial class RasterLayersItemSwatchControl : LayersItemSwatchControl
    {
        public RasterLayersItemSwatchControl()
        {
            InitializeComponent();
        }

        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so Brush is null until a value is set.
        /// </summary>
        public static DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(Brush), typeof(RasterLayersItemSwatchControl));
    }
}
