using System.ServiceModel.Syndication;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.Newsfeed
{
	/// <summary>
	/// The flag in the result tells whether the feed came from a cache rather than a fresh
	/// download.
	/// </summary>
	public interface INewsfeedDownloader
	{
		/// <summary>
		/// Downloads the feed.
		/// </summary>
		/// <param name="feedName">Name of the feed.</param>
		/// <returns>The syndicated feed.</returns>
		Task<(SyndicationFeed feed, bool isCache)> DownloadFeed(string feedName);
	}
}
