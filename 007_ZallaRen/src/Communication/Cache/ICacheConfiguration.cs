namespace ZallaRen.Communication.Cache
{
	/// <summary>
	/// Common Cache configuration.
	/// </summary>
	public interface IInMemoryCacheConfiguration
	{
		/// <summary>
		/// Maximum number of items to keep in cache.
		/// </summary>
		int MaxCacheItems { get; }

		/// <summary>
		/// Whether the items added to cache should be retained in memory or if they can be freed by GC, if only a weak reference exists (we store them in their own container).
		/// </summary>
		bool RetainWeakReferences { get; }

		/// <summary>
		/// Maximum minutes items should be retained in cache.
		/// </summary>
		int MaxCacheMinutes { get; }
	}

	/// <summary>
	/// Disk Cache configuration.
	/// </summary>
	public interface IOnDiskCacheConfiguration
	{
		/// <summary>
		/// Maximum size in byes for disk cache.
		/// </summary>
		int MaxCacheSize { get; }

		/// <summary>
		/// Base directory of the for the cache.
		/// </summary>
		string BaseDirectory { get; }
	}
}
