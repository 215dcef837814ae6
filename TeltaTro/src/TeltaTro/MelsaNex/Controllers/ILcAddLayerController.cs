/*
 * Declares an add-layer dialog controller that shows its view under a parent handle, lists
 * mappable TableDefinition entries and collects selected ones.
 */
#region

using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILcAddLayerController
    {
        bool InvokeView(IntPtr hWndParent);
        List<TableDefinition> GetMappableTables();
        void AddToSelectedTables(TableDefinition tableDef);
        List<TableDefinition> GetSelectedTables();
        void ShowHelp();
    }
}
