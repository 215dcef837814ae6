/*
 * Models feature geometry as a point, a set of points, a set of curves, polygons flattened into
 * rings, or a nested collection; the base class holds the coordinate system they share. Each
 * container copies what it is handed through Copy, so disposing the caller's parts afterwards does
 * not clear the container's own. Disposing a container disposes its copies in turn.
 */
using System;
using System.Linq;

namespace TeltaTro.MelsaNex.MiGeometry
{
    /// <summary>
    /// The geometry of a feature. Containers keep copies of the parts they are given, since the
    /// reader disposes each part once its container is built.
    /// </summary>
    public abstract class FeatureGeometry : IDisposable
    {
        protected FeatureGeometry(CoordSys coordSys)
        {
            CoordSys = coordSys;
        }

        public CoordSys CoordSys { get; private set; }

        /// <summary>
        /// Each subclass returns a new instance built through its own constructor, so arrays and
        /// nested parts are copied again rather than shared with the source.
        /// </summary>
        internal abstract FeatureGeometry Copy();

        /// <summary>
        /// Does nothing by default because Point and MultiPoint hold no disposable parts; the
        /// curve, polygon and collection containers override it.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    public class Point : FeatureGeometry
    {
        public Point(CoordSys coordSys, DPoint location)
            : base(coordSys)
        {
            Location = location;
        }

        public DPoint Location { get; private set; }

        internal override FeatureGeometry Copy()
        {
            return new Point(CoordSys, Location);
        }
    }

    public class MultiPoint : FeatureGeometry
    {
        public MultiPoint(CoordSys coordSys, DPoint[] points)
            : base(coordSys)
        {
            // Cloning the array means later writes to the caller's array do not reach this
            // geometry, and since DPoint is a struct the clone holds independent values.
            Points = (DPoint[])points.Clone();
        }

        public DPoint[] Points { get; private set; }

        internal override FeatureGeometry Copy()
        {
            return new MultiPoint(CoordSys, Points);
        }
    }

    public class MultiCurve : FeatureGeometry
    {
        public MultiCurve(CoordSys coordSys, Curve[] curves)
            : base(coordSys)
        {
            // Curve.Copy is virtual, so a Ring passed in is copied as a Ring and keeps its
            // IsInterior flag.
            Curves = curves.Select(curve => curve.Copy()).ToArray();
        }

        public Curve[] Curves { get; private set; }

        internal override FeatureGeometry Copy()
        {
            return new MultiCurve(CoordSys, Curves);
        }

        public override void Dispose()
        {
            foreach (Curve curve in Curves)
            {
                curve.Dispose();
            }
        }
    }

    /// <summary>
    /// Polygons as one list of rings: each exterior ring is followed by its interior rings.
    /// </summary>
    public class MultiPolygon : FeatureGeometry
    {
        public MultiPolygon(CoordSys coordSys, Ring[] rings)
            : base(coordSys)
        {
            // The cast holds because Ring overrides Copy to return a Ring. Select keeps the order,
            // so each exterior ring stays ahead of its interior rings.
            Rings = rings.Select(ring => (Ring)ring.Copy()).ToArray();
        }

        public Ring[] Rings { get; private set; }

        internal override FeatureGeometry Copy()
        {
            return new MultiPolygon(CoordSys, Rings);
        }

        public override void Dispose()
        {
            foreach (Ring ring in Rings)
            {
                ring.Dispose();
            }
        }
    }

    public class FeatureGeometryCollection : FeatureGeometry
    {
        public FeatureGeometryCollection(CoordSys coordSys, FeatureGeometry[] geometries)
            : base(coordSys)
        {
            // Copying a nested collection rebuilds it through this constructor, which copies each
            // of its members again, so the copy goes all the way down.
            Geometries = geometries.Select(geometry => geometry.Copy()).ToArray();
        }

        public FeatureGeometry[] Geometries { get; private set; }

        internal override FeatureGeometry Copy()
        {
            return new FeatureGeometryCollection(CoordSys, Geometries);
        }

        public override void Dispose()
        {
            foreach (FeatureGeometry geometry in Geometries)
            {
                geometry.Dispose();
            }
        }
    }
}
