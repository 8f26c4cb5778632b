/*
 * Keeps one list document's properties as an immutable search tree, plus a last-saved tree that
 * the dirty state is measured against. Every Initialize and Load method assigns the same tree to
 * both fields and then raises DataChanged, so a freshly opened or created list starts clean. Edits
 * arrive through UpdateManuscriptProperties, RestorePropertiesSnapshot, UpdateName and
 * ConvertToEntityList. Saving writes either an entity-model document holding only the channel
 * keys, or a ListDocument with version elements and the serialized properties. LoadFromXml reads
 * the ListDocument form back and refuses lists whose RequiredVersion is newer than the running
 * client.
 */
using System.Xml.Linq;
using System.Xml.XPath;

using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.EntityList;
using ZallaRen.Utilities;

using Lists = ZallaRen.Analytics.Lists;

namespace Belnetor.MainApp.Modules.MyListsActivity;

/// <summary>
/// Responsible for holding data of my lists.
/// </summary>
/// <seealso cref="ZallaRen.Analytics.Document.IDataModel{ZallaRen.AnalyticsProperties.AnalysisProperties}" />
public sealed class MyListDataModel : IDataModel<AnalysisProperties>
{
  /// <summary>
  /// Written as the Version element of every ListDocument saved by SaveToXml.
  /// </summary>
  public const int ListDocumentVersion = 1;
  private readonly IResolver m_resolver;
  private readonly IConverter m_converter;
  private readonly IApplicationInformation m_applicationInformation;

  /// <summary>
  /// Current state of the list. Snapshots handed out are this same reference, and later edits
  /// replace the field rather than changing the tree.
  /// </summary>
  private ImmutableSearchTree<string, object> m_data = ImmutableSearchTree<string, object>.Empty;
  /// <summary>
  /// Baseline for RestorePropertiesSnapshot's dirty check; refreshed whenever IsDataDirty is set
  /// back to false.
  /// </summary>
  private ImmutableSearchTree<string, object>? m_lastSavedSnapshot;

  private bool m_isDataDirty;

  public MyListDataModel(
    IResolver resolver, IConverter converter, RecordFactory recordFactory,
    IApplicationInformation applicationInformation)
  {
    m_resolver = resolver;
    m_converter = converter;
    m_applicationInformation = applicationInformation;
    recordFactory.RegisterType<
      ListChannelProperties,
      ViewModels.MyListChannelViewProperties>();
  }

  public void InitializeAsTimeSeriesList(XContainer document)
  {
    // IsEntityList is not touched here, so it keeps whatever value it had before.
    m_lastSavedSnapshot = m_data = LoadFromXml(document.ElementOrThrow(Lists.DownloadedListProperties.DocumentXmlNamespace + "ListDocument"));
    OnDataChanged();
  }

  public void InitializeAsEntityList(string name, XContainer document)
  {
    // The entity model uses its own namespace. Name, KeyType and ListType are then stored on top
    // of the properties read from it.
    var newProperties = new AnalysisProperties(Guid.Empty, Lists.DownloadedListProperties.LoadFromXmlAsEntityList(document.ElementOrThrow((XNamespace)"http://schemas.garderen.eu/2016/entitylist" + "EntityModel")));
    newProperties.StoreProperty("Name", name);
    newProperties.StoreProperty("KeyType", "Region");
    newProperties.StoreProperty("ListType", "Region");
    m_lastSavedSnapshot = m_data = newProperties.ManuscriptPropertyStore;

    IsEntityList = true;
    OnDataChanged();
  }

  /// <summary>
  /// Autosave always writes the ListDocument form through SaveToXml, so the entity-list flag is not
  /// in the XML and must come from the caller.
  /// </summary>
  public void LoadFromAutoSaveXml(XContainer document, bool isEntityList)
  {
    m_lastSavedSnapshot = m_data = LoadFromXml(document.ElementOrThrow(Lists.DownloadedListProperties.DocumentXmlNamespace + "ListDocument"));
    IsEntityList = isEntityList;
    OnDataChanged();
  }

  public void InitializeAsNewTimeSeriesList(string name, string attribute, SourceAwareMri? parent, string? regionKey)
  {
    var newProperties = Initialize(name, attribute, parent, regionKey);
    m_lastSavedSnapshot = m_data = newProperties.ManuscriptPropertyStore;
    OnDataChanged();
  }

  public void InitializeWithChannels(
    string name, string attribute, string? regionKey, SourceAwareMri? parent,
    AnalysisProperties channels, bool isEntityList, string? description = null)
  {
    var newProperties = Initialize(
      name, attribute, parent,
      regionKey,
      channels.ManuscriptPropertyStore);

    // Set before OnDataChanged so handlers already see the final list kind.
    IsEntityList = isEntityList;
    if (description is not null)
    {
      newProperties.StoreProperty("Description", description);
    }
    m_lastSavedSnapshot = m_data = newProperties.ManuscriptPropertyStore;
    OnDataChanged();
  }

