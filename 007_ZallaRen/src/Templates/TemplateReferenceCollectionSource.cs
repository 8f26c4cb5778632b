/*
 * Loads the inventory's templates through the loader and keeps the resulting task in m_references,
 * which every read of TemplateReferencesAsync shares. When the container supplies a reset manager,
 * its ReloadConfiguration event swaps in a new lazy load. GetTemplateByName awaits that list and
 * finds a template by name; when names are given, it loads those entities from the catalog and
 * keeps the ones the template applies to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.Common;

namespace ZallaRen.Templates
{
    /// <summary>
    /// The templates of the inventory, loaded once and again after the configuration is reloaded,
    /// and looked up by name together with the entities that the template applies to.
    /// </summary>
    public sealed class TemplateReferenceCollectionSource : ITemplateReferenceCollectionSource
    {
        private readonly ITemplateInventoryLoader m_loader;
        private readonly IEntityCatalog m_entityCatalog;
        /// <summary>
        /// Replaced as a whole by Reset, never changed in place, so a caller already holding the
        /// old task keeps its result while later reads get the new load.
        /// </summary>
        private LazyTask<IReadOnlyCollection<TemplateReference>> m_references;
        private IResetManager? m_resetManager;

        public TemplateReferenceCollectionSource(ITemplateInventoryLoader loader, IEntityCatalog entityCatalog)
        {
            m_loader = loader;
            m_entityCatalog = entityCatalog;
            m_references = LazyTask.Create(m_loader.Load);
        }

        /// <summary>
        /// Unity sets this only when IResetManager is registered. The setter detaches Reset from
        /// the previous manager first, so swapping or clearing the manager leaves at most one
        /// subscription.
        /// </summary>
        [OptionalDependency]
        public IResetManager? ResetManager
        {
            get => m_resetManager;
            set
            {
                if (m_resetManager != null)
                {
                    m_resetManager.ReloadConfiguration -= Reset;
                }

                m_resetManager = value;
                if (m_resetManager != null)
                {
                    m_resetManager.ReloadConfiguration += Reset;
                }
            }
        }

        public Task<IReadOnlyCollection<TemplateReference>> TemplateReferencesAsync => m_references.Value;

        public async Task<TemplateResult> GetTemplateByName(string templateName, IEnumerable<string> primaryNames = null!)
        {
            // Names compare ignoring case; if two templates share a name, the first in the loaded
            // order wins.
            var reference = (await TemplateReferencesAsync.ConfigureAwait(false))
                .FirstOrDefault(r => string.Equals(r.Definition.Name, templateName, StringComparison.OrdinalIgnoreCase));
            // An unknown name gives a null Reference, and a null primaryNames skips the catalog;
            // both return no entities.
            if (reference == null || primaryNames == null)
            {
                return new TemplateResult(reference, Array.Empty<Common.Entities.IEntity>());
            }

            var entities = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(primaryNames.Select(n => new ItemRequest(n)), CalculationContext.RootInstance, CancellationToken.None)).ConfigureAwait(false);
            // Entities that failed to download, or whose meta attributes the matcher rejects, are
            // dropped, and request order is kept: for names A, B, C where B failed, the result is
            // A and C if both match.
            return new TemplateResult(reference, entities
                .Where(e => e.DownloadError == null && reference.Definition.Matcher.DoMetaAttributesMatch(e.Data.MetaAttributes))
                .Select(e => e.Data)
                .ToList());
        }

        private void Reset(object? sender, EventArgs e) => m_references = LazyTask.Create(m_loader.Load);
    }
}
