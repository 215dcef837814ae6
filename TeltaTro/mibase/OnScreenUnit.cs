using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Base
{
    /// <summary>
    /// A paper unit as a list shows it, with the unit name that MapBasic statements take.
    /// </summary>
    public class OnScreenUnit
    {
        public OnScreenUnit(PaperUnits unitType, string name, string mbString)
        {
            UnitType = unitType;
            Name = name;
            MbString = mbString;
        }

        /// <summary>
        /// The paper units in the order the unit lists show them.
        /// </summary>
        public static List<OnScreenUnit> PaperUnitList
        {
            get
            {
                return new List<OnScreenUnit>
                {
                    new OnScreenUnit(PaperUnits.Inches, "Inches", "in"),
                    new OnScreenUnit(PaperUnits.Centimeters, "Centimeters", "cm"),
                    new OnScreenUnit(PaperUnits.Millimeters, "Millimeters", "mm"),
                    new OnScreenUnit(PaperUnits.Points, "Points", "pt"),
                    new OnScreenUnit(PaperUnits.Picas, "Picas", "pica")
                };
            }
        }

        public PaperUnits UnitType { get; }

        public string Name { get; }

        /// <summary>
        /// The unit name in MapBasic ("mm", "pt", ...).
        /// </summary>
        public string MbString { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
