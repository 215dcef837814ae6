/*
 * Code-behind for the gridline properties window: both constructors set a
 * GridlinePropertiesViewModel as DataContext, and the help, OK, Apply and projection handlers cast
 * it back to forward their actions. The other handlers only shape typing in the spacing text boxes
 * by filtering keystrokes, selecting text on focus and resetting the scroll when focus leaves.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Models;
using TeltaTro.MelsaNex.ViewModels;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// This class is the Gridline PropertiesDialog.
	/// </summary>
	/// 
	public partial class GridlineProperties : WpfWindow
	{
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="viewModel">the Gridline Properties view model.</param>
		public GridlineProperties (GridlinePropertiesViewModel viewModel)
			: base ()
		{
			InitializeComponent (); 
			this.DataContext = viewModel;
		}

		/// <summary>
		/// The constructor from IGridlineController.
		/// </summary>
		/// <param name="controller">A controller</param>
		public GridlineProperties (IGridlineController controller)
		{
			InitializeComponent ();
			this.DataContext = new GridlinePropertiesViewModel (controller);
		}

		/// <summary>
		/// Launch help
		/// </summary>
		private void HelpCanExecute (object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
			e.Handled = true;
		}

		/// <summary>
		/// Start help
		/// </summary>
		private void HelpExecuted (object sender, ExecutedRoutedEventArgs e)
		{
			((GridlinePropertiesViewModel)this.DataContext).OpenHelp ();
			e.Handled = true;
		}
 
		/// <summary>
		/// OK Button event handler
		/// </summary>
		private void ButtonBase_OnClick (object sender, RoutedEventArgs e)
		{
			// Focusing OK first takes focus from any text box being edited, so a binding that
			// updates on lost focus commits its text before OnDialogApplyOk reads the view model.
			this.OkButton.Focus ();
			this.DialogResult = true;
			((GridlinePropertiesViewModel)this.DataContext).OnDialogApplyOk ();
			this.Close();
		}

		/// <summary>
		/// Handle selection changed
		/// </summary>
		private void ProjectionComboBox_OnSelectionChanged (object sender, SelectionChangedEventArgs e)
		{
			CoordinateSystem itemAdded = e.AddedItems[0] as CoordinateSystem;
			CoordinateSystem itemRemoved = null;

			// RemovedItems is empty on the first selection, so itemRemoved then stays null.
			if (e.RemovedItems.Count > 0)
			{
				itemRemoved = e.RemovedItems[0] as CoordinateSystem;
			}

			((GridlinePropertiesViewModel) this.DataContext).ChooseCoordSystem (itemAdded, itemRemoved);
		}
		   
		private void LatLongSpacing_OnPreviewTextInput (object sender, TextCompositionEventArgs e)
		{
			Double itemValue;

			//Only allow digits 0-9 and decimal separator
			if (!Double.TryParse (e.Text, out itemValue) && e.Text != CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
			{
				// Each typed chunk must parse as a number or equal the culture's decimal
				// separator; for example "7" passes and "a" is swallowed.
				e.Handled = true;
			}
		}
   
		private void OtherSpacing_OnPreviewTextInput (object sender, TextCompositionEventArgs e)
		{
			Double itemValue;

			//Only allow digits 0-9 and decimal separator
			if (!Double.TryParse (e.Text, out itemValue) && e.Text != CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Applies the same way as OK but leaves the window open and DialogResult unset.
		/// </summary>
		private void ApplyButton_OnClick (object sender, RoutedEventArgs e)
		{
			((GridlinePropertiesViewModel) this.DataContext).OnDialogApplyOk ();
		}
		
		private void TextBox_OnGotFocus (object sender, RoutedEventArgs e)
		{
			TextBox box = sender as TextBox;

			if (box != null)
			{
				box.SelectAll ();
			}
		}
		
		private void TextBox_OnPreviewKeyDown (object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				// Space is blocked on key down because the text-input filters do not see it.
				e.Handled = true;
			}
		}

		private void TextBox_OnLostFocus (object sender, RoutedEventArgs e)
		{
			TextBox box = sender as TextBox;
			
			if (box != null)
			{
				// Scrolling back to offset 0 shows the start of a long value once focus leaves the
				// box.
				box.ScrollToHorizontalOffset (0.0);
			}
		}
	} 
} 
