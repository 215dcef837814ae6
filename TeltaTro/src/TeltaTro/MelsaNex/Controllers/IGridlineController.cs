namespace TeltaTro.MelsaNex.Controllers
{
  using Base;
  using Models;

  /// <summary>
  /// Contract behind the gridline create and properties dialogs.
  /// </summary>
  public interface IGridlineController
  {
    void OpenNewGridlineDialog();
    /// <summary>
    /// The window id here is an IntPtr, while the other members take an int window id.
    /// </summary>
    void OpenGridlinePropertiesDialog(System.IntPtr windowId, int selectedLayerNumber);

    CoordinateSystem SelectProjection();

    // Add a new gridline to a map
    void CreateGridline(int winId, 
      double horizontalSpacing, 
      double verticalSpacing, 
      double horizontalMinSpacing,
      string horizontalMinSpacingUnits,
      double verticalMinSpacing,
      string verticalMinSpacingUnits,
      string coordSys);

    // Add an auto sized gridline to a map
    void CreateAutoSpacedGridline(int winId,
      string coordSys,
      double horizontalSpacing, 
      double verticalSpacing,
      string horizontalSpacingUnits,
      string verticalSpacingUnits);

    // Update an existing gridline
    bool UpdateGridline(int windId, int layerId,
      double horizontalSpacing, 
      double verticalSpacing,
      double horizontalMinSpacing,
      string horizontalMinSpacingUnits,
      double verticalMinSpacing,
      string verticalMinSpacingUnits,
      bool useAutoSpacing);

    /// <summary>
    /// The out spacings are always assigned, as C# requires, even when false is returned.
    /// </summary>
    bool GetDefaultSpacing(int winId, string coordSys, out double horizontalSpacing, out double verticalSpacing);

    // Retrieve the Gridline info from a map
    Gridline GetGridline(int winId, int layerId);

    CoordinateSystem GetCoordinateSystemForMap(int winId);

    // Is the map currently using decimal degrees? This is necessary to set default gridline spacing values
    bool IsMapUsingDecimalDegrees(int winId);

    void OpenGridlineDialogHelp(int helpArticle);

    /// <summary>
    /// Paper unit preference as an OnScreenUnit.
    /// </summary>
    OnScreenUnit GetPaperUnitPreference();
  }
}
