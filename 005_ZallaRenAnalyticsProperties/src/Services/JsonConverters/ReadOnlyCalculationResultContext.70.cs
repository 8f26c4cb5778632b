/*
 * Provides System.Text.Json serialization metadata and a direct writer for three analysis types,
 * as one piece of a partial serializer context. FrequencyVariable is written straight to a
 * Utf8JsonWriter in a fixed property order, and its nested values are passed to other type infos
 * on this context. GlyphPattern is an enum and is handled by an enum converter. GradientColor is
 * described as an object that is built with its parameterless constructor. Each public type-info
 * property reads its value from Options once and then caches it in a backing field.
 */
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void FrequencyVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable? value)
        {
            // A null FrequencyVariable becomes a JSON null with no braces. This keeps the output
            // valid when the value sits inside an array or a property.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Unit);
            // Unit, InstanceType and Restriction are not written as primitives. They go through
            // this context's own type infos, so each one uses the converter defined for its type.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Unit, this.StandardLengthUnit);
            writer.WriteNumber(PropName_Length, value.Length);
            // WriteString writes a JSON null when the string is null, so a missing TypeName, Name
            // or Error still appears as a key with a null value.
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, this.VariableType);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, this.VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern> GlyphPattern
        {
            // The ??= means Options.GetTypeInfo is called only while the backing field is null,
            // and the result is cast to the typed info. Later reads return the cached instance.
            get => _GlyphPattern ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern> Create_GlyphPattern(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a custom converter for GlyphPattern, that converter's type
            // info is used, and the enum path below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern> jsonTypeInfo))
            {
                // GetEnumConverter requires GlyphPattern to be an enum, and its output then
                // follows that converter's enum rules.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.GlyphPattern>(options));
            }

            // Both branches mark this context as the resolver that produced the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor> GradientColor
        {
            get => _GradientColor ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor> Create_GradientColor(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
                {
                    // On deserialization, an instance is created from the parameterless
                    // constructor first, and its properties are filled in afterwards.
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => GradientColorPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = GradientColorSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, objectInfo);
                // A null NumberHandling sets no number handling of its own for GradientColor, so
                // the options decide how its numbers are read and written.
                jsonTypeInfo.NumberHandling = null;
            }

            // The resolver is set after either branch, so infos from a custom converter are tagged
            // as well.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
