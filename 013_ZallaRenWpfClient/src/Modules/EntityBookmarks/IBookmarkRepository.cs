/*
 * Loads and saves bookmark data asynchronously, with the save returning a BookmarkData, and has a
 * separate synchronous Refresh.
 */
using ZallaRen.Common;
using ZallaRen.Settings2;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityBookmarks {
	public interface IBookmarkRepository {
		void Refresh();

		Task<BookmarkData> LoadBookmarks();

		Task<BookmarkData> SaveBookmarks(BookmarkData bookmarkData);
	}
}
