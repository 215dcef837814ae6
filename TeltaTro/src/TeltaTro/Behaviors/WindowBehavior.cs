/*
 * Closes a WPF window from XAML binding through an attached bool property. When the value changes
 * to true on a Window, the change callback closes that window.
 */
using System.Windows;

// ReSharper disable once CheckNamespace
namespace TeltaTro.Behaviors
{
    public class WindowBehavior
    {
		    #region IsClose

		    public static readonly DependencyProperty IsCloseProperty = DependencyProperty.RegisterAttached("IsClose", typeof(bool), typeof(WindowBehavior), new PropertyMetadata(false, OnIsCloseChanged));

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
			    var window = d as Window;
			    // Elements that are not a Window are ignored, and so is a change back to false.
			    if (window != null && (bool)e.NewValue)
			    {
                    window.Close(); 
			    }
		    }

		    #endregion
	    
    }
}
