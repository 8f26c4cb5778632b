// Stand-in for XamlToys' Utility (BCDev.XamlToys): only the member the parts call.
using System.Windows;

namespace BCDev.XamlToys
{
    public static partial class Utility
    {
        /// <summary>
        /// Lays out an element that has no window: measures it at its own size (unbounded where it
        /// has none), arranges it at its desired size and runs the pending layout and bindings.
        /// </summary>
        public static void RealizeFrameworkElement(this FrameworkElement element)
        {
            var available = new Size(
                double.IsNaN(element.Width) ? double.PositiveInfinity : element.Width,
                double.IsNaN(element.Height) ? double.PositiveInfinity : element.Height);
            element.Measure(available);
            element.Arrange(new Rect(element.DesiredSize));
            element.UpdateLayout();
        }
    }
}
