/*
 * Declares the handler delegate for list-change notifications that carry a ListChangedEventArg.
 */
namespace TeltaTro.MelsaNex.Collections
{
	public delegate void ListChangedEventHandler(object sender, ListChangedEventArg e);
}