  public void InitializeCopy(string name, SourceAwareMri? parent, MyListDataModel dataModel)
  {
    // Passing null for attribute and regionKey leaves the KeyType and RegionKey copied from the
    // source in place. A null parent likewise keeps the source's Parent entries.
    var newProperties = Initialize(name, null, parent, null, dataModel.GetPropertiesSnapshot());
    m_lastSavedSnapshot = m_data = newProperties.ManuscriptPropertyStore;
    OnDataChanged();
  }

  public void InitializeAsNewEntityList(string name, string attribute, SourceAwareMri? parent, string? regionKey)
  {
    IsEntityList = true;
    // Only the entity-list path stores ListType; KeyType still comes from attribute.
    var newProperties = Initialize(name, attribute, parent, regionKey);
    newProperties.StoreProperty("ListType", "Region");
    m_lastSavedSnapshot = m_data = newProperties.ManuscriptPropertyStore;
    OnDataChanged();
  }

  /// <summary>
  /// Stores values on top of basedOn and only overwrites keys whose argument is non-null. For
  /// example, basedOn with KeyType "Region" plus attribute null keeps "Region", while name always
  /// replaces Name.
  /// </summary>
  private static AnalysisProperties Initialize(
    string name, string? attribute, SourceAwareMri? parent, string? regionKey,
    ImmutableSearchTree<string, object>? basedOn = null)
  {
    var properties = new AnalysisProperties(Guid.Empty, basedOn ?? ImmutableSearchTree<string, object>.Empty);
    properties.StoreProperty("Name", name);
    if (attribute is not null)
    {
      properties.StoreProperty("KeyType", attribute);
    }

    if (parent is not null)
    {
      properties.StoreProperty("Parent", parent.Mri);
      properties.StoreProperty("ParentSourceId", parent.SourceId);
    }

    if (regionKey is not null)
    {
      properties.StoreProperty("RegionKey", regionKey);
    }

    return properties;
  }

  /// <summary>
  /// Replaces the name without raising DataChanged and without marking the data dirty.
  /// </summary>
  public void UpdateName(string name) => m_data = m_data.AddOrReplace("Name", name);

  /// <summary>
  /// Gets a value indicating whether liked entity list with hardcoded columns or a time series list.
  /// </summary>
  public bool IsEntityList { get; private set; }

  /// <summary>
  /// Gets a value indicating the key type of this list.
  /// </summary>
  public string? KeyType => IsEntityList ? "Region"
    : (m_data.TryGetValue("KeyType", out object? value) ? value as string : null);

  /// <inheritdoc cref="IDataModel{T}" />
  public event EventHandler<EventArgs>? DataChanged;

  /// <inheritdoc cref="IDataModel{T}" />
  public void OnDataChanged() => DataChanged?.Invoke(this, EventArgs.Empty);

  /// <inheritdoc cref="IDataModel{T}" />
  public bool IsDataDirty
  {
    get => m_isDataDirty;
    set
    {
      // Returning early avoids a redundant event and avoids resetting the saved baseline.
      if (m_isDataDirty == value)
      {
        return;
      }
      m_isDataDirty = value;
      // Clearing the flag means the current data now counts as saved, so it becomes the baseline
      // for later comparisons.
      if (!value)
      {
        m_lastSavedSnapshot = GetPropertiesSnapshot();
      }
      OnIsDataDirtyChanged();
    }
  }

  /// <inheritdoc cref="IDataModel{T}" />
  public event EventHandler<EventArgs>? IsDataDirtyChanged;

  private void OnIsDataDirtyChanged() => IsDataDirtyChanged?.Invoke(this, EventArgs.Empty);

  /// <inheritdoc cref="IDataModel{T}" />
  public ImmutableSearchTree<string, object> GetPropertiesSnapshot() => m_data;

  /// <inheritdoc cref="IDataModel{T}" />
  public void RestorePropertiesSnapshot(ImmutableSearchTree<string, object> snapshot)
  {
    // An unchanged snapshot raises no events and leaves the dirty flag as it is.
    if (snapshot == m_data)
    {
      return;
    }
    m_data = snapshot;
    OnDataChanged();
    // Restoring exactly the tree held in m_lastSavedSnapshot (for example by undoing back to it)
    // clears the flag; any other tree sets it.
    IsDataDirty = m_data != m_lastSavedSnapshot;
  }

  /// <inheritdoc cref="IDataModel{T}" />
  public IAutoSaveSnapshot GenerateSnapshot()
  {
    // Captures the current tree reference, so autosave writes this state even if m_data is
    // replaced afterwards.
    return new ListDataModelSnapshot(this, m_data);
  }

