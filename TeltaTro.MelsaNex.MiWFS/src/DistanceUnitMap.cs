/*
 * Maps unit codes to DistanceUnit values and back through one static Hashtable that holds both
 * directions. It is keyed by code strings for reading and by DistanceUnit values for writing. Some
 * units accept two codes on input but produce only one on output.
 */
using System.Collections;

namespace TeltaTro.MelsaNex.MiWFS
{
    internal class DistanceUnitMap
    {
        #region Fields
        private static readonly Hashtable _unitsMap;
        #endregion

        static DistanceUnitMap()
        {
            // The collection initializer calls Add, so a duplicate key makes the static
            // constructor throw and the type fails to initialise. Both "sft" and "survey ft" read
            // as SurveyFoot, yet SurveyFoot is written back as "sft"; "degree" and "deg" behave
            // the same way.
            _unitsMap = new Hashtable(30)
            {
                {"in", DistanceUnit.Inch},
                {"ft", DistanceUnit.Foot},
                {"yd", DistanceUnit.Yard},
                {"mi", DistanceUnit.Mile},
                {"mm", DistanceUnit.Millimeter},
                {"cm", DistanceUnit.Centimeter},
                {"m", DistanceUnit.Meter},
                {"km", DistanceUnit.Kilometer},
                {"sft", DistanceUnit.SurveyFoot},
                {"survey ft", DistanceUnit.SurveyFoot},
                {"nmi", DistanceUnit.NauticalMile},
                {"li", DistanceUnit.Link},
                {"ch", DistanceUnit.Chain},
                {"rd", DistanceUnit.Rod},
                {"deg", DistanceUnit.Degree},
                {"degree", DistanceUnit.Degree},
                {DistanceUnit.Inch, "in"},
                {DistanceUnit.Foot, "ft"},
                {DistanceUnit.Yard, "yd"},
                {DistanceUnit.Mile, "mi"},
                {DistanceUnit.Millimeter, "mm"},
                {DistanceUnit.Centimeter, "cm"},
                {DistanceUnit.Meter, "m"},
                {DistanceUnit.Kilometer, "km"},
                {DistanceUnit.SurveyFoot, "sft"},
                {DistanceUnit.NauticalMile, "nmi"},
                {DistanceUnit.Link, "li"},
                {DistanceUnit.Chain, "ch"},
                {DistanceUnit.Rod, "rd"},
                {DistanceUnit.Degree, "deg"}
            };
        }

        #region Methods

        /// <summary>
        /// Matching is ordinal and case-sensitive, so "M" or "Ft" find no entry.
        /// </summary>
        internal static DistanceUnit GetDistanceUnit(string unitCode)
        {
            return (DistanceUnit)_unitsMap[unitCode];
        }

        internal static string GetDistanceUnitCode(DistanceUnit du)
        {
            // An unmapped unit gives null.
            return (string)_unitsMap[du];
        }
        #endregion
    }
}
