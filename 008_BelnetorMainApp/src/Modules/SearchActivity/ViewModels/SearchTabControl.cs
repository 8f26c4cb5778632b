/*
 * A tab control that handles the Find command by moving focus into the first
 * BelnetorRadAutoCompleteBox in its visual tree. Its attached IsForceFocused property moves focus
 * into an element whenever the value changes, and again each time that element becomes visible.
 * FocusFirstElement waits for Loaded when needed, then focuses and selects the text of the first
 * text box it finds. The control also scrolls the selected tab into view.
 */
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ZallaRen.Common.Utilities;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels
{
    public sealed class SearchTabControl : TabControl
    {
        /// <summary>
        /// Registered under the name IsForceFocused. Any change, not only a change to true, calls
        /// HandleIsFocusedChanged.
        /// </summary>
        public static readonly DependencyProperty IsForceFocusedProperty =
            DependencyProperty.RegisterAttached(
                nameof(IsForceFocusedProperty).Replace("Property", string.Empty),
                typeof(bool),
                typeof(SearchTabControl),
                new FrameworkPropertyMetadata(BooleanBoxes.FalseBox, HandleIsFocusedChanged));

        static SearchTabControl()
        {
            // A class binding, so every SearchTabControl handles ApplicationCommands.Find, whose
            // standard gesture is Ctrl+F.
            CommandManager.RegisterClassCommandBinding(typeof(SearchTabControl), new CommandBinding(ApplicationCommands.Find, ExecuteSearch));
        }

        private static void ExecuteSearch(object sender, ExecutedRoutedEventArgs e)
        {
            var control = sender as SearchTabControl;
            // Nothing happens when the sender is not a SearchTabControl or no auto-complete box is
            // found below it.
            var autoCompleteBox = sender is SearchTabControl ? ((DependencyObject)control).GetVisualChild<BelnetorRadAutoCompleteBox>() : null;
            if (autoCompleteBox != null)
            {
                SearchTabControl.FocusFirstElement(autoCompleteBox);
            }
        }

        public static bool GetIsForceFocused(DependencyObject element)
        {
            return (bool)element.GetValue(IsForceFocusedProperty);
        }

        public static void SetIsForceFocused(DependencyObject element, bool value)
        {
            element.SetValue(IsForceFocusedProperty, BooleanBoxes.Box(value));
        }

        private static void HandleIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                // Both steps are queued on the dispatcher in this order, so focusing runs first
                // and the reset to false lets a later true count as a change again.
                element.Dispatcher.BeginInvoke(new System.Action(() => FocusFirstElement(element)));
                element.Dispatcher.BeginInvoke(new System.Action(() => element.SetCurrentValue(IsForceFocusedProperty, false)));
                // From now on, each time the element becomes visible it is focused again.
                element.IsVisibleChanged += HandleVisibilityChanged;
            }
        }

        private static void HandleVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is UIElement element))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                element.Dispatcher.BeginInvoke(new System.Action(() => FocusFirstElement(element)));
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // When no container has been generated for the selected item yet, nothing is scrolled.
            if (ItemContainerGenerator.ContainerFromItem(SelectedItem) is TabItem tabItem)
            {
                tabItem.BringIntoView();
            }

            if (SelectedItem == null)
            {
                ClearValue(SelectedItemProperty);
            }
        }

        private static void FrameworkElementLoaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            // The handler is removed first so each Loaded subscription runs only once.
            element.Loaded -= FrameworkElementLoaded;

            FocusFirstElement(element);
        }

        private static void FocusFirstElement(UIElement element)
        {
            var frameworkElement = element as FrameworkElement;
            // An element that is not loaded yet is focused later from its Loaded event.
            if (frameworkElement != null && !frameworkElement.IsLoaded)
            {
                frameworkElement.Loaded += FrameworkElementLoaded;
                return;
            }

            // Keyboard.Focus on the element itself is used only when moving focus to its first
            // focusable element fails.
            if (!element.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)))
            {
                Keyboard.Focus(frameworkElement);
            }

            // Uses the element itself if it is a text box, otherwise the first text box found in
            // its visual tree.
            var text = (element as TextBoxBase ?? GetChildOfType<TextBoxBase>(element));
            // SelectAll is queued so that it runs after the focus change.
            text?.Dispatcher.BeginInvoke(new System.Action(text.SelectAll));
        }

        /// <summary>
        /// A depth-first search: each child's whole subtree is searched before its next sibling,
        /// and a null start or no match returns null.
        /// </summary>
        public static T GetChildOfType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
            {
                return null;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);
                var found = child as T ?? GetChildOfType<T>(child);
                if (found == null)
                {
                    continue;
                }

                return found;
            }

            return null;
        }
    }
}
