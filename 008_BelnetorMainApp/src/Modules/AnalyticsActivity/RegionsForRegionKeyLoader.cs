/*
 * Fetches the regions for a region key as JSON through the web connector. Each entry becomes a
 * RegionItem whose list is wrapped in a RegionKey, so results compare by list contents.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed class RegionsForRegionKeyLoader
{
	/// <summary>
	/// Maps snake_case JSON names such as series_code onto the record's properties, ignoring case.
	/// </summary>
	private static readonly JsonSerializerOptions JsonOptions =
		new()
		{
			PropertyNameCaseInsensitive = true,
			PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower
		};

	private record InternalRegionItem(List<string> Region, string SeriesCode);

	private readonly IWebConnector m_connector;

	public RegionsForRegionKeyLoader(IWebConnector connector)
	{
		m_connector = connector;
	}

	public async Task<RegionItem[]> Load(string regionKeyAvi)
	{
		// ConfigureAwait(false) lets the mapping run off the caller's context; nothing after it
		// touches the UI.
		var regionItems = await m_connector.DownloadJsonAsync<InternalRegionItem[]>(
										 $"GetRegionsForRegionKey?avi={regionKeyAvi}",
											new JsonRequestData
											{
												Options = JsonOptions
											})
								 .ConfigureAwait(false);
		return regionItems.Select(r => new RegionItem(new RegionKey(r.Region), r.SeriesCode)).ToArray();
	}
}
