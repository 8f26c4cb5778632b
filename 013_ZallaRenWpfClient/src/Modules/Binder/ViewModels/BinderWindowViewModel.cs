using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// A binder open in its own window: the binder's view model, its items and the selected one.
	/// </summary>
	public sealed class BinderWindowViewModel : PropertyChangedBase
	{
		private string m_name;

		public BinderWindowViewModel(BinderViewModel viewModel, BinderViewProperties properties, BinderSelectionViewModel selection, string name)
		{
			ViewModel = viewModel;
			Properties = properties;
			Selection = selection;
			m_name = name;
		}

		public BinderViewModel ViewModel { get; }

		public BinderViewProperties Properties { get; }

		public BinderSelectionViewModel Selection { get; }

		public string Name
		{
			get => m_name;
			set => UpdateProperty(ref m_name, value);
		}
	}
}
