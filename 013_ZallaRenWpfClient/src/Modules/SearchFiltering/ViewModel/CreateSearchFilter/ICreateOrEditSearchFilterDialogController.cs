/*
 * Search filter dialogs. ShowDialog creates a filter of the given type and returns its
 * SearchFilterData. ShowEditDialog edits a filter at a virtual path and returns a bool.
 */
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.Modules.EntityBrowser;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel.CreateSearchFilter
{
	public interface ICreateOrEditSearchFilterDialogController
	{
		SearchFilterData ShowDialog(string type);

		bool ShowEditDialog(IEntityListDataModel dataModel, Mri filter, Mri virtualPath);
	}
}
