/*
 * Adds object metadata for SizeVariable and a direct writer for SizeAlignmentVariable. The writer
 * emits a single JSON object member by member. It casts the value to the base type that declares
 * each member and hands nested values to this context's VariableType, HorizontalAlignment and
 * VariableRestriction metadata. SizeVariable metadata follows the same pattern used across the
 * context: a runtime converter from the options wins, and otherwise object metadata is built
 * around a parameterless constructor and SizeVariableSerializeHandler.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Cache behind the SizeVariable property. It stays null until that property is first read.
        /// </summary>
        private JsonTypeInfo<SizeVariable>? _SizeVariable;

        private void SizeAlignmentVariableSerializeHandler(Utf8JsonWriter writer, SizeAlignmentVariable? value)
        {
            // A null variable is written as JSON null, with no object braces.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            // Members appear in the output in the order of the calls below: TypeName,
            // InstanceType, Value, Name, Description, DescriptionOrName, Restriction,
            // SupportsRestrictions, Error, BaseName, ChannelId.
            writer.WriteStartObject();
            // Each cast picks the member declared on that base type. A member hidden with "new" in
            // a derived type would therefore not be the one written.
            writer.WriteString(PropName_TypeName, ((DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // Nested values go through JsonSerializer.Serialize with this context's typed
            // metadata, so any converter attached to those types is honoured.
            JsonSerializer.Serialize(writer, ((DocumentVariable)value).InstanceType, this.VariableType);
            writer.WritePropertyName(PropName_Value);
            JsonSerializer.Serialize(writer, ((PrimitiveVariable<HorizontalAlignment>)value).Value, this.HorizontalAlignment);
            writer.WriteString(PropName_Name, ((DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, ((DocumentVariable)value).Restriction, this.VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((DocumentVariable)value).BaseName);
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the same lazy cache as the ??= form used elsewhere: the first read stores the
        /// metadata resolved by Options, and later reads reuse it.
        /// </summary>
        public JsonTypeInfo<SizeVariable> SizeVariable => _SizeVariable ?? (_SizeVariable = (JsonTypeInfo<SizeVariable>)Options.GetTypeInfo(typeof(SizeVariable)));
        private JsonTypeInfo<SizeVariable> Create_SizeVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SizeVariable>(options, out JsonTypeInfo<SizeVariable> jsonTypeInfo))
            {
                // ObjectCreator calls the parameterless constructor. The attribute provider
                // locates that same constructor through reflection, including non-public ones, so
                // its attributes can be read.
                JsonObjectInfoValues<SizeVariable> objectInfo = new JsonObjectInfoValues<SizeVariable>
                {
                    ObjectCreator = () => new SizeVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SizeVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(SizeVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SizeVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SizeVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
