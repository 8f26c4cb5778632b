/*
 * Builds Uris from a fixed base Uri by laying name/value pairs over its original query. Each call
 * parses the saved base query afresh, so parameters from earlier calls never carry over. A name
 * that is already present has its value replaced, not repeated. The shared UriBuilder is locked
 * while its query is set and the Uri is read, so concurrent calls cannot mix their queries.
 */
using System;
using System.Web;

namespace ZallaRen.Common.Utilities
{
    public class BelnetorUriBuilder
    {
        public BelnetorUriBuilder(Uri uri)
        {
            m_uriBuilder = new UriBuilder(uri);
            m_baseQuery = m_uriBuilder.Query;
        }

        public BelnetorUriBuilder(string uri)
            : this(new Uri(uri))
        {
        }

        public Uri BuildFromQuery(params (string name, string value)[] queryParams)
        {
            var query = HttpUtility.ParseQueryString(m_baseQuery);
            foreach (var (name, value) in queryParams)
            {
                query[name] = value;
            }

            var queryString = query.ToString();

            lock (m_lock)
            {
                m_uriBuilder.Query = queryString;
                return m_uriBuilder.Uri;
            }
        }

        private readonly UriBuilder m_uriBuilder;

        private readonly string m_baseQuery;

        private readonly object m_lock = new object();
    }
}
