/*
 * Holds the two region lists as lazily started, shared tasks. The full list comes from the
 * "Region" attribute's values sorted by description, and the curated list comes from the in-house
 * attribute value provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Modules.SeriesEditor;

namespace ZallaRen.Utilities
{
    public sealed class CuratedRegionsSource
    {
        private readonly IDictionaryAttributeCollectionSource m_attributes;
        private readonly IInHouseAttributeValueProvider m_inHouseAttributeValueProvider;

        public CuratedRegionsSource(
            IDictionaryAttributeCollectionSource attributes,
            IInHouseAttributeValueProvider inHouseAttributeValueProvider)
        {
            m_attributes = attributes;
            m_inHouseAttributeValueProvider = inHouseAttributeValueProvider;

            // With thread-safe Lazy, each loader runs at most once, on the first access to Value,
            // and every caller gets the same task, including a faulted one.
            AllRegions = new Lazy<Task<List<AttributeValueViewModel>>>(LoadAllRegions, true);
            CuratedRegions = new Lazy<Task<IReadOnlyList<AttributeValueViewModel>>>(LoadCuratedRegions, true);
        }

        public async Task<List<AttributeValueViewModel>> LoadAllRegions()
        {
            var results = (await m_attributes.AttributeCollectionAsync.ConfigureAwait(false))["Region"].GetValueList().OrderBy(r => r.Description);
            // Each attribute value becomes a view model with its description as the text and its
            // value as the key.
            var regions = results.Select(r => new AttributeValueViewModel(r.Description, r.Value)).ToList();
            return regions;
        }

        public Task<IReadOnlyList<AttributeValueViewModel>> LoadCuratedRegions()
        {
            return m_inHouseAttributeValueProvider.GetSortedValues("Region", false);
        }

        public Lazy<Task<List<AttributeValueViewModel>>> AllRegions { get; }
        public Lazy<Task<IReadOnlyList<AttributeValueViewModel>>> CuratedRegions { get; }
    }
}
