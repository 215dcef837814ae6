/*
 * Holds string constants for an XML element name and the GML namespace prefix and URI.
 */
namespace TeltaTro.Csys
{
  using System.CodeDom.Compiler;
  using System.Xml.Schema;
  using System.Xml.Serialization;

  internal struct XmlTags
  {
    public const string Code = "code";
    public const string GmlPrefix = "gml";
    public const string GmlNamespace = "http://www.opengis.net/gml";
  }
}
