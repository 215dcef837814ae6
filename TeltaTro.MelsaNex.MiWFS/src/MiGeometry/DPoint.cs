namespace TeltaTro.MelsaNex.MiGeometry
{
    /// <summary>
    /// A point of double coordinates.
    /// </summary>
    public struct DPoint
    {
        public DPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    /// <summary>
    /// A rectangle given by two corners, kept as given.
    /// </summary>
    public class DRect
    {
        public DRect(DPoint lowerCorner, DPoint upperCorner)
        {
            LowerCorner = lowerCorner;
            UpperCorner = upperCorner;
        }

        public DRect(double x1, double y1, double x2, double y2)
            : this(new DPoint(x1, y1), new DPoint(x2, y2))
        {
        }

        public DPoint LowerCorner { get; private set; }
        public DPoint UpperCorner { get; private set; }
    }

    /// <summary>
    /// A rectangle in a coordinate system.
    /// </summary>
    public class Envelope
    {
        public Envelope(CoordSys coordSys, DRect rect)
        {
            CoordSys = coordSys;
            Rect = rect;
        }

        public CoordSys CoordSys { get; private set; }
        public DRect Rect { get; private set; }
    }
}
