#pragma warning disable

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::ZallaRen.Common.Collections;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.Common.Entities;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::System.Windows;
    using global::System.Windows.Media;
    using global::ZallaRen.Common.Entities;
    using global::System.Windows;
    using global::ZallaRen.Common.Enums;
    using global::ZallaRen.Common.Translations;
    using global::ZallaRen.Common.Entities;
    using global::CommunityToolkit.Mvvm.ComponentModel;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;

    /// <summary>Metadata and code generation for System.Text.Json source-generator.</summary>
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns the member table for RangeObservationLabelProperties, bound to the given
        /// options. The same options instance goes to every CreatePropertyInfo call, so converters,
        /// the naming policy, number handling and nullable enforcement come from it. The method
        /// keeps no state of its own: every call allocates a new array and new JsonPropertyInfo
        /// objects, so two calls with different options give tables that do not share entries.
        /// </summary>
        private static JsonPropertyInfo[] RangeObservationLabelPropertiesPropInit(JsonSerializerOptions options)
        {
            // Sized to exactly 61, one slot for each entry below, indices 0 through 60. No entry
            // sets a member order, so array position gives the order in which members are written.
            // To add a member, enlarge this size and give the new block an unused index. A slot
            // that is never assigned stays null.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[61];

            // Channels has a getter but no setter, so its collection is written on serialization,
            // but the reader cannot assign a new collection to it. Its items are of type
            // GraphReferenceProperties, so writing them needs metadata for that type, and for
            // ObservableItemCollection of it, reachable through options.
            JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphReferenceProperties>> info0 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).Channels,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Channels",
                JsonPropertyName = null
            };
            // Runs only when someone asks for the member's attributes. It looks up Channels among
            // public and non-public instance properties by name and exact return type, with
            // EmptyTypes ruling out indexers. GetProperty returns null when nothing matches, so a
            // renamed or retyped property would make this yield null instead of failing while the
            // table is built.
            info0.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("Channels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphReferenceProperties>), global::System.Type.EmptyTypes, null);
            // CreatePropertyInfo turns the description into a live JsonPropertyInfo tied to
            // options. Because Converter is null, the converter for the collection type comes from
            // options rather than being fixed in this entry.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphReferenceProperties>>(options, info0);
            // Marks the Channels getter as never returning null. When options enforce nullable
            // annotations, writing an object whose Channels is null raises a JsonException.
            // IsSetNullable is not set because the entry has no setter.
            properties[0].IsGetNullable = false;

            // RangeStart is read through the getter lambda and assigned through the setter lambda,
            // which writes straight onto the object once a whole PointInTime value has been read.
            // Any checking of the value happens in the model's own property setter, not in this
            // entry.
            JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime> info1 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).RangeStart,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).RangeStart = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RangeStart",
                JsonPropertyName = null
            };
            // The lookup passes the exact return type, here PointInTime. A property named
            // RangeStart with any other type would not match, and the factory would return null.
            info1.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("RangeStart", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Entities.PointInTime), global::System.Type.EmptyTypes, null);
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info1);
            // RangeStart is marked non-nullable for both reading and writing. With enforcement on,
            // a JSON null for RangeStart raises a JsonException instead of being assigned, and a
            // null value is refused on write. With enforcement off these two flags change nothing.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // RangeEnd mirrors RangeStart: the same PointInTime type, the same accessor pattern
            // and the same non-nullable flags just below. Nothing here checks that RangeEnd lies
            // after RangeStart. The two are set independently, in whatever order they appear in
            // the JSON.
            JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime> info2 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).RangeEnd,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).RangeEnd = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RangeEnd",
                JsonPropertyName = null
            };
            // The factory is a static lambda that captures nothing, so it holds no state. Each
            // time it is invoked it repeats the reflection lookup.
            info2.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("RangeEnd", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Entities.PointInTime), global::System.Type.EmptyTypes, null);
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info2);
            properties[2].IsGetNullable = false;
            properties[2].IsSetNullable = false;

            // Width is a plain double with NumberHandling null, so the number handling in options
            // applies. Under the defaults a quoted value such as "12.5" is rejected on read. NaN
            // or Infinity cannot be written unless options allow named floating-point literals.
            JsonPropertyInfoValues<double> info3 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).Width,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).Width = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Width",
                JsonPropertyName = null
            };
            info3.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("Width", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            // Value types such as double get no nullable flags. A JSON null for Width fails to
            // read, because double cannot hold null.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info3);

            // Height follows the same double rules as Width. For example, a JSON value 40 is read
            // as 40.0 and written back as 40.
            JsonPropertyInfoValues<double> info4 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).Height,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).Height = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Height",
                JsonPropertyName = null
            };
            info4.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("Height", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info4);

            // DistanceFromAnchor, like the other doubles, has no range check in this entry. A
            // negative value such as -5 is read and assigned as given.
            JsonPropertyInfoValues<double> info5 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).DistanceFromAnchor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).DistanceFromAnchor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DistanceFromAnchor",
                JsonPropertyName = null
            };
            info5.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("DistanceFromAnchor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info5);

            // AnchorLineColor is a System.Windows.Media.Color struct. With Converter null, its
            // JSON shape depends entirely on the converter or metadata that options supplies for
            // Color. The same holds for the Color members at indices 11, 12, 36 and 60.
            JsonPropertyInfoValues<global::System.Windows.Media.Color> info6 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorLineColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorLineColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorLineColor",
                JsonPropertyName = null
            };
            info6.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorLineColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Type.EmptyTypes, null);
            // Because Color is a struct, a JSON null for any Color member cannot be stored and
            // fails to read.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info6);

            // AnchorLineWidth and Width at index 3 are separate members, and the reader sets each
            // only from its own JSON name. Names match case-sensitively unless options turn on
            // case-insensitive matching, so by default "width" would not fill Width.
            JsonPropertyInfoValues<double> info7 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorLineWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorLineWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorLineWidth",
                JsonPropertyName = null
            };
            info7.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorLineWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info7);

            // BalloonStyle is an enum with no converter given here, so the enum handling in
            // options applies. By default the underlying integer is written unless options
            // register a string enum converter. On read, an integer that matches no named member
            // is still assigned.
            JsonPropertyInfoValues<global::ZallaRen.Common.Enums.BalloonStyle> info8 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).BalloonStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).BalloonStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BalloonStyle",
                JsonPropertyName = null
            };
            info8.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("BalloonStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.BalloonStyle), global::System.Type.EmptyTypes, null);
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.BalloonStyle>(options, info8);

            // AnchorLineEndStyle uses LineEndStyle from the common enums namespace and gets the
            // same enum handling as BalloonStyle. A name string is accepted only if options
            // include a string enum converter.
            JsonPropertyInfoValues<global::ZallaRen.Common.Enums.LineEndStyle> info9 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorLineEndStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorLineEndStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorLineEndStyle",
                JsonPropertyName = null
            };
            info9.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorLineEndStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.LineEndStyle), global::System.Type.EmptyTypes, null);
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.LineEndStyle>(options, info9);

            // AnchorStyle is written under the JSON name AnchorStyle, taken from PropertyName
            // because JsonPropertyName is null. A naming policy in options such as camel case
            // would turn it into anchorStyle, on write and on read alike.
            JsonPropertyInfoValues<global::ZallaRen.Common.Enums.AnchorStyle> info10 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorStyle",
                JsonPropertyName = null
            };
            info10.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.AnchorStyle), global::System.Type.EmptyTypes, null);
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.AnchorStyle>(options, info10);

            // If AnchorBackgroundColor is missing from the JSON, the object keeps whatever value
            // it already had, because setters run only for members present in the input.
            JsonPropertyInfoValues<global::System.Windows.Media.Color> info11 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorBackgroundColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorBackgroundColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorBackgroundColor",
                JsonPropertyName = null
            };
            info11.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorBackgroundColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Type.EmptyTypes, null);
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info11);

            // If AnchorColor appears twice in one JSON object, the setter runs for each occurrence
            // and the last value read is the one kept.
            JsonPropertyInfoValues<global::System.Windows.Media.Color> info12 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorColor",
                JsonPropertyName = null
            };
            info12.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Type.EmptyTypes, null);
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info12);

            // AnchorWidth, AnchorPadding and the other doubles are not linked in this table. For
            // example, a padding of 4 with a width of 2 is stored exactly as given; no relation
            // between them is enforced here.
            JsonPropertyInfoValues<double> info13 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorWidth",
                JsonPropertyName = null
            };
            info13.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info13);

            // AnchorPadding fills slot 14, the last plain double before the two virtual booleans
            // that close the members declared on RangeObservationLabelProperties.
            JsonPropertyInfoValues<double> info14 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorPadding,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).AnchorPadding = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AnchorPadding",
                JsonPropertyName = null
            };
            info14.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("AnchorPadding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info14);

            // VerticalFit and HorizontalFit are the only entries among indices 0 to 16 marked
            // virtual. IsVirtual just records that fact. Access still goes through the cast
            // lambda, so an override in the runtime object's class is the one that runs.
            JsonPropertyInfoValues<bool> info15 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).VerticalFit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).VerticalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalFit",
                JsonPropertyName = null
            };
            info15.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("VerticalFit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info15);

            // The names HorizontalFit and VerticalFit appear again at indices 32 and 33 with
            // OrnamentProperties as the declaring type, also marked virtual. The table therefore
            // holds two entries under each of these names, told apart only by declaring type.
            JsonPropertyInfoValues<bool> info16 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).HorizontalFit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties)obj).HorizontalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalFit",
                JsonPropertyName = null
            };
            info16.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangeObservationLabelProperties).GetProperty("HorizontalFit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info16);

            // From here through index 52 the members are declared on OrnamentProperties. The
            // lambdas cast to that type, so reading or writing these members works only for
            // objects that are OrnamentProperties instances; any other object makes the cast throw
            // InvalidCastException.
            JsonPropertyInfoValues<bool> info17 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsForeground,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsForeground = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsForeground",
                JsonPropertyName = null
            };
            info17.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("IsForeground", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[17] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info17);

            // TextMode holds a ChartTitleMode enum under the enum handling in options. It is set
            // independently of TextResult, which the reader assigns from its own JSON member.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode> info18 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextMode = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextMode",
                JsonPropertyName = null
            };
            info18.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("TextMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode), global::System.Type.EmptyTypes, null);
            properties[18] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(options, info18);

            // TextResult gets no nullable flags, so a JSON null is assigned as null even when
            // options enforce nullable annotations. Text at index 39 behaves differently.
            JsonPropertyInfoValues<string> info19 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextResult,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).TextResult = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextResult",
                JsonPropertyName = null
            };
            info19.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("TextResult", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null);
            properties[19] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info19);

            // ExpressionContext is listed only so that it can be ignored. IgnoreCondition Always
            // means it is never written and is not bound on read. Its type is recorded as object
            // and there is no getter or setter, so the model's property is never touched through
            // this entry.
            JsonPropertyInfoValues<object> info20 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExpressionContext",
                JsonPropertyName = null
            };
            // No attribute provider is offered for ExpressionContext, so attribute queries on this
            // entry find nothing. BackgroundColor at index 35 is ignored too but keeps its lookup.
            info20.AttributeProviderFactory = static () => null;
            // Built as an object-typed entry. With the ignore condition set, the entry is skipped
            // in both directions and the object type is never used to convert data.
            properties[20] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info20);

            // PaneId is a plain string with the default nullability, so null round-trips as JSON
            // null. An empty string is written as "" and read back unchanged.
            JsonPropertyInfoValues<string> info21 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).PaneId,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).PaneId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PaneId",
                JsonPropertyName = null
            };
            info21.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("PaneId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null);
            properties[21] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info21);

            // Booleans such as IsAlternateScale accept only JSON true or false. A quoted "true" or
            // a number fails to read with a JsonException.
            JsonPropertyInfoValues<bool> info22 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsAlternateScale,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).IsAlternateScale = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsAlternateScale",
                JsonPropertyName = null
            };
            info22.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("IsAlternateScale", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[22] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info22);

            // OrnamentType holds an enum value like the others. No entry makes the reading of
            // other members depend on it: every member in the table is read whatever the ornament
            // type is.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType> info23 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).OrnamentType,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).OrnamentType = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OrnamentType",
                JsonPropertyName = null
            };
            info23.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("OrnamentType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType), global::System.Type.EmptyTypes, null);
            properties[23] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType>(options, info23);

            // Left, Right, Top and Bottom are four independent doubles. For example, Left 10 with
            // Right 5 is accepted as given, because no entry compares them.
            JsonPropertyInfoValues<double> info24 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Left,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Left = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Left",
                JsonPropertyName = null
            };
            info24.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Left", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[24] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info24);

            JsonPropertyInfoValues<double> info25 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Right,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Right = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Right",
                JsonPropertyName = null
            };
            info25.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Right", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[25] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info25);

            JsonPropertyInfoValues<double> info26 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Top,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Top = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Top",
                JsonPropertyName = null
            };
            info26.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Top", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[26] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info26);

            JsonPropertyInfoValues<double> info27 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Bottom,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Bottom = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Bottom",
                JsonPropertyName = null
            };
            info27.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Bottom", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[27] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info27);

            // Position uses the same PointInTime type as RangeStart and RangeEnd but, unlike them,
            // gets no non-nullable flags, so annotation checks do not apply to it.
            JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime> info28 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Position,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Position = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Position",
                JsonPropertyName = null
            };
            info28.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Position", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Entities.PointInTime), global::System.Type.EmptyTypes, null);
            properties[28] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info28);

            // VerticalOffset and HorizontalOffset are doubles read and written as given. An offset
            // of -3.5 round-trips as -3.5.
            JsonPropertyInfoValues<double> info29 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalOffset,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalOffset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalOffset",
                JsonPropertyName = null
            };
            info29.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("VerticalOffset", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[29] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info29);

            JsonPropertyInfoValues<double> info30 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalOffset,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalOffset = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalOffset",
                JsonPropertyName = null
            };
            info30.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("HorizontalOffset", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[30] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info30);

            // Margin is a single double, so the JSON carries one number for it, for example 8,
            // rather than an object with separate sides.
            JsonPropertyInfoValues<double> info31 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Margin,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Margin = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Margin",
                JsonPropertyName = null
            };
            info31.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Margin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[31] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info31);

            // This HorizontalFit and the VerticalFit after it are declared on OrnamentProperties
            // and marked virtual. The cast lambda calls whichever override the runtime object
            // provides.
            JsonPropertyInfoValues<bool> info32 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalFit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalFit",
                JsonPropertyName = null
            };
            info32.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("HorizontalFit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[32] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info32);

            JsonPropertyInfoValues<bool> info33 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalFit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalFit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalFit",
                JsonPropertyName = null
            };
            info33.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("VerticalFit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[33] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info33);

            // Background is a GradientColor, marked non-nullable in both directions just below.
            // Its inner members come from the metadata options provides for GradientColor, not
            // from this table.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor> info34 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Background,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Background = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Background",
                JsonPropertyName = null
            };
            info34.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Background", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Type.EmptyTypes, null);
            properties[34] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, info34);
            // With nullable annotations enforced, a null Background fails on read and on write.
            // Otherwise these flags have no effect.
            properties[34].IsGetNullable = false;
            properties[34].IsSetNullable = false;

            // BackgroundColor is always ignored and has no accessors, so this Color-typed member
            // is never written and never bound on read.
            JsonPropertyInfoValues<global::System.Windows.Media.Color> info35 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BackgroundColor",
                JsonPropertyName = null
            };
            // Unlike ExpressionContext and Parent, BackgroundColor keeps its reflection lookup
            // with the Color return type, so attributes on that property stay visible through this
            // entry even though it is ignored.
            info35.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BackgroundColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Type.EmptyTypes, null);
            properties[35] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info35);

            // BorderColor, BorderWidth and BorderRounding are three separate members.
            // BorderRounding is a bool, so it is written as true or false rather than as a number.
            JsonPropertyInfoValues<global::System.Windows.Media.Color> info36 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderColor",
                JsonPropertyName = null
            };
            info36.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BorderColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Type.EmptyTypes, null);
            properties[36] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info36);

            JsonPropertyInfoValues<double> info37 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderWidth,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderWidth = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderWidth",
                JsonPropertyName = null
            };
            info37.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BorderWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            // BorderWidth, a double, is not tied to BorderColor or BorderRounding. A width of 0
            // with a color set is stored just as given.
            properties[37] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info37);

            JsonPropertyInfoValues<bool> info38 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderRounding,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BorderRounding = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BorderRounding",
                JsonPropertyName = null
            };
            info38.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BorderRounding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[38] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info38);

            // Text is a string that is marked non-nullable in both directions, unlike TextResult
            // and PaneId.
            JsonPropertyInfoValues<string> info39 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Text,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).Text = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Text",
                JsonPropertyName = null
            };
            info39.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("Text", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null);
            properties[39] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info39);
            // With annotations enforced, a JSON null for Text is rejected with a JsonException,
            // while the same null for TextResult or PaneId is accepted.
            properties[39].IsGetNullable = false;
            properties[39].IsSetNullable = false;

            // HorizontalAlignment and VerticalAlignment both use ContentAlignment from the
            // TimeChart namespace, not the WPF alignment enums. Their JSON values follow the enum
            // handling in options for that type.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment> info40 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalAlignment,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).HorizontalAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "HorizontalAlignment",
                JsonPropertyName = null
            };
            info40.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("HorizontalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment), global::System.Type.EmptyTypes, null);
            properties[40] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>(options, info40);

            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment> info41 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalAlignment,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).VerticalAlignment = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VerticalAlignment",
                JsonPropertyName = null
            };
            info41.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("VerticalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment), global::System.Type.EmptyTypes, null);
            properties[41] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ContentAlignment>(options, info41);

            // LineDirection comes from the common enums namespace, like ArrowStyle at index 46.
            // Both follow the enum handling in options, so a name string is accepted only if
            // options include a string enum converter.
            JsonPropertyInfoValues<global::ZallaRen.Common.Enums.LineDirection> info42 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).LineDirection,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).LineDirection = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LineDirection",
                JsonPropertyName = null
            };
            info42.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("LineDirection", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.LineDirection), global::System.Type.EmptyTypes, null);
            properties[42] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.LineDirection>(options, info42);

            // DrawLineArrowhead and DoubleSidedArrow are independent bools. True for
            // DoubleSidedArrow with false for DrawLineArrowhead is stored as given; nothing here
            // reconciles the two.
            JsonPropertyInfoValues<bool> info43 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DrawLineArrowhead,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DrawLineArrowhead = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DrawLineArrowhead",
                JsonPropertyName = null
            };
            info43.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("DrawLineArrowhead", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[43] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info43);

            // UseCustomStyle is read like any bool. The font members at indices 54 to 60 are
            // written whatever its value, unless options skip default values when writing.
            JsonPropertyInfoValues<bool> info44 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).UseCustomStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).UseCustomStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomStyle",
                JsonPropertyName = null
            };
            info44.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("UseCustomStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[44] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info44);

            // State holds an AxisValueLabelState value under the JSON name State. No other entry
            // in this table uses that name.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState> info45 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).State,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).State = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "State",
                JsonPropertyName = null
            };
            info45.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("State", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState), global::System.Type.EmptyTypes, null);
            properties[45] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>(options, info45);

            // ArrowStyle is an enum from the common enums namespace and follows the enum handling
            // in options.
            JsonPropertyInfoValues<global::ZallaRen.Common.Enums.ArrowStyle> info46 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrowStyle",
                JsonPropertyName = null
            };
            info46.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("ArrowStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Enums.ArrowStyle), global::System.Type.EmptyTypes, null);
            properties[46] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.ArrowStyle>(options, info46);

            JsonPropertyInfoValues<bool> info47 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DoubleSidedArrow,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).DoubleSidedArrow = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DoubleSidedArrow",
                JsonPropertyName = null
            };
            info47.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("DoubleSidedArrow", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Type.EmptyTypes, null);
            properties[47] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info47);

            // BezierLineCurvePoint1 and BezierLineCurvePoint2 are nullable Points. An unset point
            // is written as null, and a JSON null reads back as no value. When a value is set, the
            // inner Point is written through the converter or metadata that options supplies for
            // System.Windows.Point.
            JsonPropertyInfoValues<global::System.Nullable<global::System.Windows.Point>> info48 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint1,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint1 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BezierLineCurvePoint1",
                JsonPropertyName = null
            };
            info48.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BezierLineCurvePoint1", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Nullable<global::System.Windows.Point>), global::System.Type.EmptyTypes, null);
            properties[48] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Windows.Point>>(options, info48);

            // BezierLineCurvePoint2 is independent of the first point: one can be null while the
            // other holds a value, and each is restored separately.
            JsonPropertyInfoValues<global::System.Nullable<global::System.Windows.Point>> info49 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint2,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).BezierLineCurvePoint2 = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "BezierLineCurvePoint2",
                JsonPropertyName = null
            };
            info49.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("BezierLineCurvePoint2", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Nullable<global::System.Windows.Point>), global::System.Type.EmptyTypes, null);
            properties[49] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Windows.Point>>(options, info49);

            // ArrowHeadSize is an int. A JSON 7.5 fails to read because it is not an integer, and
            // so does a value outside the Int32 range such as 3000000000.
            JsonPropertyInfoValues<int> info50 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowHeadSize,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).ArrowHeadSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrowHeadSize",
                JsonPropertyName = null
            };
            info50.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("ArrowHeadSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Type.EmptyTypes, null);
            properties[50] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info50);

            // CircleRadius follows the integer rules of ArrowHeadSize. A quoted "4" is rejected
            // under the default number handling but accepted if options allow reading numbers from
            // strings.
            JsonPropertyInfoValues<int> info51 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).CircleRadius,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties)obj).CircleRadius = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CircleRadius",
                JsonPropertyName = null
            };
            info51.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetProperty("CircleRadius", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Type.EmptyTypes, null);
            properties[51] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info51);

            // Parent is always ignored and has no accessors and no attribute provider. It is
            // neither written nor bound, so reading JSON never restores a value for it.
            JsonPropertyInfoValues<object> info52 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Parent",
                JsonPropertyName = null
            };
            info52.AttributeProviderFactory = static () => null;
            properties[52] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info52);

            // OrnamentId is the only entry declared on AnnotationProperties. Its lambdas cast to
            // that type, so the object must also be an AnnotationProperties for this member to be
            // read or written.
            JsonPropertyInfoValues<string> info53 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties)obj).OrnamentId,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties)obj).OrnamentId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "OrnamentId",
                JsonPropertyName = null
            };
            info53.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AnnotationProperties).GetProperty("OrnamentId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Type.EmptyTypes, null);
            properties[53] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info53);

            // From here to the end the members are declared on StyleFontPropertiesBase. FontStyle,
            // FontWeight and FontStretch are WPF structs from System.Windows. With no converter
            // given here, they rely on options supplying a way to convert them, and a JSON null
            // for any of them fails to read.
            JsonPropertyInfoValues<global::System.Windows.FontStyle> info54 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStyle = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStyle",
                JsonPropertyName = null
            };
            // The lookup targets StyleFontPropertiesBase, the declaring type, rather than
            // RangeObservationLabelProperties, so attributes are found on the type where the
            // property is declared.
            info54.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontStyle), global::System.Type.EmptyTypes, null);
            properties[54] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStyle>(options, info54);

            JsonPropertyInfoValues<global::System.Windows.FontWeight> info55 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontWeight,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontWeight = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontWeight",
                JsonPropertyName = null
            };
            info55.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontWeight), global::System.Type.EmptyTypes, null);
            properties[55] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontWeight>(options, info55);

            JsonPropertyInfoValues<global::System.Windows.FontStretch> info56 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStretch,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStretch = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontStretch",
                JsonPropertyName = null
            };
            info56.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontStretch), global::System.Type.EmptyTypes, null);
            properties[56] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStretch>(options, info56);

            // FontFamily is a WPF class rather than a struct, and it has no nullable flags here,
            // so a null family passes through. Its JSON form depends on the converter that options
            // resolves for FontFamily.
            JsonPropertyInfoValues<global::System.Windows.Media.FontFamily> info57 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontFamily,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontFamily = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontFamily",
                JsonPropertyName = null
            };
            info57.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.FontFamily), global::System.Type.EmptyTypes, null);
            properties[57] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.FontFamily>(options, info57);

            // FontSize is stored as a raw double with no link to SelectedFontUnit. For example, 12
            // in one unit and 12 in another are both written as 12, with the unit kept separately.
            JsonPropertyInfoValues<double> info58 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontSize,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontSize = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "FontSize",
                JsonPropertyName = null
            };
            info58.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Type.EmptyTypes, null);
            properties[58] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info58);

            // SelectedFontUnit is a FontUnit enum under the enum handling in options. It is set
            // independently, so FontSize and SelectedFontUnit can arrive in either order in the
            // JSON.
            JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit> info59 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).SelectedFontUnit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).SelectedFontUnit = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SelectedFontUnit",
                JsonPropertyName = null
            };
            info59.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit), global::System.Type.EmptyTypes, null);
            properties[59] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, info59);

            // TextColor fills index 60, the last slot of the 61-entry array. A member appended
            // after it needs index 61 and a larger array size at the top.
            JsonPropertyInfoValues<global::System.Windows.Media.Color> info60 = new()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).TextColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).TextColor = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "TextColor",
                JsonPropertyName = null
            };
            info60.AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Type.EmptyTypes, null);
            properties[60] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info60);

            // Returns the filled table with all 61 entries in index order, including the three
            // ignored ones.
            return properties;
        }
    }
}
