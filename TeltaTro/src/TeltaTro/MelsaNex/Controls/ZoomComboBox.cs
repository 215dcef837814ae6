/*
 * ComboBox that adds MinZoom and MaxZoom dependency properties, which XAML can bind or style. Both
 * are registered with AffectsRender, so a change to either one triggers a redraw.
 */
namespace TeltaTro.MelsaNex.Controls
{
  using System.Windows;
  using System.Windows.Controls;

  public class ZoomComboBox : ComboBox
  {
    /// <summary>
    /// Defaults to 25.0 when nothing sets it.
    /// </summary>
    public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register("MinZoom", typeof(double), typeof(ZoomComboBox), new FrameworkPropertyMetadata(25.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public double MinZoom
    {
      get => (double)GetValue(MinZoomProperty);
      set => SetValue(MinZoomProperty, value);
    }

    /// <summary>
    /// Defaults to 800.0 when nothing sets it.
    /// </summary>
    public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register("MaxZoom", typeof(double), typeof(ZoomComboBox), new FrameworkPropertyMetadata(800.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public double MaxZoom
    {
      get => (double)GetValue(MaxZoomProperty);
      set => SetValue(MaxZoomProperty, value);
    }
  }
}
