using TeltaTro.MelsaNex.Collections;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// The settings every map adornment shares.
    /// </summary>
    public class CommonAdornmentInfo : PropertyContainer
    {
        /// <summary>
        /// True when the dialog edits an adornment that exists, false when it creates one.
        /// </summary>
        public bool IsEditMode { get; set; }

        public object Clone()
        {
            CheckDispose();
            var clone = new CommonAdornmentInfo { IsEditMode = IsEditMode };
            clone.Reset();
            return clone;
        }
    }
}
