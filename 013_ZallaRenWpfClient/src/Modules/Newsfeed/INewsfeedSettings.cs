/*
 * Newsfeed settings are loaded asynchronously and expose IsLoaded plus an on/off flag for each
 * filter name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.Newsfeed
{
	public interface INewsfeedSettings
	{
		Task Load();

		bool IsLoaded { get; }

		IDictionary<string, bool> NewsFilterStatus { get; }
	}
}
