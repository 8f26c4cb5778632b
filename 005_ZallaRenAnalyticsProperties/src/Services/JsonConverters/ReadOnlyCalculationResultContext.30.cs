/*
 * Describes each JSON-visible property of GraphProperties to System.Text.Json as ready-made
 * metadata, so the serializer reads and writes values through static delegates instead of finding
 * members by reflection. GraphPropertiesPropInit fills a 69-slot array in a fixed sequence. It
 * builds each slot from a JsonPropertyInfoValues record that carries the name, declaring type,
 * getter, setter and ignore setting, then turns the record into a JsonPropertyInfo bound to the
 * options passed in. Four slots are always ignored, four have only a getter, and eleven slots have
 * both nullability flags cleared after creation. Reflection runs only lazily, inside each slot's
 * attribute provider factory. The last two slots are declared on OrderedChannelPropertiesBase and
 * ChannelPropertiesBase rather than on GraphProperties.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;


#region Calculation Results


#endregion

#region Graph Presentation Settings


#endregion

#region Mri Analysis Presentation Settings


#endregion

#region Mri Analysis Variables


#endregion

#region Serializable Data Types


#endregion

#region Base Presentation Settings


#endregion

#region Graph Presentation Settings Variables


#endregion


#region Pie Chart Presentation Settings


#endregion

#region Bar Chart Presentation Settings


#endregion
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the whole property list for GraphProperties against one JsonSerializerOptions
    /// instance, and each entry it returns is created with those options. Every call allocates all
    /// 69 entries again and reuses nothing from an earlier call. Each slot follows the same steps:
    /// fill a JsonPropertyInfoValues, attach an attribute provider factory, convert it with
    /// JsonMetadataServices.CreatePropertyInfo and store it at its index. For some types the
    /// nullability flags are then cleared on the created entry.
    /// </summary>
    private static JsonPropertyInfo[] GraphPropertiesPropInit(JsonSerializerOptions options)
    {
        // The length must equal the number of slots assigned below, indices 0 through 68. Adding a
        // property means raising this count and using the next index. A count that is too high
        // leaves a null slot at the end, and one that is too low makes the last assignments throw
        // IndexOutOfRangeException.
        var properties = new JsonPropertyInfo[69];

        // Series is described only so that the serializer knows the member by name and skips it.
        // IgnoreCondition Always means the value is neither written nor read, so no getter or
        // setter is needed and both are null. A "Series" member in incoming JSON is not assigned
        // to the object.
        var info0 = new JsonPropertyInfoValues<Series?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Series",
            JsonPropertyName = null
        };

        // The factory runs only when something asks this property for its custom attributes, not
        // while the array is built. It looks up an instance property called "Series", public or
        // not, whose type is exactly Series and which takes no index parameters (Type.EmptyTypes).
        // If the member is renamed or its type changes, GetProperty returns null and the property
        // reports no attributes.
        info0.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("Series", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Series), Type.EmptyTypes, null);

        // CreatePropertyInfo turns the description into a JsonPropertyInfo tied to the options.
        // Converter is null in every slot of this method, so the converter for each property's
        // type comes from the options or from the context's own type metadata rather than from
        // this entry.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // HasInputError is a plain read-write bool. The getter and setter are static lambdas that
        // cast the boxed owner to GraphProperties, so passing any other object type throws
        // InvalidCastException. JsonPropertyName is null, so the JSON name comes from PropertyName
        // passed through the options' naming policy. With JsonNamingPolicy.CamelCase, for example,
        // a true value is written as "hasInputError": true.
        var info1 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).HasInputError,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).HasInputError = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "HasInputError",
            JsonPropertyName = null
        };

        // The lookup passes typeof(bool) as the return type, so it matches only while the declared
        // type is exactly bool. A property redeclared as bool? would no longer be found, and its
        // attributes would silently disappear.
        info1.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("HasInputError", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        // The array index equals the infoN number in every slot of this method. That makes it easy
        // to check that no index is skipped or used twice when entries are added or moved.
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        // HasForecast is another read-write bool. NumberHandling is left at its default in every
        // slot, so number handling falls to the property type or the options, and a bool is still
        // written as a JSON true or false literal.
        var info2 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).HasForecast,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).HasForecast = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "HasForecast",
            JsonPropertyName = null
        };

        info2.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("HasForecast", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        // IgnoreCondition is null rather than Always, so the options' DefaultIgnoreCondition
        // decides whether a value is skipped. For a bool, WhenWritingDefault would drop a false
        // value from the output.
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        // ErrorText is declared string?, and no nullability flags are cleared on this slot after
        // creation. Null is therefore accepted in both directions. A null ErrorText is written as
        // "ErrorText": null unless the options' DefaultIgnoreCondition is WhenWritingNull or
        // WhenWritingDefault.
        var info3 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ErrorText,
            Setter = static (object obj, string? value) => ((GraphProperties)obj).ErrorText = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ErrorText",
            JsonPropertyName = null
        };

        // The nullable annotation on string? does not exist as a runtime type, so the lookup
        // passes typeof(string). Changing the declaration between string and string? has no effect
        // on this match.
        info3.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ErrorText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

        // LegendMode holds a TextMode value. The written form depends on whatever the options or
        // the context supply for TextMode. A change there alters the JSON of this property and of
        // any other TextMode property that goes through the same options.
        var info4 = new JsonPropertyInfoValues<TextMode>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).LegendMode,
            Setter = static (object obj, TextMode value) => ((GraphProperties)obj).LegendMode = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "LegendMode",
            JsonPropertyName = null
        };

        // The attribute lookup for LegendMode is tied to the TextMode type. If the property is
        // retyped, this entry must change with it or the attributes will no longer be found.
        info4.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("LegendMode", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(TextMode), Type.EmptyTypes, null);

        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

        // LegendText is a read-write nullable string stored under its own name. It is separate
        // from CustomLegendText in slot 14, which is declared non-nullable and has its nullability
        // flags cleared.
        var info5 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).LegendText,
            Setter = static (object obj, string? value) => ((GraphProperties)obj).LegendText = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "LegendText",
            JsonPropertyName = null
        };

        info5.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("LegendText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

        // ToolTipText follows the same pattern as LegendText. It is a read-write string? with the
        // ignore decision left to the options.
        var info6 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ToolTipText,
            Setter = static (object obj, string? value) => ((GraphProperties)obj).ToolTipText = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ToolTipText",
            JsonPropertyName = null
        };

        info6.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ToolTipText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

        // FullDescription is a read-write nullable string. Its value round-trips as written, and
        // null is allowed in both directions.
        var info7 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).FullDescription,
            Setter = static (object obj, string? value) => ((GraphProperties)obj).FullDescription = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "FullDescription",
            JsonPropertyName = null
        };

        info7.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("FullDescription", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

        // LegendSuffix is a read-write nullable string. The three getter-only "WithSuffix" slots
        // that follow are not restored from JSON on reading, so after a round trip they report
        // whatever GraphProperties itself returns, not the value stored beside them.
        var info8 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).LegendSuffix,
            Setter = static (object obj, string? value) => ((GraphProperties)obj).LegendSuffix = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "LegendSuffix",
            JsonPropertyName = null
        };

        info8.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("LegendSuffix", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

        // LegendTextWithSuffix has a getter but its Setter is null. Writing emits its current
        // value, while reading finds no setter to call, so a "LegendTextWithSuffix" member in the
        // JSON is not assigned back. The payload therefore carries a value that deserialization
        // does not restore from this member.
        var info9 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).LegendTextWithSuffix,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "LegendTextWithSuffix",
            JsonPropertyName = null
        };

        info9.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("LegendTextWithSuffix", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        // A getter-only entry still needs a slot. With the options' IgnoreReadOnlyProperties
        // enabled, the serializer leaves this read-only value out of the output entirely.
        properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

        // FullDescriptionWithSuffix, like slot 9, only has a getter. It appears in written JSON,
        // and on reading any value found under this name is not assigned.
        var info10 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).FullDescriptionWithSuffix,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "FullDescriptionWithSuffix",
            JsonPropertyName = null
        };

        info10.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("FullDescriptionWithSuffix", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

        // ToolTipTextWithSuffix is the third getter-only string. It follows the same write-only
        // behaviour as slots 9 and 10.
        var info11 = new JsonPropertyInfoValues<string?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ToolTipTextWithSuffix,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ToolTipTextWithSuffix",
            JsonPropertyName = null
        };

        info11.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ToolTipTextWithSuffix", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

        // InputChannelId is declared as a non-nullable string, unlike the string? slots above. The
        // lines right after creation clear both nullability flags to match that declaration.
        var info12 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).InputChannelId,
            Setter = static (object obj, string value) => ((GraphProperties)obj).InputChannelId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "InputChannelId",
            JsonPropertyName = null
        };

        info12.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("InputChannelId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        // Clearing the flags takes effect only when the options have RespectNullableAnnotations
        // enabled. In that case, writing a null InputChannelId or reading "InputChannelId": null
        // throws JsonException. With the option off, which is the default, null passes through
        // unchecked. These settings must be made before the owning JsonTypeInfo is locked, because
        // a JsonPropertyInfo cannot be changed after that.
        properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);
        properties[12].IsGetNullable = false;
        properties[12].IsSetNullable = false;

        // Glyphs holds a GlyphsProperties object and has only a getter. On reading, the serializer
        // cannot replace the instance. By default it skips the "Glyphs" member unless the options
        // or the type request JsonObjectCreationHandling.Populate, which fills the existing object
        // instead.
        var info13 = new JsonPropertyInfoValues<GlyphsProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).Glyphs,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Glyphs",
            JsonPropertyName = null
        };

        info13.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("Glyphs", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GlyphsProperties), Type.EmptyTypes, null);

        // With nullable annotations respected, a null Glyphs fails when written. IsSetNullable is
        // cleared as well, so both directions treat GlyphsProperties as non-nullable.
        properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);
        properties[13].IsGetNullable = false;
        properties[13].IsSetNullable = false;

        // CustomLegendText is a read-write, non-nullable string. Its flags are cleared below, so
        // under RespectNullableAnnotations a null in either direction throws. LegendText in slot 5
        // still accepts null under the same options.
        var info14 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).CustomLegendText,
            Setter = static (object obj, string value) => ((GraphProperties)obj).CustomLegendText = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "CustomLegendText",
            JsonPropertyName = null
        };

        info14.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("CustomLegendText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        // Setting the two flags right after creation keeps them on the entry that goes into the
        // array. Any later change must come before the type info is configured and locked.
        properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14);
        properties[14].IsGetNullable = false;
        properties[14].IsSetNullable = false;

        // ExpressionContext uses object? as its value type, has no getter or setter, and is always
        // ignored. The serializer knows only its name and never reads or writes its value.
        var info15 = new JsonPropertyInfoValues<object?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ExpressionContext",
            JsonPropertyName = null
        };

        // This factory returns null straight away instead of calling GetProperty.
        // ExpressionContext therefore reports no custom attributes, and no lookup can fail here if
        // the member changes.
        info15.AttributeProviderFactory = static () => null;

        properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info15);

        // GraphStyleSource is a read-write property whose type shares its name. Its encoding
        // depends on the options or the context's metadata for that type, because no converter is
        // attached.
        var info16 = new JsonPropertyInfoValues<GraphStyleSource>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).GraphStyleSource,
            Setter = static (object obj, GraphStyleSource value) => ((GraphProperties)obj).GraphStyleSource = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "GraphStyleSource",
            JsonPropertyName = null
        };

        info16.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("GraphStyleSource", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GraphStyleSource), Type.EmptyTypes, null);

        properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info16);

        // UseCustomHeight and Height in slot 18 are stored independently. A payload keeps Height
        // even while the flag is false, and reading restores both without linking one to the
        // other.
        var info17 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).UseCustomHeight,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).UseCustomHeight = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomHeight",
            JsonPropertyName = null
        };

        info17.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("UseCustomHeight", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info17);

        // Height is a double under the options' number handling. Writing double.NaN or an infinity
        // throws unless the options allow named floating-point literals; with that flag, NaN is
        // written as the string "NaN" and read back. A quoted number such as "12.5" is rejected on
        // reading unless AllowReadingFromString is set.
        var info18 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).Height,
            Setter = static (object obj, double value) => ((GraphProperties)obj).Height = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Height",
            JsonPropertyName = null
        };

        info18.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("Height", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        // Like the other double slots in this method, this entry declares no number handling of
        // its own. A single change to the options' NumberHandling therefore affects every double
        // property here at once.
        properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info18);

        // UseCustomBubbleSize pairs with BubbleSize in slot 20. Both are plain read-write members
        // serialized side by side, with no link between them in the metadata.
        var info19 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).UseCustomBubbleSize,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).UseCustomBubbleSize = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomBubbleSize",
            JsonPropertyName = null
        };

        info19.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("UseCustomBubbleSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info19);

        // BubbleSize is a read-write double. It follows the same NaN and string-number rules as
        // Height.
        var info20 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).BubbleSize,
            Setter = static (object obj, double value) => ((GraphProperties)obj).BubbleSize = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "BubbleSize",
            JsonPropertyName = null
        };

        info20.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("BubbleSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[20] = JsonMetadataServices.CreatePropertyInfo(options, info20);

        // UseCustomOverhang is a read-write bool kept next to its double value, Overhang, in slot
        // 22.
        var info21 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).UseCustomOverhang,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).UseCustomOverhang = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomOverhang",
            JsonPropertyName = null
        };

        info21.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("UseCustomOverhang", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        properties[21] = JsonMetadataServices.CreatePropertyInfo(options, info21);

        // Overhang is a read-write double, handled by the same numeric rules as the other double
        // slots.
        var info22 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).Overhang,
            Setter = static (object obj, double value) => ((GraphProperties)obj).Overhang = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Overhang",
            JsonPropertyName = null
        };

        info22.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("Overhang", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[22] = JsonMetadataServices.CreatePropertyInfo(options, info22);

        // UseCustomRelativeValue is a read-write bool. It and RelativeValue in slot 24 round-trip
        // as two separate members.
        var info23 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).UseCustomRelativeValue,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).UseCustomRelativeValue = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomRelativeValue",
            JsonPropertyName = null
        };

        info23.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("UseCustomRelativeValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        properties[23] = JsonMetadataServices.CreatePropertyInfo(options, info23);

        // RelativeValue is a read-write double. A value such as 0.25 is written as the number
        // 0.25, and one outside the double range, such as 1e400, fails on reading.
        var info24 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).RelativeValue,
            Setter = static (object obj, double value) => ((GraphProperties)obj).RelativeValue = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "RelativeValue",
            JsonPropertyName = null
        };

        info24.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("RelativeValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[24] = JsonMetadataServices.CreatePropertyInfo(options, info24);

        // UseCustomIncludeNegativeValues and IncludeNegativeValues in slot 26 are both bools. Each
        // one keeps its own value in the JSON.
        var info25 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).UseCustomIncludeNegativeValues,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).UseCustomIncludeNegativeValues = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomIncludeNegativeValues",
            JsonPropertyName = null
        };

        info25.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("UseCustomIncludeNegativeValues", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        properties[25] = JsonMetadataServices.CreatePropertyInfo(options, info25);

        // IncludeNegativeValues is a read-write bool. Its ignore decision is left to the options,
        // as in the other slots that are not always ignored.
        var info26 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).IncludeNegativeValues,
            Setter = static (object obj, bool value) => ((GraphProperties)obj).IncludeNegativeValues = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "IncludeNegativeValues",
            JsonPropertyName = null
        };

        info26.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("IncludeNegativeValues", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), Type.EmptyTypes, null);

        properties[26] = JsonMetadataServices.CreatePropertyInfo(options, info26);

        // Slots 27 to 36 form the "Actual" style group: a colour, two gradient colours, a border
        // colour, a line width, a border width, a dash style, a marker style, a marker colour and
        // a marker size. System.Windows.Media.Color is a struct, so a Color slot can never hold
        // null and needs no nullability flags.
        var info27 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ActualColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualColor",
            JsonPropertyName = null
        };

        // The lookup uses typeof(Color) from System.Windows.Media, as imported at the top. A Color
        // type from another namespace would not match this property.
        info27.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[27] = JsonMetadataServices.CreatePropertyInfo(options, info27);

        // ActualGradientColor holds a GradientColor. Like every GradientColor slot in this method,
        // it has both nullability flags cleared after creation, so under
        // RespectNullableAnnotations a null in either direction throws JsonException.
        var info28 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualGradientColor,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).ActualGradientColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualGradientColor",
            JsonPropertyName = null
        };

        info28.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualGradientColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        // Slots 28, 29, 38, 39, 48, 49, 58 and 59 are all GradientColor entries, and each one
        // clears both flags the same way. A new GradientColor property added here should do the
        // same to stay consistent.
        properties[28] = JsonMetadataServices.CreatePropertyInfo(options, info28);
        properties[28].IsGetNullable = false;
        properties[28].IsSetNullable = false;

        // ActualGradientColorTwo is the second gradient colour of the Actual group. It is
        // read-write and non-nullable, like slot 28.
        var info29 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualGradientColorTwo,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).ActualGradientColorTwo = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualGradientColorTwo",
            JsonPropertyName = null
        };

        info29.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualGradientColorTwo", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        properties[29] = JsonMetadataServices.CreatePropertyInfo(options, info29);
        properties[29].IsGetNullable = false;
        properties[29].IsSetNullable = false;

        // ActualBorderColor is a read-write Color. Being a struct, it is always written in full
        // and never as null.
        var info30 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualBorderColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ActualBorderColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualBorderColor",
            JsonPropertyName = null
        };

        info30.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualBorderColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[30] = JsonMetadataServices.CreatePropertyInfo(options, info30);

        // ActualLineWidth is a read-write double under the options' number handling.
        var info31 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualLineWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ActualLineWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualLineWidth",
            JsonPropertyName = null
        };

        info31.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualLineWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[31] = JsonMetadataServices.CreatePropertyInfo(options, info31);

        // ActualBorderWidth is a read-write double. It is stored separately from ActualLineWidth,
        // even though the two share the same type and handling.
        var info32 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualBorderWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ActualBorderWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualBorderWidth",
            JsonPropertyName = null
        };

        info32.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualBorderWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[32] = JsonMetadataServices.CreatePropertyInfo(options, info32);

        // ActualLineDashStyle holds a LineDashStyle. The same type is used by slots 43, 53 and 63,
        // so all four are encoded alike.
        var info33 = new JsonPropertyInfoValues<LineDashStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualLineDashStyle,
            Setter = static (object obj, LineDashStyle value) => ((GraphProperties)obj).ActualLineDashStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualLineDashStyle",
            JsonPropertyName = null
        };

        info33.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualLineDashStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(LineDashStyle), Type.EmptyTypes, null);

        properties[33] = JsonMetadataServices.CreatePropertyInfo(options, info33);

        // ActualMarkerStyle holds a MarkerStyle. It shares its encoding with slots 44, 54 and 64.
        var info34 = new JsonPropertyInfoValues<MarkerStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualMarkerStyle,
            Setter = static (object obj, MarkerStyle value) => ((GraphProperties)obj).ActualMarkerStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualMarkerStyle",
            JsonPropertyName = null
        };

        info34.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualMarkerStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(MarkerStyle), Type.EmptyTypes, null);

        properties[34] = JsonMetadataServices.CreatePropertyInfo(options, info34);

        // ActualMarkerColor is a read-write Color within the Actual group.
        var info35 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualMarkerColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ActualMarkerColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualMarkerColor",
            JsonPropertyName = null
        };

        info35.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualMarkerColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[35] = JsonMetadataServices.CreatePropertyInfo(options, info35);

        // ActualMarkerSize is a read-write double and the last member of the Actual group.
        var info36 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualMarkerSize,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ActualMarkerSize = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualMarkerSize",
            JsonPropertyName = null
        };

        info36.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualMarkerSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[36] = JsonMetadataServices.CreatePropertyInfo(options, info36);

        // Slots 37 to 46 repeat the Actual group one for one for forecast values, in the same
        // order and with the same types. Slot 37 corresponds to slot 27, and so on up to slot 46
        // for slot 36.
        var info37 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ActualForecastColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastColor",
            JsonPropertyName = null
        };

        info37.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        // ActualForecastColor is a Color struct. Like ActualColor, it needs no nullability flags.
        properties[37] = JsonMetadataServices.CreatePropertyInfo(options, info37);

        // ActualForecastGradientColor mirrors slot 28. Its flags are cleared below in the same
        // way.
        var info38 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastGradientColor,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).ActualForecastGradientColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastGradientColor",
            JsonPropertyName = null
        };

        info38.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastGradientColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        // Under RespectNullableAnnotations, a null forecast gradient colour in either direction
        // throws, just as for the non-forecast gradients.
        properties[38] = JsonMetadataServices.CreatePropertyInfo(options, info38);
        properties[38].IsGetNullable = false;
        properties[38].IsSetNullable = false;

        // ActualForecastGradientColorTwo mirrors slot 29. It is read-write and non-nullable.
        var info39 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastGradientColorTwo,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).ActualForecastGradientColorTwo = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastGradientColorTwo",
            JsonPropertyName = null
        };

        info39.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastGradientColorTwo", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        properties[39] = JsonMetadataServices.CreatePropertyInfo(options, info39);
        properties[39].IsGetNullable = false;
        properties[39].IsSetNullable = false;

        // ActualForecastBorderColor is a read-write Color mirroring slot 30.
        var info40 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastBorderColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ActualForecastBorderColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastBorderColor",
            JsonPropertyName = null
        };

        info40.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastBorderColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[40] = JsonMetadataServices.CreatePropertyInfo(options, info40);

        // ActualForecastLineWidth is a read-write double mirroring slot 31.
        var info41 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastLineWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ActualForecastLineWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastLineWidth",
            JsonPropertyName = null
        };

        info41.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastLineWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[41] = JsonMetadataServices.CreatePropertyInfo(options, info41);

        // ActualForecastBorderWidth is a read-write double mirroring slot 32.
        var info42 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastBorderWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ActualForecastBorderWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastBorderWidth",
            JsonPropertyName = null
        };

        info42.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastBorderWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[42] = JsonMetadataServices.CreatePropertyInfo(options, info42);

        // ActualForecastLineDashStyle mirrors slot 33, with the same LineDashStyle encoding.
        var info43 = new JsonPropertyInfoValues<LineDashStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastLineDashStyle,
            Setter = static (object obj, LineDashStyle value) => ((GraphProperties)obj).ActualForecastLineDashStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastLineDashStyle",
            JsonPropertyName = null
        };

        info43.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastLineDashStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(LineDashStyle), Type.EmptyTypes, null);

        properties[43] = JsonMetadataServices.CreatePropertyInfo(options, info43);

        // ActualForecastMarkerStyle mirrors slot 34.
        var info44 = new JsonPropertyInfoValues<MarkerStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastMarkerStyle,
            Setter = static (object obj, MarkerStyle value) => ((GraphProperties)obj).ActualForecastMarkerStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastMarkerStyle",
            JsonPropertyName = null
        };

        info44.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastMarkerStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(MarkerStyle), Type.EmptyTypes, null);

        properties[44] = JsonMetadataServices.CreatePropertyInfo(options, info44);

        // ActualForecastMarkerColor is a read-write Color mirroring slot 35.
        var info45 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastMarkerColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ActualForecastMarkerColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastMarkerColor",
            JsonPropertyName = null
        };

        info45.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastMarkerColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[45] = JsonMetadataServices.CreatePropertyInfo(options, info45);

        // ActualForecastMarkerSize is a read-write double that closes the forecast group.
        var info46 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ActualForecastMarkerSize,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ActualForecastMarkerSize = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ActualForecastMarkerSize",
            JsonPropertyName = null
        };

        info46.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ActualForecastMarkerSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[46] = JsonMetadataServices.CreatePropertyInfo(options, info46);

        // Slots 47 to 56 repeat the member names of the Actual group without the "Actual" prefix,
        // but Color itself is always ignored and has no getter or setter. The JSON therefore
        // carries ActualColor but never Color, and reading a payload never assigns Color. The same
        // holds for ForecastColor in slot 57.
        var info47 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Color",
            JsonPropertyName = null
        };

        // Although Color is ignored, its attribute factory still performs a real lookup, so its
        // attributes remain available to anything that inspects this entry.
        info47.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("Color", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[47] = JsonMetadataServices.CreatePropertyInfo(options, info47);

        // GradientColor is serialized even though Color is not. It is read-write and has its
        // nullability flags cleared like the other gradient slots.
        var info48 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).GradientColor,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).GradientColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "GradientColor",
            JsonPropertyName = null
        };

        info48.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("GradientColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        properties[48] = JsonMetadataServices.CreatePropertyInfo(options, info48);
        properties[48].IsGetNullable = false;
        properties[48].IsSetNullable = false;

        // GradientColorTwo pairs with GradientColor. It is read-write and non-nullable.
        var info49 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).GradientColorTwo,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).GradientColorTwo = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "GradientColorTwo",
            JsonPropertyName = null
        };

        info49.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("GradientColorTwo", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        properties[49] = JsonMetadataServices.CreatePropertyInfo(options, info49);
        properties[49].IsGetNullable = false;
        properties[49].IsSetNullable = false;

        // BorderColor is a read-write Color. The plain group keeps its border colour even though
        // its main colour is ignored.
        var info50 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).BorderColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).BorderColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "BorderColor",
            JsonPropertyName = null
        };

        info50.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("BorderColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[50] = JsonMetadataServices.CreatePropertyInfo(options, info50);

        // LineWidth is a read-write double with the same numeric rules as the other double slots.
        var info51 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).LineWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).LineWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "LineWidth",
            JsonPropertyName = null
        };

        info51.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("LineWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[51] = JsonMetadataServices.CreatePropertyInfo(options, info51);

        // BorderWidth is a read-write double.
        var info52 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).BorderWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).BorderWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "BorderWidth",
            JsonPropertyName = null
        };

        info52.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("BorderWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[52] = JsonMetadataServices.CreatePropertyInfo(options, info52);

        // LineDashStyle is both the property name and its type. The factory passes
        // typeof(LineDashStyle) so that the type matches the declaration.
        var info53 = new JsonPropertyInfoValues<LineDashStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).LineDashStyle,
            Setter = static (object obj, LineDashStyle value) => ((GraphProperties)obj).LineDashStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "LineDashStyle",
            JsonPropertyName = null
        };

        info53.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("LineDashStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(LineDashStyle), Type.EmptyTypes, null);

        properties[53] = JsonMetadataServices.CreatePropertyInfo(options, info53);

        // MarkerStyle is likewise both the property name and its type, and it is read-write.
        var info54 = new JsonPropertyInfoValues<MarkerStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).MarkerStyle,
            Setter = static (object obj, MarkerStyle value) => ((GraphProperties)obj).MarkerStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "MarkerStyle",
            JsonPropertyName = null
        };

        info54.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("MarkerStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(MarkerStyle), Type.EmptyTypes, null);

        properties[54] = JsonMetadataServices.CreatePropertyInfo(options, info54);

        // MarkerColor is a read-write Color.
        var info55 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).MarkerColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).MarkerColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "MarkerColor",
            JsonPropertyName = null
        };

        info55.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("MarkerColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[55] = JsonMetadataServices.CreatePropertyInfo(options, info55);

        // MarkerSize is a read-write double and closes the plain group.
        var info56 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).MarkerSize,
            Setter = static (object obj, double value) => ((GraphProperties)obj).MarkerSize = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "MarkerSize",
            JsonPropertyName = null
        };

        info56.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("MarkerSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[56] = JsonMetadataServices.CreatePropertyInfo(options, info56);

        // ForecastColor is always ignored with no delegates, which mirrors Color in slot 47. Slots
        // 57 to 66 are the forecast counterparts of slots 47 to 56.
        var info57 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastColor",
            JsonPropertyName = null
        };

        info57.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[57] = JsonMetadataServices.CreatePropertyInfo(options, info57);

        // ForecastGradientColor is serialized and non-nullable, even though ForecastColor is
        // skipped.
        var info58 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastGradientColor,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).ForecastGradientColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastGradientColor",
            JsonPropertyName = null
        };

        info58.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastGradientColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        properties[58] = JsonMetadataServices.CreatePropertyInfo(options, info58);
        properties[58].IsGetNullable = false;
        properties[58].IsSetNullable = false;

        // ForecastGradientColorTwo is read-write, with both nullability flags cleared below.
        var info59 = new JsonPropertyInfoValues<GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastGradientColorTwo,
            Setter = static (object obj, GradientColor value) => ((GraphProperties)obj).ForecastGradientColorTwo = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastGradientColorTwo",
            JsonPropertyName = null
        };

        info59.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastGradientColorTwo", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(GradientColor), Type.EmptyTypes, null);

        properties[59] = JsonMetadataServices.CreatePropertyInfo(options, info59);
        properties[59].IsGetNullable = false;
        properties[59].IsSetNullable = false;

        // ForecastBorderColor is a read-write Color.
        var info60 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastBorderColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ForecastBorderColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastBorderColor",
            JsonPropertyName = null
        };

        info60.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastBorderColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[60] = JsonMetadataServices.CreatePropertyInfo(options, info60);

        // ForecastLineWidth is a read-write double.
        var info61 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastLineWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ForecastLineWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastLineWidth",
            JsonPropertyName = null
        };

        info61.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastLineWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[61] = JsonMetadataServices.CreatePropertyInfo(options, info61);

        // ForecastBorderWidth is a read-write double.
        var info62 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastBorderWidth,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ForecastBorderWidth = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastBorderWidth",
            JsonPropertyName = null
        };

        info62.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastBorderWidth", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[62] = JsonMetadataServices.CreatePropertyInfo(options, info62);

        // ForecastLineDashStyle is read-write and shares the LineDashStyle encoding.
        var info63 = new JsonPropertyInfoValues<LineDashStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastLineDashStyle,
            Setter = static (object obj, LineDashStyle value) => ((GraphProperties)obj).ForecastLineDashStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastLineDashStyle",
            JsonPropertyName = null
        };

        info63.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastLineDashStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(LineDashStyle), Type.EmptyTypes, null);

        properties[63] = JsonMetadataServices.CreatePropertyInfo(options, info63);

        // ForecastMarkerStyle is read-write and shares the MarkerStyle encoding.
        var info64 = new JsonPropertyInfoValues<MarkerStyle>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastMarkerStyle,
            Setter = static (object obj, MarkerStyle value) => ((GraphProperties)obj).ForecastMarkerStyle = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastMarkerStyle",
            JsonPropertyName = null
        };

        info64.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastMarkerStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(MarkerStyle), Type.EmptyTypes, null);

        properties[64] = JsonMetadataServices.CreatePropertyInfo(options, info64);

        // ForecastMarkerColor is a read-write Color.
        var info65 = new JsonPropertyInfoValues<Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastMarkerColor,
            Setter = static (object obj, Color value) => ((GraphProperties)obj).ForecastMarkerColor = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastMarkerColor",
            JsonPropertyName = null
        };

        info65.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastMarkerColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), Type.EmptyTypes, null);

        properties[65] = JsonMetadataServices.CreatePropertyInfo(options, info65);

        // ForecastMarkerSize is a read-write double and the last slot declared on GraphProperties
        // itself.
        var info66 = new JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(GraphProperties),
            Converter = null,
            Getter = static (object obj) => ((GraphProperties)obj).ForecastMarkerSize,
            Setter = static (object obj, double value) => ((GraphProperties)obj).ForecastMarkerSize = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ForecastMarkerSize",
            JsonPropertyName = null
        };

        info66.AttributeProviderFactory = static () => typeof(GraphProperties).GetProperty("ForecastMarkerSize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), Type.EmptyTypes, null);

        properties[66] = JsonMetadataServices.CreatePropertyInfo(options, info66);

        // Index is declared on OrderedChannelPropertiesBase, not on GraphProperties. The getter
        // and setter cast to that type, so they work for any object of a type derived from it and
        // throw InvalidCastException for any other. As an int, a fractional JSON number such as
        // 2.5 fails on reading.
        var info67 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(OrderedChannelPropertiesBase),
            Converter = null,
            Getter = static (object obj) => ((OrderedChannelPropertiesBase)obj).Index,
            Setter = static (object obj, int value) => ((OrderedChannelPropertiesBase)obj).Index = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Index",
            JsonPropertyName = null
        };

        // The lookup runs on OrderedChannelPropertiesBase, where the member is declared.
        // Attributes placed there are the ones this property reports.
        info67.AttributeProviderFactory = static () => typeof(OrderedChannelPropertiesBase).GetProperty("Index", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), Type.EmptyTypes, null);

        properties[67] = JsonMetadataServices.CreatePropertyInfo(options, info67);

        // AnalysisChannelId is a string declared on ChannelPropertiesBase. Unlike InputChannelId,
        // it does not have its nullability flags cleared, so a null value still passes in both
        // directions even when RespectNullableAnnotations is on.
        var info68 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ChannelPropertiesBase),
            Converter = null,
            Getter = static (object obj) => ((ChannelPropertiesBase)obj).AnalysisChannelId,
            Setter = static (object obj, string value) => ((ChannelPropertiesBase)obj).AnalysisChannelId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AnalysisChannelId",
            JsonPropertyName = null
        };

        info68.AttributeProviderFactory = static () => typeof(ChannelPropertiesBase).GetProperty("AnalysisChannelId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), Type.EmptyTypes, null);

        // The last slot, index 68, fills the array exactly, matching the length of 69 chosen at
        // the start.
        properties[68] = JsonMetadataServices.CreatePropertyInfo(options, info68);

        // The caller receives all 69 entries in index order. The ignored entries are kept in the
        // array rather than dropped, so its length always stays 69.
        return properties;
    }
}
