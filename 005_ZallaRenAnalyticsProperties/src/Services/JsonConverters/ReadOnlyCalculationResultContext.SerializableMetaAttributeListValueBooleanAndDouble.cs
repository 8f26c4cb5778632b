/*
 * Tells System.Text.Json how to write and rebuild SerializableMetaAttributeListValue objects
 * holding bool or double lists, and how to write an ObservableNestedItems wrapper, within a
 * JsonSerializerContext. Each public accessor resolves its type info through Options once and
 * caches it in a backing field. The Create_ methods assemble that kind of metadata from a property
 * initializer, a constructor-parameter initializer and a direct-write handler. Writing goes
 * through the SerializeHandler methods, which emit Value before Name, while reading must use the
 * two-argument constructor because both property setters throw. The bool and double paths match
 * except for the list element type.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes the wrapper as an object with a single property under PropName_Items and hands
        /// the inner collection to its own handler, so the nested collection's null handling and
        /// layout stay in one place.
        /// </summary>
        private void ObservableNestedItemsEnumEntryCalculationMethodSerializeHandler(Utf8JsonWriter writer, ObservableNestedItems<Analyses.EnumEntry<Analyses.Statistics2.CalculationMethod>> value)
        {
            // A null wrapper becomes a JSON null literal instead of an object, and nothing else is
            // written for it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Items);
            ObservableItemCollectionEnumEntryCalculationMethodSerializeHandler(writer, value.Items);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<SerializableMetaAttributeListValue<bool>> SerializableMetaAttributeListValueBoolean
        {
            // The ??= caches the first resolved info, so later reads skip the Options lookup; the
            // cast holds because the type info is requested for exactly this closed generic type.
            get => _SerializableMetaAttributeListValueBoolean ??= (JsonTypeInfo<SerializableMetaAttributeListValue<bool>>)Options.GetTypeInfo(typeof(SerializableMetaAttributeListValue<bool>));
        }

        /// <summary>
        /// Builds the metadata for the bool variant. When the helper yields info, that info is used
        /// as it is; otherwise object metadata is built here. In both cases the result is stamped
        /// with this context as its resolver.
        /// </summary>
        private JsonTypeInfo<SerializableMetaAttributeListValue<bool>> Create_SerializableMetaAttributeListValueBoolean(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SerializableMetaAttributeListValue<bool>>(options, out JsonTypeInfo<SerializableMetaAttributeListValue<bool>> jsonTypeInfo))
            {
                // ObjectCreator stays null because the type is rebuilt only through its (string,
                // List<bool>) constructor. The args array follows the parameter positions from the
                // CtorParamInit method, so args[0] is the Name string and args[1] is the Value
                // list.
                JsonObjectInfoValues<SerializableMetaAttributeListValue<bool>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new SerializableMetaAttributeListValue<bool>((string)args[0], (List<bool>)args[1]),
                    PropertyMetadataInitializer = _ => SerializableMetaAttributeListValueBooleanPropInit(options),
                    ConstructorParameterMetadataInitializer = SerializableMetaAttributeListValueBooleanCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<bool>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, [typeof(string), typeof(List<bool>)], modifiers: null),
                    SerializeHandler = SerializableMetaAttributeListValueBooleanSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SerializableMetaAttributeListValue<bool>>(options, objectInfo);
                // A null NumberHandling means no number-handling override at the type level for
                // this info.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so even info obtained through the helper reports this context
            // as its origin.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Returns the two serializable properties, Value first and Name second. The setters throw,
        /// so during reading the values reach the object only through the constructor and never
        /// through these properties.
        /// </summary>
        private static JsonPropertyInfo[] SerializableMetaAttributeListValueBooleanPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            // Value is read straight from the generic type. AttributeProviderFactory finds the
            // property by reflection only when attribute data is asked for, matching on name, the
            // List<bool> type and no index parameters.
            JsonPropertyInfoValues<List<bool>> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeListValue<bool>),
                Converter = null,
                Getter = static obj => ((SerializableMetaAttributeListValue<bool>)obj).Value,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<bool>).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(List<bool>), Type.EmptyTypes, modifiers: null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<List<bool>>(options, info0);
            // Both flags mark the Value property as not taking null in either direction, so null
            // checks that the options may enable apply to it.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Name is declared on SerializableMetaAttributeValue, so its getter casts to that type
            // and its attribute lookup searches that type rather than the generic one.
            JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeValue),
                Converter = null,
                Getter = static obj => ((SerializableMetaAttributeValue)obj).Name,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeValue).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes the bool variant directly without going through the property metadata. For a
        /// value with Name "a" and Value [true, false], the output is an object holding the Value
        /// array and then the Name string "a".
        /// </summary>
        private void SerializableMetaAttributeListValueBooleanSerializeHandler(Utf8JsonWriter writer, SerializableMetaAttributeListValue<bool> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // The property order written here matches the order in PropInit. Readers get Value
            // before Name.
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The list goes through its own handler so the array's layout, and its null case, are
            // decided in one place.
            ListBooleanSerializeHandler(writer, value.Value);
            // WriteString takes Name as given, so a null Name comes out as a JSON null.
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Describes the constructor parameters. Position must line up with the args indexes used
        /// by ObjectWithParameterizedConstructorCreator: Name is at 0 and Value at 1.
        /// </summary>
        private static JsonParameterInfoValues[] SerializableMetaAttributeListValueBooleanCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                // This entry and the Value entry both carry no default value, so a JSON object
                // missing either property gives the constructor no value from this metadata for
                // it.
                Name = "Name",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new()
            {
                Name = "Value",
                ParameterType = typeof(List<bool>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        public JsonTypeInfo<SerializableMetaAttributeListValue<double>> SerializableMetaAttributeListValueDouble
        {
            // Same caching as the bool accessor, keyed on the double closed type and its own
            // backing field.
            get => _SerializableMetaAttributeListValueDouble ??= (JsonTypeInfo<SerializableMetaAttributeListValue<double>>)Options.GetTypeInfo(typeof(SerializableMetaAttributeListValue<double>));
        }

        /// <summary>
        /// Mirrors the bool builder with List&lt;double&gt; as the list type. The constructor
        /// lookup, the creator casts and the handlers all have to agree on that element type.
        /// </summary>
        private JsonTypeInfo<SerializableMetaAttributeListValue<double>> Create_SerializableMetaAttributeListValueDouble(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SerializableMetaAttributeListValue<double>>(options, out JsonTypeInfo<SerializableMetaAttributeListValue<double>> jsonTypeInfo))
            {
                JsonObjectInfoValues<SerializableMetaAttributeListValue<double>> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new SerializableMetaAttributeListValue<double>((string)args[0], (List<double>)args[1]),
                    PropertyMetadataInitializer = _ => SerializableMetaAttributeListValueDoublePropInit(options),
                    ConstructorParameterMetadataInitializer = SerializableMetaAttributeListValueDoubleCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<double>).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, [typeof(string), typeof(List<double>)], modifiers: null),
                    SerializeHandler = SerializableMetaAttributeListValueDoubleSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SerializableMetaAttributeListValue<double>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        private static JsonPropertyInfo[] SerializableMetaAttributeListValueDoublePropInit(JsonSerializerOptions options)
        {
            // The array holds exactly two entries. Value goes in slot 0 and the inherited Name
            // goes in slot 1.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            JsonPropertyInfoValues<List<double>> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeListValue<double>),
                Converter = null,
                Getter = static obj => ((SerializableMetaAttributeListValue<double>)obj).Value,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeListValue<double>).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(List<double>), Type.EmptyTypes, modifiers: null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<List<double>>(options, info0);
            // As with the bool list, null is marked as not allowed for Value when getting or
            // setting it.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            // Name again resolves against SerializableMetaAttributeValue, which gives the same
            // getter and attribute lookup for both list variants.
            JsonPropertyInfoValues<string> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SerializableMetaAttributeValue),
                Converter = null,
                Getter = static obj => ((SerializableMetaAttributeValue)obj).Name,
                Setter = static (obj, value) => throw new InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(SerializableMetaAttributeValue).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Type.EmptyTypes, modifiers: null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Same layout as the bool writer. For Name "w" and Value [1.5, 2], an object holding the
        /// number array and then the string "w" is written.
        /// </summary>
        private void SerializableMetaAttributeListValueDoubleSerializeHandler(Utf8JsonWriter writer, SerializableMetaAttributeListValue<double> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Value);
            // The doubles are written by the list handler for double rather than element by
            // element here.
            ListDoubleSerializeHandler(writer, value.Value);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Parameter order must match the double creator lambda, with Name at position 0 and Value
        /// at position 1. Neither parameter is nullable or optional.
        /// </summary>
        private static JsonParameterInfoValues[] SerializableMetaAttributeListValueDoubleCtorParamInit() => new JsonParameterInfoValues[]
        {
            new()
            {
                Name = "Name",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new()
            {
                Name = "Value",
                ParameterType = typeof(List<double>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        public JsonTypeInfo<SerializableMetaAttributeListValue<Common.Translations.StringWithTranslation>> SerializableMetaAttributeListValueStringWithTranslation
        {
            // Lazily resolves and caches the info for the StringWithTranslation list variant, in
            // the same way as the other accessors.
            get => _SerializableMetaAttributeListValueStringWithTranslation ??= (JsonTypeInfo<SerializableMetaAttributeListValue<Common.Translations.StringWithTranslation>>)Options.GetTypeInfo(typeof(SerializableMetaAttributeListValue<Common.Translations.StringWithTranslation>));
        }
    }
}
