using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// The discontinued (or alternative) series of a document and the names whose warnings are suppressed.
	/// </summary>
	/// <param name="DiscontinuedSeries">The series as (name, identifier) pairs.</param>
	/// <param name="Suppressed">Names whose warnings are suppressed.</param>
	public sealed record DiscontinuedInformation(IReadOnlyCollection<(string id, string isin)> DiscontinuedSeries,
	                                             IReadOnlyCollection<string> Suppressed);
}
