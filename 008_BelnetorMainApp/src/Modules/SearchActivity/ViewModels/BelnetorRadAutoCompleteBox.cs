using Telerik.Windows.Controls;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels
{
	/// <summary>
	/// The search box of a search tab: the control that the Find command and the activity's focus
	/// look for in the visual tree.
	/// </summary>
	public class BelnetorRadAutoCompleteBox : RadAutoCompleteBox
	{
	}
}
