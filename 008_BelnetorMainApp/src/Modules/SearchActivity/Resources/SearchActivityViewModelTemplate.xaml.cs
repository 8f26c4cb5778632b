namespace Belnetor.MainApp.Modules.SearchActivity.Resources
{
	public partial class SearchActivityViewModelTemplate : System.Windows.ResourceDictionary
	{
	}
}
