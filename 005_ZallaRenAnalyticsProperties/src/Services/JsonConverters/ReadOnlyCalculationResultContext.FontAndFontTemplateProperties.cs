/*
 * Turns font settings into JSON and supplies the metadata that lets the serializer context handle
 * FontTemplateProperties. FontPropertiesSerializeHandler writes a FontProperties value field by
 * field and hands each nested WPF value (thickness, font style, weight, stretch, family, color) to
 * its own handler on the same context. FontTemplateProperties fetches its metadata from the
 * context options once and caches it. Create_FontTemplateProperties builds that metadata, either
 * from a converter registered at runtime or from an object description wired to a parameterless
 * constructor and a FontTemplateProperties serialize handler.
 */
#pragma warning restore 0162, 0219, 1591

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;
using global::System;
using global::System.Collections.Generic;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Reflection;
using global::System.Text.Encodings.Web;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Windows;
using System.Windows.Media;

public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
    private void FontPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties? value)
    {
        // A null FontProperties becomes a JSON null token rather than an empty object, so readers
        // must accept null for this property.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        // Properties are written in a fixed order: the four flags, then margin, the font
        // attributes, size, unit and color.
        writer.WriteStartObject();
        writer.WriteBoolean(PropName_UseCustomTextStyle, value.UseCustomTextStyle);
        writer.WriteBoolean(PropName_UseCustomTextColor, value.UseCustomTextColor);
        writer.WriteBoolean(PropName_UseCustomTextMargin, value.UseCustomTextMargin);
        writer.WriteBoolean(PropName_UniformMargin, value.UniformMargin);
        writer.WritePropertyName(PropName_Margin);
        // Nested values are written by the context's own handlers rather than through
        // JsonSerializer, so they follow the same fixed shapes.
        this.ThicknessSerializeHandler(writer, value.Margin);
        writer.WritePropertyName(PropName_FontStyle);
        this.FontStyleSerializeHandler(writer, value.FontStyle);
        writer.WritePropertyName(PropName_FontWeight);
        this.FontWeightSerializeHandler(writer, value.FontWeight);
        writer.WritePropertyName(PropName_FontStretch);
        this.FontStretchSerializeHandler(writer, value.FontStretch);
        writer.WritePropertyName(PropName_FontFamily);
        this.FontFamilySerializeHandler(writer, value.FontFamily);
        writer.WriteNumber(PropName_FontSize, value.FontSize);
        writer.WritePropertyName(PropName_SelectedFontUnit);
        // The font unit goes through JsonSerializer with the FontUnit metadata, so any converter
        // configured for that type decides how it is written.
        global::System.Text.Json.JsonSerializer.Serialize(writer, value.SelectedFontUnit, this.FontUnit);
        writer.WritePropertyName(PropName_TextColor);
        this.ColorSerializeHandler(writer, value.TextColor);
        writer.WriteEndObject();
    }

    /// <summary>
    /// The first read asks the options for the metadata and stores it in the backing field, and
    /// later reads return the cached instance.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties> FontTemplateProperties => this._FontTemplateProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties>)this.Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties));
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties> Create_FontTemplateProperties(global::System.Text.Json.JsonSerializerOptions options)
    {
        // When the options hold a custom converter for FontTemplateProperties, that converter's
        // metadata is used and the object description below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties> jsonTypeInfo))
        {
            global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties> objectInfo = new()
            {
                ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => FontTemplatePropertiesPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                SerializeHandler = this.FontTemplatePropertiesSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontTemplateProperties>(options, objectInfo);
            // A null NumberHandling sets no rule for this type, so the number handling in the
            // options applies.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set in both branches, so the returned metadata always names this context as its
        // resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
