/*
 * Edits a zoom factor, where 1.0 means 100%, kept between 0.05 and 4.0. The factor is shown as a
 * percent label, a slider and an editable text box. Plus and minus step the factor in tenths, the
 * slider maps 0–100 piecewise with 100% at its middle, and typed text is read as a percent. Each
 * set through the ZoomLevel wrapper closes the edit box and notifies the label string, slider and
 * factor, so bound views stay in step.
 */
namespace TeltaTro.MelsaNex.Controls
{
  using System;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  /// <summary>
  /// Interaction logic for ZoomControl.xaml
  /// </summary>
  public partial class ZoomControl : INotifyPropertyChanged
  {
    private RelayCommand _showZoomTextBoxCommand;
    /// <summary>
    /// These clamp bounds for ZoomLevel are factors, meaning 5% and 400%.
    /// </summary>
    private const double _minZoomLevel = 0.05;
    private const double _maxZoomLevel = 4.0;
    public ZoomControl()
    {
      this.InitializeComponent();
    }

    #region Events

    #region MouseEvents

    private void ShowZoomTextBox(object sender, MouseButtonEventArgs e)
    {
      this.ShowZoomTextBox(null);
    }

    #endregion

    #endregion

    #region Commands

    public ICommand ShowZoomTextBoxCommand => this._showZoomTextBoxCommand ?? (this._showZoomTextBoxCommand = new RelayCommand(this.ShowZoomTextBox, this.CanShowZoomTextBox));

    private bool CanShowZoomTextBox(object o)
    {
      return true;
    }

    public void ShowZoomTextBox(object o)
    {
      // Editing starts from the shown text, and selecting it all lets typing replace it.
      this.TextBoxZoomLevel.Text = this.ZoomPercentTextBlock.Text;
      this.ZoomPercentTextBlock.Visibility = Visibility.Hidden;
      this.TextBoxZoomLevel.Visibility = Visibility.Visible;
      this.TextBoxZoomLevel.Focus();
      this.TextBoxZoomLevel.SelectAll();
    }

    private void ZoomMinusClick(object sender, RoutedEventArgs e)
    {
      // Truncates to tenths, then steps down a further tenth only when already on a tenth: 1.25
      // gives 1.2, while 1.2 gives 1.1.
      var zoomLevel = (int)(RoundedZoomLevel * 10.0) *0.1;
      if (RoundedZoomLevel - zoomLevel < 0.001)
      {
        zoomLevel -= 0.1;
      }
      ZoomLevel = zoomLevel;
    }

    private void ZoomPlusClick(object sender, RoutedEventArgs e)
    {
      // Truncates to tenths and adds one tenth, so 1.25 and 1.2 both give 1.3.
      var centiLevel = (int)((RoundedZoomLevel * 10.0)+1.0);
      ZoomLevel = centiLevel * 0.1;
    }

    private void TextBoxKeyDown(object sender, KeyEventArgs e)
    {
      // press enter or tab to accept the texxt
      if (e.Key == Key.Return || e.Key == Key.Tab)
      {
        this.CloseEditBox(true);
      }
      // press escape to reject the text
      else if (e.Key == Key.Escape)
      {
        this.CloseEditBox(false);
      }
    }

    private void CloseEditBox(bool applyText)
    {
      if ((ZoomPercentTextBlock.Visibility != Visibility.Visible) || (TextBoxZoomLevel.Visibility != Visibility.Collapsed))
      {
        this.ZoomPercentTextBlock.Visibility = Visibility.Visible;
        this.TextBoxZoomLevel.Visibility = Visibility.Hidden;

        // we force the text to always have a '%', but deal with any locale
        if (applyText && double.TryParse(this.TextBoxZoomLevel.Text.Replace("%", ""), out var zoomLevel))
        {
          this.ZoomLevel = zoomLevel / 100.0;
        }
      }
    }

    private void TextBoxLostFocus(object sender, RoutedEventArgs e)
    {
      // scroll wheel can cause text box to loose focus, just reject value
      this.CloseEditBox(false);
    }

    #endregion

    #region Properties

    public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(ZoomControl), new FrameworkPropertyMetadata(1.0));
    public double ZoomLevel
    {
      get => (double)this.GetValue(ZoomLevelProperty);
      set
      {
        // Out-of-range input is clamped: 5.0 becomes 4.0 and 0.01 becomes 0.05. Bindings and
        // styles call SetValue directly, so they skip this clamp and the refresh.
        var correctedValue = Math.Min(value, _maxZoomLevel);
        correctedValue = Math.Max(correctedValue, _minZoomLevel);

        this.SetValue(ZoomLevelProperty, correctedValue);

        this.RefreshControls();
      }
    }

    public double RoundedZoomLevel => Math.Round(ZoomLevel, 2);

    public string ZoomLevelString => $"{ZoomLevel * 100.0:N0}%";

    public double SliderValue
    {
      get
      {
        double result;
        // Piecewise map: 5–100% covers slider 0–50 and 100–400% covers 50–100, so 250% gives 50 +
        // 0.5 × 50 = 75.
        var rawZoomValue = this.ZoomLevel * 100.0;
        if (rawZoomValue <= 100.0)
        {
          result = ((rawZoomValue - 5.0) / (100.0 - 5.0)) * 50.0;
        }
        else
        {
          var actualValuePercentage = (rawZoomValue - 100.0) / (400.0 - 100.0);
          result =  50.0 + actualValuePercentage * 50.0;
        }

        return result;
      }
      set
      {
        // Snaps at the ends and the middle: 1 or less gives 5%, 99 or more gives 400%, and 48 to
        // 52 gives 100%.
        var sliderValue = value;
        if (sliderValue <= 1.0)
        {
          this.ZoomLevel = _minZoomLevel;
        }
        else if (sliderValue >= 99.0)
        {
          this.ZoomLevel = _maxZoomLevel;
        }
        else if ((sliderValue >= 48.0) && (sliderValue <= 52.0))
        {
          this.ZoomLevel = 1.0;
        }
        else if (sliderValue < 48.0)
        {
          // Slider 9.8 gives 0.05 + 0.2 × 0.95 = 0.24.
          this.ZoomLevel = Math.Round(_minZoomLevel + ((sliderValue / 49.0) * (1.0 - _minZoomLevel)), 2);
        }
        else if (sliderValue > 52.0)
        {
          // Slider 75 gives 1 + 0.5 × 3 = 2.5, that is 250%.
          this.ZoomLevel = Math.Round(1.0 + ((sliderValue-50.0) / 50.0) * 3.0, 2);
        }
      }
    }
    #endregion

    #region Refresh
    public void RefreshControls()
    {
      // Any zoom change made through the ZoomLevel wrapper discards an edit in progress without
      // applying its text.
      this.CloseEditBox(false);

      // ZoomLevelString and SliderValue are computed, so bound views see new values only through
      // these notifications.
      this.OnPropertyChanged(nameof(ZoomLevelString));
      this.OnPropertyChanged(nameof(SliderValue));
      this.OnPropertyChanged(nameof(ZoomLevel));
    }

    #endregion

    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged(string name)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }
    #endregion
  }
}
