using System.ComponentModel;
using System.Windows;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// Base of the activities that show documents: the activity's <see cref="Documents"/> and the
	/// active one among them. Routed commands go to the active document before the activity's own
	/// handlers; when another document becomes active the command bars are refreshed.
	/// </summary>
	public abstract class DocumentActivityBase : ActivityBase, IDocumentActivity
	{
		private readonly ICommandBarService m_commandBarService;

		protected DocumentActivityBase(IResolver resolver, string name, IActionSource? actionSource, IDocumentCollection documentCollection, ICommandBarService commandBarService)
			: base(resolver, name, actionSource)
		{
			Documents = documentCollection;
			m_commandBarService = commandBarService;
			Documents.PropertyChanged += OnDocumentsPropertyChanged;
		}

		public IDocumentCollection Documents { get; }

		public IDocument ActiveDocument => Documents.ActiveDocument!;

		protected IMessageBoxFacade MessageBoxFacade => Resolver.Resolve<IMessageBoxFacade>();

		protected override ICommandTarget? ChildCommandTarget => Documents.ActiveDocument as ICommandTarget;

		private void OnDocumentsPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument))
				OnActiveDocumentChanged();
		}

		protected virtual void OnActiveDocumentChanged()
		{
			OnPropertyChanged(nameof(ActiveDocument));
			m_commandBarService.NotifyRefresh();
		}

		/// <summary>
		/// Asks whether the changes of a document about to close are saved: yes saves it (and
		/// gives what the save gives), no drops them, cancel keeps the document open.
		/// </summary>
		protected virtual CancelResult TryCloseDocument(IFileDocument document)
		{
			var answer = MessageBoxFacade.ShowDialog(
				$"Do you want to save the changes to {document.Name}?",
				"Quanovel",
				MessageBoxButton.YesNoCancel,
				MessageBoxImage.Question);

			return answer switch
			{
				MessageBoxResult.Yes => document.Save(),
				MessageBoxResult.No => CancelResult.None,
				_ => CancelResult.Cancel,
			};
		}
	}
}
