using System;
using System.Collections.Generic;

using Unity;

using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel.FilterStorage
{
	/// <summary>
	/// Picks where a search view's filter set is loaded from and saved to, in the file store's
	/// dialogs, with the file extension that the activity registered for its filter sets
	/// (<see cref="SearchFilterModule.FileExtensionName"/>, in the container of the activity that
	/// resolves it; search filter sets otherwise).
	/// </summary>
	public sealed class SearchFilterStorageController : ISearchFilterStorageController
	{
		private readonly IFileStoreController m_fileStore;
		private readonly string m_extension;

		public SearchFilterStorageController(IFileStoreController fileStore, IUnityContainer container)
		{
			m_fileStore = fileStore;
			m_extension = container.IsRegistered<string>(SearchFilterModule.FileExtensionName)
				? container.Resolve<string>(SearchFilterModule.FileExtensionName)
				: WellKnownFileExtensions.QuanovelSearchFilterGroup;
		}

		private DialogFilter[] Filters => new[] { new DialogFilter("Search filters", m_extension) };

		public (Mri path, bool ok) ShowLoadGroupDialog()
		{
			var path = m_fileStore.ShowOpenSingleFileDialog(m_extension, Filters, false);
			return (path, path != null);
		}

		public (Mri path, bool ok) ShowSaveGroupAsDialog()
		{
			var path = m_fileStore.ShowSaveDialog(m_extension, Filters, null!, new DocumentSaveData("Search filters" + m_extension, null))?.Path;
			return (path!, path != null);
		}

		// The dialogs of single filters: nothing opens them.
		public SearchFilterData ShowSaveAsDialog(string name, Action<Mri, string> removeCallback, Mri currentPath) => throw new NotSupportedException();

		public SearchFilterData ShowLoadDialog(IEnumerable<string> existingFilters, Action<Mri, string> removeCallback) => throw new NotSupportedException();

		public SearchFilterData ShowLoadDialogForExplicitType(string explicitType, Action<Mri, string> removeCallback) => throw new NotSupportedException();
	}
}
