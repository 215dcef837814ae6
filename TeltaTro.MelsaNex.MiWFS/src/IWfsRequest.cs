using System;

namespace TeltaTro.MelsaNex.MiWFS
{
    /// <summary>
    /// A request to a WFS server: its GET and POST addresses and the link that sends it.
    /// </summary>
    public interface IWfsRequest
    {
        string GetUrl { get; }
        string PostUrl { get; }
        WfsCommunicate WfsCommunicate { get; }
    }

    /// <summary>
    /// The capabilities of a WFS server, as read from its GetCapabilities document.
    /// </summary>
    public interface IWfsCapabilities
    {
        Version Version { get; }
        string Name { get; }
        string Title { get; }
        string Abstract { get; }
        int DefaultMaxFeatures { get; }
        string GetCapabilitiesUrl { get; }
        string DescribeFeatureTypeUrl { get; }
        string GetFeatureUrl { get; }
        int FeatureTypeCount { get; }
        FeatureType GetFeatureType(int index);
        FeatureType GetFeatureType(string name);
        Filters Filters { get; }
        bool SupportsGml212 { get; }
        bool SupportsGml311 { get; }
    }
}
