/*
 * Holds a binder presentation's properties as one search tree and tracks whether the current tree
 * differs from the last saved or loaded one. Edits arrive through UpdateManuscriptProperties,
 * RestorePropertiesSnapshot or ApplyAnalysisStyleSheet, and each replaces m_data and raises
 * DataChanged. A full save decodes the tree into a BinderProperties record, rewrites presentation
 * document paths with a visitor, works out a minimum required application version and serialises
 * the result to XML; autosave writes the tree as it is. Loading checks that required version,
 * reads the format version and runs Upgrade on older data before setting the saved baseline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;

namespace ZallaRen.AnalyticsProperties.Binder
{
    public sealed class BinderDataModel : IDataModel<AnalysisProperties>
    {
        /// <summary>
        /// Written to the Version element on save; LoadFromXml treats a missing Version as 1, and
        /// Upgrade migrates anything below this value.
        /// </summary>
        public const int DocumentVersion = 2;

        public static readonly XNamespace DocumentXmlNamespace = "http://schemas.garderen.eu/2016/presentationdocument";

        /// <summary>
        /// Minimum application version written as RequiredVersion when a save embeds documents or
        /// has a Bento-layout page; LoadFromXml refuses clients older than it.
        /// </summary>
        public static readonly Version EmbeddedDocumentsAndBentoLayoutVersion = new(1, 30, 0);

        private readonly IResolver m_resolver;
        private readonly IConverter m_converter;
        private readonly RecordFactory m_recordFactory;

        /// <summary>
        /// Starts as a tree holding only Analysis = Binder; updates, restores and loads replace the
        /// whole field.
        /// </summary>
        private ImmutableSearchTree<string, object> m_data = ImmutableSearchTree<string, object>.Empty
           .Add("Analysis", "Binder");

        /// <summary>
        /// Baseline for dirty checks, set on load and whenever IsDataDirty is set to false.
        /// </summary>
        private ImmutableSearchTree<string, object> m_lastSavedSnapshot;
        private bool m_isDataDirty;

        public bool IsDataDirty
        {
            get => m_isDataDirty;
            // Does nothing when the value is unchanged, so IsDataDirtyChanged fires only on real
            // transitions; clearing the flag also captures the current tree as the new saved
            // baseline.
            set
            {
                if (m_isDataDirty != value)
                {
                    m_isDataDirty = value;
                    if (!value)
                    {
                        m_lastSavedSnapshot = GetPropertiesSnapshot();
                    }

                    OnIsDataDirtyChanged();
                }
            }
        }

        public BinderDataModel(IResolver resolver, IConverter converter, RecordFactory recordFactory)
        {
            m_resolver = resolver;
            m_converter = converter;
            m_recordFactory = recordFactory;

            // Each registration picks the concrete record class from a discriminator property. If
            // properties is null, the ?. gives null, which the var pattern catches, so it throws
            // with an empty type name just as for an unrecognised value; the block and inline
            // registrations below behave the same.
            m_recordFactory.RegisterType<BinderItemPropertiesBase>(
               (_, properties) => properties?.GetProperty<BinderItemType>("ItemType", m_converter) switch
                                  {
                                     BinderItemType.Folder => new FolderProperties(),
                                     BinderItemType.Page => new PageProperties(),
                                     BinderItemType.Presentation => new PresentationProperties(),
                                     var unknown => throw new InvalidOperationException("Unknown item type: " + unknown)
                                  });

            m_recordFactory.RegisterType<BlockProperties>(
               (_, properties) => properties?.GetProperty<BlockType>(nameof(BlockType), m_converter) switch
                                  {
                                     BlockType.Section => new SectionProperties(),
                                     BlockType.Paragraph => new ParagraphProperties(),
                                     BlockType.List => new ListProperties(),
                                     BlockType.Table => new TableProperties(),
                                     var unknown => throw new InvalidOperationException("Unknown block type: " + unknown)
                                  });

            m_recordFactory.RegisterType<InlineProperties>(
               (_, properties) => properties?.GetProperty<InlineType>(nameof(InlineType), m_converter) switch
                                  {
                                     InlineType.Run => new RunProperties(),
                                     InlineType.Span => new SpanProperties(),
                                     InlineType.LineBreak => new LineBreakProperties(),
                                     var unknown => throw new InvalidOperationException("Unknown inline type: " + unknown)
                                  });
        }

        public event EventHandler<EventArgs> IsDataDirtyChanged;

        private void OnIsDataDirtyChanged() => IsDataDirtyChanged?.Invoke(this, EventArgs.Empty);

        public event EventHandler<EventArgs> DataChanged;

        private void OnDataChanged() => DataChanged?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// Wraps the current tree with an empty id, lets the stylesheet edit it under the Binder
        /// name with no variables or extra mappings, then passes the result to
        /// RestorePropertiesSnapshot so the dirty flag is recomputed against the saved baseline.
        /// </summary>
        public void ApplyAnalysisStyleSheet(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables)
        {
            var newManuscriptProperties = new AnalysisProperties(Guid.Empty, m_data);
            styleSheet.ApplyToAnalysisProperties(newManuscriptProperties, "Binder", Array.Empty<string>(), new Dictionary<string, string>(), new TypeMapper(m_converter), unpinProperties, excludeVariables);
            RestorePropertiesSnapshot(newManuscriptProperties.ManuscriptPropertyStore);
        }

        /// <summary>
        /// Returns the held reference itself; RestorePropertiesSnapshot relies on this to spot a
        /// no-op restore by reference.
        /// </summary>
        public ImmutableSearchTree<string, object> GetPropertiesSnapshot() => m_data;

        public void RestorePropertiesSnapshot(ImmutableSearchTree<string, object> snapshot)
        {
            // Restoring the very tree already held changes nothing: no DataChanged event and no
            // dirty-flag update.
            if (ReferenceEquals(snapshot, m_data))
            {
                return;
            }

            m_data = snapshot;
            // DataChanged fires before the dirty flag is recomputed, so its handlers still see the
            // previous IsDataDirty value.
            OnDataChanged();

            // Restoring the baseline tree object, for example undoing back to the last save,
            // clears the flag; any tree that does not equal the baseline sets it.
            IsDataDirty = !Equals(m_lastSavedSnapshot, snapshot);
        }

        public void UpdateManuscriptProperties(AnalysisProperties manuscriptProperties)
        {
            m_data = manuscriptProperties.ManuscriptPropertyStore;
            OnDataChanged();
            // Always marks the model dirty, even when the new store equals the saved baseline.
            IsDataDirty = true;
        }

        public XDocument SaveToXmlDocument(Dictionary<string, Mri> presentationIdToDocumentPath, bool embedDocuments)
        {
            // SaveToXml adds every child before RemoveRedundantNamespaces runs on the finished
            // root.
            var root = new XElement(DocumentXmlNamespace + "PresentationDocument");
            root.Add(new XAttribute(XNamespace.Xmlns + "doc", DocumentXmlNamespace));

            SaveToXml(
                root,
                (BinderDataModelSnapshot)GenerateSnapshot(),
                presentationIdToDocumentPath,
                embedDocuments);
            root.RemoveRedundantNamespaces();
            return new XDocument(root);
        }

        public IAutoSaveSnapshot GenerateSnapshot()
        {
            return new BinderDataModelSnapshot(this, m_data);
        }

        /// <summary>
        /// Emits AppVersion, Version, an optional RequiredVersion and then PresentationProperties,
        /// in that order. The autosave branch serialises the tree unchanged; the full branch
        /// decodes it into records so document paths can be rewritten and required features found.
        /// </summary>
        private void SaveToXml(XElement element, BinderDataModelSnapshot snapshot, Dictionary<string, Mri> presentationIdToDocumentPath, bool embedDocuments, bool isAutoSave = false)
        {
            var appInfo = m_resolver.Resolve<IApplicationInformation>();
            // AppVersion records the saving client's version; Version records the format version
            // that LoadFromXml reads back to choose upgrades.
            element.Add(new XElement(DocumentXmlNamespace + "AppVersion", appInfo.ClientApplicationVersion.ToString()));
            element.Add(new XElement(DocumentXmlNamespace + "Version", DocumentVersion));

            var propertiesElement = new XElement(DocumentXmlNamespace + "PresentationProperties");

            // Move schema declarations to PresentationProperties
            propertiesElement.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
            propertiesElement.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
            propertiesElement.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));

            if (isAutoSave)
            {
                // Autosave skips record loading, path rewriting and RequiredVersion, so unsaved
                // referenced documents do not stop it.
                propertiesElement.Add(AnalysisProperties.SerializeAnalysisProperties(snapshot.Data, m_converter));
            }
            else
            {
                Version requiredVersion = null;
                var data = snapshot.Data;

                var manuscriptProperties = new BinderProperties();
                var properties = new AnalysisProperties(Guid.Empty, data);
                // Decodes the tree into a typed BinderProperties record; the factories registered
                // in the constructor choose each item's concrete class.
                properties.LoadRecord(manuscriptProperties, m_converter, m_recordFactory);

                // Only the direct channels are checked for a Bento page.
                if (manuscriptProperties.Channels.Any(
                   c => c is PageProperties { LayoutMode: LayoutMode.Bento }))
                {
                    // Bento layout and embedding share one minimum, so either one leads to the
                    // same RequiredVersion.
                    requiredVersion = requiredVersion.Highest(EmbeddedDocumentsAndBentoLayoutVersion);
                }

                if (!embedDocuments)
                {
                    // Without embedding, each presentation must point at a saved file: the visitor
                    // puts in the path for its id or throws when none is known.
                    var visitor = new UpdatePathsVisitor(presentationIdToDocumentPath);
                    manuscriptProperties.Channels.Accept(visitor);
                }
                else
                {
                    requiredVersion = requiredVersion.Highest(EmbeddedDocumentsAndBentoLayoutVersion);
                }

                // A save that uses neither feature writes no RequiredVersion, and LoadFromXml then
                // skips its version check.
                if (requiredVersion != null)
                {
                    element.Add(
                        new XElement(DocumentXmlNamespace + "RequiredVersion", requiredVersion));
                }

                // The visitor edited the record, not the tree, so storing the record back is what
                // gets the new paths into the serialised output; m_data is not reassigned here.
                properties.StoreNestedRecord(manuscriptProperties, m_converter);

                propertiesElement.Add(
                    AnalysisProperties.SerializeAnalysisProperties(properties.ManuscriptPropertyStore, m_converter));
            }

            element.Add(propertiesElement);
        }

        private sealed class UpdatePathsVisitor : ItemPropertiesVisitor
        {
            private readonly Dictionary<string, Mri> m_idToPath;

            public UpdatePathsVisitor(Dictionary<string, Mri> idToPath)
            {
                m_idToPath = idToPath;
            }

            public override void Visit(PresentationProperties presentation)
            {
                // A mapped id wins over an existing path; an unmapped or null id keeps the
                // existing path, and only a presentation with neither stops the save.
                if (presentation.AnalysisChannelId != null &&
                    m_idToPath.TryGetValue(presentation.AnalysisChannelId, out var path))
                {
                    presentation.ActualDocumentPath = path;
                }
                else if (presentation.ActualDocumentPath == null)
                {
                    var name = presentation.Name;
                    throw new InvalidOperationException("Cannot save when one or more referenced documents have not been saved. (" + name + ")");
                }

                // We do not need to store this property
                presentation.DocumentInstanceId = null;
            }
        }

        /// <summary>
        /// Migrates data written below DocumentVersion. For version 1 it copies a scalar Margin
        /// into a square MarginSize (Margin 12 becomes Size(12, 12)) in the page defaults and in
        /// folder, page and automatic-pages channels at every nesting level, leaving entries that
        /// already have MarginSize unchanged. Version 2 data passes through untouched.
        /// </summary>
        private ImmutableSearchTree<string, object> Upgrade(ManuscriptPropertiesBase properties, int fromVersion)
        {

            void UpdateChannels(ManuscriptPropertiesBase root, IEnumerable<AnalysisChannelProperties> channels)
            {
                // Iterates over a copy because each pass stores a channel back into root.
                foreach (var channel in channels.ToList())
                {
                    var itemType = channel.GetProperty<BinderItemType>("ItemType", m_converter);
                    // Folders, pages and channels flagged AutomaticPages are migrated and
                    // descended into; other items and their children are skipped.
                    if (itemType is BinderItemType.Folder or BinderItemType.Page
                     || channel.GetProperty("AutomaticPages", false, m_converter))
                    {
                        if (!channel.TryGetProperty<Size>(nameof(PageProperties.MarginSize), m_converter, out _)
                         && channel.TryGetProperty<double>("Margin", m_converter, out var h))
                        {
                            channel.StoreProperty(nameof(PageProperties.MarginSize), new Size(h, h));
                            root.StoreChannelProperties(channel);
                        }

                        // Children are migrated into channel first and channel is then stored into
                        // root, so nested changes reach the top-level store.
                        UpdateChannels(channel, channel.Channels);
                        root.StoreChannelProperties(channel);
                    }
                }
            }

            if (fromVersion < 2)
            {
                // A file lacking Defaults or Page skips the defaults migration without error.
                if (properties.GetProperty<ImmutableSearchTree<string, object>>("Defaults", m_converter)?.AsAnalysisProperties() is { } defaults)
                {
                    if (defaults.GetProperty<ImmutableSearchTree<string, object>>("Page", m_converter)?.AsAnalysisProperties() is { } page
                     && !page.TryGetProperty<Size>(nameof(PageProperties.MarginSize), m_converter, out _)
                     && page.TryGetProperty<double>("Margin", m_converter, out var margin))
                    {
                        page.StoreProperty(nameof(PageProperties.MarginSize), new Size(margin, margin));
                        // The edit is written back level by level, page into defaults and defaults
                        // into properties, because each level was read out as its own tree.
                        defaults.StoreProperty("Page", page.ManuscriptPropertyStore);
                        properties.StoreProperty("Defaults", defaults.ManuscriptPropertyStore);
                    }
                }

                UpdateChannels(properties, properties.Channels);
            }

            return properties.ManuscriptPropertyStore;
        }

        /// <summary>
        ///  Loads the state of this model from the specified XmlDocument.
        /// </summary>
        /// <param name="document">The source XmlDocument.</param>
        public void LoadFromXmlDocument(XContainer document)
        {
            // The root must be a PresentationDocument in the document namespace, or ElementOrThrow
            // throws.
            var element = document.ElementOrThrow(DocumentXmlNamespace + "PresentationDocument");
            LoadFromXml(element);
        }

        public void LoadFromXml(XElement element)
        {
            var appInfo = m_resolver.Resolve<IApplicationInformation>();
            // The client id is compared ordinally, ignoring case.
            var beingBuiltAsDataEditor = appInfo.ClientApplicationId.EqualsOrdinalIgnoreCase("dataeditor");

            // The version gate is skipped for the dataeditor client and for development builds,
            // and also when RequiredVersion is missing or unparsable. Otherwise a document needing
            // 1.30.0 is refused by a 1.29 client with a UserErrorException.
            if (!beingBuiltAsDataEditor && !appInfo.IsDevelopmentBuild && Version.TryParse((string)element.Element(DocumentXmlNamespace + "RequiredVersion"), out var requiredVersion) && requiredVersion > appInfo.ClientApplicationVersion)
            {
                throw new UserErrorException(FormattableString.Invariant($"Presentation uses features that require Quanovel {requiredVersion.Description()} to open."));
            }

            // Files without a Version element count as version 1 and go through every Upgrade
            // step.
            var documentVersion = (int?)element.Element(DocumentXmlNamespace + "Version") ?? 1;
            // Both PresentationProperties and its inner Properties element must exist, or
            // ElementOrThrow throws before any field changes.
            var propertiesWellElement = element.ElementOrThrow(DocumentXmlNamespace + "PresentationProperties").ElementOrThrow(AnalysisProperties.DocumentXmlNamespace + "Properties");
            var data = AnalysisProperties.DeserializeAnalysisProperties(propertiesWellElement);

            m_data = Upgrade(data.AsAnalysisProperties(), documentVersion);

            // The upgraded tree becomes the saved baseline, so a later restore of this same tree
            // reads as clean.
            m_lastSavedSnapshot = m_data;

            OnDataChanged();
        }

        /// <summary>
        /// Mirrors the constructor's factory registrations but returns types instead of instances,
        /// for use when a stylesheet is applied; any other requested type comes back unchanged.
        /// </summary>
        sealed private class TypeMapper : IRecordTypeMapper
        {
            private readonly IConverter m_converter;

            public TypeMapper(IConverter converter)
            {
                m_converter = converter;
            }

            public Type GetMappedType(Type type, ManuscriptPropertiesBase properties)
            {
                if (type == typeof(BinderItemPropertiesBase))
                {
                    return properties.GetProperty<BinderItemType>("ItemType", m_converter) switch
                    {
                        BinderItemType.Folder => typeof(FolderProperties),
                        BinderItemType.Page => typeof(PageProperties),
                        BinderItemType.Presentation => typeof(PresentationProperties),
                        var unknown => throw new InvalidOperationException("Unknown item type: " + unknown)
                    };
                }

                if (type == typeof(BlockProperties))
                {
                    return properties.GetProperty<BlockType>(nameof(BlockType), m_converter) switch
                    {
                        BlockType.Section => typeof(SectionProperties),
                        BlockType.Paragraph => typeof(ParagraphProperties),
                        BlockType.List => typeof(ListProperties),
                        BlockType.Table => typeof(TableProperties),
                        var unknown => throw new InvalidOperationException("Unknown block type: " + unknown)
                    };
                }

                if (type == typeof(InlineProperties))
                {
                    return properties.GetProperty<InlineType>(nameof(InlineType), m_converter) switch
                    {
                        InlineType.Run => typeof(RunProperties),
                        InlineType.Span => typeof(SpanProperties),
                        InlineType.LineBreak => typeof(LineBreakProperties),
                        var unknown => throw new InvalidOperationException("Unknown inline type: " + unknown),
                    };
                }

                return type;
            }
        }

        /// <summary>
        /// Pairs the tree taken at GenerateSnapshot time with its model, so autosave writes that
        /// tree even after m_data is replaced.
        /// </summary>
        private sealed record BinderDataModelSnapshot(BinderDataModel Parent, ImmutableSearchTree<string, object> Data)
            : IAutoSaveSnapshot
        {
            public void WriteAutoSaveXml(XElement element)
            {
                // The empty path map and the embedding flag are passed but never read, because the
                // autosave flag bypasses the branch that uses them.
                Parent.SaveToXml(element, this, new Dictionary<string, Mri>(), false, true);
            }
        }
    }

    public static class BinderExtensionsBase
    {
        /// <summary>
        /// Calls Accept on each item in enumeration order; whether nested items are visited depends
        /// on each item's own Accept.
        /// </summary>
        public static void Accept(this IEnumerable<BinderItemPropertiesBase> items, ItemPropertiesVisitor visitor)
        {
            foreach (var item in items)
            {
                item.Accept(visitor);
            }
        }
    }
}
