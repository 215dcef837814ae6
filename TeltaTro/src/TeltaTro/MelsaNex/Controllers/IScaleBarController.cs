#region

using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// Scale bar adornment controller: unit and type lists, conversions between paper and ground
    /// distances, and input checks.
    /// </summary>
    public interface IScaleBarController : IAdornmentController
    {
        /// <summary>
        /// Returns ScaleBarInfo object which contains the scale bar properties set in the UI
        /// </summary>
        /// <returns> ScaleBarInfo </returns>
        ScaleBarInfo GetScaleBarInfo();

        /// <summary>
        /// Displays the appropriate style picker based on the current adornment type
        /// </summary>
        /// <param name="swatchType"></param>
        /// <param name="isBackgroundStyle"></param>
        /// <returns></returns>
        bool StylePicker(int swatchType, bool isBackgroundStyle);

        /// <summary>
        /// Pouplates a list and an associated data list with Ground Units
        /// </summary>
        /// <param name="groundUnits"></param>
        /// <param name="groundUnitValues"></param>
        /// <param name="groundUnitIndex"></param>
        /// <param name="groundUnitListIndex"></param>
        void PopulateGroundUnits(List<string> groundUnits, List<short> groundUnitValues, short groundUnitIndex, ref short groundUnitListIndex);

        /// <summary>
        /// Pouplates a list and an associated data list with scale bar types
        /// </summary>
        /// <param name="types"></param>
        /// <param name="typeValues"></param>
        /// <param name="typeIndex"></param>
        /// <param name="typeListIndex"></param>
        void PopulateTypes(List<string> types, List<short> typeValues, short typeIndex, ref short typeListIndex);

        /// <summary>
        /// Converts paper distance to ground distance
        /// </summary>
        /// <param name="paperUnit"></param>
        /// <param name="paperDistance"></param>
        /// <param name="groundUnit"></param>
        /// <param name="groundDistance"></param>
        void PaperToGroundDistance(short paperUnit, double paperDistance, short groundUnit, ref double groundDistance);

        /// <summary>
        /// Converts ground distance to paper distance
        /// </summary>
        /// <param name="groundUnit"></param>
        /// <param name="groundDistance"></param>
        /// <param name="paperUnit"></param>
        /// <param name="paperDistance"></param>
        void GroundToPaperDistance(short groundUnit, double groundDistance, short paperUnit, ref double paperDistance);

        /// <summary>
        /// Creates a cartographic scale string for use in the type combo box
        /// </summary>
        /// <param name="paperUnit"></param>
        /// <param name="groundUnit"></param>
        /// <param name="cartographicScale"></param>
        void CreateCartographicScaleString(short paperUnit, short groundUnit, ref string cartographicScale);

        /// <summary>
        /// Verify the entered ground width is meaningful
        /// </summary>
        /// <param name="paperUnit"></param>
        /// <param name="groundUnit"></param>
        /// <param name="groundUnitName"></param>
        /// <param name="groundWidth"></param>
        /// <returns>
        /// true if valid else false
        /// </returns>
        bool VerifyGroundWidth(short paperUnit, short groundUnit, string groundUnitName, double groundWidth);

        /// <summary>
        /// Verify the entered paper width is meaningful
        /// </summary>
        /// <param name="width"></param>
        /// <param name="paperUnit"></param>
        /// <param name="paperUnitName"></param>
        /// <returns>
        /// true if valid else false
        /// </returns>
        bool VerifyPaperWidth(double width, short paperUnit, string paperUnitName);

        /// <summary>
        /// Indicates whethere the selcted scale bar style involves a region style calculation
        /// </summary>
        /// <param name="scaleBarStyle"></param>
        /// <returns>
        /// true if the scale bar style involves a region style calculation, else false
        /// </returns>
        bool IsRegionStyleRequired(short scaleBarStyle);

        /// <summary>
        /// Builds display string and outputs for preview
        /// </summary>
        /// <param name="autoScaling"></param>
        /// <param name="barLength"></param>
        /// <param name="barLengthUnit"></param>
        /// <param name="scaleUnit"></param>
        /// <param name="displayString"></param>
        void GetDisplayScaleString(bool autoScaling, double barLength, short barLengthUnit, short scaleUnit, ref string displayString);

        /// <summary>
        /// Apply autoscaling to bar if required then output display values to be used for preview and selection marquee
        /// </summary>
        /// <param name="autoScaling"></param>
        /// <param name="barLength"></param>
        /// <param name="barLengthUnit"></param>
        /// <param name="scaleUnit"></param>
        /// <param name="displayBarLength"></param>
        /// <param name="displayScale"></param>
        void GetDisplayValues(bool autoScaling, double barLength, short barLengthUnit, short scaleUnit, ref double displayBarLength, ref double displayScale);
    }
}
