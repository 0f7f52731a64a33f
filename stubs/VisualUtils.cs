// Stand-in for the third-party control library's VisualUtils (not the maker's code): only the
// member the program calls.
using System;
using System.Windows;
using System.Windows.Media;

namespace Syncfusion.Windows.Shared
{
    public static class VisualUtils
    {
        /// <summary>
        /// Walks up the visual tree from the element's parent and returns the nearest ancestor
        /// that is of the given type (or derives from it), or null when there is none.
        /// </summary>
        public static Visual FindAncestor(Visual element, Type type)
        {
            DependencyObject current = element == null ? null : VisualTreeHelper.GetParent(element);
            while (current != null)
            {
                if (type.IsInstanceOfType(current))
                    return current as Visual;
                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
