using System;
using System.Linq;

namespace TeltaTro.MelsaNex.MiGeometry
{
    public enum CurveSegmentType
    {
        LineString,
    }

    /// <summary>
    /// One segment of a curve. Dispose drops its points; a curve built from segments keeps copies.
    /// </summary>
    public abstract class CurveSegment : IDisposable
    {
        protected CurveSegment(CoordSys coordSys, DPoint[] points)
        {
            CoordSys = coordSys;
            Points = (DPoint[])points.Clone();
        }

        public CoordSys CoordSys { get; private set; }
        public DPoint[] Points { get; private set; }

        internal abstract CurveSegment Copy();

        public void Dispose()
        {
            Points = null;
        }
    }

    public class LineString : CurveSegment
    {
        public LineString(CoordSys coordSys, DPoint[] points)
            : base(coordSys, points)
        {
        }

        internal override CurveSegment Copy()
        {
            return new LineString(CoordSys, Points);
        }
    }

    /// <summary>
    /// A curve of one or more segments. It keeps copies of the segments it is given.
    /// </summary>
    public class Curve : IDisposable
    {
        public Curve(CoordSys coordSys, CurveSegmentType segmentType, DPoint[] points)
            : this(coordSys, new CurveSegment[] { new LineString(coordSys, points) })
        {
        }

        public Curve(CoordSys coordSys, CurveSegment[] segments)
        {
            CoordSys = coordSys;
            Segments = segments.Select(segment => segment.Copy()).ToArray();
        }

        public CoordSys CoordSys { get; private set; }
        public CurveSegment[] Segments { get; private set; }

        internal virtual Curve Copy()
        {
            return new Curve(CoordSys, Segments);
        }

        public void Dispose()
        {
            if (Segments != null)
            {
                foreach (CurveSegment segment in Segments)
                {
                    segment.Dispose();
                }
                Segments = null;
            }
        }
    }

    /// <summary>
    /// A closed curve bounding a polygon: its exterior, or a hole when IsInterior is set.
    /// </summary>
    public class Ring : Curve
    {
        public Ring(CoordSys coordSys, CurveSegmentType segmentType, DPoint[] points, bool isInterior)
            : base(coordSys, segmentType, points)
        {
            IsInterior = isInterior;
        }

        public Ring(CoordSys coordSys, CurveSegment[] segments, bool isInterior)
            : base(coordSys, segments)
        {
            IsInterior = isInterior;
        }

        public bool IsInterior { get; private set; }

        internal override Curve Copy()
        {
            return new Ring(CoordSys, Segments, IsInterior);
        }
    }
}
