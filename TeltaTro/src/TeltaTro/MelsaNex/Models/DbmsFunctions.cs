/*
 * Lists database functions with fixed values: aggregates from 0 to 7, then functions from 8 to 19
 * that are mostly geometry and geohash ones.
 */
namespace TeltaTro.MelsaNex.Models
{
    public enum DbmsFunctions
    {
        AnyValue = 0,
        Sum = 1,
        Min = 2,
        Max = 3,
        Avg = 4,
        Mean = 5,
        Median = 6,
        Mode = 7,

        GeomFromGeohash = 8,
        GeoHash = 9,
        GeogFromGeohash = 10,
        Centroid = 11,
        MakePoint = 12,
        MakeGeomPoint = 13,
        Left = 14,
        GeomPointFromGeohash = 15,
        GeogPointFromGeohash = 16,
        UnionAgg = 17,
        GetX = 18,
        GetY = 19,
    }

}
