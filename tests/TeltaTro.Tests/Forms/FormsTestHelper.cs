using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TeltaTro.Tests.Forms
{
    /// <summary>The Windows Forms tests run one at a time (they share the X display).</summary>
    [CollectionDefinition("Windows Forms")]
    public class WindowsFormsCollection
    {
    }

    internal static class FormsTestHelper
    {
        public static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>Raises the control's Click as a user's click does (check boxes have no PerformClick).</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        public static void DoubleClick(Control control)
        {
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
        }
    }
}
