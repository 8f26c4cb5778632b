/*
 * Keyboard focus is driven from bindings or XAML through an attached boolean, and all the work
 * happens in the change callback registered with it.
 */
using System.Windows;

namespace Belnetor.MainApp.Modules.DocumentRefresher.ViewModel
{
   /// <summary>
   /// IsFocused set to true gives the element the keyboard focus (once it is loaded).
   /// </summary>
   public static class FocusBehaviour
   {
      /// <summary>
      /// The default is false, so the callback runs only on a real change; setting true while
      /// already true does not focus again.
      /// </summary>
      public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
         "IsFocused", typeof(bool), typeof(FocusBehaviour), new UIPropertyMetadata(false, OnIsFocusedChanged));

      public static bool GetIsFocused(DependencyObject element) => (bool)element.GetValue(IsFocusedProperty);

      public static void SetIsFocused(DependencyObject element, bool value) => element.SetValue(IsFocusedProperty, value);

      private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         // Resetting to false does nothing, and only FrameworkElement offers IsLoaded and Loaded.
         if (!(bool)e.NewValue || d is not FrameworkElement element)
            return;
         // The Loaded handler is never removed, so every later Loaded focuses the element again.
         if (element.IsLoaded)
            element.Focus();
         else
            element.Loaded += (sender, args) => element.Focus();
      }
   }
}
