using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// This class contains the options for the layer control.
    /// </summary>
    public class LcOptionsInfo: PropertyContainer
    {
        /// <summary>
        /// Creates a new instance of LcOptionsInfo.
        /// </summary>
        public LcOptionsInfo()
        {
            // Every option is a view property owned by this container, and the options view writes
            // to this same instance.
            this.ShowToolTips = this.CreateViewProperty<bool>();
            this.ConfirmLayerRemoval = this.CreateViewProperty<bool>();
            this.ConfirmThemeRemoval = this.CreateViewProperty<bool>();
            this.ShowLayerTypeIcons = this.CreateViewProperty<bool>();
            this.ShowFriendlyNames = this.CreateViewProperty<bool>();
            this.ReadFriendlyNameFromTabFile= this.CreateViewProperty <bool>();
            // HideInactiveMaps and CollapseInactiveMaps together form one three-way choice. The
            // options view never sets both to true, and if both are true it treats the choice as
            // hide.
            this.CollapseInactiveMaps = this.CreateViewProperty<bool>();
            this.HideInactiveMaps = this.CreateViewProperty<bool>();
        }
        /// <summary>
        /// Determines whether tool tips are displayed in the layer control.
        /// </summary>
        public ViewProperty<bool> ShowToolTips { get; set; }
        /// <summary>
        /// Determines whether to verify the removal of a layer from a map window.
        /// </summary>
        public ViewProperty<bool> ConfirmLayerRemoval { get; set; }
        /// <summary>
        /// Determines whether to verify the removal of a theme from a map window.
        /// </summary>
        public ViewProperty<bool> ConfirmThemeRemoval { get; set; }
        /// <summary>
        /// Determines whether to display icons to represent the type and style of
        /// each layer in a map window.
        /// </summary>
        public ViewProperty<bool> ShowLayerTypeIcons { get; set; }
        /// <summary>
        /// Determines whether to display friendly names in the layer control.
        /// </summary>
        public ViewProperty<bool> ShowFriendlyNames { get; set; }
        /// <summary>
        /// Determines whether to read friendly name from tab file metadata.
        /// </summary>
        public ViewProperty<bool> ReadFriendlyNameFromTabFile { get; set; }

        /// <summary>
        /// Determines whether inactive maps collapse to one line visible in the layer control.
        /// </summary>
        public ViewProperty<bool> CollapseInactiveMaps { get; set; }

        /// <summary>
        /// Determines whether inactive maps are hidden in the layer control.
        /// </summary>
        public ViewProperty<bool> HideInactiveMaps { get; set; }
    }
}
