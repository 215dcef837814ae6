/*
 * Lists sort orders with fixed values 0 to 5, with Custom last.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum Order
    {
        Default = 0,
        Ascending = 1,
        Descending = 2,
        LabelAscending = 3,
        LabelDescending = 4,
        Custom = 5,
    }
}
