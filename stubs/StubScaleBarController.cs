// Stand-in for the host's scale bar controllers (IScaleBarController and the
// ICommonAdornmentController it hands on). It answers with plain data: a few paper and ground
// units, four bar types and a fixed map scale of 1:50,000; it converts and checks values plainly
// from its arguments, and prints what the dialog hands back (OnOK prints the ScaleBarInfo).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.Stubs
{
    public class StubScaleBarController : IScaleBarController
    {
        public static readonly string[] TypeNames = { "Checkered Bar", "Solid Bar", "Line Bar", "Single Bar" };
        public const double MapScale = 50000;

        private readonly StubCommonAdornmentController _common = new StubCommonAdornmentController();
        private readonly ScaleBarInfo _info;

        public StubScaleBarController()
        {
            _info = new ScaleBarInfo(new CommonAdornmentInfo());
            // Blank swatches: the style buttons keep their captions until a style is picked.
            _info.RegionSwatch = new Bitmap(64, 44);
            _info.LineSwatch = new Bitmap(64, 44);
            _info.TextSwatch = new Bitmap(64, 44);
            _info.BackgroundRegionSwatch = new Bitmap(64, 44);
        }

        /// <summary>Times OnOK was called.</summary>
        public int OkCount { get; private set; }
        public int HelpCount { get; private set; }
        public List<string> Picked { get; } = new List<string>();

        public ScaleBarInfo GetScaleBarInfo() => _info;

        public ICommonAdornmentController GetCommonAdornmentController() => _common;

        public void OnOK()
        {
            OkCount++;
            Console.WriteLine("OnOK: paper width {0} {1}, ground unit {2}, type {3}, cartographic scale {4}, automatic scaling {5}",
                _info.PaperWidth.Value, StubCommonAdornmentController.PaperUnitName(_info.PaperUnit.Value),
                GroundUnitName(_info.GroundUnit.Value), TypeNames[_info.Type.Value],
                _info.AddCartographicScale.Value, _info.AutomaticScaling.Value);
        }

        public void ShowHelp()
        {
            HelpCount++;
            Console.WriteLine("ShowHelp");
        }

        public bool StylePicker(int swatchType, bool isBackgroundStyle)
        {
            // No style picker here: the user is taken to have cancelled it.
            Picked.Add(((StyleSwatchType)swatchType) + (isBackgroundStyle ? " (background)" : ""));
            Console.WriteLine("StylePicker: {0}, background {1}: no style picker here, style kept", (StyleSwatchType)swatchType, isBackgroundStyle);
            return false;
        }

        // Ground units: name and metres per unit; the unit value is the position.
        private static readonly string[] GroundNames = { "mi", "km", "m", "ft" };
        private static readonly double[] GroundMetres = { 1609.344, 1000, 1, 0.3048 };

        public static string GroundUnitName(short unit) => GroundNames[unit];

        public void PopulateGroundUnits(List<string> groundUnits, List<short> groundUnitValues, short groundUnitIndex, ref short groundUnitListIndex)
        {
            for (short i = 0; i < GroundNames.Length; i++)
            {
                groundUnits.Add(GroundNames[i]);
                groundUnitValues.Add(i);
            }
            groundUnitListIndex = (short)Math.Max(0, groundUnitValues.IndexOf(groundUnitIndex));
        }

        public void PopulateTypes(List<string> types, List<short> typeValues, short typeIndex, ref short typeListIndex)
        {
            for (short i = 0; i < TypeNames.Length; i++)
            {
                types.Add(TypeNames[i]);
                typeValues.Add(i);
            }
            typeListIndex = (short)Math.Max(0, typeValues.IndexOf(typeIndex));
        }

        public void PaperToGroundDistance(short paperUnit, double paperDistance, short groundUnit, ref double groundDistance)
        {
            groundDistance = paperDistance * StubCommonAdornmentController.PaperMetres(paperUnit) * MapScale / GroundMetres[groundUnit];
        }

        public void GroundToPaperDistance(short groundUnit, double groundDistance, short paperUnit, ref double paperDistance)
        {
            paperDistance = groundDistance * GroundMetres[groundUnit] / MapScale / StubCommonAdornmentController.PaperMetres(paperUnit);
        }

        public void CreateCartographicScaleString(short paperUnit, short groundUnit, ref string cartographicScale)
        {
            cartographicScale = "1:" + MapScale.ToString("N0", CultureInfo.CurrentCulture);
        }

        public bool VerifyGroundWidth(short paperUnit, short groundUnit, string groundUnitName, double groundWidth)
        {
            throw new NotSupportedException();
        }

        public bool VerifyPaperWidth(double width, short paperUnit, string paperUnitName)
        {
            if (width > 0)
            {
                return true;
            }
            Console.WriteLine("VerifyPaperWidth: the width must be greater than 0 {0}", paperUnitName);
            return false;
        }

        public bool IsRegionStyleRequired(short scaleBarStyle) => scaleBarStyle == 0 || scaleBarStyle == 1;

        public void GetDisplayScaleString(bool autoScaling, double barLength, short barLengthUnit, short scaleUnit, ref string displayString)
        {
            double ground = 0;
            PaperToGroundDistance(barLengthUnit, barLength, scaleUnit, ref ground);
            displayString = string.Format(CultureInfo.CurrentCulture, "{0} {1} = {2:0.####} {3}",
                barLength, StubCommonAdornmentController.PaperUnitName(barLengthUnit), ground, GroundNames[scaleUnit]);
        }

        public void GetDisplayValues(bool autoScaling, double barLength, short barLengthUnit, short scaleUnit, ref double displayBarLength, ref double displayScale)
        {
            displayBarLength = barLength;
            displayScale = MapScale;
        }

        public bool CanCreateAdornment(short adornmentType)
        {
            throw new NotSupportedException();
        }
    }

    public class StubCommonAdornmentController : ICommonAdornmentController
    {
        // Paper units: name and metres per unit; the unit value is the position.
        private static readonly string[] PaperNames = { "in", "cm", "mm" };
        private static readonly double[] PaperMetresPerUnit = { 0.0254, 0.01, 0.001 };

        public static string PaperUnitName(short unit) => PaperNames[unit];
        public static double PaperMetres(short unit) => PaperMetresPerUnit[unit];

        public void PopulatePaperUnits(List<string> paperUnits, List<short> paperUnitValues, short paperUnitIndex, ref short paperUnitListIndex)
        {
            for (short i = 0; i < PaperNames.Length; i++)
            {
                paperUnits.Add(PaperNames[i]);
                paperUnitValues.Add(i);
            }
            paperUnitListIndex = (short)Math.Max(0, paperUnitValues.IndexOf(paperUnitIndex));
        }

        public bool VerifyNumericValue(string value, bool quite)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return true;
            }
            if (!quite)
            {
                Console.WriteLine("VerifyNumericValue: '{0}' is not a number", value);
            }
            return false;
        }

        public bool AreSameValues(double firstValue, double secondValue) => Math.Abs(firstValue - secondValue) < 1e-10;

        public string FormatValue(double value, short valueUnit, short precisionDigits)
        {
            return Math.Round(value, Math.Min((int)precisionDigits, 15)).ToString(CultureInfo.CurrentCulture);
        }

        public CommonAdornmentInfo GetAdornmentInfo() => throw new NotSupportedException();
        public void PopulateRelativePositions(List<short> positions, List<Bitmap> bitmaps) => throw new NotSupportedException();
        public void PopulateTypes(List<string> typeNames, List<short> types) => throw new NotSupportedException();
        public bool VerifyPosition(string unitName) => throw new NotSupportedException();
        public bool AreToolsSame(UIntPtr hToolSettings1, UIntPtr hToolSettings2, bool isBackgroundStyle) => throw new NotSupportedException();
        public ICommonAdornmentController GetCommonAdornmentController() => throw new NotSupportedException();
        public void OnOK() => throw new NotSupportedException();
        public void ShowHelp() => throw new NotSupportedException();
        public bool CanCreateAdornment(short adornmentType) => throw new NotSupportedException();
    }
}
