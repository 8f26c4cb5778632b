using System.Windows;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Utilities
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest T going up the visual tree, starting with the element itself; null when
        /// there is none or the element is null.
        /// </summary>
        public static T GetVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            while (element != null && element is not T)
                element = VisualTreeHelper.GetParent(element);

            return (T)element;
        }
    }
}
