/*
 * Packages a calculated analysis and its presentation into one JSON asset, writes it to storage
 * with metadata and a PNG thumbnail, and returns a link built from the stored file's id. Create
 * copies the model into a freshly bootstrapped container and recalculates it there. It then builds
 * two XML payloads: one holds config files, loaded input entities, entity definitions and the
 * attribute dictionary, and the other holds the saved model. The attribute dictionary is
 * serialized through a recursive walk over sub-values and parent values that stops at cycles.
 * Every XML name written is qualified with the shared namespace, and the JSON options are fixed in
 * the constructor before any serialization.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.ContainerUtilities;
using ZallaRen.WpfClient.Documents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Common.Entities;
using ZallaRen.Unity;
using ZallaRen.WpfClient.PublishedAssets.WpfToAvaloniaJsonConverters;
using Unity;

namespace ZallaRen.WpfClient.PublishedAssets;

public class PublishedAssetFactory
{
    /// <summary>
    /// Qualifies every element and every attribute this class writes, so a reader has to use the
    /// same namespace for attributes as well as elements.
    /// </summary>
    public static readonly XNamespace PublishedAssetXmlNamespace = "http://schemas.garderen.eu/2025/publishedasset";

    private readonly IStorageRepository m_storage;
    private readonly IForeground m_foreground;
    /// <summary>
    /// Called once per Create, so each published asset is built in its own newly run bootstrapper
    /// and container rather than in the caller's.
    /// </summary>
    private readonly Func<PublishedAssetFactoryBootstrapper> m_factoryBootStrapper;
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading; the constructor adds more
    /// settings and converters before any Serialize call uses these options.
    /// </summary>
    private readonly JsonSerializerOptions m_options = new JsonSerializerOptions(JsonSerializerDefaults.Web);

    /// <summary>
    /// Returns a link ending in the storage id of the file written at assetPath. The model passed
    /// in is only read: copying, recalculation and entity collection happen on a copy in the new
    /// container, while the thumbnail, title and calculation result still come from the original
    /// model and document.
    /// </summary>
    public async Task<Uri> Create(Mri assetPath, Mri? documentPath, DataDocumentBase document, IReadOnlyList<string> tags, ManuscriptDataModel model, Guid presentationId)
    {
        // Run must finish before Container is read, since everything resolved below comes from
        // that container.
        PublishedAssetFactoryBootstrapper publishedAssetFactoryBootstrapper = m_factoryBootStrapper();
        publishedAssetFactoryBootstrapper.Run();
        var container = publishedAssetFactoryBootstrapper.Container;

        var newModel = container.Resolve<ManuscriptDataModel>();
        // The copy is recalculated with a fresh context so its results come from the new
        // container's services rather than from state left in the caller's model.
        await model.CopyToWithoutTemplate(newModel, false, true, "", new CalculationContext()).ConfigureAwait(false);
        await newModel.CalculateAsync(new CalculationContext()).ConfigureAwait(false);

        // Resolved from the same container as the recalculated copy, so the entities and cache
        // contents written below come from that container.
        var loader = container.Resolve<CollectingEntityLoader>();
        var strongCache = container.Resolve<StrongReferenceCache>();

        var embeddedData = new XElement(PublishedAssetXmlNamespace + "EmbeddedData");
        // Order inside EmbeddedData is Files, InputEntities, Entities, Dictionary; a reader
        // walking the children in sequence depends on it.
        embeddedData.Add(await CreateFileElement(container, CollectFilesToEmbed(newModel)).ConfigureAwait(false));
        embeddedData.Add(CreateInputEntities(loader));
        embeddedData.Add(CreateEntitiesElement(container.Resolve<IEntityDefinitionCollectionSource>()));
        embeddedData.Add(CreateDictionaryElement(strongCache.Cache));
        string data = new XDocument(embeddedData).ToString();

        // The model goes into a second, separate EmbeddedData document, which later becomes the
        // AssetDocument payload while the data above becomes the AssetInput payload.
        var embeddedDocumentDatat = new XElement(PublishedAssetXmlNamespace + "EmbeddedData");
        XElement modelElement = newModel.SaveToXmlElement();
        embeddedDocumentDatat.Add(new XElement(PublishedAssetXmlNamespace + "Document", modelElement));

        string documentData = new XDocument(embeddedDocumentDatat).ToString();

        // Only a non-local Quanovel path is asked for a storage id; for a null, local or other
        // path documentId stays null.
        var documentId = documentPath is { IsLocal: false, IsQuanovel: true } ? await m_storage.GetId(documentPath).ConfigureAwait(false) : null;

        // Earlier awaits use ConfigureAwait(false) and may resume on any thread; the image
        // rendering and PNG encoding below run only after this await on the foreground scheduler.
        await m_foreground.TaskScheduler;

        var size = new Size(256, 256);

        // Renders the presentation at 256 by 256 with a scale of 1.5; the out value is discarded.
        var img = document.CreateImageForAnalysis(presentationId, model.GetAnalysisInformation(presentationId), size, 1.5, true, out _);

        byte[]? thumbnailBytes = null;
        // When no image is produced the asset is still written, just with a null thumbnail.
        if (img != null)
        {
            var bmp = new PngBitmapEncoder();
            bmp.Frames.Add(BitmapFrame.Create(img));
            using var thumbnail = new MemoryStream();
            bmp.Save(thumbnail);
            thumbnailBytes = thumbnail.ToArray();
        }

        // Title and chart data come from the original model's result for presentationId, not from
        // the recalculated copy.
        var calculationResult = model.GetCalculationResult(presentationId);

        var settings = calculationResult.InternalSettings;

        // Only these three settings types give a title; ChartPresentationSettings uses TitleResult
        // while the bar and pie types use Text. Any other type, or null Properties, yields null,
        // which becomes an empty title below.
        var mainTitle = settings switch
        {
            ChartPresentationSettings chart => chart.Properties?.MainTitle.TitleResult,
            BarChartPresentationSettings bar => bar.Properties?.MainTitle.Text,
            PieChartPresentationSettings pie => pie.Properties?.MainTitle.Text,
            _ => null
        };

        string title = mainTitle ?? string.Empty;

        // Without a document id a new Guid is used. With one, the id is followed directly by the
        // current local time as text, so publishing the same document twice gives two different
        // ids.
        var newId = documentId == null ? Guid.NewGuid().ToString() : documentId + DateTimeOffset.Now.ToString();
        var json = JsonSerializer.Serialize(new PublishedAsset(new AssetInfo(null),
            new AssetLayout(),
            new AssetInteractivity(true, true),
            new AssetChart(string.Empty, new AssetInteractivity(true, true), newId, documentId, DateTimeOffset.Now, presentationId, 0, calculationResult),
            new AssetDocument(newId, documentData),
            new AssetInput([], data)),
            m_options);
        // Written as UTF-8, and the byte count (not the character count) is passed as the length.
        var bytes = Encoding.UTF8.GetBytes(json);

        // The final true argument is passed through to WriteFile unchanged; the metadata repeats
        // the document id and carries the tags as keywords.
        await m_storage.WriteFile(assetPath, bytes, bytes.Length, new FileMetadata
        {
            Title = title,
            Comment = string.Empty,
            Keywords = tags,
            PublishedAssetFileMeta = new PublishedAssetFileMeta(string.Empty, "Quanovel", documentId, 0, true),
            Thumbnail = thumbnailBytes
        }, true).ConfigureAwait(false);

        // The id is read back after the write because the returned link is built from the stored
        // file's id, not from assetPath.
        var fileId = await m_storage.GetId(assetPath).ConfigureAwait(false);
        
        return new Uri($"https://amplify.quanovel.com/asset/{fileId}");
    }

    public PublishedAssetFactory(IStorageRepository storage,
        IForeground foreground,
        Func<PublishedAssetFactoryBootstrapper> factoryBootStrapper)
    {
        m_storage = storage;
        m_foreground = foreground;
        m_factoryBootStrapper = factoryBootStrapper;
        // The shared configuration runs first, and the converters are appended after it. All of
        // this has to finish here, because System.Text.Json options become read-only once they are
        // first used to serialize.
        WriteJsonConfigurator.Configure(m_options);
        m_options.Converters.Add(new HorizontalAlignmentWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new VerticalAlignmentWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new TextAlignmentWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new FontWeightWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new FontStretchWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new FontStyleWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new FontUnitWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new ColorWpfToAvaloniaJsonConverter());
        m_options.Converters.Add(new ThicknessWpfToAvaloniaJsonConverter());
    }

    private static XElement CreateEntitiesElement(IEntityDefinitionCollectionSource entityCollectionSource)
    {
        var entitiesElement = new XElement(PublishedAssetXmlNamespace + "Entities");
        // Writes every definition in the container's collection, not only the ones the model uses.
        entityCollectionSource.EntityDefinitionCollection.SaveToXml(entitiesElement);
        return entitiesElement;
    }

    /// <summary>
    /// Always includes the entity dictionary file. It adds one more file for each of two analysis
    /// names found anywhere in the tree; for example, a tree holding two SeasonalAdjustmentX13
    /// nodes and no Scalar node yields two files in total.
    /// </summary>
    private static List<string> CollectFilesToEmbed(ManuscriptDataModel model)
    {
        var filesToEmbed = new List<string> { "client/config/EntityDictionary.xml" };
        bool useSeasonalAdjustment = false;
        bool useScalar = false;
        // The root plus all descendants are visited; the flags only turn on, so a name seen once
        // is enough and each file is added at most once.
        foreach (var node in model.AnalysisTreeRoot.Yield().SelectRecursive(n => n.Children))
        {
            useSeasonalAdjustment |= node.AnalysisInformation.AnalysisName == "SeasonalAdjustmentX13";
            useScalar |= node.AnalysisInformation.AnalysisName == "Scalar";
        }

        if (useSeasonalAdjustment)
            filesToEmbed.Add("client/config/HolidayRegressors.xml");
        if (useScalar)
            filesToEmbed.Add("client/config/ScalarSortDescription.xml");
        return filesToEmbed;
    }

    /// <summary>
    /// Each file is loaded through the container's FileLoader, and its root element is wrapped in a
    /// File element named after the requested path, in the order the names are given.
    /// </summary>
    private static async Task<XElement> CreateFileElement(IUnityContainer container, IEnumerable<string> files)
    {
        var fileLoader = container.Resolve<FileLoader>();
        var filesElement = new XElement(PublishedAssetXmlNamespace + "Files");
        foreach (var fileName in files)
        {
            var result = await fileLoader.DownloadXmlFileAsync(fileName, CachePreference.DownloadIfExpired, "config.general").ConfigureAwait(false);
            var fileElement = new XElement(PublishedAssetXmlNamespace + "File", result.Data.Root);
            fileElement.Add(new XAttribute(PublishedAssetXmlNamespace + "Name", fileName));
            filesElement.Add(fileElement);
        }

      

        return filesElement;
    }

    private static XElement CreateInputEntities(CollectingEntityLoader loader)
    {
        var dataElement = new XElement(PublishedAssetXmlNamespace + "InputEntities");

        // Sorting by DictionaryId and then IgnoreDictionaryId, then keeping the first entity per
        // PrimaryName, settles duplicates. For two entries with the same name and dictionary ids
        // "b" and "a", the one with "a" is written. When the ids tie, the entry with false sorts
        // ahead of the one with true.
        foreach ((string? _, bool _, EntityData entityData) in loader.Entities.OrderBy(t => t.DictionaryId).ThenBy(t => t.IgnoreDictionaryId).DistinctBy(e => e.EntityData.PrimaryName))
            entityData.SaveAllToXmlIncludingPayload(dataElement, true);
        return dataElement;
    }

    private static XElement CreateDictionaryElement(IDictionary<string, DictionaryAttributeDefinition> dictionary)
    {
        var dictionaryElement = new XElement(PublishedAssetXmlNamespace + "Dictionary");
        // Ordering by Id keeps the element order independent of the dictionary's enumeration
        // order.
        foreach (var attributeDefinition in dictionary.Values.OrderBy(d => d.Id))
            dictionaryElement.Add(CreateAttributeDefinitionElement(attributeDefinition));
        return dictionaryElement;
    }

    private static XElement CreateAttributeDefinitionElement(DictionaryAttributeDefinition attributeDefinition)
    {
        var attributeDefinitionElement = new XElement(PublishedAssetXmlNamespace + "AttributeDefinition");
        // Attribute names come from nameof, so renaming one of these properties changes the XML
        // attribute name a reader must match.
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.CanHaveMultipleValues), attributeDefinition.CanHaveMultipleValues));
        AddComments(attributeDefinition.LanguageEntries, attributeDefinitionElement);
        AddDescriptions(attributeDefinition.LanguageEntries, attributeDefinitionElement);
        // Id, Restriction and ListSeparator are written only when set; every other flag is always
        // present.
        if (attributeDefinition.Id != null)
            attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.Id), attributeDefinition.Id));
        if (attributeDefinition.Restriction != null)
            attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.Restriction), attributeDefinition.Restriction));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsAlias), attributeDefinition.IsAlias));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsClientSide), attributeDefinition.IsClientSide));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsContributorEditable), attributeDefinition.IsContributorEditable));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsEntity), attributeDefinition.IsEntity));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsHiddenFromUser), attributeDefinition.IsHiddenFromUser));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsIndexed), attributeDefinition.IsIndexed));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsReadOnly), attributeDefinition.IsReadOnly));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.IsSearchable), attributeDefinition.IsSearchable));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.LinkType), attributeDefinition.LinkType));
        if (attributeDefinition.ListSeparator.HasValue)
            attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.ListSeparator), attributeDefinition.ListSeparator));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.ServerId), attributeDefinition.ServerId));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.TypeCode), attributeDefinition.TypeCode));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.UseSingleValueInTitle), attributeDefinition.UseSingleValueInTitle));
        attributeDefinitionElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeDefinition.UsesValueList), attributeDefinition.UsesValueList));
        // Each top-level value starts its own recursion with an empty path, so the same value can
        // appear under several definitions.
        foreach (var attributeValue in attributeDefinition.CurrentValueList)
            attributeDefinitionElement.Add(CreateAttributeValueElement(attributeValue));
        return attributeDefinitionElement;
    }

    private static XElement CreateAttributeValueElement(DictionaryAttributeValue attributeValue)
    {
        // Reference equality is used so that cycle detection tracks object identity, not any
        // Equals override on the values.
        return CreateAttributeValueElement(attributeValue, new HashSet<DictionaryAttributeValue>(ReferenceEqualityComparer.Instance));
    }

    private static XElement CreateAttributeValueElement(DictionaryAttributeValue attributeValue, HashSet<DictionaryAttributeValue> path)
    {
        var attributeValueElement = new XElement(PublishedAssetXmlNamespace + "AttributeValue");
        // The value stays in path only while its own subtree is written and is removed on the way
        // out. This stops infinite recursion through cycles but still lets a value repeat in
        // sibling branches. For example, if A has sub-value B and B lists A as parent, the output
        // is A, then Children B, then an empty Parents element under B.
        path.Add(attributeValue);
        AddDescriptions(attributeValue.LanguageEntries, attributeValueElement);
        attributeValueElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeValue.ServerId), attributeValue.ServerId));
        if (attributeValue.Value != null)
            attributeValueElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeValue.Value), attributeValue.Value));
        if (attributeValue.AttributeDefinitionId != null)
            attributeValueElement.Add(new XAttribute(PublishedAssetXmlNamespace + nameof(attributeValue.AttributeDefinitionId), attributeValue.AttributeDefinitionId));
        AddComments(attributeValue.LanguageEntries, attributeValueElement);
        // Sub-values and parent values are written through recursion, each into its own
        // Children or Parents element; values already on the current recursion path are skipped.
        if (attributeValue.CurrentSubValues != null)
        {
            var childrenElement = new XElement(PublishedAssetXmlNamespace + "Children");
            foreach (var sub in attributeValue.CurrentSubValues)
            {
                if (path.Contains(sub))
                    continue;
                var childElement = CreateAttributeValueElement(sub, path);
                childrenElement.Add(childElement);
            }

            // Children and Parents are added even when every entry was skipped, giving an empty
            // element rather than none.
            attributeValueElement.Add(childrenElement);
        }

        if (attributeValue.CurrentParentValues != null)
        {
            var parentElement = new XElement(PublishedAssetXmlNamespace + "Parents");
            foreach (var parent in attributeValue.CurrentParentValues)
            {
                if (path.Contains(parent))
                    continue;
                var childElement = CreateAttributeValueElement(parent, path);
                parentElement.Add(childElement);
            }

            attributeValueElement.Add(parentElement);
        }

        // Removing the value here is what lets a later sibling branch write it again.
        path.Remove(attributeValue);
        return attributeValueElement;
    }

    /// <summary>
    /// Entries are indexed by each Language's integer value, so the array must have a slot for
    /// every enum value. Empty slots and missing descriptions are skipped.
    /// </summary>
    private static void AddDescriptions(TranslationEntry[] entries, XElement element)
    {
        foreach (Language language in Enum.GetValues(typeof(Language)))
        {
            var entry = entries[(int)language];
            if (entry is null || entry.Description is null)
                continue;
            element.Add(new XAttribute(PublishedAssetXmlNamespace + GetDescription(language), entry.Description));
        }
    }

    /// <summary>
    /// Follows the same indexing rule as AddDescriptions but reads Comment and names the attribute
    /// through GetComment.
    /// </summary>
    private static void AddComments(TranslationEntry[] entries, XElement element)
    {
        foreach (Language language in Enum.GetValues(typeof(Language)))
        {
            TranslationEntry? entry = entries[(int)language];
            if (entry is null || entry.Comment is null)
                continue;
            element.Add(new XAttribute(PublishedAssetXmlNamespace + GetComment(language), entry.Comment));
        }
    }

    /// <summary>
    /// EN gives plain "Description"; any other language gets its code and an underscore in front,
    /// so a language with code X gives "X_Description".
    /// </summary>
    public static string GetDescription(Language language)
    {
        return $"{Prefix(language)}Description";
    }

    public static string GetComment(Language language)
    {
        return $"{Prefix(language)}Comment";
    }

    /// <summary>
    /// Only EN has no prefix, so English text keeps the bare attribute names.
    /// </summary>
    public static string Prefix(Language language)
    {
        return language == Language.EN ? string.Empty : $"{language.GetCode()}_";
    }
}
