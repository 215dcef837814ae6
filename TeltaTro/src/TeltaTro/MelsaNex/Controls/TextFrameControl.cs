using System.Windows;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Controls
{
    /// <summary>
    /// A text frame on the layout, adding style, editing and alignment on top of IFrame.
    /// </summary>
    public interface ITextFrameControl : IFrame
    {
        /// <summary>
        /// If you want to Listen to Font Change event you specify these event handlers in the IObjectInspectorViewModel
        /// </summary>
        event RoutedEventHandler InEditChange;
        /// <summary>
        /// Raised when the font style changes, so inspectors can refresh.
        /// </summary>
        event RoutedEventHandler OnFontStyleChanged;

        /// <summary>
        /// Supports the copy and paste of the TextFrame, which uses this class
        /// to package up the text-related characteristics of an object and be passed around
        /// as an object.
        /// </summary>
        /// <returns>A data structure containing the labeling style information.</returns>
        TextFrameAttributes GetTextStyle();

        /// <summary>
        /// Allows setting the Editable flag (has no effect if IsLocked is true).
        /// </summary>
        bool IsEditable { get; set; }

        /// <summary>
        /// Determines whether the text is being moved, resized, or edited (having the insertion point placed and typing).
        /// </summary>
        bool IsInEditMode { get; set; }

        /// <summary>
        /// Whether the frame is in "adding" mode or not.
        /// </summary>
        bool IsAdding { get; set; }

        /// <summary>
        /// Supports setting the isTooLong flag used by the text frame control.
        /// </summary>
        bool IsTextTooLong { get; set; }

        /// <summary>
        /// Gets the line height.
        /// </summary>
        double LineHeight { get; }

        /// <summary>
        /// Supports the text justification/alignment.
        /// </summary>
        LineSpacing LineSpacing { get; set; }

        /// <summary>
        /// Supports the text justification/alignment. If the text alignment is center, this returns center. If the
        /// text alignment is right, this returns left. The purpose of this is to support the formatting of actual
        /// text.
        /// </summary>
        TextAlignment NormalizedTextAlignment { get; }

        /// <summary>
        /// Supports the copy and paste of the TextFrame, which uses this class
        /// to package up the text-related characteristics of an object and be passed around
        /// as an object.
        /// </summary>
        /// <param name="textAttribs">A data structure containing the labeling style information.</param>
        /// <param name="fireEvent">Indicates whether to fire TextPropertiesChanged event or not.</param>
        /// <param name="frameId">Unique frame id</param>
        void SetTextStyle(TextFrameAttributes textAttribs, bool fireEvent, int frameId);

        /// <summary>
        /// The text label of this TextFrame.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// The text label with multi-paragraph lines adjusted.
        /// </summary>
        string SmartText { get; }

        /// <summary>
        /// Supports the text justification/alignment.
        /// </summary>
        TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Supports the text justification/alignment for the parent frame.
        /// </summary>
        HorizontalAlignment FrameHorizontalAlignment { get; }

        /// <summary>
        /// Gets the TextFrame's Text's width in wpf Points(1/72 Inches)
        /// </summary>
        /// <returns></returns>
        double GetTextWidth();

        /// <summary>
        /// Smallest size the frame may be resized to, in WPF points.
        /// </summary>
        double DefaultMinSize { get;}
    }

    /// <summary>
    /// The line spacing of multiple lines of text.
    /// </summary>
    public enum LineSpacing
    {
        /// <summary>
        /// The numeric values 0, 1 and 2 match the LineSpacing note in TextFrameAttributes, so the
        /// order must stay as it is.
        /// </summary>
        Single,
        OnePointFive,
        Double
    }

    /// <summary>
    /// Data structure supporting copy and paste of a TextFrame's attributes
    /// </summary>
    public struct TextFrameAttributes
    {
        /// <summary>
        /// font family informaiton.
        /// </summary>
        public string FontFamily;

        /// <summary>
        /// The font size
        /// </summary>
        public double Size;

        /// <summary>
        /// Flag indicating whether font is italicized or not.
        /// </summary>
        public bool Italic;

        /// <summary>
        /// Flag indicating whether font is bolded or not.
        /// </summary>
        public bool Bold;

        /// <summary>
        /// The fontcolor.
        /// </summary>
        public Color ForegroundColor;

        /// <summary>
        /// Background color of the frame, not the text.
        /// </summary>
        public Color BackColor;

        /// <summary>
        /// Text alignment: left, center, right.
        /// </summary>
        public TextAlignment TextAlignment;

        /// <summary>
        /// Distance between lines of text. 0 is single, 1 is one and a half, 2 is double.
        /// </summary>
        public LineSpacing LineSpacing;

        /// <summary>
        /// Text effects that are copied and pasted together with the rest of the style.
        /// </summary>
        public bool Underline;

        public bool Shadow;

        /// <summary>
        /// Further text effects carried with the style when copying between frames.
        /// </summary>
        public bool AllCaps;
        public bool Expanded;
        public bool Halo;
        public bool Opaque;
    }

}
