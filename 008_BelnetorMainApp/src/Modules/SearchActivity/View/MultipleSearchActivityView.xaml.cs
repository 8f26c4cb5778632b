/*
 * Moves focus into the view's search box. It looks for the first BelnetorRadAutoCompleteBox in the
 * visual tree and forces one layout pass if the box is not there yet. If the box exists but is not
 * loaded, focusing waits for its Loaded event. The handler then unhooks itself and tries again.
 */
using System.Windows;
using System.Windows.Input;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.SearchActivity.ViewModels;


namespace Belnetor.MainApp.Modules.SearchActivity.View
{
	public class MultipleSearchActivityView : GenericView<MultipleSearchActivityViewModel>, IMultipleSearchActivityView
	{
		public void FocusSearch()
		{
			BelnetorRadAutoCompleteBox autoCompleteBox = this.GetVisualChild<BelnetorRadAutoCompleteBox>();

			if (autoCompleteBox is null)
			{
				// The visual tree may not be built yet. UpdateLayout builds it so the second
				// lookup can find the box.
				this.UpdateLayout();
				autoCompleteBox = this.GetVisualChild<BelnetorRadAutoCompleteBox>();
			}

			if (autoCompleteBox != null)
			{
				FocusFirstElement(autoCompleteBox);
			}
		}

		private static void FocusFirstElement(UIElement element)
		{
			FrameworkElement frameworkElement = element as FrameworkElement;
			if (frameworkElement != null && !frameworkElement.IsLoaded)
			{
				frameworkElement.Loaded += FrameworkElementLoaded;
				return;
			}

			// If no child accepts focus through traversal, keyboard focus is set on the element
			// itself.
			if (!element.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)))
			{
				Keyboard.Focus(frameworkElement);
			}
		}

		private static void FrameworkElementLoaded(object sender, RoutedEventArgs e)
		{
			FrameworkElement frameworkElement = sender as FrameworkElement;
			if (frameworkElement != null)
			{
				frameworkElement.Loaded -= FrameworkElementLoaded;
				FocusFirstElement(frameworkElement);
			}
		}
	}
}
