/*
 * Builds the serializer's property metadata for AnchorStyleVariable objects. It collects the
 * public properties the type exposes from four declaring types: AnchorStyleVariable,
 * PrimitiveVariable<AnchorStyle>, DocumentVariable and ChannelIdPropertiesBase. For each property
 * it fills a JsonPropertyInfoValues record with typed getter and setter delegates, turns it into a
 * JsonPropertyInfo through JsonMetadataServices bound to the given options, and then adjusts its
 * nullability flags. The finished array is what the context's type metadata uses to read and write
 * these objects without reflection-based discovery.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  /// <summary>
  /// Source generated context.
  /// </summary>
  public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
  {
    /// <summary>
    /// Called with the options the resulting metadata belongs to; every CreatePropertyInfo call
    /// below binds its entry to this same options instance, so the array must not be reused with
    /// different options.
    /// </summary>
    private static JsonPropertyInfo[] AnchorStyleVariablePropInit(JsonSerializerOptions options)
    {
      // Sized for exactly 13 entries, and indices 0 through 12 are each assigned once below;
      // adding or removing a property means changing this size and the indices together, or an
      // entry stays null or an index overflows.
      var properties = new JsonPropertyInfo[13];
      // Entries run from the most specific declaring type down to ChannelIdPropertiesBase, and the
      // array order is the order the serializer sees the properties in.
      var info0 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = true,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable)obj).TypeName,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "TypeName",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      // Converter is null, so CreatePropertyInfo resolves the converter for the property type from
      // the options.
      properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
      // Marks the TypeName getter as never returning null, which the serializer can enforce when
      // the options respect nullable annotations.
      properties[0].IsGetNullable = false;
      // InstanceType has the same name and type as the entry at index 11; both are marked virtual,
      // and this one, declared on AnchorStyleVariable, comes first.
      var info1 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = true,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable)obj).InstanceType,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "InstanceType",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
      };
      // No nullability flags are set for the VariableType value, since it is not a reference type.
      properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
      // Value is declared on PrimitiveVariable<AnchorStyle>, so the getter and setter casts
      // succeed only if the object passed in is also that generic type.
      var info2 = new JsonPropertyInfoValues<global::ZallaRen.Common.Enums.AnchorStyle>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AnchorStyle>),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AnchorStyle>)obj).Value,
        Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AnchorStyle>)obj).Value = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Value",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.PrimitiveVariable<global::ZallaRen.Common.Enums.AnchorStyle>).GetProperty("Value", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.AnchorStyle), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
      // Name and Description share the same pattern: public, settable and declared on
      // DocumentVariable.
      var info3 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
        Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Name",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
      // Both getter and setter of Name are marked non-nullable, so with nullable annotations
      // respected, a JSON null for Name would be rejected on read as well as on write.
      properties[3].IsGetNullable = false;
      properties[3].IsSetNullable = false;
      var info4 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
        Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Description",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      // Description gets the same non-null rule in both directions as Name.
      properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
      properties[4].IsGetNullable = false;
      properties[4].IsSetNullable = false;
      // DescriptionOrName has no setter, so it only appears in output; any value in incoming JSON
      // has no delegate to receive it.
      var info5 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "DescriptionOrName",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
      // Only the getter is flagged non-nullable, as there is no setter to flag.
      properties[5].IsGetNullable = false;
      // Restriction is a settable reference-typed property, and the flags after creation forbid
      // null in both directions.
      var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
        Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Restriction",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
      properties[6].IsGetNullable = false;
      properties[6].IsSetNullable = false;
      // SupportsRestrictions is a get-only Boolean, so it is written but not read back, and it
      // needs no nullability flags.
      var info7 = new JsonPropertyInfoValues<global::System.Boolean>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "SupportsRestrictions",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
      // Error is get-only as well; its getter is marked non-nullable after creation.
      var info8 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Error",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
      properties[8].IsGetNullable = false;
      // This TypeName entry, declared on DocumentVariable, duplicates the name of the entry at
      // index 0; both are virtual, with the AnchorStyleVariable entry placed earlier in the array.
      var info9 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = true,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "TypeName",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
      properties[9].IsGetNullable = false;
      // BaseName is virtual and get-only, and its getter is flagged non-nullable.
      var info10 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = true,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "BaseName",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);
      properties[10].IsGetNullable = false;
      // Second InstanceType entry, here typed against DocumentVariable; it matches index 1 in name
      // and value type.
      var info11 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = true,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
        Setter = null,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "InstanceType",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), global::System.Array.Empty<global::System.Type>(), null),
      };
      properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);
      // ChannelId comes from ChannelIdPropertiesBase and is the only settable string property left
      // without nullability flags, so null passes in either direction.
      var info12 = new JsonPropertyInfoValues<global::System.String>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase),
        Converter = null,
        Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId,
        Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)obj).ChannelId = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "ChannelId",
        JsonPropertyName = null,
        AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), null),
      };
      // Last slot of the 13; after this every index holds a created property.
      properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);
      // The caller receives the array as built, in the order the entries were assigned.
      return properties;
    }
  }
}
