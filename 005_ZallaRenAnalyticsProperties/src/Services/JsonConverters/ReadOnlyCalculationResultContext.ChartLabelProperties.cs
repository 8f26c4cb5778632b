/*
 * Builds the serializer's member list for ChartLabelProperties inside the JSON serializer context
 * ReadOnlyCalculationResultContext. One static method fills a fixed-size array, with one brace
 * block per member. Each block describes its member in a JsonPropertyInfoValues record: name,
 * declaring type, getter and setter delegates, and flags. It then hands the record to
 * JsonMetadataServices.CreatePropertyInfo, which binds it to the options passed in. Values move
 * through those delegates, not through reflection. Reflection appears only in the
 * attribute-provider lambdas, which look up the real property when its attributes are asked for.
 * The method keeps no state and builds fresh infos on every call.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Translations;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source generation context for JSON serialization of the AnalyticsProperties project
    /// </summary>
    /// <remarks>
    /// NOTE: DO NOT ADD ANY TYPES HERE UNLESS IT IS FOR DESERIALIZATION OF CLOUDFLOW CONFIG FILES!
    /// </remarks>
    // --- JSON Serialization Context ---
    // Define a context to tell the serializer how to handle the polymorphic objects




    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        // --- Pre-cached Getter/Setter delegates (compiled once, shared across all instances) ---

        private static JsonPropertyInfo[] ChartLabelPropertiesPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of blocks that follow: 21 blocks, indices 0
            // to 20. Adding a property means growing this size and using the next free index. A
            // size that is too small throws IndexOutOfRangeException. A size that is too large
            // leaves a null slot in the property list.
            var properties = new JsonPropertyInfo[21];

            {
                // Labels has no setter, so reading only works because the context sets
                // PreferredObjectCreationHandling to Populate. Incoming items are added to the
                // collection the object already holds, and no new collection is assigned. If that
                // option changes to Replace, or the property stays without a setter, saved labels
                // are silently skipped on load. The collection must therefore exist before
                // deserialization reaches it.
                var info = new JsonPropertyInfoValues<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties>>()
                {
                    // Labels has IsVirtual set to false, and the getter is a direct cast call. A
                    // derived type that hides Labels with new is not seen through this entry.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).Labels,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Labels",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("Labels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // Creates the property metadata against the given options, so the resulting info
                // is tied to that options instance and its converters.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // Marks the Labels getter as not returning null. This only takes effect when the
                // serializer options respect nullable annotations. Then a null collection on
                // write, or a JSON null for this member on read, is rejected instead of being
                // passed through.
                propInfo.IsGetNullable = false;
                // The index sets the order in which members are written. ChartLabelProperties
                // members come first, at 0 to 13, followed by the members inherited from
                // FontPropertiesBase, at 14 to 20. Reordering the indices changes the output
                // layout but not what can be read back, because reading matches members by name.
                properties[0] = propInfo;
            }
            {
                // Each member sits in its own brace block, so the locals info and propInfo can be
                // declared again in the next block without a name clash. The blocks share only the
                // options parameter and the properties array. A block can be moved or removed on
                // its own, as long as its index and the array size are adjusted to match.
                var info = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>()
                {
                    // IsPublic true together with HasJsonInclude false tells the serializer that
                    // the member takes part as an ordinary public property, with no JsonInclude
                    // attribute behind it. IsProperty true marks it as a property rather than a
                    // field, which matches the GetProperty lookup in the attribute-provider lambda
                    // of the same record.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).Background,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).Background = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Background",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("Background", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // Converter is null in this record, so the converter for GradientColor is not
                // fixed here. It is whatever the options, and the resolver chain they carry,
                // supply for GradientColor. Adding a converter for that type to the options
                // therefore changes how Background is written and read, without any edit to this
                // method.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // Background is declared as non-nullable in both directions. When nullable
                // annotations are respected, writing a null GradientColor or reading "Background":
                // null raises a JsonException, so the object never ends up holding a null
                // background from a file.
                propInfo.IsGetNullable = false;
                // The setter check is separate from the getter check above. Keep both in step with
                // the declared nullability of Background, or one direction will enforce it and the
                // other will not.
                propInfo.IsSetNullable = false;
                // Each block writes to its own index. Writing to an index a second time would
                // replace the earlier member without any error, and that member would then be
                // neither written nor read.
                properties[1] = propInfo;
            }
            {
                // BackgroundColor is listed only so the serializer knows to skip it. It has no
                // getter or setter and is ignored always, so it is never written and any
                // "BackgroundColor" key in a file is dropped. Background is the persisted form of
                // the label background.
                var info = new JsonPropertyInfoValues<global::System.Windows.Media.Color>()
                {
                    // The attribute-provider lambda below still names BackgroundColor with its
                    // exact type, even though the member is never serialized. Type.GetProperty
                    // returns null when no property matches that name, type and binding flags, so
                    // renaming BackgroundColor or changing its type leaves the lookup without a
                    // result. The same holds for every entry here, whose string names must follow
                    // the real declarations.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = null,
                    Setter = null,
                    IgnoreCondition = JsonIgnoreCondition.Always,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BackgroundColor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("BackgroundColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // Even the ignored member gets a property info built against the options and keeps
                // a slot of its own. Removing this block would mean shrinking the array by one and
                // moving every later index down, from BorderColor at 3 through TextColor at 20.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[2] = propInfo;
            }
            {
                // BorderColor is a Color struct with both accessors. A non-nullable value type
                // cannot hold null, so it needs no nullability flags. Unless its converter is
                // written to handle null, a JSON null for this member fails the read with a
                // JsonException instead of leaving a default color.
                var info = new JsonPropertyInfoValues<global::System.Windows.Media.Color>()
                {
                    // The getter and setter cast obj straight to ChartLabelProperties, so this
                    // metadata only works for instances of that class or of classes derived from
                    // it. Any other object raises InvalidCastException inside the delegate. The
                    // static lambdas capture nothing, so one delegate per member serves every
                    // instance.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).BorderColor,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).BorderColor = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BorderColor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("BorderColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // Like Background, BorderColor has no converter of its own here. Its JSON form is
                // set by the converter the options hold for System.Windows.Media.Color, which
                // TextColor shares.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // BorderColor takes slot 3, the first entry after the ignored BackgroundColor at
                // 2. The ignored slot adds nothing to the output, because its member is never
                // written.
                properties[3] = propInfo;
            }
            {
                // BorderWidth, Margin, the two offsets and the two relative anchors are plain
                // doubles. Named literals such as "NaN" are accepted for them too, so non-finite
                // values can round-trip through a file. No range is enforced here, so negative
                // widths or anchors outside 0 to 1 pass through unchanged.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    // Every setter in this method is a plain property assignment, so any logic in
                    // a property's own setter runs for each member the file supplies, on every
                    // load. Members absent from the file are never assigned. They keep the value
                    // the object already has, which for a newly created object is whatever its
                    // construction leaves.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).BorderWidth,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).BorderWidth = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BorderWidth",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("BorderWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // The value type comes from the generic argument of JsonPropertyInfoValues. That
                // argument, the getter's return type, the setter's value type and the type passed
                // to GetProperty must all agree, and here all four are double.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // BorderWidth at slot 4 is the first of the doubles. The others are Margin at 6,
                // the offsets at 7 and 8, the anchors at 9 and 10, and FontSize at 18.
                properties[4] = propInfo;
            }
            {
                // BorderRounding is a bool. Only the JSON literals true and false are read into
                // it. A string such as "true" or a number such as 1 fails the read with a
                // JsonException, because number handling applies only to numeric members.
                var info = new JsonPropertyInfoValues<global::System.Boolean>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).BorderRounding,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).BorderRounding = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "BorderRounding",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("BorderRounding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[5] = propInfo;
            }
            {
                // NumberHandling is null on Margin and on every other double here, so these
                // entries add no number rule of their own and the options' number handling
                // decides. Under strict handling, "Margin": "4" in quotes fails. If the options
                // allow reading numbers from strings, the same value reads as 4.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).Margin,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).Margin = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Margin",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("Margin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // The getter returns a typed double, so the value reaches its converter without
                // passing through object on the way.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[6] = propInfo;
            }
            {
                // JsonPropertyName is null for every entry, so the JSON key comes from
                // PropertyName, here VerticalOffset, after any naming policy on the options is
                // applied. With a camel-case policy the key becomes verticalOffset, and with no
                // policy it stays VerticalOffset. Renaming the C# property changes the key, and
                // files that still hold the old key no longer fill this member.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).VerticalOffset,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).VerticalOffset = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "VerticalOffset",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("VerticalOffset", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // The offsets run vertical first, at 7 and 8, while the relative anchors run
                // horizontal first, at 9 and 10. Written output follows these slots, not a pairing
                // by axis.
                properties[7] = propInfo;
            }
            {
                // HorizontalOffset is read and written independently of VerticalOffset. A file
                // that holds only one of them assigns just that one, and the other keeps the value
                // the object already has. Nothing checks that the two arrive together.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).HorizontalOffset,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).HorizontalOffset = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HorizontalOffset",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("HorizontalOffset", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[8] = propInfo;
            }
            {
                // The relative anchors are stored exactly as given, as doubles. No clamping
                // happens during serialization, so a stored 1.5 is read back as 1.5.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).HorizontalRelativeAnchor,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).HorizontalRelativeAnchor = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HorizontalRelativeAnchor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("HorizontalRelativeAnchor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // An anchor of 0.5 is written as 0.5 and read back as 0.5. A NaN anchor can be
                // written only if the options allow named floating-point literals. Otherwise the
                // writer rejects it and the save fails at this member.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[9] = propInfo;
            }
            {
                // VerticalRelativeAnchor repeats the HorizontalRelativeAnchor block except for the
                // names. Changing the type of either anchor means updating its generic argument,
                // its getter and setter casts, and its GetProperty lookup together.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).VerticalRelativeAnchor,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).VerticalRelativeAnchor = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "VerticalRelativeAnchor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("VerticalRelativeAnchor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // Slot 10 ends the run of layout doubles. The four values at 7 to 10 follow the
                // same number-handling rule from the options as BorderWidth and Margin.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[10] = propInfo;
            }
            {
                // StyleSource is a GraphStyleSource with no converter of its own. How it is
                // written depends on the options and on any converter attribute on that type, and
                // not on this entry.
                var info = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).StyleSource,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).StyleSource = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "StyleSource",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("StyleSource", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // Nothing in this method caches the infos. Each call builds a new set tied to the
                // options it receives.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // StyleSource sits at slot 11, after the layout values and before the two
                // show-label flags at 12 and 13, which are the last members declared by
                // ChartLabelProperties.
                properties[11] = propInfo;
            }
            {
                // IgnoreCondition is null on ShowLabels and on every member except
                // BackgroundColor, so no per-member rule applies and the options' default ignore
                // condition decides. Under the default, ShowLabels is written on every save, even
                // when false. An options setting that skips default values would leave a false
                // ShowLabels out of the file.
                var info = new JsonPropertyInfoValues<global::System.Boolean>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).ShowLabels,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).ShowLabels = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ShowLabels",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("ShowLabels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // ShowLabels and UseCustomShowLabels are each assigned through their own setter
                // when their key is met. Neither setter can rely on the other having been restored
                // first, because the key order in the file decides which one runs first.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[12] = propInfo;
            }
            {
                // UseCustomShowLabels and ShowLabels are separate members and are restored
                // independently. Each keeps whatever value the file holds, with no cross-check
                // between them on load.
                var info = new JsonPropertyInfoValues<global::System.Boolean>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).UseCustomShowLabels,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties)obj).UseCustomShowLabels = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UseCustomShowLabels",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartLabelProperties).GetProperty("UseCustomShowLabels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Boolean), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // UseCustomShowLabels closes the ChartLabelProperties group at slot 13. A new
                // ChartLabelProperties member placed here pushes the seven font entries one slot
                // later, and each of their indices must be raised to match.
                properties[13] = propInfo;
            }
            {
                // From here on, the DeclaringType is FontPropertiesBase, not ChartLabelProperties.
                // These font members are inherited, so the getter and setter cast to the base
                // type. The same casts work for any other label type that derives from it.
                var info = new JsonPropertyInfoValues<global::System.Windows.FontStyle>()
                {
                    // FontStyle, FontWeight and FontStretch are WPF structs with no converter
                    // named here. Their JSON shape depends entirely on the converters the options
                    // supply for those types, so changing those converters changes how these
                    // members look in saved files.
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontStyle",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.FontStyle), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // FontStyle is the first font entry, at slot 14. Its record differs from the
                // ChartLabelProperties entries only in the declaring type and the base-class
                // casts.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[14] = propInfo;
            }
            {
                var info = new JsonPropertyInfoValues<global::System.Windows.FontWeight>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontWeight",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.FontWeight), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // FontWeight at slot 15 goes through the same FontPropertiesBase casts as
                // FontStyle. Its value is whatever the options' converter produces for
                // System.Windows.FontWeight.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[15] = propInfo;
            }
            {
                // FontStretch is a struct and cannot hold null. A JSON null for it fails the read
                // in the same way as for BorderColor, unlike FontFamily below.
                var info = new JsonPropertyInfoValues<global::System.Windows.FontStretch>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontStretch",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.FontStretch), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // FontStretch fills slot 16, the last of the three WPF font structs. FontFamily,
                // the only reference type among the font members, follows at 17.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[16] = propInfo;
            }
            {
                // FontFamily is a reference type with no nullability flags set. Unlike Labels and
                // Background, a null family is accepted in both directions.
                var info = new JsonPropertyInfoValues<global::System.Windows.Media.FontFamily>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontFamily",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.FontFamily), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // With no nullability flags, a JSON null for FontFamily reaches the setter
                // unchanged. Any guard against a null family has to live in the property setter
                // itself, because nothing on this entry rejects it.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[17] = propInfo;
            }
            {
                // FontSize is a double under the context's AllowNamedFloatingPointLiterals
                // setting. Values such as "NaN" or "Infinity" in quotes are accepted on read, and
                // a non-finite size is written as those strings instead of failing.
                var info = new JsonPropertyInfoValues<global::System.Double>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "FontSize",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // FontSize and SelectedFontUnit sit side by side at 18 and 19, so written output
                // keeps the size directly before its unit.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[18] = propInfo;
            }
            {
                // SelectedFontUnit is stored beside FontSize. The unit and the size are written as
                // separate members, so a file carrying one without the other still loads, and the
                // missing one keeps its current value on the existing object.
                var info = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "SelectedFontUnit",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // SelectedFontUnit gets its JSON form from the converter the options give for
                // FontUnit. As elsewhere, no converter is fixed on the entry.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                properties[19] = propInfo;
            }
            {
                // TextColor is the last member, a Color on the font base. It is distinct from
                // BorderColor on ChartLabelProperties, but both use the same Color converter from
                // the options, so a change to that converter affects both keys.
                var info = new JsonPropertyInfoValues<global::System.Windows.Media.Color>()
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                    Converter = null,
                    Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor,
                    Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "TextColor",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), modifiers: null),
                };
                // This info, like all the others, is built against the same options instance, so
                // all 21 members resolve their converters and naming from one set of options.
                var propInfo = JsonMetadataServices.CreatePropertyInfo(options, info);
                // This assignment fills the final slot. After it, every index from 0 to 20 holds
                // exactly one entry, with no gaps and no replaced members.
                properties[20] = propInfo;
            }

            // Returns every entry, including the ignored BackgroundColor. The ignore condition,
            // not its absence from the array, is what keeps that member out of the JSON.
            return properties;
        }
    }
}
