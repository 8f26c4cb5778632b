/*
 * Builds the action commands offered for a selection of series. It reads the "PrimName" value from
 * each metadata collection and keeps only names that Identifier treats as in-house. It then asks
 * IsEditable about the first kept name only. If that name is editable, it offers an edit command
 * when exactly one name was collected, and a delete command carrying every collected name. Both
 * commands are resolved from the Unity container and initialized with the names before being
 * returned.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Providers;
using Unity;

namespace Belnetor.MainApp.Modules.MySeriesActivity.Actions
{
    public sealed class ActionSource : IActionSource
    {
        private readonly ISeriesProviderManager m_seriesProviderManager;
        private readonly IUnityContainer m_container;

        public ActionSource(IUnityContainer container, ISeriesProviderManager seriesProviderManager)
        {
            m_container = container;
            m_seriesProviderManager = seriesProviderManager;
        }

        async Task<IEnumerable<IActionCommand>> IActionSource.FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext context, CancellationToken cancellationToken)
        {
            var identifiers = new List<string>();
            foreach (var metaCollection in metaCollections)
            {
                if (metaCollection.TryGetFirstValue("PrimName", out string? primaryName) && Identifier.IsInHouse(primaryName!))
                {
                    identifiers.Add(primaryName!);
                }
            }

            var actions = new List<IActionCommand>();
            if (identifiers.Count > 0)
            {
                // Editability is decided from the first name alone, while the delete command below
                // still receives the whole list. With names from two providers, only the first
                // provider is checked.
                if (await IsEditable(identifiers[0]).ConfigureAwait(false))
                {
                    if (identifiers.Count == 1)
                    {
                        // Initialize returns the command itself, so resolving and configuring it
                        // fit in one expression.
                        actions.Add(m_container.Resolve<EditInHouseSeriesActionCommand>().Initialize(identifiers[0]));
                    }
                    actions.Add(m_container.Resolve<DeleteInHouseSeriesActionCommand>().Initialize(identifiers));
                }
            }

            return actions;
        }

        /// <summary>
        /// The result is false when the name is empty or not in-house, when its prefix maps to no
        /// provider, or when no editor view model is registered under that provider's name. A
        /// provider that does not implement IEditSeriesProvider counts as editable; otherwise its
        /// SupportsEditing answer is awaited.
        /// </summary>
        private async Task<bool> IsEditable(string primaryName)
        {
            if (string.IsNullOrEmpty(primaryName) || !Identifier.IsInHouse(primaryName))
                return false;

            Identifier.ParsePrefix(primaryName, out var prefix, out _);
            if (!m_seriesProviderManager.TryGetSeriesProvider(prefix, out var provider))
                return false;

            if (!m_container.IsRegistered<ISeriesProviderEditorViewModel>(provider!.Descriptor.ProviderName))
                return false;

            return provider is not IEditSeriesProvider editSeriesProvider || await editSeriesProvider.SupportsEditing().ConfigureAwait(false);
        }

        IActionCommand IActionSource.GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return null!;
        }

        IActionCommand IActionSource.GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            return null!;
        }
    }
}
