/*
 * Writes rate-of-change method variables and mode restrictions to JSON, and builds the metadata
 * that System.Text.Json uses for the mode restriction type. The method-variable writer emits each
 * property in a fixed order and hands nested values to the type infos for those values. The
 * restriction type info is cached on first access and built by a factory, unless a runtime custom
 * converter takes its place. The factory attaches a four-entry property table and a writer that
 * emits only the two properties that are not ignored.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Text.Json;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Encodings.Web;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
  private void RateOfChangeMethodVariableSerializeHandler(Utf8JsonWriter writer, RateOfChangeMethodVariable value)
  {
    // The cast to object makes this a reference check, so any user-defined equality operator on
    // the variable type is skipped; a null variable is written as a JSON null instead of an
    // object.
    if ((object)value == null)
    {
      writer.WriteNullValue();
      return;
    }
    writer.WriteStartObject();
    // Each cast picks a base-class member. The order of these calls fixes the order of properties
    // in the output, from TypeName first to ChannelId last.
    writer.WriteString(PropName_TypeName, ((DocumentVariable)value).TypeName);
    writer.WriteString(PropName_BaseName, ((DocumentVariable)value).BaseName);
    writer.WritePropertyName(PropName_InstanceType);
    // InstanceType is not written inline; it goes through the VariableType type info, so its shape
    // follows that type's own metadata.
    JsonSerializer.Serialize(writer, ((DocumentVariable)value).InstanceType, VariableType);
    writer.WritePropertyName(PropName_Value);
    // Value is read through the generic PrimitiveVariable base and written with the
    // RateOfChangeMethod type info.
    JsonSerializer.Serialize(writer, ((PrimitiveVariable<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>)value).Value, RateOfChangeMethod);
    writer.WriteString(PropName_Name, ((DocumentVariable)value).Name);
    writer.WriteString(PropName_Description, ((DocumentVariable)value).Description);
    writer.WriteString(PropName_DescriptionOrName, ((DocumentVariable)value).DescriptionOrName);
    writer.WritePropertyName(PropName_Restriction);
    JsonSerializer.Serialize(writer, ((DocumentVariable)value).Restriction, VariableRestriction);
    writer.WriteBoolean(PropName_SupportsRestrictions, ((DocumentVariable)value).SupportsRestrictions);
    writer.WriteString(PropName_Error, ((DocumentVariable)value).Error);
    // ChannelId is read through ChannelIdPropertiesBase, so the method variable must also derive
    // from that type for this cast to succeed.
    writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
    writer.WriteEndObject();
  }
  /// <summary>
  /// On first access, the type info is looked up in Options and stored in the field. Later accesses
  /// return the stored instance without another lookup.
  /// </summary>
  public JsonTypeInfo<RateOfChangeModeRestriction> RateOfChangeModeRestriction => _RateOfChangeModeRestriction ?? (_RateOfChangeModeRestriction = (JsonTypeInfo<RateOfChangeModeRestriction>)Options.GetTypeInfo(typeof(RateOfChangeModeRestriction)));
  private JsonTypeInfo<RateOfChangeModeRestriction> Create_RateOfChangeModeRestriction(JsonSerializerOptions options)
  {
    // If the options supply a custom converter for this type at runtime, the info returned here is
    // used as it is, and the object metadata below is never built.
    if (!TryGetTypeInfoForRuntimeCustomConverter<RateOfChangeModeRestriction>(options, out JsonTypeInfo<RateOfChangeModeRestriction> jsonTypeInfo))
    {
      // Instances are created through the parameterless constructor. The property table is built
      // only when the initializer is invoked, and SerializeHandler lets writing bypass the
      // per-property metadata.
      JsonObjectInfoValues<RateOfChangeModeRestriction> objectInfo = new JsonObjectInfoValues<RateOfChangeModeRestriction>()
      {
        ObjectCreator = () => new RateOfChangeModeRestriction(),
        ObjectWithParameterizedConstructorCreator = null,
        PropertyMetadataInitializer = _ => RateOfChangeModeRestrictionPropInit(options),
        ConstructorParameterMetadataInitializer = null,
        ConstructorAttributeProviderFactory = () => typeof(RateOfChangeModeRestriction).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
        SerializeHandler = RateOfChangeModeRestrictionSerializeHandler
      };
      jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
      jsonTypeInfo.NumberHandling = null;
    }
    // This runs on both branches, so even a converter-based info is tied to this context as its
    // resolver.
    jsonTypeInfo.OriginatingResolver = this;
    return jsonTypeInfo;
  }
  private static JsonPropertyInfo[] RateOfChangeModeRestrictionPropInit(JsonSerializerOptions options)
  {
    // The indexes 0 to 3 follow the order in which the properties are declared below.
    var properties = new JsonPropertyInfo[4];
    // Entries has a getter but no setter. It is written out, but this metadata gives no way to
    // assign it while reading.
    var info0 = new JsonPropertyInfoValues<ObservableNestedItems<EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>()
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
      Converter = null,
      Getter = static obj => ((EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)obj).Entries,
      Setter = null,
      IgnoreCondition = null,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = null,
      PropertyName = "Entries",
      JsonPropertyName = null,
      AttributeProviderFactory = () => typeof(EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Entries", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ObservableNestedItems<EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>), global::System.Array.Empty<global::System.Type>(), null),
    };
    properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
    // The getter is marked as never returning null, which affects how nullable annotations are
    // enforced for this property.
    properties[0].IsGetNullable = false;

    // AvailableValues is declared only so that it is known and excluded. It has no getter, and
    // IgnoreCondition.Always keeps it out of both reading and writing.
    var info1 = new JsonPropertyInfoValues<object>()
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
      Converter = null,
      Getter = null,
      Setter = null,
      IgnoreCondition = JsonIgnoreCondition.Always,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = null,
      PropertyName = "AvailableValues",
      JsonPropertyName = null,
      AttributeProviderFactory = static () => null,
    };
    properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
    properties[1].IsGetNullable = false;

    // Header is excluded in the same way, but it keeps an attribute provider that looks up the
    // real property by name and type.
    var info2 = new JsonPropertyInfoValues<string>()
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>),
      Converter = null,
      Getter = null,
      Setter = null,
      IgnoreCondition = JsonIgnoreCondition.Always,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = null,
      PropertyName = "Header",
      JsonPropertyName = null,
      AttributeProviderFactory = () => typeof(EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>).GetProperty("Header", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
    };
    properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
    properties[2].IsGetNullable = false;

    // Enabled comes from the VariableRestriction base and has both a getter and a setter, so it is
    // written and can also be read back.
    var info3 = new JsonPropertyInfoValues<bool>()
    {
      IsProperty = true,
      IsPublic = true,
      IsVirtual = false,
      DeclaringType = typeof(VariableRestriction),
      Converter = null,
      Getter = static obj => ((VariableRestriction)obj).Enabled,
      Setter = static (obj, value) => ((VariableRestriction)obj).Enabled = value,
      IgnoreCondition = null,
      HasJsonInclude = false,
      IsExtensionData = false,
      NumberHandling = null,
      PropertyName = "Enabled",
      JsonPropertyName = null,
      AttributeProviderFactory = () => typeof(VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
    };
    // Unlike the other entries, no IsGetNullable value is set here, because the property type is
    // bool.
    properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

    return properties;
  }
  private void RateOfChangeModeRestrictionSerializeHandler(Utf8JsonWriter writer, RateOfChangeModeRestriction value)
  {
    // Like the method-variable writer, this writes a JSON null for a null restriction and returns
    // before starting an object.
    if (value is null)
    {
      writer.WriteNullValue();
      return;
    }
    writer.WriteStartObject();
    // Only Entries and Enabled are written, which matches the two entries in the property table
    // that are not ignored.
    writer.WritePropertyName(PropName_Entries);
    // The entry collection is written by calling its handler directly rather than through
    // JsonSerializer, with the value cast to the generic EnumRestriction base.
    ObservableNestedItemsEnumEntryRateOfChangeModeSerializeHandler(writer, ((EnumRestriction<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>)value).Entries);
    writer.WriteBoolean(PropName_Enabled, ((VariableRestriction)value).Enabled);
    writer.WriteEndObject();
  }
  /// <summary>
  /// This uses the same lazy pattern: the first access fetches and stores the info, and later
  /// accesses reuse it.
  /// </summary>
  public JsonTypeInfo<RateOfChangeModeVariable> RateOfChangeModeVariable => _RateOfChangeModeVariable ?? (_RateOfChangeModeVariable = (JsonTypeInfo<RateOfChangeModeVariable>)Options.GetTypeInfo(typeof(RateOfChangeModeVariable)));
}
