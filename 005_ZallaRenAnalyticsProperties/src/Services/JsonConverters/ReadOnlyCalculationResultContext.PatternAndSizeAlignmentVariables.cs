/*
 * Covers how a PatternVariable is written and how SizeAlignmentVariable metadata is obtained.
 * PatternVariable gets a writer that emits its properties in a fixed order under stored property
 * names and delegates nested values to other handlers and type infos of this context.
 * SizeAlignmentVariable gets a cached type-info property and a builder that registers its
 * constructor, property initializer and fast-path writer.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
        /// <summary>
        /// Backing cache for the SizeAlignmentVariable property; it stays null until that property
        /// is first read.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> _SizeAlignmentVariable;
        
        /// <summary>
        /// Writes one JSON object with eleven names in this order: PatternColor, TypeName,
        /// InstanceType, Name, Description, DescriptionOrName, Restriction, SupportsRestrictions,
        /// Error, BaseName, ChannelId. A null variable becomes JSON null and nothing else is
        /// written.
        /// </summary>
        private void PatternVariableSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Variables.PatternVariable value) {
            if ((value == null)) {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_PatternColor);
            // The nested GradientColor is written by its own handler straight onto the same
            // writer, right after its property name.
            this.GradientColorSerializeHandler(writer, value.PatternColor);
            // A null string value is written by Utf8JsonWriter.WriteString as JSON null, not as an
            // empty string.
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            // InstanceType and Restriction are written through JsonSerializer using this context's
            // VariableType and VariableRestriction type infos, so they appear as that metadata
            // describes.
            JsonSerializer.Serialize(writer, value.InstanceType, this.VariableType);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, value.Restriction, this.VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            // The cast reads ChannelId as ChannelIdPropertiesBase declares it, so a member of the
            // same name declared lower in the hierarchy is not used in its place.
            writer.WriteString(PropName_ChannelId, ((ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase)(value)).ChannelId);
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// Asks Options for the SizeAlignmentVariable metadata on first read, casts it and caches
        /// it; later reads return the cached instance.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> SizeAlignmentVariable {
            get {
                return this._SizeAlignmentVariable ?? (this._SizeAlignmentVariable = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable)));
            }
        }
        
        /// <summary>
        /// Uses the runtime custom converter's metadata when the options register one; otherwise it
        /// describes SizeAlignmentVariable as an object.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> Create_SizeAlignmentVariable(JsonSerializerOptions options) {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> jsonTypeInfo))
            {
                // The creator calls the parameterless constructor. The property list comes from
                // SizeAlignmentVariablePropInit, using the options captured here, only when the
                // initializer runs. The constructor lookup accepts any visibility.
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> objectInfo = new JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>()
                {
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable(),
                    PropertyMetadataInitializer = _ => SizeAlignmentVariablePropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = SizeAlignmentVariableSerializeHandler,
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both branches, so converter-backed metadata is also tied to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
