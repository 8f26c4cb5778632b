/*
 * Writes BooleanVariable instances as JSON objects and supplies the cached serialization contract
 * for BorderSidesVariable, both as part of this serializer context. The BooleanVariable handler
 * writes every property in a fixed order using the context's precomputed property names. Its two
 * enum values are written through the VariableType and VariableRestriction contracts. The
 * BorderSidesVariable property creates its contract through Options on first access and keeps it
 * in a field. Create_BorderSidesVariable builds that contract from object metadata unless a
 * runtime custom converter supplies one, and in both cases marks this context as the resolver that
 * produced it.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Writes the object directly with the writer rather than through per-property metadata, so
        /// a property added to BooleanVariable appears in the output only if a matching write step
        /// is added here.
        /// </summary>
        private void BooleanVariableSerializeHandler(System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BooleanVariable value)
        {
            // A null instance becomes the JSON literal null instead of an empty object, and
            // nothing else is written for it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Emit start object token
            writer.WriteStartObject();

            // TypeName (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_TypeName, value.TypeName);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // BaseName (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_BaseName, value.BaseName);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // InstanceType (enum)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WritePropertyName(PropName_InstanceType);
            // The enum is not written as a raw number here. It goes through the VariableType
            // contract, so that contract's converter decides whether it appears as a number or a
            // name.
            System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // Value (primitive, non-nullable)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteBoolean(PropName_Value, value.Value);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // Name (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_Name, value.Name);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // Description (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_Description, value.Description);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // DescriptionOrName (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // Restriction (enum)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WritePropertyName(PropName_Restriction);
            // Like InstanceType, Restriction is formatted by the converter behind the
            // VariableRestriction contract.
            System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // SupportsRestrictions (primitive, non-nullable)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // Error (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_Error, value.Error);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // ChannelId (class, reference type)
#pragma warning disable CS0618 // deprecated symbol possibly emitted
            writer.WriteString(PropName_ChannelId, value.ChannelId);
#pragma warning restore CS0618 // deprecated symbol possibly emitted

            // Emit end object token
            writer.WriteEndObject();
        }

        #region Fetch generated TypeInfo<T>
        #region Standard declared types:
        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        public JsonTypeInfo<BorderSidesVariable> BorderSidesVariable
        {
            // The first read asks Options for the contract and stores it in the backing field, so
            // later reads return that same instance without another lookup.
            get => _BorderSidesVariable ?? (_BorderSidesVariable = (JsonTypeInfo<BorderSidesVariable>)Options.GetTypeInfo(typeof(BorderSidesVariable)));
        }
        #endregion
        
        /// <summary>
        /// Defines the source generated JSON serialization contract for the given type.
        /// </summary>
        JsonTypeInfo<BorderSidesVariable> Create_BorderSidesVariable(JsonSerializerOptions options)
        {
            // When the options register a custom converter for BorderSidesVariable, the contract
            // comes from that converter and the object metadata below is not built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<BorderSidesVariable>(options, out JsonTypeInfo<BorderSidesVariable> jsonTypeInfo))
            {
                // The metadata describes a type built through its parameterless constructor.
                // Property metadata comes from BorderSidesVariablePropInit only when it is first
                // needed, and BorderSidesVariableSerializeHandler does the writing.
                var objectInfo = new JsonObjectInfoValues<BorderSidesVariable>
                {
                    ObjectCreator = () => new BorderSidesVariable(),
                    ObjectWithParameterizedConstructorCreator =  null ,
                    PropertyMetadataInitializer = _ => BorderSidesVariablePropInit(options),
                    ConstructorParameterMetadataInitializer =  null ,
                    ConstructorAttributeProviderFactory =  () => typeof(BorderSidesVariable).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Array.Empty<Type>(), modifiers: null) ,
                    SerializeHandler = BorderSidesVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<BorderSidesVariable>(options, objectInfo);
                // A null NumberHandling means this type sets no number handling of its own, so the
                // setting from the options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs on both paths, so the returned contract always names this context as its
            // originating resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #endregion
    }
}
