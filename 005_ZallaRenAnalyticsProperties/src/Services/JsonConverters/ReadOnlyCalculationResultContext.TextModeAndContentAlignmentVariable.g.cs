namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Numerics;
    using System.Reflection;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Variables;

    // Keys are matched case-insensitively when reading. Populate makes deserialization fill the
    // objects a property getter already returns instead of replacing them, so those objects must
    // exist after construction. Named literals let float and double values such as NaN or Infinity
    // round-trip as strings instead of throwing.
    // Annotate with [JsonSerializable] attributes for the POCOs that need to be serialized & deserialized.
    // Learn more: https://learn.microsoft.com/dotnet/standard/serialization/system-text-json/source-generation#support-for-multiple-root-serializable-types



    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        #region Type metadata initializers        
        /// <summary>
        /// The serialize handler
        /// </summary>
        /// <param name="writer">The JSON writer</param>
        /// <param name="value">The value to write</param>
        private void SubtitlePropertiesSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Analyses.Common.SubtitleProperties value)
        {
            // A null value becomes a JSON null literal with no object around it, so readers must
            // accept null here.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Property names come from the PropName_ constants, so renaming a C# property leaves
            // stored keys unchanged until the constant is changed too.
            writer.WriteStartObject();

            // Each WritePropertyName must be followed by exactly one value. Otherwise the writer
            // is left mid-property and the next write throws.
            writer.WritePropertyName(PropName_Orientation);
            JsonSerializer.Serialize(writer, value.Orientation, Orientation);

            writer.WritePropertyName(PropName_DefaultOrientation);
            // DefaultOrientation uses the same metadata as Orientation, so both are written in the
            // same format.
            JsonSerializer.Serialize(writer, value.DefaultOrientation, Orientation);

            writer.WritePropertyName(PropName_VerticalAlignment);
            JsonSerializer.Serialize(writer, value.VerticalAlignment, VerticalAlignment);

            // Booleans are written inline without a metadata lookup.
            writer.WriteBoolean(PropName_UseCustomOrientation, value.UseCustomOrientation);
            writer.WriteBoolean(PropName_UseCustomVerticalAlignment, value.UseCustomVerticalAlignment);
            // WriteString writes a JSON null when the string is null, so null text survives as
            // null rather than as an empty string.
            writer.WriteString(PropName_defaultText, value.DefaultText);
            writer.WriteString(PropName_TextOutputWithSuffix, value.TextOutputWithSuffix);

            writer.WritePropertyName(PropName_Font);
            // The font is written by the sibling fast-path handler rather than through
            // JsonSerializer, so it does not go through any runtime converter registered for the
            // font type.
            FontPropertiesSerializeHandler(writer, value.Font);

            writer.WritePropertyName(PropName_DefaultTextAlignment);
            // The default alignment is nullable and needs the Nullable metadata; the non-nullable
            // TextAlignment metadata would not accept the value.
            JsonSerializer.Serialize(writer, value.DefaultTextAlignment, NullableTextAlignment);

            writer.WriteString(PropName_TextOutput, value.TextOutput);
            writer.WriteString(PropName_TextSuffixOutput, value.TextSuffixOutput);

            writer.WritePropertyName(PropName_TextMode);
            JsonSerializer.Serialize(writer, value.TextMode, TextMode);

            writer.WriteString(PropName_Text, value.Text);
            writer.WriteBoolean(PropName_UseCustomTextAlignment, value.UseCustomTextAlignment);

            writer.WritePropertyName(PropName_TextAlignment);
            JsonSerializer.Serialize(writer, value.TextAlignment, TextAlignment);
            // This closes the object opened above. Every path past the null check must reach it,
            // or the surrounding JSON is left unbalanced.
            writer.WriteEndObject();
        }

        #endregion

        #region Type info properties

        // The metadata is resolved through Options on first access and then cached in the field
        // for the lifetime of this context. The cast relies on Options returning metadata typed
        // for TextMode.
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode> TextMode
        {
            get => _TextMode ??= (JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextMode));
        }

        // A converter registered on the options at runtime takes precedence. Otherwise the
        // built-in enum converter is used, which writes the underlying number unless options say
        // otherwise, so renumbering TextMode members changes the meaning of stored data.
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode> Create_TextMode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options, JsonMetadataServices.GetEnumConverter<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options));
            }

            // Both branches mark this context as the source of the metadata, including when a
            // runtime converter was found.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>> NullableTextMode
        {
            get => _NullableTextMode ??= (JsonTypeInfo<Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>>)Options.GetTypeInfo(typeof(Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>));
        }

        private JsonTypeInfo<Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>> Create_NullableTextMode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>>(options, out JsonTypeInfo<Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>> jsonTypeInfo))
            {
                // The nullable converter wraps the TextMode converter. A null value is written as
                // JSON null, and JSON null reads back as null.
                var converter = JsonMetadataServices.GetNullableConverter<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<Nullable<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable> ContentAlignmentVariable
        {
            get => _ContentAlignmentVariable ??= (JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable));
        }

        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable> Create_ContentAlignmentVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable> jsonTypeInfo))
            {
                // ObjectCreator needs the parameterless constructor. Under Populate, members that
                // already hold objects after construction are filled in place. The constructor
                // lookup includes non-public constructors and is only used for attribute
                // information. PropertyMetadataInitializer ignores its argument and builds the
                // property metadata from the options passed here.
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable(),
                    PropertyMetadataInitializer = _ => ContentAlignmentVariablePropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Type.EmptyTypes, modifiers: null),
                    SerializeHandler = ContentAlignmentVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable>(options, objectInfo);
                // Null means no type-level override, so the number handling set on the options,
                // including named floating-point literals, applies to this type's members.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        #endregion

    }
}
