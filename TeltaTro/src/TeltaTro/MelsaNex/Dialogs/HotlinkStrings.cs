namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Maps indexes to actual resource ids that hold the value
    /// </summary>
    public enum HotlinkStrings
    {
        /// <summary>
        /// Values are resource string ids; changing one points at a different string.
        /// </summary>
        NONE = 2039,  //=hrcIdstr2039
        EXPRESSION = 2041, //=hrcIdstr2041
        DIALOGHEADER = 2067, //=hrcIdstr2067
        FNAMEEXPRESSION = 3451, //=hrcIdstr3451
        ACTIVATIONMODE = 3452, //=hrcIdstr3452
        RELATIVEPATH = 3453, //=hrcIdstr3453
        COLHEADERWIDTH = 3454, //=hrcIdstr3454
        /// <summary>
        /// Labels, objects, both, undefined and on/off text used in the hotlink dialog.
        /// </summary>
        LABELS = 3455,
        OBJECTS = 3456,
        LABELSNOBJECTS = 3457,
        UNDEFINED = 3458,
        ON = 3464,
        OFF = 3465,
        ALIASEXPRESSION = 7730, //=hrcIdstr7730
    }

    /// <summary>
    /// Whether a hotlink is triggered by labels, objects or both.
    /// </summary>
    public enum HotlinkMode
    {
        LABEL,
        OBJ,
        BOTH
    }
}
