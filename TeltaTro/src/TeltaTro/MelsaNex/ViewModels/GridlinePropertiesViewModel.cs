/*
 * Backs a dialog that adds or edits a gridline: each spacing is held both as a number and as text
 * bound to an input box, and the two are kept in step, validated against ranges set by attributes,
 * and passed to an IGridlineController. The first constructor fills defaults for a new gridline.
 * The second runs it first and then overrides the projection and spacing with those of an existing
 * gridline. For lat/long systems the decimal spacing is split into degree, minute and second
 * fields, which OnDialogApplyOk joins back into decimal spacing before it calls CreateGridline or
 * UpdateGridline. ChooseCoordSystem changes the projection and resets defaults only while
 * IsNewGridline is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using landetia.Properties;
using landetia.Validation;
using System.Linq;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Controls;
using TeltaTro.MelsaNex.Models;
using TeltaTro.MelsaNex.Validation;

namespace TeltaTro.MelsaNex.ViewModels
{
	public class GridlinePropertiesViewModel : ModelValidation
	{
		#region Definitions

		/// <summary>
		/// The numeric setters ignore a change of 0.00001 or less, so assigning a nearly equal
		/// value does not rewrite the text field or re-run its validation.
		/// </summary>
		private const double		Tolerance										= 0.00001;

		private const double		OtherSpacingMin									= 0.0;
		/// <summary>
		/// Upper bound used by the attribute validation of both the linear spacing texts and the
		/// auto spacing texts.
		/// </summary>
		private const double		OtherSpacingMax									= 40075000.0; //Earth circumference in meters

		private const int			DegreeSpacingMin								= 0;
		private const int			HorizontalDegreeSpacingMax						= 360;
		private const int			VerticalDegreeSpacingMax						= 180;
		private const int			MinuteSecondSpacingMax							= 60;
		/// <summary>
		/// These two constants are passed unchanged to UnitConversion.ConvertToSeconds when
		/// UpdateLatLongSpacing splits a spacing into seconds.
		/// </summary>
		private const int			SignificantDigitsForSeconds						= 5;
		private const int			MaximumPresicionForSeconds						= 0;

		/// <summary>
		/// Serves three checks: the lower bound in the auto spacing text attributes, the floor of
		/// the computed default auto spacing, and the millimeter threshold in ValidateAutoSpacing.
		/// </summary>
		private const double		AutoSpacingMin									= 0.5;

		private readonly IGridlineController												_controller;

		/// <summary>
		/// Description of the last drop-down entry. ChooseCoordSystem compares descriptions with it
		/// to tell when the user wants to browse for another projection.
		/// </summary>
		private readonly string																_chooseCoordSys						= landetia.Properties.Resources.GridlineProperties_ChooseAnother_Option;

		/// <summary>
		/// The "choose another" entry must stay last. Every insertion in this class goes at Count -
		/// 1 for that reason.
		/// </summary>
		private ObservableCollectionWithSuspendChanged<TeltaTro.MelsaNex.Models.CoordinateSystem>	_coordSystems;
		private string																	_gridlineUnitLabel;
		private double																	_horizontalAutoSpacing;
		private string																	_horizontalAutoSpacingAsString;
		private OnScreenUnit															_horizontalAutoSpacingPaperUnits;
		private int																		_horizontalDegrees;
		private string																	_horizontalDegreesAsString;
		private double																	_horizontalMinSpacing;
		private OnScreenUnit															_horizontalMinSpacingUnits;
		private int																		_horizontalMinutes;
		private string																	_horizontalMinutesAsString;
		private int																		_horizontalSeconds;
		private string																	_horizontalSecondsAsString;
		private double																	_horizontalSpacing;
		private string																	_horizontalSpacingAsString;
		private bool																	_isNewGridline;
		private string																	_projection;
		private TeltaTro.MelsaNex.Models.CoordinateSystem													_selectedCoordinateSystem;
		private List<OnScreenUnit>														_unitList;
		private bool																	_useAutoSpacing;
		private bool																	_useDegreeMinutesSecondsFormat;
		private double																	_verticalAutoSpacing;
		private string																	_verticalAutoSpacingAsString;
		private OnScreenUnit															_verticalAutoSpacingPaperUnits;
		private int																		_verticalDegrees;
		private string																	_verticalDegreesAsString;
		private double																	_verticalMinSpacing;
		private OnScreenUnit															_verticalMinSpacingUnits;
		private int																		_verticalMinutes;
		private string																	_verticalMinutesAsString;
		private string																	_verticalSecondAsString;
		private int																		_verticalSeconds;
		private double																	_verticalSpacing;
		private string																	_verticalSpacingAsString;

		#endregion

		#region Constructors
		//New Gridline Constructor
		public GridlinePropertiesViewModel(IGridlineController controller)
		{
			// Must be assigned before any property is set, because the SelectedCoordinateSystem
			// setter calls _controller.
			_controller					= controller;

			IsNewGridline				= true;

			//Initialize Strings to set navigation arrow values
			HorizontalDegreesAsString	= "10";
			HorizontalMinutesAsString	= "0";
			HorizontalSecondsAsString	= "0";
			VerticalDegreesAsString		= "10";
			VerticalMinutesAsString		= "0";
			VerticalSecondsAsString		= "0";

			// These starting texts parse into the auto spacing fields. The computed values at the
			// end of the constructor replace them.
			HorizontalAutoSpacingAsString	= "2";
			VerticalAutoSpacingAsString		= "2";

			HorizontalSpacingAsString		= "10";
			VerticalSpacingAsString			= "10";

			// If the controller returns no system for the map, a lat/long system with an empty
			// description is used instead. Either way its description is then replaced by the
			// "same as map" label.
			var ctrMapView	= _controller.GetCoordinateSystemForMap(-1) ?? new CoordinateSystem(string.Empty, "CoordSys Earth Projection 1, 0", true, "degrees");

			ctrMapView.Description = landetia.Properties.Resources.GridlineProperties_SameAsMapProjection_Option;

			//Set CoordSystem Drop Down values and initial selection
			CoordSystems	= new ObservableCollectionWithSuspendChanged<CoordinateSystem>
			{
				new CoordinateSystem(landetia.Properties.Resources.GridlineProperties_LatLong_Option, "CoordSys Earth Projection 1, 0", true, "degrees"),
				ctrMapView,
				new CoordinateSystem(_chooseCoordSys, null, true, "degrees")
			};

			// Index 1 is the map projection entry. CoordSystems must be filled first, because the
			// setter calls Contains on it and inserts into it.
			SelectedCoordinateSystem	= CoordSystems[1];

			UseDegreeMinutesSecondsFormat = SelectedCoordinateSystem.IsLatLongCoord && !controller.IsMapUsingDecimalDegrees(-1);

			// The controller's defaults are used only on the non lat/long branch below.
			controller.GetDefaultSpacing(-1, SelectedCoordinateSystem.Value, out var ctrHorizontal, out var ctrVertical);

			if (SelectedCoordinateSystem.IsLatLongCoord)
			{
				// On this branch the spacing numbers still hold 10, parsed from the "10" texts
				// above. That value, not the controller default, is split into the degree, minute
				// and second fields.
				UpdateLatLongSpacing();
			}
			else
			{
				// Goes through the tolerance-checked setter, so the text field is rewritten only
				// when the default differs from 10.
				HorizontalSpacing	= ctrHorizontal;
				VerticalSpacing		= ctrVertical;
			}

			//Set initial values for Minimum Spacing fields and on screen units
			HorizontalMinSpacing		= 0.25;
			VerticalMinSpacing			= 0.25;

			UnitList					= OnScreenUnit.PaperUnitList;

			HorizontalMinSpacingUnits	= UnitList[0];
			VerticalMinSpacingUnits		= UnitList[0];

			//Set Auto spacing values
			UseAutoSpacing						= false;

			// The paper unit list must contain the preferred unit type, because the auto spacing
			// lines below read UnitType from this result. Setting this property also validates the
			// current auto spacing of 2 against the new unit.
			HorizontalAutoSpacingPaperUnits	= UnitList.Find(x => x.UnitType == controller.GetPaperUnitPreference().UnitType);
			VerticalAutoSpacingPaperUnits		= HorizontalAutoSpacingPaperUnits;

			HorizontalMinSpacingUnits	= UnitList.Find(x => x.UnitType == PaperUnits.Millimeters);
			VerticalMinSpacingUnits		= UnitList.Find(x => x.UnitType == PaperUnits.Millimeters);

			// Two points converted to the preferred unit and rounded to a whole number, but never
			// below the auto spacing minimum. In millimeters 2 pt is about 0.71, stored as 1.
			HorizontalAutoSpacing		= Math.Max(AutoSpacingMin, Math.Round(UnitConversion.ConvertUnits(2, PaperUnits.Points, HorizontalAutoSpacingPaperUnits.UnitType)));
			VerticalAutoSpacing			= Math.Max(AutoSpacingMin, Math.Round(UnitConversion.ConvertUnits(2, PaperUnits.Points, VerticalAutoSpacingPaperUnits.UnitType)));
		}

		//Existing Gridline Constructor
		public GridlinePropertiesViewModel(IGridlineController controller, CoordinateSystem projection, double horzSpacing, double vertSpacing) : this(controller)
		{
			//Since defaults are set in the above constructor, this constructor will override known properties
			IsNewGridline				= false;
			UseAutoSpacing				= false;

			Projection					= projection.Description;
			// If the projection is not already in the list, the setter inserts it before the
			// "choose another" entry. The setter also recomputes the DMS flag and the units label.
			SelectedCoordinateSystem	= projection;

			// These values replace the defaults from the chained constructor. A value within
			// Tolerance of the default leaves the text unchanged.
			HorizontalSpacing			= horzSpacing;
			VerticalSpacing				= vertSpacing;

			if (projection.IsLatLongCoord)
			{
				// Rebuilds the degree, minute and second fields from the existing gridline's
				// spacing, replacing the fields derived from the defaults.
				UpdateLatLongSpacing();
			}
		}
		#endregion

		#region Public Properties

		public ObservableCollectionWithSuspendChanged<CoordinateSystem> CoordSystems
		{
			get => _coordSystems;
			
			set
			{
				_coordSystems = value;
				OnPropertyChanged("CoordSystems");
			}
		}
			
		/// <summary>
		/// Besides storing the value, the setter adds an unknown system to the drop-down list,
		/// recomputes whether degree-minute-second entry is shown, and refreshes the units label. A
		/// null value would fail when IsLatLongCoord is read.
		/// </summary>
		public CoordinateSystem SelectedCoordinateSystem
		{
			get => _selectedCoordinateSystem;
			set
			{
				_selectedCoordinateSystem = value;

				if (!CoordSystems.Contains(_selectedCoordinateSystem))
				{
					// Inserting at Count - 1 keeps the "choose another" entry last.
					CoordSystems.Insert(CoordSystems.Count - 1, _selectedCoordinateSystem);
					OnPropertyChanged("CoordSystems");
				}

			    // DMS entry is used only for a lat/long system on a map that does not use decimal
			    // degrees.
			    UseDegreeMinutesSecondsFormat = SelectedCoordinateSystem.IsLatLongCoord && !_controller.IsMapUsingDecimalDegrees(-1);
                OnPropertyChanged("UseDegreeMinutesSecondsFormat");

			    // The label setter formats the unit into a resource template, so the property
			    // holds the full label text, not the bare unit.
			    GridlineUnitsLabel = _selectedCoordinateSystem.CoordSysUnit;

				OnPropertyChanged("SelectedCoordinateSystem");
			}
		}
			
		public List<OnScreenUnit> UnitList
		{
			get => _unitList;
			set
			{
				_unitList = value;
				OnPropertyChanged("UnitList");
			}
		}

		public bool IsNewGridline
		{
			get => _isNewGridline;
			set
			{
				_isNewGridline = value;
				OnPropertyChanged("IsNewGridline");
			}
		}

		public bool UseAutoSpacing
		{
			get => _useAutoSpacing;
			set
			{
				_useAutoSpacing = value;
				OnPropertyChanged("UseAutoSpacing");
			}
		}

	    public bool UseDegreeMinutesSecondsFormat
	    {
	        get => _useDegreeMinutesSecondsFormat;
            set
	        {
	            _useDegreeMinutesSecondsFormat = value;
	            OnPropertyChanged("UseDegreeMinutesSecondsFormat");
	        }
	    }

		public string Projection
		{
			get => _projection;
			set
			{
				_projection = value;
				OnPropertyChanged("Projection");
			}
		}

		#endregion

		#region Gridline Spacing Properties

		//Horizontal Spacing in meters
		private double HorizontalSpacing
		{
			// Private numeric mirror of the text field. The text setter writes _horizontalSpacing
			// directly rather than through this setter, so the two setters never call each other
			// in a loop.
			get => _horizontalSpacing;
            set
			{
				// Converts with the current culture, the same culture double.TryParse uses by
				// default in the text setter, so a value survives the round trip.
				if (Math.Abs(_horizontalSpacing - value) > Tolerance)
				{
					_horizontalSpacing = value;
					HorizontalSpacingAsString = _horizontalSpacing.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		[Required(ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_HorzSpacing_Error_Message")]
		[DoubleAsStringValidation(OtherSpacingMin, OtherSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_HorzSpacing_Error_Message")]
		public string HorizontalSpacingAsString
		{
			// Validates the raw text first so that the error state reflects exactly what the user
			// typed. Only then does it update the number.
			get => _horizontalSpacingAsString;
            set
			{
				_horizontalSpacingAsString = value;
				ValidateProperty(_horizontalSpacingAsString, "HorizontalSpacingAsString");

				// Empty or whitespace text sets the number to 0.
				if (string.IsNullOrWhiteSpace(_horizontalSpacingAsString))
				{
					_horizontalSpacing = 0;
				}
				else
				{
					// Text that does not parse leaves the previous number in place, alongside the
					// validation error. For example, typing "abc" after "10" keeps 10.
					if (double.TryParse(_horizontalSpacingAsString, out var tmp))
					{
						_horizontalSpacing = tmp;
					}
				}

				OnPropertyChanged("HorizontalSpacingAsString");
			}
		}
					
		//Vertical Spacing in meters
		private double VerticalSpacing
		{
			get => _verticalSpacing;
            set
			{
				// Same tolerance-checked mirror as the horizontal spacing.
				if (Math.Abs(_verticalSpacing - value) > Tolerance)
				{
					_verticalSpacing = value;
					VerticalSpacingAsString = _verticalSpacing.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		[Required(ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_VertSpacing_Error_Message")]
		[DoubleAsStringValidation(OtherSpacingMin, OtherSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_VertSpacing_Error_Message")]
		public string VerticalSpacingAsString
		{
			get => _verticalSpacingAsString;
            set
			{
				_verticalSpacingAsString = value;
				ValidateProperty(_verticalSpacingAsString, "VerticalSpacingAsString");

				if (string.IsNullOrWhiteSpace(_verticalSpacingAsString))
				{
					_verticalSpacing = 0;
				}
				else
				{
					if (double.TryParse(_verticalSpacingAsString, out var tmp))
					{
						_verticalSpacing = tmp;
					}
				}

				OnPropertyChanged("VerticalSpacingAsString");
			}
		}

        #endregion

        #region Horizontal Gridline Spacing Properties

        //Horizontal Spacing in Degrees
		private int HorizontalDegrees
		{
			get => _horizontalDegrees;
            set
			{
				if (_horizontalDegrees != value)
				{
					_horizontalDegrees = value;
					HorizontalDegreesAsString = _horizontalDegrees.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		/// <summary>
		/// The degree text must be an integer from 0 to 360. The minute and second texts below
		/// allow 0 to 60.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_HorzDegrees_Error_Message")]
		[IntegerAsStringValidation(DegreeSpacingMin, HorizontalDegreeSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_HorzDegrees_Error_Message")]
        public string HorizontalDegreesAsString
		{
			get => _horizontalDegreesAsString;
            set
			{
				_horizontalDegreesAsString = value;
				ValidateProperty(_horizontalDegreesAsString, "HorizontalDegreesAsString");

				if (string.IsNullOrWhiteSpace(_horizontalDegreesAsString))
				{
					_horizontalDegrees = 0;
				}
				else
				{
                    if (int.TryParse(_horizontalDegreesAsString, out var tmp))
					{
						_horizontalDegrees = tmp;
					}
				}

				OnPropertyChanged("HorizontalDegreesAsString");
			}
		}

		//Vertical Spacing in Degrees
		private int VerticalDegrees
		{
			get => _verticalDegrees;
            set
			{
				// Unlike the other degree, minute and second setters, this one has no equality
				// check, so every assignment rewrites the text and re-validates it.
				_verticalDegrees = value;
				VerticalDegreesAsString = _verticalDegrees.ToString(CultureInfo.CurrentCulture);
			}
		}
			
		/// <summary>
		/// Vertical degrees are limited to 0 to 180, half the horizontal range.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_VertDegrees_Error_Message")]
		[Range(DegreeSpacingMin, VerticalDegreeSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_VertDegrees_Error_Message")]
		public string VerticalDegreesAsString
		{
			get => _verticalDegreesAsString;
            set
			{
				_verticalDegreesAsString = value;
				ValidateProperty(_verticalDegreesAsString, "VerticalDegreesAsString");

				if (string.IsNullOrWhiteSpace(_verticalDegreesAsString))
				{
					_verticalDegrees = 0;
				}
				else
				{
					if (int.TryParse(_verticalDegreesAsString, out var tmp))
					{
						_verticalDegrees = tmp;
					}
				}

				OnPropertyChanged("VerticalDegreesAsString");
			}
		}

		//Horizontal Spacing in Minutes
		private int HorizontalMinutes
		{
			get => _horizontalMinutes;
            set
			{
				if (_horizontalMinutes != value)
				{
					_horizontalMinutes = value;
					HorizontalMinutesAsString = _horizontalMinutes.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		/// <summary>
		/// Minutes use [Range] on the string, while degrees and seconds use the integer-as-string
		/// attribute. The parsing below is the same for each.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Minutes_Error_Message")]
		[Range(DegreeSpacingMin, MinuteSecondSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Minutes_Error_Message")]
		public string HorizontalMinutesAsString
		{
			get => _horizontalMinutesAsString;
            set
			{
				_horizontalMinutesAsString = value;
				ValidateProperty(_horizontalMinutesAsString, "HorizontalMinutesAsString");

				if (string.IsNullOrWhiteSpace(_horizontalMinutesAsString))
				{
					_horizontalMinutes = 0;
				}
				else
				{
					if (int.TryParse(_horizontalMinutesAsString, out var tmp))
					{
						_horizontalMinutes = tmp;
					}
				}

				OnPropertyChanged("HorizontalMinutesAsString");
			}
		}

		//Vertical Spacing in Minutes
		private int VerticalMinutes
		{
			get => _verticalMinutes;
            set
			{
				if (_verticalMinutes != value)
				{
					_verticalMinutes = value;
					VerticalMinutesAsString = _verticalMinutes.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		[Required(ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Minutes_Error_Message")]
		[Range(DegreeSpacingMin, MinuteSecondSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Minutes_Error_Message")]
		public string VerticalMinutesAsString
		{
			get => _verticalMinutesAsString;
            set
			{
				_verticalMinutesAsString = value;
				ValidateProperty(_verticalMinutesAsString, "VerticalMinutesAsString");

				if (string.IsNullOrWhiteSpace(_verticalMinutesAsString))
				{
					_verticalMinutes = 0;
				}
				else
				{
					if (int.TryParse(_verticalMinutesAsString, out var tmp))
					{
						_verticalMinutes = tmp;
					}
				}

				OnPropertyChanged("VerticalMinutesAsString");
			}
		}

		//Horizontal Spacing in Seconds
		private int HorizontalSeconds
		{
			get => _horizontalSeconds;
            set
			{
				if (_horizontalSeconds != value)
				{
					_horizontalSeconds = value;
					HorizontalSecondsAsString = _horizontalSeconds.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		[Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Seconds_Error_Message")]
		[IntegerAsStringValidation(DegreeSpacingMin, MinuteSecondSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Seconds_Error_Message")]
		public string HorizontalSecondsAsString
		{
			get => _horizontalSecondsAsString;
            set
			{
				_horizontalSecondsAsString = value;
				ValidateProperty(value, "HorizontalSecondsAsString");

				if (string.IsNullOrWhiteSpace(_horizontalSecondsAsString))
				{
					_horizontalSeconds = 0;
				}
				else
				{
					if (int.TryParse(_horizontalSecondsAsString, out var tmp))
					{
						_horizontalSeconds = tmp;
					}
				}

				OnPropertyChanged("HorizontalSecondsAsString");
			}
		}												

		//Vertical Spacing in Seconds
		private int VerticalSeconds
		{
			get => _verticalSeconds;
            set
			{
				if (_verticalSeconds != value)
				{
					_verticalSeconds = value;
					VerticalSecondsAsString = _verticalSeconds.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		[Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Seconds_Error_Message")]
		[IntegerAsStringValidation(DegreeSpacingMin, MinuteSecondSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_Seconds_Error_Message")]
		public string VerticalSecondsAsString
		{
			get => _verticalSecondAsString;
            set
			{
				_verticalSecondAsString = value;
				ValidateProperty(_verticalSecondAsString, "VerticalSecondsAsString");

				if (string.IsNullOrWhiteSpace(_verticalSecondAsString))
				{
					_verticalSeconds = 0;
				}
				else
				{
					if (int.TryParse(_verticalSecondAsString, out var tmp))
					{
						_verticalSeconds = tmp;
					}
				}

				OnPropertyChanged("VerticalSecondsAsString");
			}
		}
		#endregion

		#region AutoSpacing Properties

		//Horizontal AutoSpacing in Paper Units
		public double HorizontalAutoSpacing
		{
			// Measured in the paper unit chosen in HorizontalAutoSpacingPaperUnits, not in map
			// units.
			get => _horizontalAutoSpacing;
            set
			{
				if (Math.Abs(_horizontalAutoSpacing - value) > Tolerance)
				{
					_horizontalAutoSpacing = value;
					HorizontalAutoSpacingAsString = _horizontalAutoSpacing.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		/// <summary>
		/// The attribute checks only the number against 0.5. The check in the chosen unit happens
		/// in ValidateAutoSpacing when the unit changes.
		/// </summary>
		[DoubleAsStringValidation(AutoSpacingMin, OtherSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_HorzAutoSpacing_Error_Message")]
		public string HorizontalAutoSpacingAsString
		{
			get => _horizontalAutoSpacingAsString;
            set
			{
				_horizontalAutoSpacingAsString = value;
				ValidateProperty(_horizontalAutoSpacingAsString, "HorizontalAutoSpacingAsString");

				// As with the other text fields, empty text gives 0 and unparsable text keeps the
				// last number.
				if (string.IsNullOrWhiteSpace(_horizontalAutoSpacingAsString))
				{
					_horizontalAutoSpacing = 0;
				}
				else
				{
					if (double.TryParse(_horizontalAutoSpacingAsString, out var tmp))
					{
						_horizontalAutoSpacing = tmp;
					}

				}

				OnPropertyChanged("HorizontalAutoSpacingAsString");
			}
		}

		//Vertical AutoSpacing in Paper Units
		public double VerticalAutoSpacing
		{
			get => _verticalAutoSpacing;
            set
			{
				if (Math.Abs(_verticalAutoSpacing - value) > Tolerance)
				{
					_verticalAutoSpacing = value;
					VerticalAutoSpacingAsString = _verticalAutoSpacing.ToString(CultureInfo.CurrentCulture);
				}
			}
		}
			
		[DoubleAsStringValidation(AutoSpacingMin, OtherSpacingMax, ErrorMessageResourceType = typeof(landetia.Properties.Resources), ErrorMessageResourceName = "GridlineProperties_VertAutoSpacing_Error_Message")]
		public string VerticalAutoSpacingAsString
		{
			get => _verticalAutoSpacingAsString;
            set
			{
				_verticalAutoSpacingAsString = value;
				ValidateProperty(_verticalAutoSpacingAsString, "VerticalAutoSpacingAsString");

				if (string.IsNullOrWhiteSpace(_verticalAutoSpacingAsString))
				{
					_verticalAutoSpacing = 0;
				}
				else
				{
					if (double.TryParse(_verticalAutoSpacingAsString, out var tmp))
					{
						_verticalAutoSpacing = tmp;
					}
				}

				OnPropertyChanged("VerticalAutoSpacingAsString");
			}
		}

		//Horiztonal AutoSpacing Paper Unit Combo Box Value
		public OnScreenUnit HorizontalAutoSpacingPaperUnits
		{
			// A unit change re-checks the current spacing in the new unit. The error is filed
			// under the text property's name so that it appears on the spacing input box.
			get => _horizontalAutoSpacingPaperUnits;
            set
			{
				if (_horizontalAutoSpacingPaperUnits != value)
				{
					_horizontalAutoSpacingPaperUnits = value;
					ValidateAutoSpacing(HorizontalAutoSpacing, HorizontalAutoSpacingPaperUnits.UnitType, "HorizontalAutoSpacingAsString", landetia.Properties.Resources.GridlineProperties_HorzAutoSpacing_Error_Message);
					OnPropertyChanged("HorizontalAutoSpacingPaperUnits");
				}
			}
		}

		//Vertical AutoSpacing Paper Unit Combo Box Value
		public OnScreenUnit VerticalAutoSpacingPaperUnits
		{
			get => _verticalAutoSpacingPaperUnits;
            set
			{
				if (_verticalAutoSpacingPaperUnits != value)
				{
					_verticalAutoSpacingPaperUnits = value;
					ValidateAutoSpacing(VerticalAutoSpacing, VerticalAutoSpacingPaperUnits.UnitType, "VerticalAutoSpacingAsString", landetia.Properties.Resources.GridlineProperties_VertAutoSpacing_Error_Message);
					OnPropertyChanged("VerticalAutoSpacingPaperUnits");
				}
			}
		}

		public string GridlineUnitsLabel
		{
		    get => _gridlineUnitLabel;
		    set
		    {
		        _gridlineUnitLabel = string.Format(landetia.Properties.Resources.GridlinePropeties_GridlineUnits_Label, value);
                OnPropertyChanged("GridlineUnitsLabel");
            }
		}
            
		#endregion

		public string DialogTitle => IsNewGridline ? landetia.Properties.Resources.GridlineProperties_AddGridline_Dialog_Title : landetia.Properties.Resources.GridlineProperties_ModifyGridline_Dialog_Title;

		#region Minimum Spacing Properties

		//Horizontal Minimum Spacing
		public double HorizontalMinSpacing
		{
			get => _horizontalMinSpacing;
            set
			{
				if (Math.Abs(_horizontalMinSpacing - value) > Tolerance)
				{
					_horizontalMinSpacing = value;
					OnPropertyChanged("HorizontalMinSpacing");
				}
			}
		}
			
		//Horizontal Minimum Spacing Paper Unit
		public OnScreenUnit HorizontalMinSpacingUnits
		{
			get => _horizontalMinSpacingUnits;
            set
			{
				_horizontalMinSpacingUnits = value;
				OnPropertyChanged("HorizontalMinSpacingUnits");
			}
		}
			
		//Vertical Minimum Spacing
		public double VerticalMinSpacing
		{
			get => _verticalMinSpacing;
            set
			{
				if (Math.Abs(_verticalMinSpacing - value) > Tolerance)
				{
					_verticalMinSpacing = value;
					OnPropertyChanged("VerticalMinSpacing");
				}
			}
		}
			
		//Vertical Minimum Spacing Paper Units
		public OnScreenUnit VerticalMinSpacingUnits
		{
			get => _verticalMinSpacingUnits;
            set
			{
				if (_verticalMinSpacingUnits != value)
				{
					_verticalMinSpacingUnits = value;
					OnPropertyChanged("VerticalMinSpacingUnits");
				}
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Converts the spacing to millimeters, rounds to four places, and rejects anything below
		/// 0.5 mm. Worked example: 2 points is 0.7056 mm, which passes, but 1 point is 0.3528 mm,
		/// which fails. A value of 0.5 in points passes the text attribute but gives 0.1764 mm
		/// here, which fails.
		/// </summary>
		private void ValidateAutoSpacing(double newValue, PaperUnits unitType, string propertyName, string errorMessage)
		{
			var spacing = Math.Round(UnitConversion.ConvertUnits(newValue, unitType, PaperUnits.Millimeters), 4);

			// RemoveError is given the same message, so only this check's error is cleared.
			if (AutoSpacingMin > spacing)
			{
				AddError(propertyName, errorMessage, false);
			}
			else
			{
				RemoveError(propertyName, errorMessage);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The collection's selection-changed handling is suspended while the list and the
		/// selection are modified, and turned back on at the end.
		/// </summary>
		public void ChooseCoordSystem(CoordinateSystem newCoordinateSystem, CoordinateSystem previousCoordinateSystem)
		{
			CoordSystems.SuspendSelectionChanged = true;
		    CoordinateSystem newZoom;
            // The browse entry is recognised by its description, not by reference.
            if (newCoordinateSystem.Description == _chooseCoordSys)
			{
				var tmp = _controller.SelectProjection();

				// A null result from SelectProjection falls back to the map projection entry at
				// index 1.
				if (tmp != null)
				{
					// Inserted before the last entry. The SelectedCoordinateSystem setter then
					// finds it in the list and does not insert it again.
					CoordSystems.Insert(CoordSystems.Count - 1, tmp);
					newZoom = tmp;
				}
				else
				{
					newZoom = CoordSystems[1];
				}

			}
            else
			{
                newZoom = newCoordinateSystem;
			}

            //Calculating default spacing for other projection depends on new Projection
            SelectedCoordinateSystem = newZoom;
			
			// Only a new gridline gets fresh defaults. When editing, the user's current spacing
			// values are kept.
			if (IsNewGridline)
			{
				ResetDialogValues(newZoom.IsLatLongCoord);

				//Set default Gridline Spacing (In linear units, and if necessary convert to degrees)
				_controller.GetDefaultSpacing(-1, SelectedCoordinateSystem.Value, out var ctrHorizontal, out var ctrVertical);

                // Overwrites the 10 that ResetDialogValues set on the lat/long branch, so on that
                // branch the controller default wins.
                HorizontalSpacing = ctrHorizontal;
				VerticalSpacing = ctrVertical;

				// Splits the new default into degree, minute and second fields so the DMS inputs
				// show it.
				if (newZoom.IsLatLongCoord)
				{
					UpdateLatLongSpacing();
				}
			}

			// Re-enables the selection-changed handling suspended at the start of this method.
			CoordSystems.SuspendSelectionChanged = false;
		}

		/// <summary>
		/// UseAutoSpacing chooses which fields are sent. The auto path sends spacing in paper units
		/// with their unit strings. The other path sends map spacing, the minimum spacing values
		/// with their units, and the coordinate system.
		/// </summary>
		public void CreateGridline()
		{
			if (UseAutoSpacing)
			{
				_controller.CreateAutoSpacedGridline(-1, SelectedCoordinateSystem.Value, HorizontalAutoSpacing, VerticalAutoSpacing, HorizontalAutoSpacingPaperUnits.MbString, VerticalAutoSpacingPaperUnits.MbString);
			}
			else
			{
				_controller.CreateGridline(-1, HorizontalSpacing, VerticalSpacing, HorizontalMinSpacing, HorizontalMinSpacingUnits.MbString, VerticalMinSpacing, VerticalMinSpacingUnits.MbString, SelectedCoordinateSystem.Value);
			}
		}

		public void UpdateGridline()
		{
			if (UseAutoSpacing)
			{
				// In auto mode 0 is passed for both minimum spacings, the auto paper unit strings
				// fill the unit slots, and the final flag tells the controller which mode applies.
				_controller.UpdateGridline(-1, -1, HorizontalAutoSpacing, VerticalAutoSpacing, 0, HorizontalAutoSpacingPaperUnits.MbString, 0, VerticalAutoSpacingPaperUnits.MbString, UseAutoSpacing);
			}
			else
			{
				_controller.UpdateGridline(-1, -1, HorizontalSpacing, VerticalSpacing, HorizontalMinSpacing, HorizontalMinSpacingUnits.MbString, VerticalMinSpacing, VerticalMinSpacingUnits.MbString, UseAutoSpacing);
			}
		}

		/// <summary>
		/// Must run before the gridline is created or updated. Without the first step, the spacing
		/// numbers would still hold their last split value and any edits in the DMS inputs would be
		/// lost.
		/// </summary>
		public void OnDialogApplyOk()
		{
			if (SelectedCoordinateSystem.IsLatLongCoord && UseDegreeMinutesSecondsFormat)
			{
				UpdateOtherSpacing();
			}

			if (IsNewGridline)
			{
				CreateGridline();
			}
			else
			{
				UpdateGridline();
			}
		}

		/// <summary>
		/// The dialog type is sent as an int, either New or Edit depending on IsNewGridline.
		/// </summary>
		public void OpenHelp()
		{
			_controller.OpenGridlineDialogHelp(IsNewGridline ? (int)GridlineDialogType.New : (int)GridlineDialogType.Edit);
		}

		#endregion

		#region Private Methods

		//Set the values of the horizontal and vertical spacing when a new projection is selected
		private void ResetDialogValues(bool selectedCoordSysIsLatLong)
		{
			// Resets the format that is not in use: a lat/long selection resets the decimal
			// spacing to 10, and any other selection resets the DMS fields to 10°0'0".
			if (selectedCoordSysIsLatLong)
			{
				HorizontalSpacing	= 10;
				VerticalSpacing		= 10;
			}
			else
			{
				HorizontalDegrees		= 10;
				HorizontalMinutes		= 0;
				HorizontalSeconds		= 0;
				VerticalDegrees			= 10;
				VerticalMinutes			= 0;
				VerticalSeconds			= 0;
			}
		}

		/// <summary>
		/// Joins degrees, minutes and seconds back into decimal spacing. The setters then refresh
		/// the spacing texts.
		/// </summary>
		private void UpdateOtherSpacing()
		{
			HorizontalSpacing	= UnitConversion.ConvertToDecimalDegrees (HorizontalDegrees, HorizontalMinutes, HorizontalSeconds);
			VerticalSpacing		= UnitConversion.ConvertToDecimalDegrees (VerticalDegrees, VerticalMinutes, VerticalSeconds);
		}

		/// <summary>
		/// Splits each spacing into the degree, minute and second fields. Each setter rewrites its
		/// text only when the integer actually changes.
		/// </summary>
		private void UpdateLatLongSpacing()
		{
			HorizontalDegrees	= UnitConversion.ConvertToDegrees(HorizontalSpacing);
			HorizontalMinutes	= UnitConversion.ConvertToMinutes(HorizontalSpacing);
			HorizontalSeconds	= UnitConversion.ConvertToSeconds(HorizontalSpacing, SignificantDigitsForSeconds, MaximumPresicionForSeconds);

			VerticalDegrees		= UnitConversion.ConvertToDegrees(VerticalSpacing);
			VerticalMinutes		= UnitConversion.ConvertToMinutes(VerticalSpacing);
			VerticalSeconds		= UnitConversion.ConvertToSeconds(VerticalSpacing, SignificantDigitsForSeconds, MaximumPresicionForSeconds);
		}

		#endregion
	}
}
