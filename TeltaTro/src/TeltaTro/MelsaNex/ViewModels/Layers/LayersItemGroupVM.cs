using System;
using System.Windows.Data;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.ViewModels.Layers
{
    /// <summary>
    /// Layer manager entry for a group layer
    /// </summary>
    public class LayersItemGroupVM : LayersItemLayerVM
    {
        #region Members

        private bool _disposed;
        private Binding _nameBinding;

        #endregion

        #region LayersItemVM Overrides

        /// <summary>
        /// True if we allow renaming this item from the UI
        /// </summary>
        public override bool AllowsRenaming { get { return true; } }

        /// <summary>
        /// Get the ItemId of the item
        /// </summary>
        public override ItemId ItemId
        {
            get
            {
                if (LayerDefinition == null)
                    return null;

                // The middle argument is fixed at 0 and the layer id goes last; Rename reads that
                // last slot back as ItemId.GroupId, so the two must stay in step.
                return new ItemId(LayerDefinition.MapId, 0, LayerDefinition.Id);
            }
        }

        /// <summary>
        /// True if this layer supports changing child names to be bold
        /// </summary>
        public override bool CanChildrenNamesBeBold { get { return true; } }

        /// <summary>
        /// Return the binding that should be applied to the text block control bound to the name
        /// </summary>
        public override Binding NameBinding
        {
            get
            {
                return _nameBinding;
            }
        }

        /// <summary>
        /// See <see cref="LayersItemVM"/> 
        /// Note that group layers do not support friendly name concept and users will not see items without friendly
        /// name in the show list tab (unlike with map layers in MapVM).
        /// </summary>
        public override bool HasFriendlyName { get { return false; } }

        /// <summary>
        /// See <see cref="LayersItemVM"/> 
        /// Note that group layers do not support friendly name concept and users will not see items without friendly
        /// name in the show list tab (unlike with map layers in MapVM).
        /// </summary>
        public override bool SupportsFriendlyName { get { return false; } }

        #endregion

        /// <summary>
        /// Create a LayersItemGroupVM instance.
        /// </summary>
        /// <param name="layerDefinition">The layer definition</param>
        /// <param name="lcView">Controller for the layer control the item is being added to</param>
        public LayersItemGroupVM(LayerDefinition layerDefinition, ILcView lcView)
            : base(layerDefinition, lcView)
        {
            // The source is this view model, so the path runs through LayerDefinition and follows
            // its title rather than a copied string.
            _nameBinding = new Binding()
            {
                Path = new System.Windows.PropertyPath("LayerDefinition.Title.Value"),
                Source = this
            };
        }

        /// <summary>
        /// Rename the layer represented by this view model
        /// </summary>
        /// <param name="name">The new name for the layer</param>
        public override void Rename(string name)
        {
            // ItemId is null when there is no layer definition; renaming then does nothing.
            if (ItemId != null)
            {
                // Quotes in the new name are doubled before trimming, so a name like My "A" group
                // reaches the controller as My ""A"" group.
                LcView.LcController.RenameGroup(ItemId.MapId, ItemId.GroupId, TeltaTro.MelsaNex.Base.StringExtensions.DoubleUpQuotes(name).Trim());
                // Raised on LayerDefinition so the name binding, whose path starts at
                // LayerDefinition, reads the title again.
                OnPropertyChanged(nameof(LayerDefinition));
            }
        }

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return here, so the base class is disposed only once.
            if (_disposed)
                return;

            try
            {
                _nameBinding = null;
                _disposed = true;
            }
            finally
            {
                // Runs even if clearing fails, so base disposal always takes place on the first
                // call.
                base.Dispose(disposing);
            }
        }

        #endregion
    }
}
