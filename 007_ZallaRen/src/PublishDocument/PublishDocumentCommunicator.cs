/*
 * Sends publish, list, detail and delete requests as XML through the web connector and turns each
 * answer into a DownloadResult. All four go through Call, which downloads, requires HTTP 200,
 * parses the body and hands the root element to a reader delegate. Failures other than
 * cancellation come back inside the result rather than being thrown. Publishing and deleting drop
 * the cached list, so the next ListPublished asks the server again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.PublishDocument;

/// <summary>
/// Publishes documents on the server and lists, describes and deletes the user's publications
/// (XML over <see cref="IWebConnector"/>). The list is kept until <see cref="ClearCache"/>, or
/// fetched again when the caller avoids the cache.
/// </summary>
public sealed class PublishDocumentCommunicator : IPublishDocumentCommunicator
{
    private readonly IWebConnector m_webConnector;
    private readonly IPublishDocumentFormatter m_formatter;
    /// <summary>
    /// The last successfully downloaded list; null makes the next ListPublished download it.
    /// </summary>
    private PublishedDocumentStubCollection? m_list;

    public PublishDocumentCommunicator(IWebConnector webConnector, IPublishDocumentFormatter formatter)
    {
        m_webConnector = webConnector;
        m_formatter = formatter;
    }

    public async Task<DownloadResult<PublishDocumentResponse>> Publish(IPublishableDocument document)
    {
        var result = await Call("PublishDocument", XmlRequestData.Post(new XDocument(m_formatter.Format(document))), Read<PublishDocumentResponse>).ConfigureAwait(false);
        // The cache is dropped whether or not the publish succeeded, because the result is not
        // inspected first.
        m_list = null;
        return result;
    }

    public async Task<DownloadResult<PublishedDocumentStubCollection>> ListPublished(CachePreference cachePreference)
    {
        // A cached list is reused for every preference except AvoidCache and is marked as coming
        // from the cache.
        if (m_list != null && cachePreference != CachePreference.AvoidCache)
            return new DownloadResult<PublishedDocumentStubCollection>(m_list, DownloadItemCacheStatus.FromCache);

        var result = await Call("PublishedDocuments", XmlRequestData.Get(), root =>
        {
            var list = new PublishedDocumentStubCollection();
            // Each "publisheddocument" child of the root becomes a stub. A root without such
            // children gives an empty list.
            list.AddRange(root.Elements("publisheddocument").Select(e =>
            {
                var stub = new PublishedDocumentStub();
                stub.LoadFromXml(e);
                return stub;
            }));
            return list;
        }).ConfigureAwait(false);
        // Only a successful download replaces the cache. After a failed AvoidCache request, any
        // earlier list stays cached.
        if (result.DownloadError == null)
            m_list = result.Data;
        return result;
    }

    public Task<DownloadResult<PublishDocumentResponse>> GetPublishedDocumentDetails(string publishingId) =>
        Call("PublishedDocument?id=" + Uri.EscapeDataString(publishingId), XmlRequestData.Get(), Read<PublishDocumentResponse>);

    public async Task<DownloadResult<DeletePublishDocumentResponse>> Delete(ICollection<string> itemsToDelete)
    {
        // The body is a "delete" root with one "id" element per item; an empty collection sends an
        // empty root. The reply's "error" element becomes ErrorMessage, which is null when the
        // element is absent.
        var request = new XDocument(new XElement("delete", itemsToDelete.Select(id => new XElement("id", id))));
        var result = await Call("DeletePublishedDocuments", XmlRequestData.Post(request),
            root => new DeletePublishDocumentResponse { ErrorMessage = (string?)root.Element("error") }).ConfigureAwait(false);
        m_list = null;
        return result;
    }

    public Task ClearCache()
    {
        m_list = null;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Lets any stub type read itself from the reply's root element, so one helper serves both
    /// publish and detail replies.
    /// </summary>
    private static T Read<T>(XElement root) where T : PublishedDocumentStub, new()
    {
        var item = new T();
        item.LoadFromXml(root);
        return item;
    }

    private async Task<DownloadResult<T>> Call<T>(string pathAndQuery, RequestData requestData, Func<XElement, T> read)
    {
        try
        {
            using var response = await m_webConnector.DownloadAsync(pathAndQuery, requestData).ConfigureAwait(false);
            // Any status other than 200 is an error. Its message is the server's error text or
            // else the status name, for example "NotFound".
            if (response.StatusCode != HttpStatusCode.OK)
                return new DownloadResult<T>(new DownloadException(response.ErrorText ?? response.StatusCode.ToString()));
            var document = XDocument.Load(response.ResponseStream());
            return new DownloadResult<T>(read(document.Root!));
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            return new DownloadResult<T>(e as DownloadException ?? new DownloadException(e.Message, e));
        }
    }
}
