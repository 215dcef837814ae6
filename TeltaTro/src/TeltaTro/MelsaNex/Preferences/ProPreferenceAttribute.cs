/*
 * Attribute allowed on any target that tags it with an integer id, exposed as AttributeId.
 */
namespace TeltaTro.MelsaNex.Preferences
{
  using System;

  [AttributeUsage(AttributeTargets.All)]
  public class ProPreferenceAttribute:Attribute
  {
    private Int32 _attributeId;

    public ProPreferenceAttribute(int attributeId)
    {
      _attributeId = attributeId;
    }

    public Int32 AttributeId => _attributeId;
  }
}
