// Stand-in for the product's usage telemetry (MiSense.UsageLogger): it records nothing and sends
// nothing. Part 001's dialogs call it, so this file is compiled into the part 001 assembly
// (TeltaTro/src/TeltaTro.csproj links it); the stubs project leaves it out.
using System.Collections.Generic;

namespace TeltaTro.MelsaNex.MiSense
{
    public static class UsageLogger
    {
        public static void LogDialogTimeEvent(string dialogName, int seconds, bool cancelled)
        {
        }

        public static void LogGenericEvent(string eventName, Dictionary<string, string> properties)
        {
        }
    }
}
