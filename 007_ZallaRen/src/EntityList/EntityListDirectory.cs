/*
 * Manages attribute-value search filters. It lists the attributes that can be filtered on, builds
 * filter models from an attribute name and values, and finds the filters that a set of entities
 * all match. Filters and filter groups are read from and written to the user's storage as XML.
 * Load and Save on an XContainer do the element work, and the Mri overloads wrap them with ReadXml
 * and WriteXml. Only DownloadException is turned into a failed DownloadResult; other errors
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// The search filters on attribute values (<see cref="AttributeValueListDataModel"/>): the
    /// attributes one can filter on (the searchable ones that the user sees), new filters, and
    /// filters and filter sets kept as XML files in the user's storage ("EntityList" with the
    /// attribute and its values; "SearchFilters" with one "SearchFilter" per filter).
    /// </summary>
    public sealed class EntityListDirectory : IEntityListDirectory
    {
        private const string EntityListElementName = "EntityList";
        private const string GroupElementName = "SearchFilters";
        private const string FilterElementName = "SearchFilter";

        private readonly IDictionaryAttributeCollectionSource m_attributes;
        private readonly IStorageRepository m_storage;

        public EntityListDirectory(IDictionaryAttributeCollectionSource attributes, IStorageRepository storage)
        {
            m_attributes = attributes;
            m_storage = storage;
        }

        public async Task<IReadOnlyCollection<(string name, string title)>> LoadAvailableTypes()
        {
            var attributes = await m_attributes.AttributeCollectionAsync.ConfigureAwait(false);
            // Each entry pairs the attribute id, used later as the filter's attribute name, with
            // its description as the title.
            return attributes.Where(a => a.IsSearchable && !a.IsHiddenFromUser).Select(a => (a.Id, a.Description)).ToList();
        }

        /// <summary>
        /// The given name is used as the attribute name, and the list starts empty.
        /// </summary>
        public Task<IEntityListDataModel> CreateNew(string listName) => CreateNew(listName, Array.Empty<string>());

        public async Task<IEntityListDataModel> CreateNew(string attributeName, IReadOnlyList<string> values)
        {
            var attributes = await m_attributes.AttributeCollectionAsync.ConfigureAwait(false);
            // A known attribute gives its definition, titled by its description or, failing that,
            // its name. An unknown one is titled by its name and has no definition.
            return attributes.TryGetValue(attributeName, out var definition)
                ? new AttributeValueListDataModel(attributeName, definition.Description ?? attributeName, values, definition)
                : new AttributeValueListDataModel(attributeName, attributeName, values);
        }

        public async Task<DownloadResult<IEntityListDataModel>> Load(Mri path)
        {
            try
            {
                // Parse errors and a missing EntityList element are not DownloadException, so they
                // propagate instead of becoming a failed result.
                return new DownloadResult<IEntityListDataModel>(await Load(await ReadXml(path).ConfigureAwait(false)).ConfigureAwait(false));
            }
            catch (DownloadException error)
            {
                return new DownloadResult<IEntityListDataModel>(error);
            }
        }

        public Task Save(IEntityListDataModel model, Mri path, Mri virtualPath)
        {
            var document = new XDocument();
            Save(model, document);
            return WriteXml(path, document);
        }

        public Task<IEntityListDataModel> Load(XContainer parent)
        {
            // The Name attribute holds the attribute name, and each Value element holds one value,
            // in order.
            var list = parent.Element(EntityListElementName) ?? throw new InvalidDataException("No search filter in the document");
            return CreateNew((string?)list.Attribute("Name") ?? string.Empty, list.Elements("Value").Select(v => v.Value).ToList());
        }

        public async Task<bool> IsReadOnly(Mri target, CancellationToken cancellationToken)
        {
            // A target that does not exist yet is not read-only, so it can be created.
            if (!await m_storage.Exists(target, cancellationToken).ConfigureAwait(false))
                return false;

            return (await m_storage.ReadFileItem(target, cancellationToken).ConfigureAwait(false)).IsReadOnly;
        }

        public void Save(IEntityListDataModel model, XContainer parent)
        {
            var list = new XElement(EntityListElementName);
            model.SaveToXml(list);
            parent.Add(list);
        }

        public Task SaveAsGroup(IReadOnlyCollection<ISearchFilterDataModel> models, Mri path)
        {
            var group = new XElement(GroupElementName);
            foreach (var model in models)
            {
                var filter = new XElement(FilterElementName);
                model.SaveToXml(filter);
                group.Add(filter);
            }
            return WriteXml(path, new XDocument(group));
        }

        public async Task<DownloadResult<IReadOnlyCollection<ISearchFilterDataModel>>> LoadAsGroup(Mri path)
        {
            try
            {
                var document = await ReadXml(path).ConfigureAwait(false);
                var filters = new List<ISearchFilterDataModel>();
                // A document without a root gives an empty group. Each SearchFilter must contain
                // an EntityList element, or Load throws InvalidDataException.
                foreach (var filter in document.Root?.Elements(FilterElementName) ?? Enumerable.Empty<XElement>())
                {
                    // A missing IsInclude attribute means include, a missing IsDisabled means
                    // enabled, and a missing FilterName becomes empty.
                    filters.Add(new SearchFilterDataModel(await Load(filter).ConfigureAwait(false), (bool?)filter.Attribute("IsInclude") ?? true)
                    {
                        FilterName = (string?)filter.Attribute("FilterName") ?? string.Empty,
                        IsDisabled = (bool?)filter.Attribute("IsDisabled") ?? false,
                        Source = path,
                    });
                }
                return new DownloadResult<IReadOnlyCollection<ISearchFilterDataModel>>(filters);
            }
            catch (DownloadException error)
            {
                return new DownloadResult<IReadOnlyCollection<ISearchFilterDataModel>>(error);
            }
        }

        /// <summary>
        /// A filter per searchable attribute that every one of the entities has, on the values
        /// that they all share.
        /// </summary>
        public async Task<IReadOnlyCollection<(string actionType, IEntityListDataModel filterAction)>> FindFilterActions(IReadOnlyCollection<IEntityContent> entities)
        {
            var actions = new List<(string, IEntityListDataModel)>();
            // With no entities there is nothing to share, and Aggregate would throw on an empty
            // sequence.
            if (entities.Count == 0)
                return actions;

            var attributes = await m_attributes.AttributeCollectionAsync.ConfigureAwait(false);
            foreach (var attribute in attributes.Where(a => a.IsSearchable && !a.IsHiddenFromUser))
            {
                // Values are compared as invariant-culture strings. For example, entities with {x,
                // y} and {y, z} share {y}. A single entity yields all of its own values.
                var shared = entities
                    .Select(e => e.MetaAttributes.GetValues(attribute.Id).Select(v => Convert.ToString(v, CultureInfo.InvariantCulture) ?? string.Empty))
                    .Aggregate((a, b) => a.Intersect(b))
                    .ToList();
                // Attributes with no shared value produce no action.
                if (shared.Count > 0)
                    actions.Add((attribute.Description ?? attribute.Id, new AttributeValueListDataModel(attribute.Id, attribute.Description ?? attribute.Id, shared, attribute)));
            }
            return actions;
        }

        private async Task<XDocument> ReadXml(Mri path)
        {
            // The read is not cancellable, and the file is used from cache unless it has expired.
            using var file = await m_storage.ReadFile(path, CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);
            return XDocument.Load(file.Data);
        }

        private Task WriteXml(Mri path, XDocument document)
        {
            // ToArray copies the bytes before the write starts, so disposing the stream when this
            // method returns does not affect the pending write.
            using var stream = new MemoryStream();
            document.Save(stream);
            return m_storage.WriteFile(path, stream.ToArray(), (int)stream.Length, new FileMetadata(), true);
        }
    }
}
