using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Cache
{
    /// <summary>
    /// The cache policies that the server hands out ("CachePolicies", fetched once after sign-in).
    /// A name finds its own policy, else that of its longest dotted prefix ("entity.TimeSeries",
    /// then "entity"), else the default one; until the server has answered, or when it cannot,
    /// every name gets the default policy.
    /// </summary>
    public sealed class CachePolicyManager : ICachePolicyManager
    {
        public const string DefaultPolicyName = "default";

        private readonly IWebConnector m_webConnector;
        private readonly ILogger m_logger;
        private readonly object m_lock = new object();
        private Task<Dictionary<string, CachePolicy>> m_policies;

        public CachePolicyManager(IWebConnector webConnector, ILogger logger)
        {
            m_webConnector = webConnector;
            m_logger = logger;
        }

        public CachePolicy FindCachePolicy(string cachePolicyName)
        {
            return Task.Run(() => FindCachePolicyAsync(cachePolicyName)).GetAwaiter().GetResult();
        }

        public async Task<CachePolicy> FindCachePolicyAsync(string cachePolicyName)
        {
            Dictionary<string, CachePolicy> policies;
            lock (m_lock)
            {
                m_policies ??= LoadPolicies();
            }
            policies = await m_policies.ConfigureAwait(false);

            for (string name = cachePolicyName ?? string.Empty; name.Length > 0; name = name.Substring(0, Math.Max(0, name.LastIndexOf('.'))))
            {
                if (policies.TryGetValue(name, out var policy))
                {
                    return policy;
                }
            }
            return policies.TryGetValue(DefaultPolicyName, out var fallback) ? fallback : new CachePolicy(DefaultPolicyName, 0);
        }

        private async Task<Dictionary<string, CachePolicy>> LoadPolicies()
        {
            try
            {
                var policies = await m_webConnector.DownloadJsonAsync<CachePolicy[]>("CachePolicies").ConfigureAwait(false);
                return policies.ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                m_logger.LogError(e, "The cache policies could not be loaded; nothing is cached as fresh");
                lock (m_lock)
                {
                    // Asked again on the next lookup.
                    m_policies = null;
                }
                return new Dictionary<string, CachePolicy>();
            }
        }
    }
}
