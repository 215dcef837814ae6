namespace TeltaTro.MelsaNex.Controls
{
  using System.ComponentModel;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Class that holds the zoom value and implements the PropertyChanged event.
  /// </summary>
  public class ZoomValue: INotifyPropertyChanged
  {
    /// <summary>
    /// Zoom level as a percentage: 150 means 150%, because ZoomLevelText divides by 100 before
    /// formatting. Assigning the current value raises no PropertyChanged.
    /// </summary>
    public double ZoomLevel
    {
      get => _zoomLevel;
      set
      {
        if (value == _zoomLevel)
        {
          return;
        }

        _zoomLevel = value;
        OnPropertyChanged();
        OnPropertyChanged(nameof(ZoomLevelText));
      }
    }

    public string ZoomLevelText
    {
      get
      {
        // if we are an English variant always use %# format specifier to put the '%' after the number
        return GetFormatedStringWithPercent(ZoomLevel);
      }
    }

    /// <summary>
    /// Formats a percentage with no decimals. For example 150 becomes 1.5, and "P0" prints it as
    /// "150%".
    /// </summary>
    private string GetFormatedStringWithPercent(double number)
    {
      string formated;
      // Only English-language cultures get the custom pattern. Every other culture keeps its own
      // percent placement.
      if (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "en")
      {
        // if we are an English variant force the locale to be english
        System.Globalization.CultureInfo englishCulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);
        // create a number formatter that will put '%' after the number
        System.Globalization.NumberFormatInfo newFormat = new System.Globalization.NumberFormatInfo();
        // Pattern 1 puts the '%' directly after the number, as in "n%".
        newFormat.PercentPositivePattern = 1;
        newFormat.PercentDecimalDigits = 0;
        // apply it to the english culture
        englishCulture.NumberFormat = newFormat;
        // format to english culture with new format
        formated = (number/100).ToString("P0", englishCulture);
      }
      else
      {
        // otherwise just format for the correct locale
        formated = (number/100).ToString("P0", System.Globalization.CultureInfo.CurrentCulture);
      }
      return formated;
    }


    #region Implementation of INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    private double _zoomLevel;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
