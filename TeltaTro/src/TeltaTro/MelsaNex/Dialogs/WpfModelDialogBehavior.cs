/*
 * An attached property that lets a binding close a dialog: when IsClose on a WpfModalDialog
 * changes to true, the callback closes that window. Other elements and false values are ignored.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using TeltaTro.MelsaNex.Base;
using TeltaTro.MelsaNex.Models;

namespace TeltaTro.MelsaNex.Dialogs
{
	/// <summary>
	/// This class is the Wpf Dialog Behavior class.
	/// </summary>
	/// 
	public class WpfModelDialogBehavior
	{
		public static readonly DependencyProperty IsCloseProperty = DependencyProperty.RegisterAttached("IsClose", typeof(bool),
			typeof(WpfModelDialogBehavior), new PropertyMetadata(false, OnIsCloseChanged));

		public static void SetIsClose(UIElement element, bool value)
		{
			element.SetValue(IsCloseProperty, value);
		}

		public static bool GetIsClose(UIElement element)
		{
			return (bool)element.GetValue(IsCloseProperty);
		}

		private static void OnIsCloseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback runs only on a change, so setting true again while it is already true
			// does nothing.
			WpfModalDialog dlg = d as WpfModalDialog;
			if (dlg != null)
				if ((bool) e.NewValue)
					dlg.Close();
		}
	}
}
