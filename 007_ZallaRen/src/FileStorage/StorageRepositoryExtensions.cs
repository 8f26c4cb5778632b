using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage
{
	public static class StorageRepositoryExtensions
	{
		/// <summary>
		/// Reads a document template (from the template store or a file of the user) as a stream,
		/// from the cache unless it has expired there.
		/// </summary>
		public static Task<DownloadData<Stream>> ReadTemplate(this IStorageRepository storage, Mri path)
			=> storage.ReadFile(path, CachePreference.DownloadIfExpired, CancellationToken.None);
	}
}
