using System;
using System.Linq;

namespace ZallaRen.Communication.Cache
{
	/// <summary>
	/// Defines the Cache Policy names that are stored in the (Realm) database.
	/// </summary>
	public static class WellKnownCachePolicyNames
	{
		/// <summary>
		/// The cache policy for Time Series datasets
		/// </summary>
		public const string TimeSeries = "entity.TimeSeries";

		/// <summary>
		/// The cache policy for SharedInfo datasets
		/// </summary>
		public const string SharedInfo = "entity.SharedInfo";

		// --- Full entities

		/// <summary>
		/// The cache policy for using a single name in an Entity query.
		/// </summary>
		public const string Entity = "entity";

		/// <summary>
		/// The cache policy for Entity queries.
		/// </summary>
		public const string EntityPrefix = "entity.";

		/// <summary>
		/// The cache policy for Feed datasets
		/// </summary>
		public const string Feed = "feed";

		/// <summary>
		/// The cache policy for Index Search datasets
		/// </summary>
		public const string IndexSearch = "search";

		/// <summary>
		/// The cache policy for Configuration. It is used by 
		/// the Trees and SettingsManager.
		/// </summary>
		public const string Config = "config.general";

        /// <summary>
        /// Cache policy for integration configuration. All config.* names share the "config."
        /// prefix with Config.
        /// </summary>
        public const string ConfigIntegration = "config.integration";

		/// <summary>
		/// Just refers to all saved user settings from IUserSettings DownloadServices xml file available 
		/// download service. 
		/// </summary>
		public const string Settings = "settings";

        /// <summary>
        /// Cache policy for configuration dictionary downloads.
        /// </summary>
        public const string ConfigDictionary = "config.dictionary";

        /// <summary>
        /// Cache policy for repository configuration downloads.
        /// </summary>
        public const string ConfigRepository = "config.repository";

		// --- RemoteFiles
		public const string FileReport = "file.report";
		/// <summary>
		/// The remote file policies share the "file." prefix, so an expiry matched on that prefix
		/// covers all of them.
		/// </summary>
		public const string FileContent = "file.remotefile";
		/// <summary>
		/// Policy for remote file listings.
		/// </summary>
		public const string FileListing = "file.remotefilelisting";
		/// <summary>
		/// Policy for remote file searches.
		/// </summary>
		public const string FileSearch = "file.remotefilesearch";
		/// <summary>
		/// Policy for remote file actions.
		/// </summary>
		public const string FileAction = "file.remotefileaction";
		/// <summary>
		/// Policy for file metadata.
		/// </summary>
		public const string FileMetadata = "file.metadata";

        // --- User Specific
        public const string WatchlistListing = "watchlist.listing";

        // --- News feed
        public const string NewsFeed = "news.feed";

        // --- News image
        public const string NewsImage = "news.image";

        // --- Publications
        public const string WebpublishListing = "webpublish.listing";
        /// <summary>
        /// Details of a publication are cached under a policy separate from the listing, so the two
        /// can expire independently.
        /// </summary>
        public const string WebpublishDetails = "webpublish.details";
	}
}
