using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
	/// <summary>
	/// A folder of the file store in a folder tree (where to save a document, a chart resource or
	/// a published asset). Its subfolders are listed when it is first expanded and again on
	/// <see cref="ResetChildren"/>; with <c>useFilter</c> the recycle bin is left out. Given a
	/// file inclusion definition, the files it includes are listed after the subfolders.
	/// </summary>
	public sealed class DirectoryViewModel : TreeItemViewModel
	{
		private readonly CachePreference m_cachePreference;
		private readonly IErrorSink m_errorSink;
		private readonly bool m_useFilter;
		private readonly IResolver m_resolver;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IDirectoryFileInclusionDefinition? m_filter;
		private bool m_childrenLoaded;

		public DirectoryViewModel(CachePreference cachePreference, IErrorSink errorSink, bool useFilter, IResolver resolver, IDirectoryItem directoryItem, IProgressTrackerController progressTracker, IDirectoryFileInclusionDefinition? filter = null)
			: base(Array.Empty<TreeItemViewModel>())
		{
			m_cachePreference = cachePreference;
			m_errorSink = errorSink;
			m_useFilter = useFilter;
			m_resolver = resolver;
			DirectoryItem = directoryItem;
			m_progressTracker = progressTracker;
			m_filter = filter;

			// Until the folder is expanded a placeholder stands for its content, so that the tree
			// offers to expand it.
			if (directoryItem.HasChildDirectories || filter != null)
				Children.Add(new LoadingItem());
		}

		public IDirectoryItem DirectoryItem { get; }

		/// <summary>
		/// The folder's own name (the last segment of its path).
		/// </summary>
		public override string Name => DirectoryItem.Path.UnescapeSegmentNames().LastOrDefault(s => s.Length > 0) ?? DirectoryItem.Description;

		public bool IsReadOnly => DirectoryItem.IsReadOnly;

		/// <summary>
		/// A folder under a root that is not read-only; the roots themselves stay.
		/// </summary>
		public bool CanDelete => Parent != null && !IsReadOnly && !DirectoryItem.IsRecycleBin;

		protected override async void OnIsExpandedChanged()
		{
			if (!IsExpanded || m_childrenLoaded)
				return;

			try
			{
				await ResetChildren().ConfigureAwait(true);
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "Failed to list the folders of {0}.", Name);
			}
		}

		/// <summary>
		/// Lists the folder's content again.
		/// </summary>
		public async Task ResetChildren()
		{
			m_childrenLoaded = true;
			var directories = await DirectoryItem.ListDirectories(m_cachePreference).ConfigureAwait(true);
			var children = new List<TreeItemViewModel>();
			foreach (var directory in directories.Where(d => !m_useFilter || !d.IsRecycleBin))
				children.Add(new DirectoryViewModel(m_cachePreference, m_errorSink, m_useFilter, m_resolver, directory, m_progressTracker, m_filter));

			if (m_filter != null)
			{
				var files = await DirectoryItem.ListFiles(m_cachePreference).ConfigureAwait(true);
				foreach (var file in files.Where(m_filter.IsFileIncluded))
					children.Add(new FileTreeItemViewModel(m_errorSink, file, m_progressTracker));
			}

			Children.Clear();
			Children.AddRange(children);
		}

		/// <summary>
		/// Asks for the name of a new subfolder and creates it; the task gives its name. Null when
		/// the user gives none.
		/// </summary>
		public Task<string>? CreateNewFolderWithPrompt()
		{
			var currentNames = Children.OfType<DirectoryViewModel>().Select(d => d.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
			var name = m_resolver.Resolve<IFileSystemItemNameController>().GetName("New folder", "folder", "filestore", currentNames);
			if (string.IsNullOrWhiteSpace(name))
				return null;

			return CreateFolder(name);
		}

		/// <summary>
		/// Asks whether to delete the folder with all its content and deletes it while the
		/// progress tracker shows; true once deleted, false when the user declines.
		/// </summary>
		public bool? Delete()
		{
			if (m_resolver.Resolve<IMessageBoxFacade>().ShowDialog("Deleting a folder with will also delete all its content.\n\rAre you sure?", "Delete directory", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
				return false;

			var cts = new CancellationTokenSource();
			m_progressTracker.Await(DirectoryItem.Delete(cts.Token), cts, $"Deleting {Name}");
			return true;
		}

		private async Task<string> CreateFolder(string name)
		{
			await DirectoryItem.CreateDirectory(name).ConfigureAwait(true);
			return name;
		}

		private sealed class LoadingItem : TreeItemViewModel
		{
			public LoadingItem()
				: base(Array.Empty<TreeItemViewModel>())
			{
			}

			public override string Name => "Loading...";
		}
	}
}
