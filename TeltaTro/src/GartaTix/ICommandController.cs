using System;
using System.Collections.Generic;

namespace GartaTix
{
    /// <summary>
    /// Interface which exposes command controller
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ICommandController
    {
        /// <summary>
        /// Run a command
        /// </summary>
        void RunMapBasicCommand(string cmd, bool reportErrorsToMapBasic, bool echoToMapBasicWindow);

        /// <summary>
        /// Evaluate a command
        /// </summary>
        string EvalMapBasicCommand(string command, bool clearErrors, bool reportErrorsToMapBasic = true, ExprInfo exprInfo = null);

        /// <summary>
        /// Check if a command is enabled
        /// </summary>
        bool IsCommandEnabled(int cmdId);

        /// <summary>
        /// Show context help Page
        /// </summary>
        bool ShowContextHelp(int cmdId, bool bCustom);

        /// <summary>
        /// Check if command is licensed
        /// </summary>
        bool IsCommandLicensed(int cmdId);

        /// <summary>
        /// Check if feature is licensed
        /// </summary>
        bool IsFeatureLicensed(string feature, bool showError = false);

        /// <summary>
        /// Check if UIControl is licensed
        /// </summary>
        bool IsUIControlLicensed(string control, bool showError = false);

        /// <summary>
        /// Enable or disable a command
        /// </summary>
        void EnableCommand(int commandId, bool enable);

        /// <summary>
        /// Get layout command interface
        /// </summary>
        TeltaTro.MelsaNex.Controls.ILayoutCommand LayoutCommand(int winId);

        /// <summary>
        /// Get legend command interface
        /// </summary>
        TeltaTro.MelsaNex.Controls.ILegendCommand LegendCommand(int winId);

        /// <summary>
        /// Get the id of the command to execute when execute the given command id.
        /// </summary>
        int GetCommandIdToExecute(int cmdId);

        /// <summary>
        /// Determines whether the map basic sub or function exists.
        /// </summary>
        /// <returns><c>true</c> if the map basic sub or function exists; otherwise, <c>false</c>.</returns>
        /// <param name="methodName">Method name.</param>
        /// <param name="handle">Specifies the program context.</param>
        bool MapBasicSubOrFunctionExists(string methodName, UIntPtr handle);

        /// <summary>
        /// Calls the map basic subroutine.
        /// </summary>
        /// <param name="methodName">Sub procedure name.</param>
        /// <param name="handle">Specifies the program context.</param>
        /// <param name="parameters">Parameters.</param>
        void CallMapBasicSubroutine(string methodName, UIntPtr handle, string[] parameters);

        /// <summary>
        /// Invoke dde callback.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="application">Application.</param>
        /// <param name="topic">Topic.</param>
        bool InvokeOleDdeCallback(int type, string application, string topic);

        /// <summary>
        /// Evaluates the map basic function.
        /// </summary>
        /// <returns>The map basic function.</returns>
        /// <param name="functionName">Function name.</param>
        /// <param name="handle">Handle.</param>
        /// <param name="parameters">Parameters.</param>
        string EvaluateMapBasicFunction(string functionName, UIntPtr handle, string[] parameters);

        /// <summary>
        /// Registers the public map basic function.
        /// </summary>
        /// <returns>The id of the registered function.</returns>
        /// <param name="handle">Program handle</param>
        /// <param name="functionName">Internal name of the function.</param>
        /// <param name="publicName">Exposed name of the function.</param>
        /// <param name="description">Function description.</param>
        int RegisterPublicMapBasicFunction(UIntPtr handle, string functionName, string publicName, string description);

        /// <summary>
        /// Unregisters the public map basic function.
        /// </summary>
        /// <param name="handle">Program handle.</param>
        /// <param name="fcnid">Function ID.</param>
        void UnregisterPublicMapBasicFunction(UIntPtr handle, int fcnid);


        /// <summary>
        /// This returns void, so the font can only come back through members of the passed
        /// definition. The caller must supply an instance it owns.
        /// </summary>
        void GetSelectedLabelFont(TeltaTro.MelsaNex.Interop.LabelFontDefinition info);

        /// <summary>
        /// Returns a list rather than filling one definition, so each selected label can carry its
        /// own font.
        /// </summary>
        List<TeltaTro.MelsaNex.Interop.LabelFontDefinition> GetSelectedLabelsFont();

        /// <summary>
        /// Applies the single definition passed in to the current label selection.
        /// </summary>
        void SetSelectedLabelFont(TeltaTro.MelsaNex.Interop.LabelFontDefinition info);

        /// <summary>
        /// fontstyleType is a plain int code whose meaning the implementation defines. The style
        /// values themselves travel in info.
        /// </summary>
        void SetSelectedLabelsFontStyle(TeltaTro.MelsaNex.Interop.LabelFontDefinition info, int fontstyleType);

        /// <summary>
        /// Gets the metadata for the specified table from the internal "vm.miw" metadata table
        /// </summary>
        /// <param name="tableAlias">the alias for the table to retrieve metadata for</param>
        /// <returns>List of KeyValuePairs:
        /// {tablename:tableAlias, filename: tablename, tabletype: xml}
        /// </returns>
        List<KeyValuePair<String, String>> GetTableMetadata(string tableAlias);
    }
}
