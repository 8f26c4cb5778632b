using System.Windows.Controls;
using System.Windows.Input;
using ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels;

namespace ZallaRen.WpfClient.Modules.OpenDocuments.Views
{
	/// <summary>
	/// The open documents list, built in code: the documents by name, several may be selected; a
	/// click makes a document active, the context menu closes the others or locates the selected
	/// one in the document tree.
	/// </summary>
	public sealed class OpenDocumentsView : ListBox, IView<OpenDocumentsViewModel>
	{
		public OpenDocumentsView()
		{
			SelectionMode = SelectionMode.Extended;
			DisplayMemberPath = "Document.Name";
			SelectionChanged += (_, e) =>
			{
				foreach (OpenDocumentItemViewModel item in e.RemovedItems)
					Model.SelectedItems.Remove(item);
				foreach (OpenDocumentItemViewModel item in e.AddedItems)
					Model.SelectedItems.Add(item);
				if (SelectedItems.Count == 1)
					Model.Activate((OpenDocumentItemViewModel)SelectedItem);
			};
		}

		public OpenDocumentsViewModel Model
		{
			get => (OpenDocumentsViewModel)DataContext;
			set
			{
				DataContext = value;
				ItemsSource = value.Items;
				ContextMenu = new ContextMenu
				{
					Items =
					{
						new MenuItem { Header = "Close all but selected", Command = CommonCommands.CloseAllDocuments, CommandParameter = value.SelectedItems },
						new MenuItem { Header = "Locate in document tree", Command = CommonCommands.LocateDocumentInTree, CommandParameter = value.SelectedItems },
					},
				};
			}
		}
	}
}
