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

        /// <summary>
        /// The first T below the element in the visual tree, breadth first; null when there is none.
        /// </summary>
        public static T? GetVisualChild<T>(this DependencyObject element) where T : DependencyObject
        {
            var pending = new Queue<DependencyObject>();
            pending.Enqueue(element);
            while (pending.Count > 0)
            {
                var current = pending.Dequeue();
                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                        return found;
                    pending.Enqueue(child);
                }
            }

            return null;
        }
    }
}
