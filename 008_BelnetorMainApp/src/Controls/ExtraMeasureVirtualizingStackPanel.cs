/*
 * A virtualizing stack panel that measures each realized child again against the final arrange
 * size before arranging it. This lets children size themselves to that final space.
 */
using System.Windows.Controls;
using System.Windows;

namespace Belnetor.MainApp.Controls
{
    public sealed class ExtraMeasureVirtualizingStackPanel : VirtualizingStackPanel
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            for (var i = 0; i < InternalChildren.Count; i++)
            {
                InternalChildren[i].Measure(arrangeSize);
            }

            return base.ArrangeOverride(arrangeSize);
        }
    }
}
