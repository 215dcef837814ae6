/*
 * Bundles a layer's hotlink settings: a collection of HotlinkDefinition items, a SaveMetadata flag
 * set to false at construction, and a LayerDefinition reference. Clone and Merge copy the flag and
 * share the same LayerDefinition reference, but clone each definition one by one, so the two
 * collections hold separate items. Merge replaces the definitions only when the source reports
 * Dirty. LcHotlinksMetaDataStruct pairs such an info object with a layer id and a map id.
 */
using System;

namespace TeltaTro.MelsaNex.Dialogs
{
    public class LcHotlinkPropsInfo : Collections.PropertyContainer
    {
        #region Fields

        /// <summary>
        /// This is a public field, not a property, and Dispose sets it to null, so reads after
        /// disposal get null.
        /// </summary>
        public Collections.PropertyCollection<HotlinkDefinition> Definitions;

        private bool _disposed;

        #endregion Fields

        #region Public Properties


        public ViewProperty<bool> SaveMetadata { get; set; }

        public LayerDefinition layerDef { get; set; }
        #endregion Public Properties

        public LcHotlinkPropsInfo()
            : base()
        {
            Definitions = CreatePropertyCollection<HotlinkDefinition>();
            SaveMetadata = CreateViewProperty<bool>();
            SaveMetadata.Value = false;
        }

        public object Clone()
        {
            CheckDispose();
            var objClone = new LcHotlinkPropsInfo();
            objClone.SaveMetadata.Value = SaveMetadata.Value;
            // The clone shares this LayerDefinition object with the source and does not copy it.
            objClone.layerDef = layerDef;
            foreach (HotlinkDefinition hld in Definitions)
            {
                var hldClone = hld.Clone() as HotlinkDefinition;
                objClone.Definitions.Add(hldClone);
            }

            objClone.Reset();
            return objClone;
        }

        public void Merge(LcHotlinkPropsInfo hotlinkPropsInfo)
        {
            CheckDispose();
            SaveMetadata.Value = hotlinkPropsInfo.SaveMetadata.Value;
            layerDef = hotlinkPropsInfo.layerDef;
            // When the source is not dirty, the current list stays as it is even if it differs.
            // For example, a clean source with 2 items leaves a 3-item list unchanged.
            if (hotlinkPropsInfo.Dirty)
            {
                Definitions.Clear();
                foreach (HotlinkDefinition hld in hotlinkPropsInfo.Definitions)
                {
                    var hldClone = hld.Clone() as HotlinkDefinition;
                    Definitions.Add(hldClone);
                }
            }
        }

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (_disposed) return;

            try
            {
                if (disposing)
                {
                    Definitions = null;
                    SaveMetadata = null;
                    layerDef = null;
                }

                _disposed = true;
            }
            finally
            {
                // Base class cleanup after your own, so that base class can pre-empt your actions.
                base.Dispose(disposing);
            }
        }

        #endregion Protected Methods
    }

    /// <summary>
    /// Copying this struct copies only the hlinkInfo reference, so every copy points at the same
    /// LcHotlinkPropsInfo.
    /// </summary>
    public struct LcHotlinksMetaDataStruct
    {
        #region Public Properties

        public LcHotlinkPropsInfo hlinkInfo { get; set; }

        public int LayerId { get; set; }

        public UIntPtr MapId { get; set; }

        #endregion Public Properties
    }
}
