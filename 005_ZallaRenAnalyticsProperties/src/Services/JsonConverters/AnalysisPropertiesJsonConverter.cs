/*
 * Stores an AnalysisProperties as a JSON string of XML text, in the same layout as the channel
 * converter, except that the Id attribute carries a Guid.
 */
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Linq;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  public class AnalysisPropertiesJsonConverter : JsonConverter<AnalysisProperties>
  {
    public AnalysisPropertiesJsonConverter(IConverter converter)
    {
      this.cvt = converter;
    }

    public override AnalysisProperties? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var element = XElement.Parse(reader.GetString());
      // Id must parse as a Guid here, whereas the channel converter keeps it as a plain string.
      return new AnalysisProperties(
        (Guid)element.AttributeOrThrow(AnalysisProperties.DocumentXmlNamespace + "Id"),
        AnalysisProperties.DeserializeAnalysisProperties(element));
    }

    public override void Write(Utf8JsonWriter writer, AnalysisProperties value, JsonSerializerOptions options)
    {
      var doc = AnalysisProperties.SerializeAnalysisProperties(value.ManuscriptPropertyStore, this.cvt);

      // Adds Id after the store is serialized, giving Read the namespaced attribute it looks up.
      doc.Add(new XAttribute(AnalysisProperties.DocumentXmlNamespace + "Id", value.Id));

      writer.WriteStringValue(doc.ToString());
    }

    /// <summary>
    /// Needed only when writing; Read rebuilds the store without it.
    /// </summary>
    private IConverter cvt;
  }
}
