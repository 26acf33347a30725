/*
 * Extension methods for walking the WPF visual tree. Children lazily yields an element's direct
 * visual children, Descendants recurses through them depth-first, and the generic forms filter the
 * results by type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Views.Utility
{
    public static class VisualUtilities
    {
        #region ** public method

        public static IEnumerable<DependencyObject> Children(this DependencyObject obj)
        {
            if (obj == null) { yield break; }

            int count = VisualTreeHelper.GetChildrenCount(obj);
            if (count == 0) { yield break; }

            for (int i = 0; i < count; i++)
            {
                var tmp = VisualTreeHelper.GetChild(obj, i);

                if (tmp != null)
                    yield return tmp;
            }
        }

        // recursive method to search child controls
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject obj)
        {
            if (obj == null) { yield break; }

            foreach (var child in Children(obj))
            {
                yield return child;

                // Each child is yielded before its own subtree, so for A with children B and C,
                // where B has child D, the order is B, D, C.
                foreach (var c in Descendants(child))
                    yield return c;
            }
        }

        /// <summary>
        /// Because of the ?. operator, the generic overloads return null rather than an empty
        /// sequence when obj is null, while the non-generic ones simply yield nothing.
        /// </summary>
        public static IEnumerable<T> Children<T>(this DependencyObject obj) where T : DependencyObject => obj?.Children()?.OfType<T>(); // get child controls

        public static List<T> Descendants<T>(this DependencyObject obj) where T : DependencyObject => obj?.Descendants()?.OfType<T>()?.ToList(); // get all child controls using removive method.

        #endregion ** public method
    }
}
