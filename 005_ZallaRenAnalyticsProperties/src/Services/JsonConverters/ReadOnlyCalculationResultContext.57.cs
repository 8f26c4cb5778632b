/*
 * Describes two analysis types to System.Text.Json through hand-built metadata, so that objects of
 * these types can be written and read through this context. DateTimeOffsetRestrictionPropInit
 * lists the JSON view of a DateTimeOffsetRestriction, and
 * DateTimeOffsetRestrictionSerializeHandler writes the same fields directly, without going through
 * that list. The DateTimeOffsetVariable property gets its type info from Options on first use and
 * keeps it. Create_DateTimeOffsetVariable builds that type info: it uses a custom converter
 * registered in the options if there is one, and otherwise wires up a constructor,
 * DateTimeOffsetVariablePropInit and DateTimeOffsetVariableSerializeHandler.
 */
#pragma warning disable CS8019

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Returns six property descriptors for DateTimeOffsetRestriction: Min, Max, DoubleMin,
        /// DoubleMax, Error and Enabled. Only Min, Max and Enabled have accessors and take part in
        /// JSON, which is the same set the serialize handler writes.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DateTimeOffsetRestrictionPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The order of this array matters, because the line after it changes an entry by its
            // index.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[]
            {
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset?>()
                {
                    // Min is a nullable DateTimeOffset with a public getter and setter, so a JSON
                    // null round-trips as a missing bound.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction)obj).Min,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction)obj).Min = value,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "Min",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction).GetProperty("Min", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset?>()
                {
                    // Max is set up the same way as Min, and both use the default converter for
                    // DateTimeOffset? because Converter is null.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction)obj).Max,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction)obj).Max = value,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "Max",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction).GetProperty("Max", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.DateTimeOffset?), global::System.Array.Empty<global::System.Type>(), null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>()
                {
                    // IgnoreCondition Always, with no getter or setter, means DoubleMin is never
                    // written and never filled from JSON. It appears only as a known, ignored
                    // member.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "DoubleMin",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction).GetProperty("DoubleMin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>()
                {
                    // DoubleMax is excluded in the same way as DoubleMin, so any double derived
                    // from Max never reaches the JSON text.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "DoubleMax",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction).GetProperty("DoubleMax", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
                {
                    // Error is also excluded with Always, so a message held on the object is never
                    // written out and is never restored on read.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "Error",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction).GetProperty("Error", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                }),
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>()
                {
                    // Enabled is declared on VariableRestriction, so its getter and setter cast to
                    // that type rather than to DateTimeOffsetRestriction.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                    IgnoreCondition = default,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = default,
                    PropertyName = "Enabled",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
                }),
            };
            // Index 4 is the Error entry (0 Min, 1 Max, 2 DoubleMin, 3 DoubleMax, 4 Error, 5
            // Enabled), and this marks its getter as non-nullable. If entries are inserted or
            // reordered, this index must move with them.
            properties[4].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a DateTimeOffsetRestriction straight to the writer as an object with Min, Max and
        /// Enabled in that order. The property names come from the context's PropName_ values.
        /// </summary>
        private void DateTimeOffsetRestrictionSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetRestriction value)
        {
            // A null restriction becomes a JSON null literal rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // For example, Min unset, Max set and Enabled true give an object with Min null, Max
            // as a date string and Enabled true.
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Min);
            // Min and Max go through the NullableDateTimeOffset type info, so a null bound is
            // written as null and any converter in the options for DateTimeOffset? is applied.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Min, NullableDateTimeOffset);
            writer.WritePropertyName(PropName_Max);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Max, NullableDateTimeOffset);
            // Enabled is a plain bool, so its name and value are written in one call without a
            // separate type info.
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            writer.WriteEndObject();
        }

        /// <remarks>
        /// <para>Type graph for <see cref="ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable"/>.</para>
        /// </remarks>
        public JsonTypeInfo<DateTimeOffsetVariable> DateTimeOffsetVariable
        {
            // The first get resolves the type info through Options and caches it in the field, and
            // later gets return that cached instance. Two threads reading at once may each resolve
            // it, and the last assignment is the one kept.
            get => _DateTimeOffsetVariable ??= (JsonTypeInfo<DateTimeOffsetVariable>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable));
        }

        /// <summary>
        /// Builds the type info for DateTimeOffsetVariable. In both paths the result is tagged with
        /// this context before it is returned.
        /// </summary>
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable> Create_DateTimeOffsetVariable(JsonSerializerOptions options)
        {
            // If the options hold a custom converter for DateTimeOffsetVariable, the type info
            // built around that converter is used and none of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable> jsonTypeInfo))
            {
                // Object metadata for the path where no custom converter applies.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable>
                {
                    // A parameterless constructor creates instances on read, and properties are
                    // then set one by one, because no parameterized creator or
                    // constructor-parameter metadata is given.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DateTimeOffsetVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = DateTimeOffsetVariableSerializeHandler
                };

                // Combines the creator, the property initializer and the direct serialize handler
                // into the final type info for these options.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable>(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify
                // rather than setting a per-type override.
                jsonTypeInfo.NumberHandling = null;
            }

            // Records this context as the resolver that produced the type info, whether it came
            // from the custom-converter path or the object-metadata path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
