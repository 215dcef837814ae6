/*
 * Direction and reference extent for distribution; Horizontal and Page are the zero defaults.
 */
namespace TeltaTro.MelsaNex.Controls
{
  public enum DistributeHow
  {
    Horizontal,
    Vertical
  }

  public enum DistibuteTo
  {

         Page,
   SelectionMbr
  }
}
