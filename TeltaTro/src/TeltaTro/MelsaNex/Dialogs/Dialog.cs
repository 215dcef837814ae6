using System;
using System.Windows.Forms;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Windows Forms base of the dialogs. A dialog sets _defaultTitle while it initializes; it
    /// becomes the window's title when the form loads, unless the dialog has set a title itself.
    /// </summary>
    public class Dialog : Form
    {
        protected string _defaultTitle;

        protected override void OnLoad(EventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                Text = _defaultTitle;
            }
            base.OnLoad(e);
        }
    }
}
