using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GalsaLin.WPF
{
    public static class WpfHelper
    {
        /// <summary>
        /// All elements of type T in the visual tree below the given element
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            // A null parent yields nothing.
            if (parent == null) yield break;
            // Results come lazily and depth-first; a parent comes before its children.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // Descendants of a match are searched too, so nested matches are also returned.
                if (child is T found) yield return found;
                foreach (T descendant in FindVisualChildren<T>(child)) yield return descendant;
            }
        }

        /// <summary>
        /// The elements of type T that share the given element's parent
        /// </summary>
        public static IEnumerable<T> FindSiblings<T>(this DependencyObject element, bool includeSelf) where T : DependencyObject
        {
            // Falls back to the logical parent, but the siblings are always read from the visual
            // children of that parent.
            DependencyObject parent = VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            if (parent == null) return Enumerable.Empty<T>();
            return Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(parent))
                .Select(i => VisualTreeHelper.GetChild(parent, i))
                .OfType<T>()
                .Where(x => includeSelf || x != element)
                .ToList();
        }

        /// <summary>
        /// The nearest element of type T above the given element in the visual tree
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            // The element itself is not considered. A null element or no match gives null.
            DependencyObject current = element == null ? null : VisualTreeHelper.GetParent(element);
            while (current != null && !(current is T)) current = VisualTreeHelper.GetParent(current);
            return current as T;
        }
    }
}
