using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.FileStorage;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// RecentFiles is an observable collection so views bound to it see the additions and removals
	/// made through this interface.
	/// </summary>
	public interface IMruDocumentManager
	{
		/// <summary>
		/// Adds the to recently used files.
		/// </summary>
		/// <param name="files">The files.</param>
		void AddToRecentlyUsedFiles(IEnumerable<Mri> files);

		/// <summary>
		/// Removes the given file from the list of recently used files.
		/// </summary>
		/// <param name="files">The file to remove from the recently used files.</param>
		void RemoveFromRecentlyUsedFiles(IEnumerable<Mri> files);

		/// <summary>
		/// Gets a collection of recently used files.
		/// </summary>
		/// <value>A collection of recently used files.</value>
		ObservableCollection<PinnableMri> RecentFiles { get; }
	}
}
