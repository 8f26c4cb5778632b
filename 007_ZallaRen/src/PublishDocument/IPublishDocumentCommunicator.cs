/*
 * Declares asynchronous publish, list, detail and delete calls that each wrap their response in a
 * DownloadResult, plus ClearCache. ListPublished is the only call that takes a CachePreference.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication;
namespace ZallaRen.PublishDocument
{
  public interface IPublishDocumentCommunicator
  {
    Task<DownloadResult<PublishDocumentResponse>> Publish(IPublishableDocument document);

    Task<DownloadResult<PublishedDocumentStubCollection>> ListPublished(CachePreference cachePreference);

    Task<DownloadResult<PublishDocumentResponse>> GetPublishedDocumentDetails(string publishingId);

    /// <summary>
    /// Takes a collection of ids, so several published items can be deleted in one call.
    /// </summary>
    Task<DownloadResult<DeletePublishDocumentResponse>> Delete(ICollection<string> itemsToDelete);

    Task ClearCache();
  }
}
