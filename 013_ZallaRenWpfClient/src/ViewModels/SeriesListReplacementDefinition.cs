using System.Collections.Generic;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// What <see cref="IManuscriptViewModel.StoreMatchedSeriesInDocument"/> replaces: the series
	/// codes of <see cref="CodeReplacementMap"/> (old code to new code), optionally only in the
	/// channels named, and the matched series with the region key each takes (none: unchanged),
	/// which the caller adds to <see cref="Replacements"/>.
	/// </summary>
	public sealed class SeriesListReplacementDefinition
	{
		public SeriesListReplacementDefinition(IReadOnlyDictionary<string, string> codeReplacementMap)
		{
			CodeReplacementMap = codeReplacementMap;
		}

		public SeriesListReplacementDefinition(string transactionDescription, IReadOnlyDictionary<string, string> codeReplacementMap, IReadOnlyCollection<string>? channelsIds, bool createDuplicatesOfReplacements)
			: this(codeReplacementMap)
		{
			TransactionDescription = transactionDescription;
			ChannelsIds = channelsIds;
			CreateDuplicatesOfReplacements = createDuplicatesOfReplacements;
		}

		public string? TransactionDescription { get; }

		public IReadOnlyDictionary<string, string> CodeReplacementMap { get; }

		/// <summary>
		/// The channels to replace in; null for all.
		/// </summary>
		public IReadOnlyCollection<string>? ChannelsIds { get; }

		public bool CreateDuplicatesOfReplacements { get; }

		/// <summary>
		/// The matched series (by the name they get) with the region key each is changed to, or
		/// null for a series that stays as it is.
		/// </summary>
		public List<(string Name, string? RegionKey)> Replacements { get; } = new();
	}
}
