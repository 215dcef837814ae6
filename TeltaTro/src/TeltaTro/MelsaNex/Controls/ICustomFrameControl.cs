/*
 * Extends IFrame and IDisposable. It exposes live WPF content, a paginated inactive form, a memory
 * stream, a frame id, a set-only page scale and the wrapped add-in frame.
 */
#region

using System.Windows;
using System.Windows.Documents;
using TeltaTro.MelsaNex.Controls.Layout;
using System.IO;
using System;

#endregion

namespace TeltaTro.MelsaNex.Controls
{
    public interface ICustomFrameControl : IFrame, IDisposable
    {
        FrameworkElement CustomContent { get; set; }
        IDocumentPaginatorSource InactiveContent { get; set; }
        MemoryStream DocumentMemoryStream { get; }
        int FrameId { get; }
        double LayoutPageScale { set; }
        IInternalAddInCustomFrame InternalAddInFrame { get; set; }
        bool IsNoAddin { get; set; }
    }
}
