using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// What a request sends besides its path: the method, the body, the content type it accepts
    /// back, the time of the copy the caller holds and the request context it is traced under.
    /// </summary>
    public class RequestData
    {
        public RequestData(string acceptedContentType, object postData = null, WebRequestContext requestContext = null)
        {
            AcceptedContentType = acceptedContentType;
            PostData = postData;
            RequestContext = requestContext;
        }

        public string AcceptedContentType { get; init; }

        /// <summary>
        /// Null for a GET; else the body: a string, bytes, an XNode or, for JSON, any object.
        /// </summary>
        public object PostData { get; init; }

        public string PostContentType { get; init; }

        public DateTime? LastModified { get; init; }

        public WebRequestContext RequestContext { get; init; }

        public HttpMethod Method => PostData == null ? HttpMethod.Get : HttpMethod.Post;

        /// <summary>
        /// The body as sent; null for a GET.
        /// </summary>
        public virtual HttpContent CreateContent()
        {
            switch (PostData)
            {
                case null:
                    return null;
                case byte[] bytes:
                    return new ByteArrayContent(bytes) { Headers = { { "Content-Type", PostContentType ?? "application/octet-stream" } } };
                case XNode node:
                    return new StringContent(node.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, PostContentType ?? "text/xml");
                default:
                    return new StringContent(PostData.ToString(), Encoding.UTF8, PostContentType ?? "text/plain");
            }
        }
    }

    /// <summary>
    /// A request answered with JSON; a posted value is written with the options too.
    /// </summary>
    public class JsonRequestData : RequestData
    {
        public const string MimeType = "application/json";

        public JsonRequestData(JsonSerializerOptions options = null, WebRequestContext requestContext = null, object postData = null)
            : base(MimeType, postData, requestContext)
        {
            Options = options;
        }

        public JsonSerializerOptions Options { get; init; }

        public static JsonRequestData Get() => new JsonRequestData();

        public static JsonRequestData Get(WebRequestContext requestContext) => new JsonRequestData(requestContext: requestContext);

        public static JsonRequestData Get(JsonSerializerOptions options, WebRequestContext requestContext) => new JsonRequestData(options, requestContext);

        public static JsonRequestData Post(object value, JsonSerializerOptions options, WebRequestContext requestContext = null) => new JsonRequestData(options, requestContext, value);

        public override HttpContent CreateContent()
        {
            if (PostData == null || PostData is string || PostData is byte[])
            {
                return base.CreateContent();
            }

            return new StringContent(JsonSerializer.Serialize(PostData, PostData.GetType(), Options ?? JsonSerializerOptions.Web), Encoding.UTF8, MimeType);
        }
    }

    /// <summary>
    /// A request answered with XML.
    /// </summary>
    public class XmlRequestData : RequestData
    {
        public const string MimeType = "text/xml";

        /// <summary>
        /// The content type of an installer package, which the update server sends.
        /// </summary>
        public const string MsiMimeType = "application/x-msi";

        public XmlRequestData(string acceptedContentType = MimeType, object postData = null, WebRequestContext requestContext = null)
            : base(acceptedContentType, postData, requestContext)
        {
        }

        public static XmlRequestData Get() => new XmlRequestData();

        public static XmlRequestData Get(WebRequestContext requestContext) => new XmlRequestData(requestContext: requestContext);

        public static XmlRequestData GetXMsi() => new XmlRequestData(MsiMimeType);

        public static XmlRequestData Post(object postData, WebRequestContext requestContext = null) => new XmlRequestData(MimeType, postData, requestContext);

        /// <summary>
        /// Posts the data and accepts plain text back.
        /// </summary>
        public static XmlRequestData PostAcceptPlain(object postData) => new XmlRequestData("text/plain", postData);
    }
}
