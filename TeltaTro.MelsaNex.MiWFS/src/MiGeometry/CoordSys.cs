using System;
using TeltaTro.Csys;

namespace TeltaTro.MelsaNex.MiGeometry
{
    /// <summary>
    /// A coordinate system named by a GML srsName, e.g. "EPSG:4326" or "urn:ogc:def:crs:EPSG::4326".
    /// </summary>
    public class CoordSys
    {
        public CoordSys(string srsName)
        {
            SrsName = srsName;
        }

        public string SrsName { get; private set; }

        /// <summary>
        /// True when the system's axis order is latitude first, so that GML positions come as y x.
        /// </summary>
        public bool Flip
        {
            get { return SrsName != null && CSysTranslation.FlipAxis(EpsgCode(SrsName)); }
        }

        /// <summary>
        /// The URN forms ("urn:ogc:def:crs:EPSG::4326", "urn:x-ogc:def:crs:EPSG:6.6:4326") name the
        /// code last; they are asked as "EPSG:4326". Any other name is asked as it is.
        /// </summary>
        private static string EpsgCode(string srsName)
        {
            string[] parts = srsName.Split(':');
            int authority = Array.FindIndex(parts, part => part.Equals("EPSG", StringComparison.OrdinalIgnoreCase));
            return authority >= 0 ? "EPSG:" + parts[parts.Length - 1] : srsName;
        }
    }
}
