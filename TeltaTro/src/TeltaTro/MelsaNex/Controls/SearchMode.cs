/*
 * Internal choice between instant and delayed search, valued 0 and 1.
 */
namespace TeltaTro.MelsaNex.Controls
{
    internal enum SearchMode
    {
        Instant = 0,
        Delayed = 1,
    }
}
