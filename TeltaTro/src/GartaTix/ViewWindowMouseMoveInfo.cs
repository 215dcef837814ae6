/*
 * Value type carrying one pair of map coordinates as doubles.
 */
namespace GartaTix
{
   public struct ViewWindowMouseMoveInfo
   {
      public double MapX { get; set; }

      public double MapY { get; set; }
   }
}
