/*
 * Defines an attached boolean property that makes a Selector pick its first item when its
 * ItemsSource binding updates and nothing is selected. Setting the property adds or removes a
 * TargetUpdated handler on the selector. The handler rechecks the property before changing the
 * selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ZallaRen.WpfClient.Utilities
{
    public static class SelectorExtender
    {
        public static readonly DependencyProperty EnsureItemSelectedProperty =
            DependencyProperty.RegisterAttached("EnsureItemSelected", typeof(bool), typeof(SelectorExtender),
                new FrameworkPropertyMetadata(EnsureItemSelectedChanged));

        public static bool GetEnsureItemSelected(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(EnsureItemSelectedProperty);
        }

        public static void SetEnsureItemSelected(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(EnsureItemSelectedProperty, value);
        }

        /// <summary>
        /// Targets that are not Selectors are ignored. Removal passes a new delegate over the same
        /// static method, which matches the one added because delegate equality compares target and
        /// method.
        /// </summary>
        private static void EnsureItemSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var hook = (bool)e.NewValue;
            var selector = d as Selector;
            if (selector == null)
            {
                return;
            }
            if (hook)
            {
                // Hook into target updated event
                selector.AddHandler(Binding.TargetUpdatedEvent, new RoutedEventHandler(HandleTargetUpdated));
            }
            else
            {
                // Unlink
                selector.RemoveHandler(Binding.TargetUpdatedEvent, new RoutedEventHandler(HandleTargetUpdated));
            }
        }

        /// <summary>
        /// TargetUpdated is raised only for bindings with NotifyOnTargetUpdated set, so the
        /// ItemsSource binding must enable it. Updates to other bound properties are filtered out.
        /// </summary>
        private static void HandleTargetUpdated(object sender, RoutedEventArgs e)
        {
            var selector = e.Source as Selector;
            var dataTransferEventArgs = e as DataTransferEventArgs;
            if (selector != null && dataTransferEventArgs != null &&
                dataTransferEventArgs.Property == ItemsControl.ItemsSourceProperty)
            {
                if (GetEnsureItemSelected(selector) && selector.Items.Count > 0 && selector.SelectedItem == null)
                {
                    // Ensure first record is selected
                    selector.SelectedIndex = 0;
                }
            }
        }
    }
}
