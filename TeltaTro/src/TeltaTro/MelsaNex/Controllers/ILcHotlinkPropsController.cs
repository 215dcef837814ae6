/*
 * Declares a hotlink properties dialog controller that shows its view under a parent handle,
 * returns hotlink info, fills a caller list with table columns and gates metadata writes.
 */
#region

using System;
using System.Collections.Generic;
using TeltaTro.MelsaNex.Dialogs;

#endregion

namespace TeltaTro.MelsaNex.Controllers
{
    public interface ILcHotlinkPropsController
    {
        bool InvokeView(IntPtr hWndParent);
        LcHotlinkPropsInfo GetHotlinkInfo();
        string GetActiveTableName();
        void GetTableColumns(List<string> columnNames);
        bool ShowExpressionDialog(ref string expName, string tableAlias);
        string GetHotlinkStrings(int resId);
        void ShowHelp();
        bool CanWriteMetaData();
        bool AlwaysWriteMetaData { get; set; }
    }
}
