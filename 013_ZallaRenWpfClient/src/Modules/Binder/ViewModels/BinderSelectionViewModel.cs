using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// The selected item of a binder. The binder's document manager is told of each item that is
	/// selected and of each that is no longer, so the documents behind the selection are at hand.
	/// </summary>
	public sealed class BinderSelectionViewModel : PropertyChangedBase
	{
		private readonly IBinderDocumentManager m_documentManager;
		private BinderItemPropertiesBase? m_selectedItem;

		public BinderSelectionViewModel(IBinderDocumentManager documentManager)
		{
			m_documentManager = documentManager;
		}

		public BinderItemPropertiesBase? SelectedItem
		{
			get => m_selectedItem;
			set
			{
				var previous = m_selectedItem;
				if (!UpdateProperty(ref m_selectedItem, value))
					return;
				if (previous != null)
					m_documentManager.RemoveSelectedItem(previous);
				if (value != null)
					m_documentManager.AddSelectedItem(value);
				OnPropertyChanged(nameof(ActivePage));
			}
		}

		/// <summary>
		/// The selected page, or the page that holds the selected presentation.
		/// </summary>
		public PageProperties? ActivePage => m_selectedItem as PageProperties ?? m_selectedItem?.Parent as PageProperties;

		/// <summary>
		/// The command bars of the selected item, when it has any.
		/// </summary>
		public IReadOnlyList<ICommandBar> CommandBars => (m_selectedItem as ICommandBarSource)?.CommandBars ?? Array.Empty<ICommandBar>();
	}
}
