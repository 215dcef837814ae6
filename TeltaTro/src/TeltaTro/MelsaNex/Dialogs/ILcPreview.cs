namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Implemented by dialogs and property sheets that wish to store a representation of selected
    /// settings, apply them and then revert back to original configuration.
    /// </summary>
    public interface ILcPreview
    {
        /// <summary>
        /// Ends the preview; use Revert first when the original settings should come back.
        /// </summary>
        void End();

        /// <summary>
        /// Activate the preview.
        /// </summary>
        void Execute();
        /// <summary>
        /// True between Start and End.
        /// </summary>
        bool IsPreviewing { get; }

        /// <summary>
        /// The implementing class should store a memento of the path or thing that it wishes the manipulate.
        /// </summary>
        void Revert();

        /// <summary>
        /// This instructs the selected window to hide its view and prepare for a preview
        /// </summary>
        void Start();
    }
}
