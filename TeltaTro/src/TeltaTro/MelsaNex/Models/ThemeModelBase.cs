/*
 * Shared base for the theme models: a field list, a flag for ignoring zeros or nulls, a fixed
 * theme type and change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TeltaTro.MelsaNex.Dialogs;

namespace TeltaTro.MelsaNex.Models
{
	public abstract class ThemeModelBase : INotifyPropertyChanged
	{
		/// <summary>
		/// Get-only, but the list itself can be changed by adding or removing fields.
		/// </summary>
		public List<string> Fields { get; } = new List<string>();

		public bool IgnoreZerosOrNull { get; set; }

		public ThemeType ThematicType { get; }

		#region INotifyPropertyChanged Implementation

		/// <summary>
		/// CallerMemberName fills in the calling property's name when a setter calls this without
		/// an argument.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected ThemeModelBase(ThemeType themeType)
		{
			// Fixed at construction; each derived constructor passes its own theme type.
			ThematicType = themeType;
			IgnoreZerosOrNull = false;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
