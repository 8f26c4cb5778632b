using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.Utilities;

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
			}
		}
	}
}
