/*
 * Modal dialog that lets the user pick up to four column and direction pairs for the controller's
 * table, then hands them to the controller to run. The constructor first records any previously
 * applied rows as names and directions. It then builds a fresh row model from the controller's
 * columns into the static SortItemRowCollection and replays the recorded rows onto it by position.
 * OK is enabled only while some row has a real column, and the dialog closes only if the
 * controller's command run succeeds. SortColumnConverter turns grid text back into a SortColumn
 * through the same static collection.
 */
using TeltaTro.MelsaNex.Controllers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TeltaTro.MelsaNex.Dialogs
{
    public partial class SortDialog : Base.WpfModalDialog, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of the column list, table alias, help and command generation; every action beyond
        /// layout goes through it.
        /// </summary>
        private readonly ISortController _sortController;

        public static RoutedCommand OkCommand = new RoutedCommand();

        public static RoutedCommand CancelCommand = new RoutedCommand();

        /// <summary>
        /// Static so that the static OK can-execute handler and SortColumnConverter can reach it;
        /// each new dialog replaces it, so both see the rows of the most recently built dialog.
        /// </summary>
        public static SortItemRowCollection SortItemRowCollection
        {
            get;
            set;
        }

        public SortDialogSavedSession LastSortDialogSavedSession
        {
            get;
            set;
        }

        public SortDialog(ISortController sortController, SortItemRowCollection sortedItems)
        {
            this._sortController = sortController;
            // Rows are recorded by column name and direction only, because
            // InitializeSortItemsRowCollection builds new SortItem and SortColumn objects; a null
            // sortedItems leaves the record empty, so every row starts blank.
            this.LastSortDialogSavedSession = new SortDialogSavedSession();
            if (sortedItems != null)
            {
                foreach (SortItem sortItem in sortedItems.SortItems)
                {
                    this.LastSortDialogSavedSession.AddSavedSortItem(sortItem.SortColumn.Name, sortItem.ColumnSortOrder.SortOrderType);
                }
            }
            
            InitializeComponent();
            this.Background = System.Windows.SystemColors.ControlBrush;
            this.dataGrid.RowBackground = System.Windows.SystemColors.ControlBrush;

            Style rowStyle = new Style(typeof(DataGridCell));
            rowStyle.Setters.Add(new Setter(Control.BackgroundProperty, SystemColors.ControlBrush));
            rowStyle.Setters.Add(new Setter(Control.ForegroundProperty, SystemColors.ControlTextBrush));
            this.dataGrid.CellStyle = rowStyle;

            this.Title = string.Format(landetia.Properties.Resources.Sort_Button_Title, _sortController.TableAlias);
            this.btnOk.Content = landetia.Properties.Resources.Button_OK;
            this.btnCancel.Content = landetia.Properties.Resources.Button_Cancel;
            this.btnHelp.Content = landetia.Properties.Resources.Button_Help;
            // Indices 1 and 2 assume the grid markup defines at least three columns; only these
            // two headers are taken from resources.
            this.dataGrid.Columns[1].Header = landetia.Properties.Resources.Sort_Column_Column;
            this.dataGrid.Columns[2].Header = landetia.Properties.Resources.Sort_Column_Order;

            // Must run before the grid is bound below, since it replaces the static collection
            // that ItemsSource and DataContext point at.
            InitializeSortItemsRowCollection();

            this.dataGrid.ItemsSource = SortItemRowCollection.SortItems;
            this.dataGrid.DataContext = SortItemRowCollection;

            this.CommandBindings.Add(new CommandBinding(OkCommand, OkCommandExecuted, OkCommandCanExecute));
            this.btnOk.Command = OkCommand;

            this.CommandBindings.Add(new CommandBinding(CancelCommand, CancelCommandExecuted, CancelCommandCanExecute));
            this.btnCancel.Command = CancelCommand;
        }

        private void HelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            _sortController.ShowHelp();
            e.Handled = true;
        }

        private static void OkCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            // True once at least one of the rows has a column whose type is not NoColumn; blank
            // rows are ignored.
            if (SortItemRowCollection.SortItems.Any(sortItem => sortItem.HasValidSortColumn))
            {
                e.CanExecute = true;
            }
            
            e.Handled = true;
        }

        private void OkCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // On failure the dialog stays open with its rows unchanged so the user can adjust
            // them; true is passed as publicCommand.
            if (!_sortController.GenerateAndRunCommands(SortItemRowCollection, true))
            {
                return;
            }

            this.DialogResult = true;
            this.Close();

            e.Handled = true;
        }

        private bool RestoreLastSession()
        {
            bool bSuccess = false;
            if (this.LastSortDialogSavedSession != null)
            {
                for (int iPriority = 0; iPriority < this.LastSortDialogSavedSession.SavedSortItems.Count; iPriority++)
                {
                    // Row i receives saved entry i. The column is set before the order because the
                    // SortColumn setter rebuilds SortOrders for the new column type, and
                    // FindSortOrder must search that rebuilt list. A name that FindColumn cannot
                    // resolve gives null, which the setter turns into a blank column.
                    SortItemRowCollection.SortItems[iPriority].SortColumn = SortItemRowCollection.FindColumn(this.LastSortDialogSavedSession.SavedSortItems[iPriority].ColumnName);
                    SortItemRowCollection.SortItems[iPriority].ColumnSortOrder = SortDialogSavedSession.FindSortOrder(SortItemRowCollection.SortItems[iPriority].SortOrders, LastSortDialogSavedSession.SavedSortItems[iPriority].SortOrderType);
                }
                // Reports success whenever a session object exists, even if it held no entries or
                // some columns were not found.
                bSuccess = true;
            }
            return bSuccess;
        }

        private void InitializeSortItemsRowCollection()
        {
            List<SortColumn> columns = _sortController.Columns;

            SortItemRowCollection = new SortItemRowCollection(columns);
            RestoreLastSession();
        }

        private static void CancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();

            e.Handled = true;
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    [ValueConversion(typeof(SortColumn), typeof(string))]
    public class SortColumnConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than a SortColumn, including null, shows as empty text.
            SortColumn sc = value as SortColumn;
            if (sc == null)
            {
                return string.Empty;
            }

            return sc.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strColName = value as string;
            // Resolves by position or name through the dialog's static collection; empty text or
            // an unknown name gives null.
            SortColumn sc = SortDialog.SortItemRowCollection.FindColumn(strColName);

            return sc;
        }
    }
}
