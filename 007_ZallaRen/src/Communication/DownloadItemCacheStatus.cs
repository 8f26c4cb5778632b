namespace ZallaRen.Communication
{
	/// <summary>
	/// The cache status of a file that has been downloaded
	/// </summary>
	public enum DownloadItemCacheStatus { 
        /// <summary>
        /// It is unknown how this item was obtained.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// This is a fresh dataset from the server or has been indicated as modified by the server.
        /// </summary>
        FromServer = 1,

        /// <summary>
        /// This is a cached dataset while it is still under its cache lifetime.
        /// </summary>
        FromCache = 2,

        /// <summary>
        /// This is a cached dataset whose cache lifetime has expired. It may be returned when a refresh from the server wasn't possible at the point of the request.
        /// </summary>
        FromCacheButStale = 3,
        
		/// <summary>
		/// Used when return data from cache is still relevant as data is not-modified
		/// </summary>
		NotModified = 4,

        /// <summary>
        /// Not found in any cache: loaded by the provider itself (a file, a macro, a calculation).
        /// </summary>
        Miss = 5,

        /// <summary>
        /// The provider's own cache did not hold it, so the provider made it.
        /// </summary>
        CacheMissInProvider = 6,

        /// <summary>
        /// Made for this request only and never cached.
        /// </summary>
        NoCaching = 7,

        /// <summary>
        /// Sent to the server and stored there.
        /// </summary>
        Updated = 8,

        /// <summary>
        /// The names that the providers use for Unknown and FromServer.
        /// </summary>
        None = Unknown,
        Download = FromServer,
        Downloaded = FromServer
	}
}
