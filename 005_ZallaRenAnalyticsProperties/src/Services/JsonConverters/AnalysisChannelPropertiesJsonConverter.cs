/*
 * Stores an AnalysisChannelProperties as a single JSON string holding XML text. Write builds the
 * element from the property store with the injected converter and adds the Id attribute. Read
 * parses that text and takes Id as a string.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Linq;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  public class AnalysisChannelPropertiesJsonConverter : JsonConverter<AnalysisChannelProperties>
  {
    public AnalysisChannelPropertiesJsonConverter(IConverter converter)
    {
      this.cvt = converter;
    }

    public override AnalysisChannelProperties? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // Expects the current token to be a JSON string whose content is the XML text that Write
      // emits.
      var element = XElement.Parse(reader.GetString());
      return new AnalysisChannelProperties(
        (string)element.AttributeOrThrow(AnalysisProperties.DocumentXmlNamespace + "Id"),
        AnalysisProperties.DeserializeAnalysisProperties(element));
    }

    public override void Write(Utf8JsonWriter writer, AnalysisChannelProperties value, JsonSerializerOptions options)
    {
      var doc = AnalysisProperties.SerializeAnalysisProperties(value.ManuscriptPropertyStore, this.cvt);

      doc.Add(new XAttribute(AnalysisProperties.DocumentXmlNamespace + "Id", (value).Id));

      writer.WriteStringValue(doc.ToString());
    }

    /// <summary>
    /// Used only by Write; Read rebuilds the store without it.
    /// </summary>
    private IConverter cvt;
  }
}
