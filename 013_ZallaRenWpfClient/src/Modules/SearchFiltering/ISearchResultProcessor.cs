using System.Threading;
using System.Threading.Tasks;
using ZallaRen.EntityList;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// Turns the entities of a search into the grouped, titled rows of a search result, with the
	/// search's suggestions; the second form also records the title calls in a capture.
	/// </summary>
	public interface ISearchResultProcessor
	{
		Task<SearchResultProcessingResult> ProcessAsync(ResolveEntityListResult result, SearchResultSource? searchResultSource,
			SearchResultProcessingOptions options, CancellationToken cancellationToken);

		Task<SearchResultProcessingResult> ProcessAsync(ResolveEntityListResult result, SearchResultSource? searchResultSource,
			SearchResultProcessingOptions options, SearchResultCaptureBuilder capture, CancellationToken cancellationToken);
	}
}
