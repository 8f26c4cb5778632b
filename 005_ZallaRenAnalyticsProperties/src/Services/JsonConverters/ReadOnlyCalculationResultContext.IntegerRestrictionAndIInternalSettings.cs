/*
 * Supplies System.Text.Json metadata for three types in this serializer context:
 * IntegerRestriction, IInternalSettings and IntegerVariable. Each Create_ method first lets a
 * converter registered at runtime in the options take over the type. If there is none, it builds
 * object metadata from three parts: a creator, a property initializer that lists the JSON members
 * with their getters and setters, and a serialize handler that writes the object directly. The
 * public IntegerRestriction and IntegerVariable properties resolve their metadata through Options
 * once and cache it in a backing field, so later calls reuse the same instance.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// The ??= resolves through Options.GetTypeInfo only while _IntegerRestriction is still
        /// null and stores the result, so every later read returns the cached instance; the cast
        /// holds because the lookup asks for exactly this type.
        /// </summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction> IntegerRestriction => _IntegerRestriction ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction));

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings> Create_IInternalSettings(JsonSerializerOptions options)
        {
            // When the options hold a converter for this type, the converter-based metadata
            // returned here is used as is, and none of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings>
                {
                    // No creator is supplied because an interface has no constructor, so this
                    // metadata gives the serializer no way to build an instance when reading.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => IInternalSettingsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = IInternalSettingsSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Null means this type sets no number handling of its own, so the options' setting
                // applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both branches, so converter-based metadata is also marked as coming from this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] IInternalSettingsPropInit(JsonSerializerOptions options)
        {
            // An empty array means the interface exposes no JSON members, which matches the
            // handler writing an empty object.
            JsonPropertyInfo[] array = new JsonPropertyInfo[0];
            return array;
        }

        private void IInternalSettingsSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.IInternalSettings value)
        {
            // Whatever type implements the interface and whatever members it has, a non-null value
            // is written as {} and null as a JSON null.
            if (!(value == null))
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
            }
            else
            {
                writer.WriteNullValue();
            }
        }

        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction> Create_IntegerRestriction(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction>
                {
                    // Reading an IntegerRestriction starts from its parameterless constructor, and
                    // the setters in IntegerRestrictionPropInit then fill in the members found in
                    // the JSON.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => IntegerRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = IntegerRestrictionSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private static JsonPropertyInfo[] IntegerRestrictionPropInit(JsonSerializerOptions options)
        {
            // The four slots are filled in this order: StepLength, Min, Max, Enabled. Each getter
            // and setter casts to the type named in its DeclaringType, so Min and Max go through
            // RangeRestriction<int> and Enabled through VariableRestriction.
            JsonPropertyInfo[] array = new JsonPropertyInfo[4];
            JsonPropertyInfoValues<int> info = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction),
                Converter = null,
                Getter = (object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction)obj).StepLength,
                Setter = delegate (object obj, int value)
                {
                    ((global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction)obj).StepLength = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StepLength",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction).GetProperty("StepLength", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
            };
            // CreatePropertyInfo binds the name, accessors and attribute lookup to these options;
            // with JsonPropertyName null, no override name from an attribute is recorded.
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            // Min is read and written through a cast to RangeRestriction<int>, which works on an
            // IntegerRestriction object because the handler below reaches value.Min on the same
            // object.
            JsonPropertyInfoValues<int> jsonPropertyInfoValues = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RangeRestriction<int>),
                Converter = null,
                Getter = (object obj) => ((RangeRestriction<int>)obj).Min,
                Setter = delegate (object obj, int value)
                {
                    ((RangeRestriction<int>)obj).Min = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Min",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(RangeRestriction<int>).GetProperty("Min", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
            };
            // The property array keeps the same order in which the handler below writes the
            // members.
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, jsonPropertyInfoValues);
            // Max follows the same pattern as Min, with the same declaring type and an int value.
            JsonPropertyInfoValues<int> jsonPropertyInfoValues2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(RangeRestriction<int>),
                Converter = null,
                Getter = (object obj) => ((RangeRestriction<int>)obj).Max,
                Setter = delegate (object obj, int value)
                {
                    ((RangeRestriction<int>)obj).Max = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Max",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(RangeRestriction<int>).GetProperty("Max", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Array.Empty<Type>(), null)
            };
            // The handler below writes Max as the third of the four members.
            array[2] = JsonMetadataServices.CreatePropertyInfo(options, jsonPropertyInfoValues2);
            // Enabled is the only bool member; its accessors cast to VariableRestriction, and its
            // reflection lookup asks for a bool property.
            JsonPropertyInfoValues<bool> jsonPropertyInfoValues3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = (object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = delegate (object obj, bool value)
                {
                    ((global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Array.Empty<Type>(), null)
            };
            // Enabled takes the last slot, so the array holds the four members in the order they
            // were filled.
            array[3] = JsonMetadataServices.CreatePropertyInfo(options, jsonPropertyInfoValues3);
            // The returned array is the full member list for IntegerRestriction, used when reading
            // and when the direct handler is not used.
            return array;
        }

        private void IntegerRestrictionSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Analyses.IntegerRestriction value)
        {
            // Casting to object makes this a plain reference check, so no == operator declared on
            // the type takes part in the null test.
            if (!((object)value == null))
            {
                writer.WriteStartObject();
                // The members are written in the same order as the property array, under names
                // held in the PropName_ fields. For example, step 2, range 0 to 10 and enabled
                // true write the values 2, 0, 10 and true in that order.
                writer.WriteNumber(PropName_StepLength, value.StepLength);
                writer.WriteNumber(PropName_Min, value.Min);
                writer.WriteNumber(PropName_Max, value.Max);
                // Enabled is written as a JSON true or false, not as a number.
                writer.WriteBoolean(PropName_Enabled, value.Enabled);
                writer.WriteEndObject();
            }
            else
            {
                writer.WriteNullValue();
            }
        }

        /// <summary>
        /// Same lazy caching as the IntegerRestriction property, backed by _IntegerVariable.
        /// </summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.IntegerVariable> IntegerVariable => _IntegerVariable ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable));

        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.IntegerVariable> Create_IntegerVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable>
                {
                    // As with IntegerRestriction, a new IntegerVariable is built with its
                    // parameterless constructor before its members are set.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => IntegerVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = IntegerVariableSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // As with the other types, no number handling is set for IntegerVariable, so the
                // options' setting applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // As in the other Create_ methods, this context is recorded as the origin whichever
            // branch produced the metadata.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
