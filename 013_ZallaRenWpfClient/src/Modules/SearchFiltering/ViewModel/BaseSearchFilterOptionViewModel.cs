using System.Windows.Input;

using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
	/// <summary>
	/// One entry of a filter's menu (a recently used filter, a new or edit entry): its title and what
	/// choosing it does.
	/// </summary>
	public abstract class BaseSearchFilterOptionViewModel : ViewModelBase
	{
		protected BaseSearchFilterOptionViewModel(string title)
		{
			Title = title;
		}

		public string Title { get; }

		public abstract ICommand Command { get; }
	}
}
