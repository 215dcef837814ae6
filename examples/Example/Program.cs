/*
 * Console entry point that runs the command named by the first argument, matched
 * case-insensitively. The handler receives the whole argument array, command name included. Exit
 * code 2 means the command is missing or unknown, and the usage line then lists every registered
 * name. Exit code 1 means the command threw, with its type and message written to stderr.
 * Otherwise the code is 0.
 */
using System;
using System.Collections.Generic;

namespace TeltaTro.Example
{
    /// <summary>Does the host's part for each job: creates the real classes, hands in stand-ins, prints what came back.</summary>
    internal static partial class Program
    {
        private static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>(StringComparer.OrdinalIgnoreCase);

        [STAThread]
        private static int Main(string[] args)
        {
            RegisterCommands();
            if (args.Length == 0 || !Commands.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: Example COMMAND [ARGS...]; commands: " + string.Join(", ", Commands.Keys));
                return 2;
            }
            try
            {
                Commands[args[0]](args);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message);
                return 1;
            }
        }

        /// <summary>Each job's file adds its commands here.</summary>
        static partial void RegisterWfs();
        static partial void RegisterCore();
        static partial void RegisterForms();

        /// <summary>
        /// A partial method with no implementing declaration compiles to nothing, so a job file
        /// that is left out simply adds no commands.
        /// </summary>
        private static void RegisterCommands()
        {
            RegisterWfs();
            RegisterCore();
            RegisterForms();
        }
    }
}
