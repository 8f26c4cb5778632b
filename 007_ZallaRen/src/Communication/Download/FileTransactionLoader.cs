using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Download
{
	/// <summary>
	/// Reads and writes XML files of the user's file store on the server as versions: a downloaded
	/// file carries its version tag in the Version attribute of its root, and an upload names the
	/// version it revises, so that the server refuses it when another one was stored meanwhile.
	/// </summary>
	public sealed class FileTransactionLoader : IFileTransactionLoader
	{
		private readonly IDownloadAndDeserialize m_downloadAndDeserialize;
		private readonly IWebConnector m_webConnector;
		private readonly IDataCache m_cache;

		public FileTransactionLoader(IDownloadAndDeserialize downloadAndDeserialize, IWebConnector webConnector, IDataCache cache)
		{
			m_downloadAndDeserialize = downloadAndDeserialize;
			m_webConnector = webConnector;
			m_cache = cache;
		}

		private static string FilePath(string fileId) => "ClientsFile?a=get&path=" + Uri.EscapeDataString(fileId);

		public Task<DownloadResult<XDocument>> Download(string fileId, CachePreference cachePreference, CancellationToken cancellationToken)
		{
			return m_downloadAndDeserialize.Download<XDocument>(FilePath(fileId), null, null, null, WellKnownCachePolicyNames.Settings, cachePreference, cancellationToken);
		}

		/// <summary>
		/// Without a previous version the file must not exist yet.
		/// </summary>
		public async Task<DownloadResult<FileTransactionUploadResult>> Upload(string fileId, string previousVersionTag, XDocument transactionXml)
		{
			var path = "ClientsFile?a=put&path=" + Uri.EscapeDataString(fileId) + "&version=" + Uri.EscapeDataString(previousVersionTag ?? string.Empty);
			try
			{
				using var response = await m_webConnector.DownloadAsync(path, XmlRequestData.Post(transactionXml)).ConfigureAwait(false);
				if ((int)response.StatusCode >= 400)
				{
					return new DownloadResult<FileTransactionUploadResult>(new DownloadException(response.ErrorText ?? response.StatusCode.ToString()));
				}
				var answer = XDocument.Load(response.ResponseStream());
				return new DownloadResult<FileTransactionUploadResult>(new FileTransactionUploadResult((string)answer.Root?.Attribute("version")));
			}
			catch (Exception e) when (e is not OperationCanceledException)
			{
				return new DownloadResult<FileTransactionUploadResult>(e as DownloadException ?? new DownloadException(e.Message, e));
			}
		}

		public void ExpireItem(string fileId)
		{
			m_cache.ExpireItem(new UploadAndDownloadItemInformation(FilePath(fileId), WellKnownCachePolicyNames.Settings, false));
		}
	}
}
