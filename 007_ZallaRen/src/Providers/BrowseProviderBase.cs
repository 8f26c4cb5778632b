using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Providers
{
    /// <summary>
    /// A series provider whose series can also be browsed as trees and searched. The trees come
    /// from LoadTreeOverride and the search from SearchOverride; a provider that has no search
    /// finds nothing. Unless a provider says otherwise, its data is read only, with no search
    /// filters, no browse context, no manual refresh and no cache of its own to clear.
    /// </summary>
    public abstract class BrowseProviderBase : SeriesProviderBase, IBrowseProvider
    {
        protected BrowseProviderBase(ILogger logger)
            : base(logger)
        {
        }

        public string Description => Descriptor.Description;

        public virtual bool SupportsSearchFiltering => false;

        public virtual bool SupportsBrowseContext => false;

        public virtual bool AllowManualRefresh => false;

        public virtual Task<bool> IsReadOnly() => Task.FromResult(true);

        public virtual Task ClearCache() => Task.CompletedTask;

        public Task<INavigationTree> LoadTree(string name, CachePreference cachePreference) =>
            LoadTree(name, cachePreference, null!, CancellationToken.None);

        public Task<INavigationTree> LoadTree(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            ArgumentNullException.ThrowIfNull(name);
            Logger.LogDebug($"Loading tree '{name}' of provider '{Descriptor?.Prefix}'");
            return LoadTreeOverride(name, cachePreference, requestContext, cancellationToken);
        }

        public Task<IReadOnlyCollection<IEntity>> Search(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken) =>
            SearchOverride(context, query, searchFilter, cancellationToken);

        protected abstract Task<INavigationTree> LoadTreeOverride(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

        protected virtual Task<IReadOnlyCollection<IEntity>> SearchOverride(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken) =>
            Task.FromResult<IReadOnlyCollection<IEntity>>(Array.Empty<IEntity>());
    }
}
