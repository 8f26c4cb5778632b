/*
 * Drives the bookmark tree: it exposes the folder tree items, plus a loading flag with its change
 * event, checks links for bookmarks, and edits bookmarks and folders. Each bookmark or folder is
 * addressed by a settings id string plus a Guid, and moves also take an index for the position in
 * the target folder.
 */
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Modules.EntityBookmarks.ViewModel;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks {
	public interface IBookmarkController {
		void Refresh();

		Boolean IsLoadingTree { get; }
		event EventHandler IsLoadingTreeChanged;
		ObservableCollection<FolderTreeItemViewModel> FolderTree { get; }

		/// <summary>
		/// Checks a whole batch of links in one asynchronous call.
		/// </summary>
		Task<IEnumerable<BookmarkResult>> IsBookmarked(IEnumerable<Mri> links);
		/// <summary>
		/// The share level and the title arrive as tasks, so a bookmark can be requested before
		/// either is known.
		/// </summary>
		void AddBookmark(Mri link, Task<ShareLevel?> shareLevel, Task<String> titleTask);
		void DeleteBookmark(String settingsId, Guid bookmarkId);
		void RenameBookmark(String settingsId, Guid bookmarkId);
		void AddFolder(String settingsId, Guid parentFolder);
		void DeleteFolder(String settingsId, Guid folderId);
		void RenameFolder(String settingsId, Guid folderId);
		/// <summary>
		/// Source and target each carry their own settings id, so a folder can move between
		/// settings; index places it within the target folder.
		/// </summary>
		void MoveFolder(String settingId, Guid folderId, String targetFolderSettingId, Guid targetFolderId, int index);
		void MoveBookmark(String settingId, Guid bookmarkId, String targetFolderSettingId, Guid targetFolderId, int index);
		Task<String[]> ExpandPaths(IEnumerable<String> links);
		void CopyFolder(String sourceFolderSettingId, Guid sourceFolderId, String targetFolderSettingId, Guid targetFolderId);
		void CopyBookmark(String sourceBookmarkSettingId, Guid sourceBookmarkId, String targetFolderSettingId, Guid targetFolderId);
		/// <summary>
		/// Marks an item as cut and passes along a cancellation source and a monitor token for that
		/// cut.
		/// </summary>
		void SetCutState(TreeItemViewModel item, CancellationTokenSource cancellationTokenSource, Guid monitorToken);

		Boolean IsEnabled { get; }
	}
}
