/*
 * Names two workspace version numbers, held as explicit integers so casts keep them.
 */
namespace TeltaTro.MelsaNex.Controls
{
    public enum WorkspaceVersionType
    {
        Default = 1250,
        GodzillaX64WorkspaceVersion = 1520,
    }
}
