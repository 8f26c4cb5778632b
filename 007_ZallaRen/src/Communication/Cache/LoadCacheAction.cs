namespace ZallaRen.Communication.Cache
{
	/// <summary>
	/// The action to take when loading a cached file - ordered by severity
	/// </summary>
	public enum LoadCacheAction
	{
		/// <summary>
		/// Use the cached item if it is not expired, if it is expired report 
		/// it as not found
		/// </summary>
		OnlyIfNotExpired,

		/// <summary>
		/// Use the item if the server has reported that we already have the
		/// latest version downloaded
		/// </summary>
		AsNotModified,

		/// <summary>
		/// Return the cached item even if it is stale. Useful when the system
		/// is not online
		/// </summary>
		AsStaleIfExpired,

		/// <summary>
		/// Indicates that the download failed and the connector wants a cache entry
		/// even though it has expired. Useful when the server is not available
		/// </summary>
		DownloadFailed
	}
}
