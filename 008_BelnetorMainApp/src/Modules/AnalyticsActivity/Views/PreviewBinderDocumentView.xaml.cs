/*
 * Code-behind that keeps its view model in the DataContext and shows the overview tree's context
 * menu only when a PresentationViewProperties item is selected.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views
{
	public sealed partial class PreviewBinderDocumentView : IView<PreviewBinderDocumentViewModel>
	{
		public new PreviewBinderDocumentViewModel Model
		{
			get { return DataContext as PreviewBinderDocumentViewModel; }
			set { DataContext = value; }
		}

		public PreviewBinderDocumentView()
		{
			InitializeComponent();
		}
		
		private void OverviewTree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Rechecked each time the menu is about to open; a null or any other selected item
			// collapses it.
			if (OverviewTree.SelectedItem is PresentationViewProperties)
			{
				OverviewTree.ContextMenu.Visibility = Visibility.Visible;
			}
			else
			{
				OverviewTree.ContextMenu.Visibility = Visibility.Collapsed;
			}
		}
    }
}
