/*
 * Save and load dialogs for single search filters and for filter groups. Single-filter dialogs
 * return SearchFilterData, and each takes a removeCallback that receives an Mri and a string.
 * Group dialogs return a path paired with an ok flag.
 */
using System;
using System.Collections.Generic;

using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.EntityBrowser;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel.FilterStorage
{
	public interface ISearchFilterStorageController
	{
		SearchFilterData ShowSaveAsDialog(string name, Action<Mri, string> removeCallback, Mri currentPath);

		SearchFilterData ShowLoadDialog(IEnumerable<string> existingFilters, Action<Mri, string> removeCallback);

		SearchFilterData ShowLoadDialogForExplicitType(string explicitType, Action<Mri, string> removeCallback);

		(Mri path, bool ok) ShowLoadGroupDialog();

		(Mri path, bool ok) ShowSaveGroupAsDialog();
	}
}
