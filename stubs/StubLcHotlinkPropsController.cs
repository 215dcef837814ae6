// Stand-in for the host's hotlink options controller (ILcHotlinkPropsController). It hands in
// two hotlink definitions of a table "Parcels" with four columns, the dialog's texts, and a
// fixed expression from the expression dialog; the dialog edits the definitions in place.
using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.Stubs
{
    public class StubLcHotlinkPropsController : ILcHotlinkPropsController
    {
        /// <summary>What the expression dialog hands back when the user takes "Expression...".</summary>
        public const string ExpressionDialogResult = "Name + \".pdf\"";

        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 2039, "(none)" },
            { 2041, "Expression..." },
            { 2067, "Hotlink Options" },
            { 3451, "Filename Expression" },
            { 3452, "Activate On" },
            { 3453, "Relative Path" },
            { 3454, "150;110;90;140" },
            { 3455, "Labels" },
            { 3456, "Objects" },
            { 3457, "Objects and Labels" },
            { 3458, "[none]" },
            { 3464, "On" },
            { 3465, "Off" },
            { 7730, "Alias Expression" },
        };

        private readonly LcHotlinkPropsInfo _info = new LcHotlinkPropsInfo();

        public StubLcHotlinkPropsController()
        {
            AddDefinition("PhotoPath", HotlinkMode.OBJ, true);
            AddDefinition("DocPath", HotlinkMode.LABEL, false);
        }

        private void AddDefinition(string expression, HotlinkMode mode, bool relative)
        {
            var definition = new HotlinkDefinition { Index = _info.Definitions.Count };
            definition.Expression.Value = expression;
            definition.Alias.Value = Strings[2039];
            definition.Mode.Value = mode;
            definition.Relative.Value = relative;
            definition.Enabled.Value = true;
            _info.Definitions.Add(definition);
        }

        public int HelpCount { get; private set; }

        public bool AlwaysWriteMetaData { get; set; }

        public LcHotlinkPropsInfo GetHotlinkInfo() => _info;

        public string GetActiveTableName() => "Parcels";

        public void GetTableColumns(List<string> columnNames)
        {
            columnNames.AddRange(new[] { "Name", "PhotoPath", "DocPath", "Url" });
        }

        public bool ShowExpressionDialog(ref string expName, string tableAlias)
        {
            Console.WriteLine("ShowExpressionDialog: {0} of {1} -> {2}", expName, tableAlias, ExpressionDialogResult);
            expName = ExpressionDialogResult;
            return true;
        }

        public string GetHotlinkStrings(int resId) => Strings[resId];

        public void ShowHelp()
        {
            HelpCount++;
            Console.WriteLine("ShowHelp");
        }

        public bool CanWriteMetaData() => true;

        public bool InvokeView(IntPtr hWndParent) => throw new NotSupportedException();
    }
}
