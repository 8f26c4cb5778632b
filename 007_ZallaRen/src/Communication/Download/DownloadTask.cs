using System.Collections.Generic;
using System.Xml.Linq;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// One request to the server: its path and query, and the items whose results its answer
    /// holds, traced under the given request context.
    /// </summary>
    public sealed class DownloadTask<TItem> where TItem : DownloadItemInformation
    {
        public DownloadTask(string pathAndQuery, IReadOnlyList<TItem> items, WebRequestContext requestContext)
        {
            PathAndQuery = pathAndQuery;
            Items = items;
            RequestContext = requestContext;
        }

        /// <summary>
        /// A request that posts postData, as XML, for the items.
        /// </summary>
        public DownloadTask(string pathAndQuery, XElement postData, IReadOnlyList<TItem> items, WebRequestContext requestContext)
            : this(pathAndQuery, items, requestContext)
        {
            PostData = postData;
        }

        public string PathAndQuery { get; }

        public IReadOnlyList<TItem> Items { get; }

        public WebRequestContext RequestContext { get; }

        /// <summary>
        /// Sent as the request body when set, else the request is a GET.
        /// </summary>
        public object PostData { get; init; }
    }

    /// <summary>
    /// An item waiting in the download queue, with the context of the request that asked for it.
    /// </summary>
    public sealed class RequestItem<TItem> where TItem : DownloadItemInformation
    {
        public RequestItem(TItem item, WebRequestContext requestContext)
        {
            Item = item;
            RequestContext = requestContext;
        }

        public TItem Item { get; }

        public WebRequestContext RequestContext { get; }
    }

    /// <summary>
    /// A queue over a list; Peek gives null at the end.
    /// </summary>
    internal sealed class ListQueue<T> : IQueue<T> where T : class
    {
        private readonly Queue<T> m_items;

        public ListQueue(IEnumerable<T> items)
        {
            m_items = new Queue<T>(items);
        }

        public int Count => m_items.Count;

        public T Peek() => m_items.Count > 0 ? m_items.Peek() : null;

        public void Pop() => m_items.Dequeue();

        public T Dequeue() => m_items.Count > 0 ? m_items.Dequeue() : null;
    }
}
