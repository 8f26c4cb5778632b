/*
 * Describes how ColorVariable and ActivatableVariable are turned into JSON by this partial
 * JsonSerializerContext. The ColorVariable property resolves that type's metadata through Options
 * once and caches it. Create_ColorVariable builds that metadata unless the options already supply
 * a converter. ActivatableVariablePropInit describes ActivatableVariable's five properties for the
 * general serializer path. ActivatableVariableSerializeHandler writes the same five properties
 * directly to a Utf8JsonWriter, and hands the nested Variable to DocumentVariableSerializeHandler.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    
    
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
        
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable> ColorVariable {
            // The first read asks Options for the metadata and stores the cast result in
            // _ColorVariable. Later reads return the stored instance without resolving again.
            get => _ColorVariable ?? (_ColorVariable = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Variables.ColorVariable)));
        }
        
        /// <summary>
        /// Returns metadata for ColorVariable under the given options. The branch below runs only
        /// when the options hold no converter for the type; either way the result is tied back to
        /// this context before it is returned.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable> Create_ColorVariable(global::System.Text.Json.JsonSerializerOptions options) {
            // When a converter for ColorVariable is registered on the options, that converter's
            // type info comes back in jsonTypeInfo and the object description below is skipped
            // entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable> jsonTypeInfo)) 
            {
                // Deserialization creates instances through the parameterless constructor, and no
                // constructor parameters are bound. Property metadata comes from
                // ColorVariablePropInit, and serialization can use ColorVariableSerializeHandler
                // to write directly.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Variables.ColorVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ColorVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.ColorVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ColorVariableSerializeHandler
                };
                
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Variables.ColorVariable>(options, objectInfo);
                // A null setting here means the type adds no number handling of its own, so the
                // setting on the options applies.
                jsonTypeInfo.NumberHandling = null;
            }
            
            // This is set in both branches, including the converter case, so the returned metadata
            // always reports this context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        
        /// <summary>
        /// Builds one descriptor per serialized property, in the order Id, Dummy, Enabled, Index,
        /// Variable. The same order is used by ActivatableVariableSerializeHandler. Each descriptor
        /// reads and writes the property through static lambdas that cast the boxed object to
        /// ActivatableVariable.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ActivatableVariablePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];
            
            // Id is a public, non-virtual string property. JsonPropertyName is null, so its JSON
            // name starts from the CLR name "Id" and any naming policy on the options can still
            // change it.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Id,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Id = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Each CreatePropertyInfo call binds a descriptor to the options it receives. The
            // array must therefore be rebuilt for every options instance.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            
            // Dummy is a plain bool property. With no converter and no ignore condition set, it is
            // always read and written.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Dummy,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Dummy = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Dummy",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable).GetProperty("Dummy", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 1 keeps Dummy second, matching the write order in the serialize handler.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info1);
            
            // Enabled is described the same way as Dummy, as a bool with default handling.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Enabled,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Enabled = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable).GetProperty("Enabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 2 holds Enabled.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);
            
            // Index is an int. NumberHandling is null, so whether it may be read from a quoted
            // string depends on the options alone.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Index,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Index = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Index",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable).GetProperty("Index", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 3 holds Index.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info3);
            
            // Variable is typed as DocumentVariable from the Analyses namespace. Its value is
            // serialized through that type's own metadata.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Variable,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable)obj).Variable = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Variable",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable).GetProperty("Variable", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 4 is the only property given extra nullability settings after it is created.
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable>(options, info4);
            // Marks the getter as non-nullable. When the options enforce nullable annotations,
            // serializing an instance whose Variable is null is rejected.
            properties[4].IsGetNullable = false;
            // Likewise, when that enforcement is on, reading JSON null into Variable is rejected
            // instead of being stored.
            properties[4].IsSetNullable = false;
            
            // The caller receives the five descriptors in slot order 0 to 4.
            return properties;
        }
        
        /// <summary>
        /// Writes an ActivatableVariable straight to the writer, without going through the property
        /// descriptors. A null instance becomes a bare JSON null. Otherwise one object is written
        /// with keys from the PropName_ fields. For example, Id "a", Dummy false, Enabled true and
        /// Index 3 produce "a", false, true and 3 under those keys, followed by the Variable value.
        /// </summary>
        private void ActivatableVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable value)
        {
            if (value is null)
            {
                // Returning here prevents the property reads below from dereferencing null.
                writer.WriteNullValue();
                return;
            }
            
            writer.WriteStartObject();
            // When Id is null, Utf8JsonWriter writes a JSON null for this key rather than an empty
            // string.
            writer.WriteString(PropName_Id, value.Id);
            writer.WriteBoolean(PropName_Dummy, value.Dummy);
            writer.WriteBoolean(PropName_Enabled, value.Enabled);
            // The int is written as a bare JSON number, for example 3 and not "3".
            writer.WriteNumber(PropName_Index, value.Index);
            // Only the key is written here. Utf8JsonWriter then requires exactly one value to
            // follow before WriteEndObject.
            writer.WritePropertyName(PropName_Variable);
            // The nested handler supplies that single value for Variable, so the object's
            // structure depends on it writing exactly one JSON value.
            DocumentVariableSerializeHandler(writer, value.Variable);
            writer.WriteEndObject();
        }
    }
}
