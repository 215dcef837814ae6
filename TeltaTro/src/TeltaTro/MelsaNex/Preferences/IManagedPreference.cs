/*
 * Declares workspace prompt options and managed preference types, both with implicit values
 * starting at 0.
 */
namespace TeltaTro.MelsaNex.Preferences
{
    public enum WorkspacePromptOption
    {
        Auto,
        Named,
    }   // enum WorkspacePromptOption


    public enum ManagedPreferenceType
    {
        Workspace,
    }   // enum ManagedPreferenceType
}
