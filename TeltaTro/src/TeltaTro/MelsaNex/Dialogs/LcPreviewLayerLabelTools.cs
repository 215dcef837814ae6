/*
 * Base class for label previews. Start fetches the tool settings of the selected layers and takes
 * two clones: a working copy for the subclasses' Execute and an untouched original. Revert merges
 * the original back into the live list, and End only stops previewing.
 */
using System.Collections.Generic;
using TeltaTro.MelsaNex.Interop;
using GartaTix;

namespace TeltaTro.MelsaNex.Dialogs
{
    public abstract class LcPreviewLayerLabelTools: ILcPreview
    {
        private readonly ICoreController _coreController;
        private ToolSettingsWrapperList _toolList;
        private ToolSettingsWrapperList _toolListCopy;
        private ToolSettingsWrapperList _toolListOrig;

        public abstract void Execute();

        protected LcPreviewLayerLabelTools(ICoreController coreController)
        {
            _coreController = coreController;
            // IsPreviewing is already true before Start is called.
            this.IsPreviewing = true;
        }

        public virtual void End()
        {
            this.IsPreviewing = false;
        }

        /// <summary>
        /// Needs Start to have run, since the lists are assigned only there.
        /// </summary>
        public virtual void Revert()
        {
            this._toolList.Merge(_toolListOrig);
            this.IsPreviewing = false;
        }

        public virtual void Start()
        {
            List<int> mapWindowIds = new List<int>();
            List<int> layerIndicesOnlyActiveMaps = new List<int>();
            this.IsPreviewing = true;
            // The same two list instances go to GetSelectedLayers and then to
            // GetToolListForLayers, so whatever the first call leaves in them selects the layers.
            _coreController.GetSelectedLayers(mapWindowIds, layerIndicesOnlyActiveMaps);
            _toolList = _coreController.GetToolListForLayers(mapWindowIds, layerIndicesOnlyActiveMaps);
            _toolListCopy = (ToolSettingsWrapperList)_toolList.Clone();
            _toolListOrig = (ToolSettingsWrapperList)_toolList.Clone();
        }

        public bool IsPreviewing { get; private set; }
        protected ICoreController CoreController
        {
            get { return _coreController; }
        }
        protected ToolSettingsWrapperList ToolList
        { 
            get { return this._toolList; }
        }
        protected ToolSettingsWrapperList ToolListCopy
        {
            get { return this._toolListCopy; }
        }
        protected ToolSettingsWrapperList ToolListOrig
        {
            get { return this._toolListOrig; }
        }
    }
}
