namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// An item whose id is the whole request, sent as it stands; used for calls that change data
    /// on the server as well as for plain downloads.
    /// </summary>
    public class UploadAndDownloadItemInformation : DownloadItemInformation
    {
        public UploadAndDownloadItemInformation(string id, string cachePolicyName, bool avoidCache, WebRequestContext requestContext = null)
            : base(id, avoidCache, cachePolicyName, requestContext)
        {
        }

        /// <summary>
        /// An item asked for only if it changed after the given time (none: always).
        /// </summary>
        public UploadAndDownloadItemInformation(string id, string cachePolicyName, System.DateTime? conditionalTime)
            : base(id, false, cachePolicyName, null)
        {
            ConditionalTime = conditionalTime;
        }
    }
}
