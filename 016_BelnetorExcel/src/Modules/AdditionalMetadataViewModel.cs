using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.WpfClient.Modules.AdditionalMetadataSelector;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;
using MetadataInclusion = ZallaRen.Analytics.ExcelEmbeddedDataStore.MetadataInclusion;

namespace Belnetor.Excel.Modules
{
    /// <summary>
    /// The metadata attributes that a data set or document output writes besides the values: every
    /// attribute that the included series carry, those the user added before, and those the
    /// definition includes, each with whether it is included. A new definition starts with the
    /// attributes included by default.
    /// </summary>
    public sealed class AdditionalMetadataViewModel : ViewModelBase
    {
        private readonly IAdditionalMetadataSettings m_settings;
        private IAdditionalMetadataStoreDefinition m_definition;
        private IIncludedMetaProvider m_provider;

        public AdditionalMetadataViewModel(IAdditionalMetadataSettings settings)
        {
            m_settings = settings;
        }

        public ObservableCollection<AdditionalMetadataItem> Attributes { get; } = new ObservableCollection<AdditionalMetadataItem>();

        public void Initialize(IAdditionalMetadataStoreDefinition definition, bool isCreate, IIncludedMetaProvider provider)
        {
            m_definition = definition ?? throw new ArgumentNullException(nameof(definition));
            m_provider = provider;

            if (isCreate && m_definition.MetaInclusions.Count == 0)
            {
                foreach (var id in m_settings.DefaultIncludedAttributes)
                {
                    m_definition.MetaInclusions.Add(new MetadataInclusion { Id = id });
                }
            }

            Refresh();
        }

        /// <summary>
        /// Lists the attributes again from the series now included.
        /// </summary>
        public void Refresh()
        {
            var included = new HashSet<string>(m_definition.MetaInclusions.Select(m => m.Id), StringComparer.OrdinalIgnoreCase);
            var names = (m_provider?.GetIncludedMeta() ?? Array.Empty<ZallaRen.Common.Entities.MetaAttributeCollection>())
                .Where(meta => meta != null)
                .SelectMany(meta => meta.Select(attribute => attribute.Key))
                .Concat(m_settings.AdditionalAttributes)
                .Concat(included)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(name => name, StringComparer.OrdinalIgnoreCase);

            Attributes.Clear();
            foreach (var name in names)
            {
                Attributes.Add(new AdditionalMetadataItem(name, included.Contains(name)));
            }
        }

        /// <summary>
        /// Adds an attribute that the included series don't carry (yet), included; it is offered
        /// again in later dialogs.
        /// </summary>
        public void AddAttribute(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || Attributes.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            Attributes.Add(new AdditionalMetadataItem(name, true));
            if (!m_settings.AdditionalAttributes.Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                m_settings.AdditionalAttributes.Add(name);
            }
        }

        /// <summary>
        /// Writes the included attributes into the definition, in the order shown.
        /// </summary>
        public void SaveState()
        {
            if (m_definition == null)
            {
                return;
            }

            m_definition.MetaInclusions.Clear();
            foreach (var item in Attributes.Where(a => a.IsIncluded))
            {
                m_definition.MetaInclusions.Add(new MetadataInclusion { Id = item.Name });
            }
        }
    }

    /// <summary>
    /// One metadata attribute of <see cref="AdditionalMetadataViewModel"/>.
    /// </summary>
    public sealed class AdditionalMetadataItem : ViewModelBase
    {
        private bool m_isIncluded;

        public AdditionalMetadataItem(string name, bool isIncluded)
        {
            Name = name;
            m_isIncluded = isIncluded;
        }

        public string Name { get; }

        public bool IsIncluded
        {
            get => m_isIncluded;
            set
            {
                if (m_isIncluded != value)
                {
                    m_isIncluded = value;
                    OnPropertyChanged(nameof(IsIncluded));
                }
            }
        }
    }
}
