namespace TeltaTro.MiSense.Util
{
    /// <summary>
    /// Color helpers. The label font previews name this type in a using alias and call none of its
    /// members.
    /// </summary>
    public static class ColorExt
    {
    }
}
