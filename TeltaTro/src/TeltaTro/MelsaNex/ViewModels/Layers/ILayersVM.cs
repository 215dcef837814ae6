using System.Collections.Generic;

// Mi assemblies
using TeltaTro.Mapping;
using TeltaTro.MelsaNex.ViewModels;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// View-model contract that exposes only the current selection of a layer list.
    /// </summary>
    public interface ILayersVM
    {
        /// <summary>
        /// Gets the selection collection.
        /// </summary>
        List<TeltaTro.MelsaNex.Dialogs.ItemId> SelectionCollection
        {
            // Only a getter is declared. Callers receive a mutable List, so whether changing it
            // affects the view model depends on the implementation and should not be assumed.
            get;
        }
    }
}
