/*
 * Extends the adornment contract with what a common adornment dialog needs: filling
 * caller-supplied lists with positions, bitmaps, paper units and types, validating typed text,
 * comparing numbers and tool settings, and formatting a value with a unit and precision.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using Dialogs;
  using System;
	using System.Collections.Generic;
  using System.Drawing;

  public interface ICommonAdornmentController : IAdornmentController
	{
	 	CommonAdornmentInfo GetAdornmentInfo();

    void PopulateRelativePositions(List<Int16> positions, List<Bitmap> bitmaps);

    void PopulatePaperUnits(List<String> paperUnits, List<Int16> paperUnitValues, Int16 paperUnitIndex, ref Int16 paperUnitListIndex);

    void PopulateTypes(List<String> typeNames, List<Int16> types);

    Boolean VerifyPosition(String unitName);

    Boolean VerifyNumericValue(String value,Boolean quite);
    
    Boolean AreSameValues(Double firstValue,Double secondValue);

    Boolean AreToolsSame(System.UIntPtr hToolSettings1, System.UIntPtr hToolSettings2, Boolean isBackgroundStyle);

    String FormatValue(Double value, Int16 valueUnit, Int16 precisionDigits);
 	}
}
