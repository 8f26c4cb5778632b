using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace ZallaRen.WpfClient.Modules.Binder.Views
{
	/// <summary>
	/// The binder window (a plain code-built window): the binder's folders, pages and presentations
	/// as a tree; the selected item is the binder's selection.
	/// </summary>
	public sealed class BinderWindow : Window
	{
		public BinderWindow()
		{
			Width = 360;
			Height = 560;
			SetBinding(TitleProperty, nameof(BinderWindowViewModel.Name));

			var items = new TreeView { Margin = new Thickness(6) };
			items.SetBinding(ItemsControl.ItemsSourceProperty, nameof(BinderWindowViewModel.Properties) + "." + nameof(BinderViewProperties.Channels));
			var name = new FrameworkElementFactory(typeof(TextBlock));
			name.SetBinding(TextBlock.TextProperty, new Binding(nameof(BinderItemPropertiesBase.Name)));
			items.ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(PageProperties.Channels)), VisualTree = name };
			items.SelectedItemChanged += (s, e) =>
			{
				if (DataContext is BinderWindowViewModel binder)
					binder.Selection.SelectedItem = e.NewValue as BinderItemPropertiesBase;
			};
			Content = items;
		}
	}
}
