using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsImplementation
{
    /// <summary>
    /// Holds the selection of the selectable elements inside it. A click selects the clicked
    /// element alone; Ctrl+click adds it to or removes it from the selection; a right click on a
    /// selected element keeps the selection, so its context menu applies to all of it.
    /// </summary>
    public class ElementSelector : Control
    {
        /// <summary>
        /// Attached, so that each kind of selectable element can add its own change handling.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
            "IsSelected", typeof(bool), typeof(ElementSelector), new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));

        /// <summary>
        /// Whether selected elements show their selection outline; inherited by the elements.
        /// </summary>
        public static readonly DependencyProperty ShowSelectionProperty = DependencyProperty.RegisterAttached(
            "ShowSelection", typeof(bool), typeof(ElementSelector),
            new FrameworkPropertyMetadata(BooleanBoxes.TrueBox, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly RoutedEvent SelectedEvent = EventManager.RegisterRoutedEvent(
            "Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ElementSelector));

        public static readonly RoutedEvent UnselectedEvent = EventManager.RegisterRoutedEvent(
            "Unselected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ElementSelector));

        private readonly List<UIElement> m_selectedElements = new List<UIElement>();

        public void NotifyElementClicked(UIElement element, MouseButton button)
        {
            bool isSelected = (bool)element.GetValue(IsSelectedProperty);
            if (button == MouseButton.Left && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                SetSelected(element, !isSelected);
                return;
            }

            if (button == MouseButton.Right && isSelected)
                return;

            foreach (var other in m_selectedElements.Where(e => e != element).ToList())
                SetSelected(other, false);

            SetSelected(element, true);
        }

        private void SetSelected(UIElement element, bool isSelected)
        {
            m_selectedElements.Remove(element);
            if (isSelected)
                m_selectedElements.Add(element);

            element.SetValue(IsSelectedProperty, BooleanBoxes.Box(isSelected));
        }
    }
}
