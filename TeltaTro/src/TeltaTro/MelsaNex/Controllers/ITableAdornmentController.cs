#region

using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// Table adornment controller: picks and checks the source table, sets styles and checks paper
    /// size.
    /// </summary>
    public interface ITableAdornmentController : IAdornmentController
    {
        /// <summary>
        /// Returns the TableAdornmentInfo data object
        /// </summary>
        /// <returns></returns>
        TableAdornmentInfo GetTableAdornmentInfo();

        /// <summary>
        /// Verifies the entered table name refers to a valid teltatro or Bing Maps Tile system table
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>
        /// true if valid else false
        /// </returns>
        bool VerifyTableName(string fileName);

        /// <summary>
        /// Handles the browse event for locating the table adornment file
        /// </summary>
        /// <returns></returns>
        string OnBrowseTableAdornmentFile();

        /// <summary>
        /// Displays the appropriate style picker depending on the selected tiling type
        /// </summary>
        /// <param name="swatchType"></param>
        /// <returns></returns>
        bool StylePicker(int swatchType);

        /// <summary>
        /// Verify the entered paper width is meaningful
        /// </summary>
        /// <param name="width">inches</param>
        /// <param name="paperUnit"></param>
        /// <param name="paperUnitName"></param>
        /// <returns>
        /// true if valid else false
        /// </returns>
        bool VerifyPaperWidth(double width, short paperUnit, string paperUnitName);

        /// <summary>
        /// Verify the entered paper height is meaningful
        /// </summary>
        /// <param name="height">inches</param>
        /// <param name="paperUnit"></param>
        /// <param name="paperUnitName"></param>
        /// <returns>
        /// true if valid else false
        /// </returns>
        bool VerifyPaperHeight(double height, short paperUnit, string paperUnitName);
    }
}
