using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Controllers;
using landetia.Properties;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// Interaction logic for LargeTableMessageDialog.xaml
	/// </summary>
	public partial class LargeTableMessageDialog : INotifyPropertyChanged
	{
		private readonly IDBMSOpenMultipleTablesController _controller;
		private readonly int _mapWin;
		private bool _enableBounds;
		private int _rowLimit;
		private int _rowWarnLimit;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="enableBounds">True enables limit by view</param>
		/// <param name="win">Map window</param>
		/// <param name="controller">Optional controller</param>
		public LargeTableMessageDialog(bool enableBounds, int win, IDBMSOpenMultipleTablesController controller)
		{
			// This is set before InitializeComponent. ShowCheckboxes must be settled before the
			// EnableBounds getter, which also reads it, is used.
			EnableBounds = enableBounds;
			_mapWin = win;
			_controller = controller;
			// Without a controller the checkboxes are hidden, which also makes EnableBounds read
			// false.
			if (_controller == null)
			{
				ShowCheckboxes = false;
			}

			InitializeComponent();
			// Bound to EnableBounds, so "Base Map" enabling the bounds also enables the checkbox.
			chkBoxLimitBounds.SetBinding(IsEnabledProperty, "EnableBounds");
			Title = landetia.Properties.Resources.LargeTableWarning_Title;
			DataContext = this; //For data binding to DLL
		}

		/// <summary>
		/// Gets/sets value limiting by bounds
		/// </summary>
		public bool LimitBounds { get; set; }

		/// <summary>
		/// Gets/sets value limiting by row limit
		/// </summary>
		public bool LimitRows { get; set; }


		/// <summary>
		/// Get/sets maximum number of rows to be loaded/scanned.
		/// </summary>
		public int RowLimit { get { return _rowLimit; } set { SetField(ref _rowLimit, value); } }

		/// <summary>
		/// Get/sets number of rows which will start aggregation.
		/// </summary>
		public int RowWarnLimit { get { return _rowWarnLimit; } set { SetField(ref _rowWarnLimit, value); } }

		/// <summary>
		/// get/sets bound checkbox.  True enables.
		/// </summary>
		public bool EnableBounds
		{
			// Bounds count as enabled only when the checkboxes are shown as well.
			get { return _enableBounds && ShowCheckboxes; }
			set
			{
				// This compares the stored flag, not the combined getter. It notifies whenever the
				// stored value changes, even if the visible result does not.
				if (value == _enableBounds) return;
				_enableBounds = value;
				OnPropertyChanged("EnableBounds");
			}
		}

		/// <summary>
		/// Gets/sets show checkboxes
		/// Down level
		/// </summary>
		public bool ShowCheckboxes { get; set; } = true;

		#region dialog event handlers
		private void OkButtonOnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void CancelButtonOnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void ButtonChangeView_OnClick(object sender, RoutedEventArgs e)
		{
			_controller.RunMapBasicCommand("run menu command 805");
		}

		private void ButtonBaseMap_OnClick(object sender, RoutedEventArgs e)
		{
			_controller.RunMapBasicCommand("run menu command 130");
			// Adding a base map gives a view to limit by, so the bounds option is switched on.
			EnableBounds = true;
		}

		#endregion
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}
	}
}
