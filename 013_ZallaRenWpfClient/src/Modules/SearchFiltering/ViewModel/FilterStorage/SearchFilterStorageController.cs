using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel.FilterStorage
{
	/// <summary>
	/// The file dialogs of the search filters, over the file store: a filter is a ".mbsf" file, a
	/// group of filters a ".mbsfg" file. Removing stored filters goes through the file store
	/// dialog's own delete. A cancelled dialog gives null (not ok for a group).
	/// </summary>
	public sealed class SearchFilterStorageController : ISearchFilterStorageController
	{
		private static readonly DialogFilter[] FilterFilters = { new("Search filters", WellKnownFileExtensions.QuanovelSearchFilter) };
		private static readonly DialogFilter[] GroupFilters = { new("Search filter groups", WellKnownFileExtensions.QuanovelSearchFilterGroup) };

		private readonly IResolver m_resolver;

		public SearchFilterStorageController(IResolver resolver)
		{
			m_resolver = resolver;
		}

		private IFileStoreController FileStore => m_resolver.Resolve<IFileStoreController>();

		public SearchFilterData ShowSaveAsDialog(string name, Action<Mri, string> removeCallback, Mri currentPath)
		{
			var path = FileStore.ShowSaveDialog(WellKnownFileExtensions.QuanovelSearchFilter, FilterFilters, currentPath?.ParentPath()!,
				new DocumentSaveData(name + WellKnownFileExtensions.QuanovelSearchFilter, null))?.Path;
			return path == null ? null! : new SearchFilterData(path.FileNameWithoutExtension, null!, path);
		}

		public SearchFilterData ShowLoadDialog(IEnumerable<string> existingFilters, Action<Mri, string> removeCallback)
			=> Load(null!);

		public SearchFilterData ShowLoadDialogForExplicitType(string explicitType, Action<Mri, string> removeCallback)
			=> Load(explicitType);

		public (Mri path, bool ok) ShowLoadGroupDialog()
		{
			var path = FileStore.ShowOpenSingleFileDialog(WellKnownFileExtensions.QuanovelSearchFilterGroup, GroupFilters, false);
			return (path, path != null);
		}

		public (Mri path, bool ok) ShowSaveGroupAsDialog()
		{
			var path = FileStore.ShowSaveDialog(WellKnownFileExtensions.QuanovelSearchFilterGroup, GroupFilters, null!,
				new DocumentSaveData("Search filters" + WellKnownFileExtensions.QuanovelSearchFilterGroup, null))?.Path;
			return (path!, path != null);
		}

		private SearchFilterData Load(string filterType)
		{
			var path = FileStore.ShowOpenSingleFileDialog(WellKnownFileExtensions.QuanovelSearchFilter, FilterFilters, false);
			return path == null ? null! : new SearchFilterData(path.FileNameWithoutExtension, filterType, path);
		}
	}
}
