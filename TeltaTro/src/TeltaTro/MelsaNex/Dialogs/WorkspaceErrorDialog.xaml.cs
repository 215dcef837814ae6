/*
 * Modal dialog that lists workspace errors in a data grid, lets the user choose to save or
 * continue, and writes the choice back to the workspace error controller. The constructor loads
 * the XAML before Init, because Init fills named elements. Those are a warning icon built from the
 * system warning icon, the message with the workspace name, and the data contexts of the grid and
 * radio buttons. Copy selects every cell, copies them with headers and retries the clipboard copy
 * when it fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.NativeInterop;
using DataGrid = System.Windows.Controls.DataGrid;
using SystemIcons = System.Drawing.SystemIcons;

namespace TeltaTro.MelsaNex.Dialogs
{
    /// <summary>
    /// Interaction logic for WorkspaceErrorDialog.xaml
    /// </summary>
    public partial class WorkspaceErrorDialog : WpfModalDialog
    {
        public enum WorkspaceAction
        {
            Continue,
            Save,
            LaunchWorkspaceResolver
        }

        public class WorkspaceError
        {
            public int ErrorNumber { get; set; }
            public int LineNumber { get; set; }
            public string Error { get; set; }
            public string OtherInfo { get; set; }

            public WorkspaceError(int errorNumber, int lineNumber, string error, string otherInfo)
            {
                ErrorNumber = errorNumber;
                LineNumber = lineNumber;
                Error = error;
                OtherInfo = otherInfo;
            }
        }

        private readonly IWorkspaceErrorController _workspaceErrorController;

        public WorkspaceErrorDialog(IWorkspaceErrorController workspaceErrorController, string wsName, IEnumerable<WorkspaceError> errorList) : base(workspaceErrorController)
        {
            _workspaceErrorController = workspaceErrorController;
            InitializeComponent();
            Init(wsName, errorList);
        }

        private void Init(string wsName, IEnumerable<WorkspaceError> errorList)
        {
            // Converts the GDI+ warning icon to a bitmap handle and wraps it in a WPF BitmapSource
            // used for both the image and the window icon. It then frees the handle with
            // DeleteObject. A failure here is swallowed, so the dialog still opens without the
            // icon.
            try
            {
                var hBitmap = SystemIcons.Warning.ToBitmap().GetHbitmap();
                imgWarning.Source = Icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                NativeMethods.DeleteObject(hBitmap);
            }
            catch(Exception)
            {
            }

            // A null workspace name is shown as empty text.
            txtWarning.Text = string.Format(landetia.Properties.Resources.WED_Warning, wsName ?? "");
            dataGrid.DataContext = errorList;
            rbSave.DataContext = _workspaceErrorController;
            rbContinue.DataContext = _workspaceErrorController;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Only IsChecked true counts as Save; false or null gives Continue.
            _workspaceErrorController.Action = rbSave.IsChecked == true ? WorkspaceAction.Save : WorkspaceAction.Continue;
            DialogResult = true;
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            _workspaceErrorController.ShowHelp();
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            dataGrid.SelectAllCells();
            dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
            // The cells are unselected after the copy attempts, whether or not one succeeded.
            TryCopy(10);
            dataGrid.UnselectAllCells();
        }

        /// <summary>
        /// Tries up to retries times, stopping at the first copy that raises no COMException, and
        /// returns whether one succeeded. The sleep follows every attempt, including the successful
        /// one, so 10 retries wait about 100 ms at most.
        /// </summary>
        private bool TryCopy(int retries)
        {
            var rval = false;
            for(var i = 0; !rval && i < retries; i++)
            {
                try
                {
                    ApplicationCommands.Copy.Execute(null, dataGrid);
                    rval = true;
                }
                catch(COMException)
                {
                }
                Thread.Sleep(10);
            }
            return rval;
        }
    }
}
