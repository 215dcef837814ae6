using System;
using System.IO;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// Interface to AddIn-host communications: MelsaNex's internal representation of a SmartMap layout frame
    /// </summary>
    public interface IInternalAddInCustomFrame : IDisposable
    {
        /// <summary>
        /// Host-side view of an add-in frame; these flags decide which layout actions the frame
        /// accepts.
        /// </summary>
        bool CanResize { get; }
        bool CanRemoveContent { get; }
        bool CanActivate { get; }
        bool Active { get; set; }
        bool PreserveAspect { get; }
        string FrameName { get; }

        /// <summary>
        /// Position of the frame on the layout page.
        /// </summary>
        double XCoord { get; set; }
        double YCoord { get; set; }

        /// <summary>
        /// Size of the frame; the layout reads these together with LayoutPageScale.
        /// </summary>
        double FrameWidth { get; set; }
        double FrameHeight { get; set; }

        /// <summary>
        /// Layout page scale used when sizing or printing the frame content.
        /// </summary>
        double LayoutPageScale { get; set; }

        /// <summary>
        /// File name of the MBX that supplies this frame.
        /// </summary>
        string AddinMBXFileName { get; }

        /// <summary>
        /// Pen and brush clauses describing the frame border and fill.
        /// </summary>
        string PenBorderClause { get; }
        string BrushClause { get; }

        int ZIndex { get; }

        string Name { get; }

        /// <summary>
        /// Writes the frame state to the given file.
        /// </summary>
        void Serialize(string fileName);


        /// <summary>
        /// Asks the top-level or internal control that is inside the boundary
        /// rectangle of the frame to contribute itself to the print output. A
        /// value of one means one layout inch equals one paper inch. Therefore, two 
        /// would mean the control would output to smart mapper at twice its 
        /// original size. One half would output at half its original size.
        /// </summary>
        /// <param name="printScale">A non zero value</param>
        /// <returns>May return null</returns>
        MemoryStream PrintContent(double printScale);

    }
}
