/*
 * Extends the add-in frame contract with settable paths for a serialized file and an XPS document.
 */
using System;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Conventional TeltaTro frame
    /// </summary>
    public interface INoAddInCustomFrame : IInternalAddInCustomFrame, IDisposable
    {
        string SeriliazedFileName { get; set; }
        string XpsDocumentPath { get; set; }
    }
}
