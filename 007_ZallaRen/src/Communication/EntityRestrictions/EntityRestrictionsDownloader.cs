using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.EntityRestrictions
{
    /// <summary>
    /// Asks the server for the terms of use of entities (GetEntityRestrictions?ids=a;b, with
    /// universal=1 when the rules that hold for every entity are to be checked too).
    /// </summary>
    public sealed class EntityRestrictionsDownloader : IEntityRestrictionsDownloader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;

        public EntityRestrictionsDownloader(IDownloadAndDeserialize downloadAndDeserialize)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
        }

        public async Task<EntityRestrictionsCollection> GetEntityRestrictionsCollectionAsync(IEnumerable<string> names, bool checkUniversalRules)
        {
            var path = "GetEntityRestrictions?ids=" + string.Join(";", names.Select(Uri.EscapeDataString)) + (checkUniversalRules ? "&universal=1" : string.Empty);
            var result = await m_downloadAndDeserialize.Download<EntityRestrictionsCollection>(path, null, null, null, WellKnownCachePolicyNames.Config,
                CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
            return result.Result("Failed to load the terms of use.");
        }
    }
}
