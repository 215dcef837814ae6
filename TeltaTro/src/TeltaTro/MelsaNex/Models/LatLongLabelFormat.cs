/*
 * Latitude and longitude label formats, with None last at value 2.
 */
namespace TeltaTro.MelsaNex.Models
{
    public enum LatLongLabelFormat
    {
        Compass = 0,
        PlusMinus = 1,
        None = 2,
    }
}
