using TeltaTro.MelsaNex.Dialogs;
using System;
using System.Collections.Generic;

namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// Exposes all the methods and Properties for the Sort Controller.
    /// </summary>
    public interface ISortController
    {
        /// <summary>
        /// Shows the dialog
        /// </summary>
        /// <param name="owner">Parent Window handle</param>
        void ShowDialog(IntPtr owner);

        /// <summary>
        /// The table alias that will be sorted
        /// </summary>
        string TableAlias { get; }

        /// <summary>
        /// The document window number
        /// </summary>
        int Window { get; }

        /// <summary>
        /// Available columns to be sorted on.
        /// </summary>
        List<SortColumn> Columns { get; }

        /// <summary>
        /// Displays the tab specific help
        /// </summary>
        void ShowHelp();

        /// <summary>
        /// Given a sort collections generates and then runs the commands required to generate the new sorted table.
        /// </summary>
        /// <param name="sortItems">Sort Criteria</param>
        /// <returns>Whether the commands could be successfully generated and run.</returns>
        bool GenerateAndRunCommands(SortItemRowCollection sortItems, bool publicCommand);

        /// <summary>
        /// Returns a command with all the sorts that could be saved to a workspace.
        /// </summary>
        /// <returns>A valid string containing all the public commands or String.Empty </returns>
        string GeneratePublicSortCommand(SortItemRowCollection sortItems);

        /// <summary>
        /// Returns a command with up to two sorts that could be saved to a workspace.
        /// </summary>
        /// <returns>A valid string containing up to two valid sort commands or String.Empty </returns>
        string GeneratePublicShortSortCommand(SortItemRowCollection sortItems);
    }
}
