using System.Windows;
using System.Windows.Media;

namespace ADP1047_Project
{
    /// <summary>
    /// Visual-tree lookups shared by the pages' mouse handlers.
    /// </summary>
    static class VisualTreeSearch
    {
        /// <summary>
        /// Returns child itself when it is a T, else its nearest visual ancestor of type T, or null.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null && !(child is T))
                child = VisualTreeHelper.GetParent(child);
            return child as T;
        }
    }
}