  /// <inheritdoc cref="IDataModel{T}" />
  public XDocument SaveToXmlDocument()
  {
    // Only the channels' Key and KeyDescription, ordered by Index, reach this document; other
    // properties such as Name are not written.
    if (IsEntityList)
    {
      XNamespace xmlNamespace = "http://schemas.garderen.eu/2016/entitylist";
      XElement entityModel = new(xmlNamespace + "EntityModel", new XAttribute(xmlNamespace + "Name", "Region"));
      var listProperties = new AnalysisProperties(Guid.Empty, m_data).LoadRecord<MyListProperties>(m_converter, null);
      var entityList = new StaticEntityList(
        "Region",
        listProperties.Channels.OrderBy(c => c.Index)
          .Select(c => (c.Key, c.KeyDescription)).ToList());
      entityList.SaveToXml(entityModel);
      return new XDocument(entityModel);
    }
    XElement element = new(Lists.DownloadedListProperties.DocumentXmlNamespace + "ListDocument");
    // Declares the doc prefix up front; RemoveRedundantNamespaces below strips repeated
    // declarations from descendants.
    element.Add(new XAttribute(XNamespace.Xmlns + "doc", Lists.DownloadedListProperties.DocumentXmlNamespace));
    SaveToXml(element, (ListDataModelSnapshot)GenerateSnapshot());
    element.RemoveRedundantNamespaces();
    return new XDocument(element);
  }

  private void SaveToXml(XElement element, ListDataModelSnapshot snapshot)
  {
    var artifactProperties = m_resolver.Resolve<IApplicationInformation>();
    element.Add(new XElement(Lists.DownloadedListProperties.DocumentXmlNamespace + "AppVersion", artifactProperties.ClientApplicationVersion.ToString()));
    element.Add(new XElement(Lists.DownloadedListProperties.DocumentXmlNamespace + "Version", ListDocumentVersion));
    // RequiredVersion is only set by LoadFromXml, so lists created in memory write no
    // RequiredVersion element.
    if (RequiredVersion is not null)
    {
      element.Add(new XElement(Lists.DownloadedListProperties.DocumentXmlNamespace + "RequiredVersion", RequiredVersion));
    }

    var child = new XElement(Lists.DownloadedListProperties.DocumentXmlNamespace + "ListProperties");
    // Declaring these prefixes on ListProperties lets the serialized property elements use them
    // instead of repeating the namespaces.
    child.Add(new XAttribute(XNamespace.Xmlns + "i", XElementExtensions.SchemaInstanceXmlNamespace));
    child.Add(new XAttribute(XNamespace.Xmlns + "a", XElementExtensions.SchemaXmlNamespace));
    child.Add(new XAttribute(XNamespace.Xmlns + "w", XElementExtensions.WsdlTypeXmlNamespace));
    child.Add(AnalysisProperties.SerializeAnalysisProperties(snapshot.Data, m_converter)!);

    element.Add(child);
  }

  private ImmutableSearchTree<string, object> LoadFromXml(XElement element)
  {
    // Stored in every build so that a later save writes the same RequiredVersion back out.
    RequiredVersion = Version.TryParse((string?)element.Element(Lists.DownloadedListProperties.DocumentXmlNamespace + "RequiredVersion"), out Version? requiredVersion) ? requiredVersion : null;
    // The check is skipped for development builds. Example: client 3.1 opening a list with
    // RequiredVersion 3.2 throws; a missing or unparsable element never throws.
    if (!m_applicationInformation.IsDevelopmentBuild
      && Version.TryParse((string?)element.Element(Lists.DownloadedListProperties.DocumentXmlNamespace + "RequiredVersion"), out Version? version)
      && m_applicationInformation.ClientApplicationVersion < version)
    {
      throw new UserErrorException($"List uses features that require Quanovel {version.Description()} to open.");
    }
    // Both ListProperties and its Properties child are required; ElementOrThrow fails if either is
    // absent.
    var properties = element.ElementOrThrow(Lists.DownloadedListProperties.DocumentXmlNamespace + "ListProperties").ElementOrThrow(AnalysisProperties.DocumentXmlNamespace + "Properties");
    return AnalysisProperties.DeserializeAnalysisProperties(properties);
  }

  /// <inheritdoc cref="IDataModel{T}" />
  public void UpdateManuscriptProperties(AnalysisProperties manuscriptProperties)
  {
    // Always marks the data dirty, even when the new tree equals the current one.
    m_data = manuscriptProperties.ManuscriptPropertyStore;
    OnDataChanged();
    IsDataDirty = true;
  }

  /// <summary>
  /// Converts a time series list to an entity list with the time series tickers.
  /// </summary>
  public void ConvertToEntityList()
  {
    // Raises no DataChanged and leaves the dirty flag unchanged. Only the Parent key is removed
    // from the properties.
    IsEntityList = true;
    m_data = m_data.RemoveIfExists("Parent");
  }

  private Version? RequiredVersion { get; set; }

  /// <summary>
  /// Pairs the owning model with the tree captured at snapshot time, so WriteAutoSaveXml serializes
  /// that tree rather than the model's current data.
  /// </summary>
  private sealed record ListDataModelSnapshot(MyListDataModel Parent, ImmutableSearchTree<string, object> Data) : IAutoSaveSnapshot
  {
    public void WriteAutoSaveXml(XElement element) => Parent.SaveToXml(element, this);
  }
}
