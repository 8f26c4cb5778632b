using System;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// What one logical request carries to the server: a trace id that the server logs with every
    /// call made for it, so the calls of one user action can be followed.
    /// </summary>
    public sealed class WebRequestContext
    {
        private const string TraceIdParameter = "traceId";

        public WebRequestContext()
            : this(Guid.NewGuid().ToString("N"))
        {
        }

        private WebRequestContext(string traceId)
        {
            TraceId = traceId;
        }

        public string TraceId { get; }

        /// <summary>
        /// The trace id as a whole query: "?traceId=...".
        /// </summary>
        public string CreateRequestTraceIdQuery() => "?" + TraceIdParameter + "=" + Uri.EscapeDataString(TraceId);

        /// <summary>
        /// The trace id as a further query parameter: "&amp;traceId=...".
        /// </summary>
        public string CreateRequestTraceIdQueryParam() => "&" + TraceIdParameter + "=" + Uri.EscapeDataString(TraceId);

        /// <summary>
        /// The context of requests sent together in one call: either one when the other is null,
        /// else the first, so the call is traced under the request that started it.
        /// </summary>
        public static WebRequestContext Merge(WebRequestContext first, WebRequestContext second) => first ?? second;

        public override string ToString() => TraceId;
    }
}
