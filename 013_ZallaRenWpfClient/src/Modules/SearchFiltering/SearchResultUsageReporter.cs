using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.EntityList;
using ZallaRen.UsageStatistics;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// Reports the use of search results as usage counters: per used entity, the screen and the source
	/// of the search, whether the list was in the server's order, and the entity's place in the full
	/// result (its row among the rows of all groups, from 1; 0 when it is not in the result).
	/// </summary>
	public sealed class SearchResultUsageReporter : ISearchResultUsageReporter
	{
		private readonly IUsageCounter m_usageCounter;
		private IReadOnlyList<EntityGroupViewModel> m_fullResult = [];

		public SearchResultUsageReporter(IUsageCounter usageCounter)
		{
			m_usageCounter = usageCounter;
			IsSortedByServer = true;
		}

		public SearchResultSource SearchResultSource { get; set; }

		public string? SearchLocationContext { get; set; }

		public bool IsSortedByServer { get; set; }

		public void SetFullSearchResult(IReadOnlyList<EntityGroupViewModel> models) => m_fullResult = models;

		public void ReportUse(IEnumerable<IEntityIdentifier> entities)
		{
			var rows = Flatten(m_fullResult).Where(m => m.Entity.PrimaryName != null).Select(m => m.Entity.PrimaryName).ToList();
			foreach (var entity in entities)
			{
				var position = rows.IndexOf(entity.PrimaryName) + 1;
				m_usageCounter.Increment("SearchResult.Use." + (SearchLocationContext ?? "Unknown") + "." + SearchResultSource + "."
					+ (IsSortedByServer ? "ServerOrder" : "UserOrder") + "." + position);
			}
		}

		private static IEnumerable<EntityGroupViewModel> Flatten(IEnumerable<EntityGroupViewModel> models) =>
			models.SelectMany(m => new[] { m }.Concat(Flatten(m.Items)));
	}
}
