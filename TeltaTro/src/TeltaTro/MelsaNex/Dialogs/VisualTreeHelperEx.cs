/*
 * Searches the WPF visual tree for the nearest element of a given type, either walking up through
 * parents or going depth-first down through children. Both searches count the starting element
 * itself and return null when nothing matches.
 */
using System.Windows;
using System.Windows.Media;

namespace TeltaTro.MelsaNex.Dialogs
{
    public static class VisualTreeHelperEx
    {
        public static T FindVisualAncestorByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            if (dependencyObject is T)
                return dependencyObject as T;
            return FindVisualAncestorByType<T>(VisualTreeHelper.GetParent(dependencyObject));
        }

        /// <summary>
        /// The search is depth-first: the first child's whole subtree is searched before the second
        /// child. A deeper match under an earlier child therefore wins over a shallower one under a
        /// later child.
        /// </summary>
        public static T FindVisualChildByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            if (dependencyObject is T)
                return dependencyObject as T;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                T child = FindVisualChildByType<T>(VisualTreeHelper.GetChild(dependencyObject, i));
                if (child != null)
                    return child;
            }
            return null;
        }
    }
}
