using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// The result of the discontinued series dialog.
	/// </summary>
	/// <param name="Kind">Kind of the replacement the dialog was shown for.</param>
	/// <param name="Replacements">Key = series to replace, Value = the replacement series.</param>
	/// <param name="Additions">Key = replaced series, Value = series added beside it.</param>
	/// <param name="HideAllWarnings">When true the warnings for these series are suppressed.</param>
	public sealed record DiscontinuationEntityResult(ReplacementKind Kind,
	                                                 IReadOnlyDictionary<string, string> Replacements,
	                                                 IReadOnlyDictionary<string, IReadOnlyCollection<string>> Additions,
	                                                 bool HideAllWarnings);
}
