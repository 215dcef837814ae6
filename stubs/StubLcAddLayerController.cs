// Stand-in for the host's add-layer controller (ILcAddLayerController). It hands in four
// mappable tables and records and prints each table the dialog hands to AddToSelectedTables.
using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.Stubs
{
    public class StubLcAddLayerController : ILcAddLayerController
    {
        private readonly List<TableDefinition> _selected = new List<TableDefinition>();

        public int HelpCount { get; private set; }

        public List<TableDefinition> GetMappableTables()
        {
            var tables = new List<TableDefinition>();
            foreach (string name in new[] { "Cities", "Rivers", "States", "Highways" })
            {
                tables.Add(new TableDefinition { Name = name });
            }
            return tables;
        }

        public void AddToSelectedTables(TableDefinition tableDef)
        {
            _selected.Add(tableDef);
            Console.WriteLine("AddToSelectedTables: " + tableDef.Name);
        }

        public List<TableDefinition> GetSelectedTables() => _selected;

        public void ShowHelp()
        {
            HelpCount++;
            Console.WriteLine("ShowHelp");
        }

        public bool InvokeView(IntPtr hWndParent) => throw new NotSupportedException();
    }
}
