/*
 * Defines area and distance measuring units, each member with an explicit integer code. The codes
 * do not follow declaration order, and the two enums use separate numbers: distances take 0 to 9,
 * 13 and 30 to 32, areas take 14 to 26, 28, 29 and 33 to 37. Casting an integer code to either
 * enum gives the member with that code.
 */
namespace TeltaTro.MelsaNex.MiWFS
{
    ///<summary>
    /// 	Enumeration for area measuring units
    ///</summary>
    public enum AreaUnit
    {
        Acre = 28,
        Hectare = 29,
        Perch = 36,
        Rood = 37,
        SquareCentimeter = 20,
        SquareChain = 34,
        SquareFoot = 17,
        SquareInch = 16,
        SquareKilometer = 15,
        SquareLink = 33,
        SquareMeter = 21,
        SquareMile = 14,
        SquareMillimeter = 19,
        SquareNauticalMile = 23,
        SquarePica = 26,
        SquarePoint = 25,
        SquareRod = 35,
        SquareSurveyFoot = 22,
        SquareTwip = 24,
        SquareYard = 18
    }

    /// <summary>
    /// 	Enumeration for distance measurement units
    /// </summary>
    public enum DistanceUnit
    {
        Centimeter = 6,
        Chain = 31,
        Degree = 13,
        Foot = 3,
        Inch = 2,
        Kilometer = 1,
        Link = 30,
        Meter = 7,
        Mile = 0,
        Millimeter = 5,
        NauticalMile = 9,
        Rod = 32,
        SurveyFoot = 8,
        Yard = 4
    }
}
