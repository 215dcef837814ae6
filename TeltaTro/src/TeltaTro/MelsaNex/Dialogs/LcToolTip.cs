using System.Windows;
using System.Windows.Controls;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// This is the content for the Tool Tip. It contains the formatting and does not need to be
    /// modified.
    /// </summary>
    public class LcToolTip : StackPanel
    {
	    #region || Variables ||
	    protected TextBlock             m_labelName;
	    protected TextBlock             m_labelDescription;
	    #endregion

	    #region || Properties ||

	    /// <summary>
	    /// Returns the tool tip name.
	    /// </summary>
        public string ToolTipName { get; private set; }

	    /// <summary>
	    /// Returns the tool tip description.
	    /// </summary>
        public string ToolTipDescription { get; private set; }
	    #endregion

	    #region || Constructors ||

	    /// <summary>
	    /// Initializes the tool tip with a blank name.
	    /// </summary>
	    public LcToolTip()
	    {
		    // A single space is used so the tooltip still has visible height with no name.
		    Init(" ", null);
	    }

	    /// <summary>
	    /// Initializes the tool tip with a name.
	    /// </summary>
        /// <param name="s">The name to put in the tool tip.</param>
        public LcToolTip(string s)
	    {
		    Init(s, null);
	    }

        /// <summary>
        /// Initializes the tool tip with a name and a description.
        /// </summary>
        /// <param name="name">The name to put in the tool tip.</param>
        /// <param name="description">The description to put below the name.</param>
	    public LcToolTip(string name, string description)
	    {
            Init(name, description);
	    }

	    /// <summary>
	    /// Builds the tool tip content.
	    /// </summary>
	    /// <param name="name">The name to display in the tool tip.</param>
	    /// <param name="description">The description to display, or null for none.</param>
	    protected void Init(string name, string description)
	    {
            // The same padding is shared by both lines so the name and the description line up.
            Thickness thickness = new Thickness(4,1,4,1);

		    m_labelName = new TextBlock();
		    m_labelName.Text = name;
            m_labelName.Padding = thickness;
            // ToolTipDescription stays null when no description is given, and no second TextBlock
            // is made.
            ToolTipName = name;

            Orientation = Orientation.Vertical;
            Children.Add(m_labelName);

            if (description != null)
            {
                m_labelDescription = new TextBlock();
                m_labelDescription.Text = description;
                m_labelDescription.Padding = thickness;
                m_labelDescription.FontStyle = System.Windows.FontStyles.Italic;
                // The extra left margin indents the italic description under the name.
                m_labelDescription.Margin = new Thickness(10,0,0,0);
                Children.Add(m_labelDescription);
                ToolTipDescription = description;
            }
        }
        #endregion
    }
}
