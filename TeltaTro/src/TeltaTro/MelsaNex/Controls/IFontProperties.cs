/*
 * Declares editable font settings, with Color the WPF media type, an IsEdited flag and a
 * GetFontClause method returning a string.
 */
#region

using System.Windows.Media;

#endregion

namespace TeltaTro.MelsaNex.Controls
{
    public interface IFontProperties
    {
        string FontFamily { get; set;  }
        double Size       { get; set; }
        bool Italic       { get; set; }
        bool Bold         { get; set; }
        Color Color       { get; set; }
        bool RightToLeft  { get; set; }
        bool IsEdited     { get; set; }
        string GetFontClause();
    }
}
