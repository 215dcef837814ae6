/*
 * Holds the collection of map definitions for the layer control view, created once in the
 * constructor through the base PropertyContainer. Reading Maps runs CheckDispose before returning
 * the collection.
 */
using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class LcViewInfo : PropertyContainer
    {
        #region Private Member Variables

        private readonly PropertyCollection<MapDefinition> _maps;

        #endregion

        #region Constructor

        public LcViewInfo()
        {
            // Create Collection of maps
            _maps = CreatePropertyCollection<MapDefinition>();
        }
        #endregion
        #region Public Properties

        public PropertyCollection<MapDefinition> Maps
        {
            get
            {
                CheckDispose();
                return _maps;
            }
        }
        #endregion
    }
}
