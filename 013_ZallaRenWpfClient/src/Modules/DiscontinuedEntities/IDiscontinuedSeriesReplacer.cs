using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// Interface for document holding a DocumentFbe.
	/// </summary>
	public interface IDiscontinuedSeriesReplacer
	{
		/// <summary>
		/// Gets information about this document discontinuation.
		/// </summary>
		/// <param name="kind">Kind of the replacement being executed.</param>
		/// <returns>Information about discontinuation. Can be null.</returns>
		DiscontinuedInformation GetDiscontinuedInformation(ReplacementKind kind);

		/// <summary>
		/// Replaces discontinued series with those provided.
		/// </summary>
		/// <param name="result">Result of the user selection.</param>
		/// <returns>Awaitable operation.</returns>
		Task Replace(DiscontinuationEntityResult result);
	}
}
