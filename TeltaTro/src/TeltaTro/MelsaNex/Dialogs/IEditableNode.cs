namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interface to expose in-layer-list layer name editing
    /// </summary>
    internal interface IEditableNode
    {
        /// <summary>
        /// True while a layer name is being edited in place.
        /// </summary>
        bool IsEditing { get; }

        /// <summary>
        /// Pass apply as false to discard the edited name.
        /// </summary>
        void ProcessEditedName(bool apply);
    }
}
