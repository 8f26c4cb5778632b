/*
 * Fetches the regions that belong to one region key from a web endpoint and turns each returned
 * JSON entry into a RegionItem, pairing a RegionKey built from the entry's region list with its
 * series code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed class RegionsForRegionKeyLoader
{
    private readonly IWebConnector m_connector;

    public RegionsForRegionKeyLoader(IWebConnector connector)
    {
        m_connector = connector;
    }

    public async Task<RegionItem[]> Load(string regionKeyAvi)
    {
        var result = await m_connector.DownloadJsonAsync<InternalRegionItem[]>(
                $"GetRegionsForRegionKey?avi={regionKeyAvi}",
                new JsonRequestData { Options = JsonOptions })
            .ConfigureAwait(false);

        return result.Select(r => new RegionItem(new RegionKey(r.Region),
            r.SeriesCode))
            .ToArray();
    }


    /// <summary>
    /// Snake-case lower naming maps SeriesCode to the JSON name series_code, and case-insensitive
    /// matching still binds keys that arrive with different casing.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNameCaseInsensitive = true, PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower
    };

    private record InternalRegionItem(List<string> Region, string SeriesCode);
}
