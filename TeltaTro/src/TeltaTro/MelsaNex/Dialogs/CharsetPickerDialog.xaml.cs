/*
 * Lists the charsets returned by the controller and lets the user pick one, handing the choice
 * back through the static OutputCharset. InputCharset, also static, preselects an entry once the
 * window has loaded. Static fields carry the window's position, size and maximized state from one
 * dialog instance to the next: Closing records them, and the next Init and Loaded restore them.
 * Help opens from the Help button or F1, and double-clicking a selected entry acts like OK.
 */
using System.Windows;
using System.Windows.Input;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using TeltaTro.MelsaNex.Models;

namespace TeltaTro.MelsaNex.Dialogs
{
	class CharsetItem
	{
		public string Name { get; set; }
		public int Id { get; set; }
	}

	public partial class CharsetPickerDialog
	{
		/// <summary>
		/// -1 means no bounds have been recorded yet; only _t is tested, since Closing always sets
		/// all four together.
		/// </summary>
		private static double _t = -1, _l = -1, _w = -1, _h = -1;
		private static bool _maximized;
		readonly ICharsetPickerController _controller;

		public static string InputCharset { get; set; }

		public static string OutputCharset { get; set; }

		public CharsetPickerDialog(ICharsetPickerController controller) : base(controller)
		{
			_controller = controller;
			InitializeComponent();
			Init();
		}

		private void Init()
		{
			foreach (var cs in _controller.GetCharsets())
			{
				CharsetsListBox.Items.Add(cs);
			}

			if (_t != -1)
			{
				// restore bounds
				Top = _t;
				Left = _l;
				Width = _w;
				Height = _h;
				WindowStartupLocation = WindowStartupLocation.Manual;
			}

			// Evaluated before Loaded applies InputCharset; SelectionChanged keeps the button in
			// step after that.
			BtnOk.IsEnabled = CharsetsListBox.SelectedItem != null;
		}

		void btnOk_Click(object sender, RoutedEventArgs e)
		{
			// Published through the static property so the caller can read it after ShowDialog
			// returns true.
			OutputCharset = CharsetsListBox.SelectedItem.ToString();
			DialogResult = true;
		}

		private void btnHelp_Click(object sender, RoutedEventArgs e)
		{
			_controller.ShowDialogHelp();
		}

		private void window_Loaded(object sender, RoutedEventArgs e)
		{
			// Maximizing happens here, after Init restored the normal bounds, so un-maximizing
			// returns to the saved size.
			if (_maximized)
			{
				WindowState = WindowState.Maximized;
			}

			if (!string.IsNullOrEmpty(InputCharset))
			{
				// Selection matches by item equality, so InputCharset has to equal an entry in the
				// list.
				CharsetsListBox.SelectedItem = InputCharset;
				CharsetsListBox.ScrollIntoView(CharsetsListBox.SelectedItem);
			}
			CharsetsListBox.Focus();
		}

		private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (WindowState == WindowState.Maximized)
			{
				// Use the RestoreBounds as the current values will be 0, 0 and the size of the screen
				_t = RestoreBounds.Top;
				_l = RestoreBounds.Left;
				_w = RestoreBounds.Width;
				_h = RestoreBounds.Height;
				_maximized = true;
			}
			else
			{
				_t = Top;
				_l = Left;
				_w = Width;
				_h = Height;
				_maximized = false;
			}
		}

		private void Window_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.F1)
			{
				_controller.ShowDialogHelp();
				// Marked handled so the F1 key-up does not travel any further.
				e.Handled = true;
			}
		}

		private void CharsetsListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (CharsetsListBox.SelectedItem != null)
			{
				// Reuses the OK path, so a double-click also closes the dialog with DialogResult
				// true.
				btnOk_Click(sender, e);
			}
		}

		private void CharsetsListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			BtnOk.IsEnabled = CharsetsListBox.SelectedItem != null;
		}
	}
}
