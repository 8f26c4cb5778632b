/*
 * Saves a MemoryStream to downloads; the file name is optional and may be null.
 */
namespace ZallaRen.ClientContract.Download;

using System.IO;

public interface IDownloadAssetService
{
    void SaveStreamToDownloads(MemoryStream stream, string? fileName = null);
}
