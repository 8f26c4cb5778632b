/*
 * Turns a time series, or a meta attribute collection loaded from XML, into a read-only
 * "TimeSeries" entity that carries a primary name and metadata. Every path that sets the name
 * keeps a "PrimName" attribute in the meta collection, either by rebuilding it or by adding a
 * default. XML can only be read into this entity; saving throws. Static helpers classify series by
 * their "IHSeriesType" attribute or by the colons in their name.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
namespace ZallaRen.Analytics.Providers.CentralDatabase
{
  using System;
  using System.Xml.Linq;

  using ZallaRen;
  using ZallaRen.Communication;
  using ZallaRen.Communication.Entity;
  using ZallaRen.DataSeries;
  using ZallaRen.Logging;
  using ZallaRen.Utilities;

  public sealed class CentralDatabaseEntity : IEntityData, IXmlLoadSave
  {
    private readonly ILogger m_logger;
    private readonly ZallaRen.Common.IConverter m_converter;
    private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
    private string m_primaryName;
    private MetaAttributeCollection m_metaAttributes;

    public CentralDatabaseEntity(
      IDictionaryAttributeCollectionSource attributeCollectionSource,
      ILogger logger,
      ZallaRen.Common.IConverter converter)
    {
      m_attributeCollectionSource = attributeCollectionSource;
      m_logger = logger;
      m_converter = converter;
    }

    /// <summary>
    /// The series must have a non-null MetaAttributes, since UpdatePrimNameInMeta reads it at once.
    /// </summary>
    public void InitializeFromSeries(Series series, ISeriesProvider provider)
    {
      m_metaAttributes = series.MetaAttributes;
      m_primaryName = SeriesCatalog.MakeSeriesNameWithPrefix(series.PrimaryName, provider);
      UpdatePrimNameInMeta();
    }

    public void InitializeFromSeries(Series series)
    {
      m_metaAttributes = series.MetaAttributes;
      m_primaryName = series.PrimaryName;
      UpdatePrimNameInMeta();
    }

    /// <summary>
    /// Unlike the other overloads, this takes the name from the existing "PrimName" attribute and
    /// leaves the collection unchanged.
    /// </summary>
    public void InitializeFromSeries(MetaAttributeCollection metaAttributes)
    {
      m_metaAttributes = metaAttributes;
      m_primaryName = metaAttributes.GetFirstValue<string>("PrimName");
    }

    MetaAttributeCollection IEntityContent.MetaAttributes => m_metaAttributes;

    /// <summary>
    /// Entities built here carry only metadata, with no payload and no server id.
    /// </summary>
    XContainer IEntityData.Payload => null;

    int? IEntityData.ServerId => null;

    string IEntity.PrimaryName => m_primaryName;

    string IEntityContent.EntityType => "TimeSeries";

    void IXmlLoadSave.LoadFromXml(XElement document)
    {
      // AttributeOrThrow and ElementOrThrow fail on a missing "primname" or missing
      // MetaProperties/meta elements, before any state is replaced.
      m_primaryName = (string) document.AttributeOrThrow("primname");
      var attributes = document.ElementOrThrow(Namespace + "MetaProperties").ElementOrThrow(Namespace + "meta");
      m_metaAttributes = new MetaAttributeCollection();
      m_metaAttributes.LoadFromXml(attributes, m_attributeCollectionSource.AttributeCollection, logUnknownAttributes: false, converter: m_converter, logger: m_logger, @namespace: Namespace);
      // Defaults are added only when missing, so values already in the XML win for both "PrimName"
      // and "EntityType".
      if (!m_metaAttributes.TryGetFirstValue<string>("PrimName", out _))
      {
        m_metaAttributes.Add("PrimName", m_primaryName);
      }

      if (!m_metaAttributes.TryGetFirstValue<string>("EntityType", out _))
      {
        m_metaAttributes.Add("EntityType", "TimeSeries");
      }

      // Sealing the collection here matches the other paths, which leave the metadata read-only.
      m_metaAttributes.MakeReadOnly();
    }

    void IXmlLoadSave.SaveToXml(XElement document)
    {
      throw new NotSupportedException();
    }


    /// <summary>
    /// Adds the provider prefix to the current name and brings the meta collection in line with the
    /// new name.
    /// </summary>
    internal void MakeEntityPrimaryNameWithPrefix(ISeriesProvider provider)
    {
      m_primaryName = SeriesCatalog.MakeSeriesNameWithPrefix(m_primaryName, provider);
      UpdatePrimNameInMeta();
    }

    /// <summary>
    /// PrimName is read-only, so we may need to rebuild the meta collection to update it.
    /// </summary>
    private void UpdatePrimNameInMeta()
    {
      // A rebuild happens only when "PrimName" is missing or differs, so calling this again with
      // an unchanged name keeps the same collection.
      if (!m_metaAttributes.TryGetFirstValue<string>("PrimName", out var value) || value != m_primaryName)
      {
        m_metaAttributes = new MetaAttributeCollection(m_metaAttributes, false)
                           {
                             {
                               "PrimName", m_primaryName
                             }
                           };

        // New collections are mutable
        m_metaAttributes.MakeReadOnly();
      }
    }

    /// <summary>
    /// Checks IHSeriesType in meta. 
    /// Only a good idea for server-side check due to different amounts of information 
    /// </summary>
    /// <param name="meta"></param>
    /// <returns></returns>
    public static bool IsEmbeddedSeries(MetaAttributeCollection meta)
    {
      // A series without the type attribute counts as embedded, while IsCalculatedSeries treats
      // the same case as not calculated.
      if (!meta.TryGetFirstValue<string>("IHSeriesType", out var seriesType))
      {
        return true;
      }

      return seriesType == "embedded";
    }
    
    /// <summary>
    /// Checks IHSeriesType in meta. 
    /// Only a good idea for server-side check due to different amounts of information 
    /// </summary>
    /// <param name="meta"></param>
    /// <returns></returns>
    public static bool IsCalculatedSeries(MetaAttributeCollection meta)
    {
      if (!meta.TryGetFirstValue<string>("IHSeriesType", out var seriesType))
      {
        return false;
      }

      return seriesType == "calculated";
    }
    
    /// <summary>
    /// Checks if series is calculated based on presence of more than 1 colon
    /// </summary>
    /// <param name="seriesName"></param>
    /// <returns></returns>
    public static bool IsCalculatedSeries(string seriesName)
    {
      // "A:B:C" has two colons and counts as calculated, while "A:B" has one and does not.
      return seriesName.CountCharacters(':') > 1;
    }

    /// <summary>
    /// All element lookups and the meta loading in LoadFromXml use this namespace.
    /// </summary>
    private static readonly XNamespace Namespace = "http://schemas.garderen.eu/2010/series";
  }
}
