/*
 * Controller contract for label and text fonts: it stores fonts from selected items, reapplies
 * stored fonts, counts selections and updates current tools.
 */
namespace TeltaTro.MelsaNex.Controllers
{
  using Interop;

  public interface ILabelController
  {
    bool ApplyStoredLabelFonts();
    bool ApplyStoredTextFonts();
    bool ApplyStoredTextObjectFonts();

    int NumSelectedLabels();
    int NumSelectedTextObjects();

    void UpdateCurrentTools(LabelFontDefinition fontDef, int fontStyleType);

    bool StoreSelectedTextFonts();
    bool StoreSelectedTextObjectFonts();
    bool StoreSelectedLabelFonts();
  }
}
