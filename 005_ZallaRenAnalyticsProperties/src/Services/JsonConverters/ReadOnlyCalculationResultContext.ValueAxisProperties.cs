/*
 * Holds the serializer's property table for ValueAxisProperties, as one part of the
 * ReadOnlyCalculationResultContext partial class. Its single static method takes the options being
 * resolved and returns 40 JsonPropertyInfo entries. Each entry wraps typed getter and setter
 * lambdas, so reading and writing members goes through direct calls rather than reflection. A
 * method like this is handed to JsonObjectInfoValues.PropertyMetadataInitializer, as
 * Create_BooleanVariable hands over BooleanVariablePropInit. The serializer then uses the returned
 * entries to turn ValueAxisProperties objects into JSON and back. The method keeps no state of its
 * own, so its result depends only on the options argument.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Text.Encodings.Web;
    using Belnetor;
    using ZallaRen;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Services;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Exceptions;
    using ZallaRen.Common.Translations;
    using Unity;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>Context class containing source-generated JSON serialization info.</summary>
    /// <remarks>
    /// Reusable <see cref="T:System.Text.Json.Serialization.Metadata.JsonTypeInfo`1" /> instances can be rooted by
    /// specifying it on a <see cref="T:System.Text.Json.Serialization.JsonSerializerContext" /> derived type using the
    /// <see cref="T:System.Text.Json.Serialization.JsonSerializableAttribute" />.
    /// </remarks>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property table the serializer uses to read and write a value axis. It lists
        /// the axis's own members, then those inherited from AxisProperties, then those inherited
        /// from FontPropertiesBase. The serializer walks this array in order, so the array order is
        /// the order keys are written in the JSON unless an order attribute says otherwise. The
        /// table is built from the options passed in, so each options instance gets its own copy.
        /// Converters and naming policy are therefore resolved against those options.
        /// </summary>
        static JsonPropertyInfo[] ValueAxisPropertiesPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of entries filled in below. A slot left unset stays
            // null, and one entry too many throws IndexOutOfRangeException. Adding or removing a
            // member means changing this count and renumbering every later index.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[40];

            // PropertyName doubles as the JSON key, because JsonPropertyName is null. A naming
            // policy in the options may still change the case on output. Renaming a property
            // changes its key, and existing stored JSON would no longer fill it.
            var propInfo0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).CustomTitle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).CustomTitle = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "CustomTitle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("CustomTitle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CustomTitle is marked as not nullable for both get and set. When the options enforce
            // nullable annotations, writing a null CustomTitle or reading a JSON null into it
            // fails. When they do not, these flags have no effect.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, propInfo0);
            {
                // Both flags are set together so that reading and writing apply the same null rule
                // to this member.
                properties[0].IsGetNullable = false;
                // A missing CustomTitle key never reaches the setter, so this flag matters only
                // for an explicit JSON null. An absent key leaves whatever value the object had
                // after construction.
                properties[0].IsSetNullable = false;
            }

            // Title is read from its own key, apart from CustomTitle. Nothing in this table fills
            // one from the other, so JSON holding only CustomTitle leaves Title at its constructed
            // value.
            var propInfo1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).Title,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).Title = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "Title",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("Title", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Title, unlike CustomTitle, gets no nullability flags. Null passes through in both
            // directions, even when nullable annotations are enforced.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, propInfo1);

            // ExpressionContext is ignored in both directions. It has no getter or setter, so it
            // is never written, and a matching key in the input is skipped on read. It stays in
            // the table so the member is known and skipped rather than handled by the default
            // rules. Giving it accessors alone would change nothing while the ignore condition is
            // Always.
            var propInfo2 = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ExpressionContext",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            // This entry has no accessors, so it must keep the Always ignore condition. With any
            // other condition the serializer would need a getter to write it and a setter to read
            // it.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, propInfo2);

            // Enums written with no converter here use the options' handling. By default each is
            // stored as its underlying number, so reordering or renumbering enum members changes
            // what old JSON means.
            var propInfo3 = new JsonPropertyInfoValues<global::ZallaRen.Common.Enums.ChartScaleMode>
            {
                // The attribute provider finds the property by reflection using its name and exact
                // type. Renaming the property or changing its type without updating that string
                // and type makes the lookup return null, and the property's attributes are then
                // not seen.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ScaleMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ScaleMode = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ScaleMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("ScaleMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Common.Enums.ChartScaleMode),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Reading an enum number does not check that the number names a member. A stored
            // ScaleMode of 99 is assigned as is under the default handling, so code reading
            // ScaleMode may meet undefined values.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.ChartScaleMode>(options, propInfo3);

            // ShowScaleInTitle accepts only the JSON literals true and false. Number handling does
            // not apply to bool, so a stored 1 or "true" makes the read throw JsonException.
            var propInfo4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ShowScaleInTitle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ShowScaleInTitle = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ShowScaleInTitle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("ShowScaleInTitle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The entry is built against the options passed in and tied to them. The array
            // therefore cannot be reused for a type info that belongs to another options instance.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo4);

            // ShowScaleOnLabels sits next to ShowScaleInTitle but is stored independently. The
            // table links them in no way, so either may be true without the other.
            var propInfo5 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ShowScaleOnLabels,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ShowScaleOnLabels = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ShowScaleOnLabels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("ShowScaleOnLabels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Key matching on read is case sensitive under default options. A key spelled
            // showScaleOnLabels fills this member only if the options turn on
            // PropertyNameCaseInsensitive, or set a naming policy that produces that spelling.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo5);

            // TitleMode is an enum and follows the same rule as ScaleMode. Its stored number must
            // keep meaning the same member across changes to the enum.
            var propInfo6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>
            {
                // IsProperty and IsPublic mark a public property rather than a field. The lambdas
                // below call it directly, and reflection runs only inside
                // AttributeProviderFactory.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).TitleMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).TitleMode = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "TitleMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("TitleMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // If the options register a string enum converter, a stored TitleMode name that
            // matches no member makes the read throw JsonException. The member is not left at a
            // default in that case.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(options, propInfo6);

            // LabelPrefix, LabelSuffix and the two formatted label strings are four separate keys.
            // On read, each is assigned whatever the JSON holds under its own key, with no link to
            // the others.
            var propInfo7 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).LabelPrefix,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).LabelPrefix = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "LabelPrefix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("LabelPrefix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // LabelPrefix follows the same non-null rule as CustomTitle. The same rule is applied
            // below to LabelSuffix, both formatted label strings, the grid line objects, AxisTitle
            // and Grading.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo7);
            {
                // Without these two lines a null prefix would be accepted even under enforced
                // nullable annotations.
                properties[7].IsGetNullable = false;
                // This flag rejects only an explicit null. An empty string is a valid non-null
                // value and is assigned normally.
                properties[7].IsSetNullable = false;
            }

            // When LabelSuffix rejects a null, JsonException ends the whole read, not just this
            // member. The caller then gets no partly filled object back.
            var propInfo8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).LabelSuffix,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).LabelSuffix = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "LabelSuffix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("LabelSuffix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // This call names the type argument explicitly. The CustomTitle call above infers it
            // from propInfo0, and both forms build the same kind of entry.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo8);
            {
                // The get flag applies when writing. With nullable annotations enforced, a null
                // LabelSuffix makes serialization throw instead of writing a JSON null.
                properties[8].IsGetNullable = false;
                // The set flag applies only when the input holds an explicit null under the
                // LabelSuffix key.
                properties[8].IsSetNullable = false;
            }

            // FormattedLabelPrefix has a public setter, so a stored value is assigned on read like
            // any other setting. Nothing in this table recomputes it from LabelPrefix.
            var propInfo9 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).FormattedLabelPrefix,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).FormattedLabelPrefix = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FormattedLabelPrefix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("FormattedLabelPrefix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // These flags, like the other pairs, are set before the array is returned. They are
            // therefore in place before the serializer first uses the entry.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo9);
            {
                // Writing a null FormattedLabelPrefix throws when nullable annotations are
                // enforced.
                properties[9].IsGetNullable = false;
                // Reading a JSON null for FormattedLabelPrefix throws under the same setting.
                properties[9].IsSetNullable = false;
            }

            // FormattedLabelSuffix is stored and read back from its own key, in the same way as
            // FormattedLabelPrefix.
            var propInfo10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).FormattedLabelSuffix,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).FormattedLabelSuffix = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FormattedLabelSuffix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("FormattedLabelSuffix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // This is the last of the four label strings. Its key is written after
            // FormattedLabelPrefix and before TickMarkColor.
            properties[10] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo10);
            {
                // Writing a null FormattedLabelSuffix throws when nullable annotations are
                // enforced.
                properties[10].IsGetNullable = false;
                // A JSON null for FormattedLabelSuffix fails on read under the same setting.
                properties[10].IsSetNullable = false;
            }

            // Color has no converter here. It is written with the converter registered in the
            // options for Color if there is one, otherwise as an object of its public properties.
            // Changing that registration changes the stored format of TickMarkColor and TextColor.
            var propInfo11 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                // With Converter null, the entry takes whatever converter the options resolve for
                // Color. A converter set here would apply to TickMarkColor alone.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).TickMarkColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).TickMarkColor = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "TickMarkColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("TickMarkColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.Color),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Color is a struct, so no nullability flags are set. A JSON null for TickMarkColor
            // fails on read unless the resolved Color converter accepts null.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, propInfo11);

            // A double with no number handling set follows the options. NaN or infinity cannot be
            // written unless the options allow named floating point literals, and a quoted number
            // is not accepted on read unless they allow reading from strings.
            var propInfo12 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).DisplayRangeStart,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).DisplayRangeStart = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "DisplayRangeStart",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("DisplayRangeStart", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A whole JSON number such as 5 is accepted for this double and stored as 5.0. On
            // output the shortest form that reads back to the same double is written, so 5.0 comes
            // out as 5.
            properties[12] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo12);

            // DisplayRangeEnd is assigned on its own. Nothing here checks it against
            // DisplayRangeStart, so whatever pair the JSON holds is set as is.
            var propInfo13 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).DisplayRangeEnd,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).DisplayRangeEnd = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "DisplayRangeEnd",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("DisplayRangeEnd", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // For example, a stored start of 10 and end of 0 are assigned as 10 and 0. This table
            // neither swaps nor clamps them.
            properties[13] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo13);

            // StepLength follows the same number rules as the display range values.
            var propInfo14 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).StepLength,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).StepLength = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "StepLength",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("StepLength", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A stored StepLength of 0 or below reaches the setter unchanged. This table adds no
            // range check.
            properties[14] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo14);

            // Decimals is an int. A JSON number with a fraction or outside the int range fails on
            // read.
            var propInfo15 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).Decimals,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).Decimals = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "Decimals",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("Decimals", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A stored 2 reads as 2. A value of 2.5 or 3000000000 makes the read throw
            // JsonException before the setter runs, and the whole read stops.
            properties[15] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo15);

            // IsReversed is the first of three reversal keys: this bool, the IsReversed2 enum and
            // ActualIsReversed.
            var propInfo16 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).IsReversed,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).IsReversed = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "IsReversed",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("IsReversed", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // On read, setters run in the order the keys appear in the input. For JSON written
            // through this table that is the array order, so IsReversed is assigned before
            // IsReversed2 and ActualIsReversed.
            properties[16] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo16);

            // The member is called IsReversed2 and its type is the enum IsReversed. It is stored
            // next to the bool IsReversed and ActualIsReversed as a separate key. Reading does not
            // tie these three together; each gets the value from its own key.
            var propInfo17 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>
            {
                // The attribute lookup below asks for a property named IsReversed2 whose type is
                // the enum IsReversed. It therefore finds this member and not the bool property
                // IsReversed.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).IsReversed2,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).IsReversed2 = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "IsReversed2",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("IsReversed2", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.IsReversed),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // IsReversed2 goes through the options' enum handling, like ScaleMode. By default its
            // number is stored.
            properties[17] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options, propInfo17);

            // ActualIsReversed has a setter, so a stored value is assigned on read like any other
            // member. The order of entries decides which of the three reversal members is assigned
            // last.
            var propInfo18 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ActualIsReversed,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ActualIsReversed = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ActualIsReversed",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("ActualIsReversed", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The stored value is taken as given. The table does not check it against IsReversed
            // or IsReversed2, so JSON with IsReversed false and ActualIsReversed true is assigned
            // exactly that way.
            properties[18] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo18);

            // GridLines is declared as MajorGridLinesProperties, so its keys come from the
            // contract the options resolve for that type. A derived instance held in GridLines is
            // written with that base contract, unless polymorphism is configured for the type.
            var propInfo19 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>
            {
                // Only the entry's declared type decides which nested contract is used. The
                // runtime type of the stored object does not change it.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).GridLines,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).GridLines = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "GridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("GridLines", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // GridLines is a nested object and is serialized through its own type info. Marking it
            // non-nullable means a JSON null for it is rejected when nullable annotations are
            // enforced, and the existing object is not replaced by null.
            properties[19] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties>(options, propInfo19);
            {
                // With annotations enforced, serialization throws when GridLines is null.
                properties[19].IsGetNullable = false;
                // A JSON object for GridLines creates a new MajorGridLinesProperties and assigns
                // it through the setter. Under the default replace handling, that replaces the
                // existing instance rather than filling it.
                properties[19].IsSetNullable = false;
            }

            // MinorGridLinesProperties has its own contract. A change to that contract changes
            // only the content of the MinorGridLines key.
            var propInfo20 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>
            {
                // The getter and setter read and assign the whole nested object. They never touch
                // its individual members.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).MinorGridLines,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).MinorGridLines = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "MinorGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("MinorGridLines", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // MinorGridLines follows the same rule as GridLines. Major and minor grid lines are
            // separate types, so each is resolved on its own.
            properties[20] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties>(options, propInfo20);
            {
                // Writing a null MinorGridLines throws when annotations are enforced.
                properties[20].IsGetNullable = false;
                // On read, a JSON object for MinorGridLines likewise creates a new instance and
                // replaces the current one.
                properties[20].IsSetNullable = false;
            }

            // ShowMinorTickMarks is stored independently of MinorTickMarkDivisions. The division
            // count is written and read whether or not this flag is true.
            var propInfo21 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ShowMinorTickMarks,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ShowMinorTickMarks = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ShowMinorTickMarks",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("ShowMinorTickMarks", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Like every bool here, this key takes only true or false on read.
            properties[21] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo21);

            // MinorTickMarkDivisions is an int with the same read rules as Decimals. A zero or
            // negative value is assigned as is.
            var propInfo22 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).MinorTickMarkDivisions,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).MinorTickMarkDivisions = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "MinorTickMarkDivisions",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("MinorTickMarkDivisions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // For example, a stored 4 is assigned as 4. A fractional or out-of-range number throws
            // JsonException before the setter runs.
            properties[22] = JsonMetadataServices.CreatePropertyInfo<int>(options, propInfo22);

            // UseLogarithmicScale is restored from JSON, while CanUseLogarithmicScale below is
            // only written. A stored true here is therefore assigned even when the object's getter
            // for CanUseLogarithmicScale returns false.
            var propInfo23 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).UseLogarithmicScale,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).UseLogarithmicScale = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "UseLogarithmicScale",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("UseLogarithmicScale", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // This is the last ValueAxisProperties bool before the logarithmic step and the nested
            // title.
            properties[23] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo23);

            // LogarithmicScaleStep is stored whether or not UseLogarithmicScale is on.
            var propInfo24 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).LogarithmicScaleStep,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).LogarithmicScaleStep = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "LogarithmicScaleStep",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("LogarithmicScaleStep", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A stored step of 0 or below is assigned as is. NaN reaches it on read only if the
            // options allow named floating point literals.
            properties[24] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo24);

            // AxisTitle is a nested AxisTitleProperties object. Its keys are written inside an
            // object under the AxisTitle key, using that type's own contract.
            var propInfo25 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties>
            {
                // The lambdas cast to ValueAxisProperties because AxisTitle is declared there, as
                // the DeclaringType shows.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).AxisTitle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).AxisTitle = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "AxisTitle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("AxisTitle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // AxisTitle is a nested object with the same non-null rule as the grid line objects.
            properties[25] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties>(options, propInfo25);
            {
                // Writing a null AxisTitle throws when annotations are enforced.
                properties[25].IsGetNullable = false;
                // A JSON object for AxisTitle builds a new AxisTitleProperties and replaces the
                // current one under the default replace handling.
                properties[25].IsSetNullable = false;
            }

            // Grading is a single string stored under its own key. Reading it does not change
            // ActualGradings.
            var propInfo26 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).Grading,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).Grading = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "Grading",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("Grading", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Grading here is a string. Do not confuse it with ActualGradings below, which is a
            // list of the Grading enum.
            properties[26] = JsonMetadataServices.CreatePropertyInfo<string>(options, propInfo26);
            {
                // Writing a null Grading throws when annotations are enforced.
                properties[26].IsGetNullable = false;
                // Reading a JSON null for Grading throws under the same setting. An empty string
                // is accepted.
                properties[26].IsSetNullable = false;
            }

            // IReadOnlyList cannot be created directly, so on read the serializer builds a
            // concrete list and assigns it through the setter. A JSON null is stored as null,
            // because this entry carries no nullability flags. An empty JSON array gives an empty
            // list.
            var propInfo27 = new JsonPropertyInfoValues<global::System.Collections.Generic.IReadOnlyList<global::ZallaRen.Common.Enums.Grading>>
            {
                // On write, the serializer enumerates whatever list object the getter returns,
                // whatever its concrete type. On read it supplies a list of its own choosing, so
                // the concrete type after a round trip may differ.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ActualGradings,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).ActualGradings = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ActualGradings",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("ActualGradings", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.IReadOnlyList<global::ZallaRen.Common.Enums.Grading>),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Each element is serialized with whatever handling the options give the Grading enum.
            // By default that is its numeric value, unless a string enum converter is registered.
            properties[27] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IReadOnlyList<global::ZallaRen.Common.Enums.Grading>>(options, propInfo27);

            // CanUseLogarithmicScale has a getter but no setter, so it is written out but never
            // read back. On load the value comes from whatever the object computes, not from the
            // stored JSON. Changing the stored JSON has no effect on it.
            var propInfo28 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)obj).CanUseLogarithmicScale,
                Setter = null,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "CanUseLogarithmicScale",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetProperty("CanUseLogarithmicScale", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A stored CanUseLogarithmicScale key is skipped on read without error. The member
            // exists in the table but has no setter, and unmapped member handling applies only to
            // keys with no entry at all.
            properties[28] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo28);

            // From here to index 32 the members are declared on AxisProperties. Their getters and
            // setters cast to that type, so they work for any subclass, this one included. A
            // member with the same name declared again on ValueAxisProperties would need its own
            // entry.
            var propInfo29 = new JsonPropertyInfoValues<global::ZallaRen.Common.Enums.AxisTickMode>
            {
                // The cast to AxisProperties means this getter works for any object derived from
                // AxisProperties. Its correctness does not depend on the concrete axis type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).TickMode,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).TickMode = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "TickMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties).GetProperty("TickMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.Common.Enums.AxisTickMode),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // TickMode is an AxisTickMode enum stored through the options' enum handling, so its
            // numeric values must stay stable.
            properties[29] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Enums.AxisTickMode>(options, propInfo29);

            // ShowLabels, like the other bools, is stored and read independently of every other
            // key.
            var propInfo30 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).ShowLabels,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).ShowLabels = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "ShowLabels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties).GetProperty("ShowLabels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // This is the second AxisProperties entry. Its key follows TickMode in the output.
            properties[30] = JsonMetadataServices.CreatePropertyInfo<bool>(options, propInfo30);

            // Spacing is a double with the same number rules as the display range. A whole number
            // reads fine, and a quoted one needs the options' permission.
            var propInfo31 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).Spacing,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).Spacing = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "Spacing",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties).GetProperty("Spacing", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A negative or zero Spacing is assigned as is. This table checks no range.
            properties[31] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo31);

            // Distance is the last AxisProperties member. It follows the same double rules as
            // Spacing.
            var propInfo32 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).Distance,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties)obj).Distance = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "Distance",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisProperties).GetProperty("Distance", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 32 closes the AxisProperties group. Index 33 starts the FontPropertiesBase
            // members.
            properties[32] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo32);

            // From here to the end the members come from FontPropertiesBase, so the font keys
            // appear after the axis keys in the output. FontStyle, FontWeight and FontStretch are
            // WPF structs with no converter here, so their format depends on what the options
            // register for them.
            var propInfo33 = new JsonPropertyInfoValues<global::System.Windows.FontStyle>
            {
                // FontStyle is declared on FontPropertiesBase, so the getter and setter cast to
                // that type. They work for any object derived from it.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStyle = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FontStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.FontStyle),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // FontStyle is a struct, so no nullability flags apply. A JSON null fails on read
            // unless the resolved converter accepts null.
            properties[33] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStyle>(options, propInfo33);

            // FontWeight is another WPF struct. Its stored form comes entirely from the options.
            var propInfo34 = new JsonPropertyInfoValues<global::System.Windows.FontWeight>
            {
                // The cast to FontPropertiesBase here works only if the object passed in derives
                // from that type. Otherwise it throws InvalidCastException.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontWeight = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FontWeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.FontWeight),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A JSON null for FontWeight fails in the same way as for FontStyle.
            properties[34] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontWeight>(options, propInfo34);

            // FontStretch follows FontWeight in the output and uses the same struct rules.
            var propInfo35 = new JsonPropertyInfoValues<global::System.Windows.FontStretch>
            {
                // The attribute lookup asks for the exact type FontStretch. A property of another
                // type with this name would not be found.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontStretch = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FontStretch",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.FontStretch),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // A JSON null for FontStretch fails on read unless the resolved converter accepts it.
            properties[35] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStretch>(options, propInfo35);

            // FontFamily is a reference type with no nullability flags, so a null family passes
            // through in both directions.
            var propInfo36 = new JsonPropertyInfoValues<global::System.Windows.Media.FontFamily>
            {
                // FontFamily is a reference type. Without a converter for it, its form in JSON
                // depends on what the options resolve for that type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontFamily = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FontFamily",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.FontFamily),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // No nullability flags follow, so this entry accepts and writes null freely.
            properties[36] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.FontFamily>(options, propInfo36);

            // FontSize is a plain double. Its unit is given by SelectedFontUnit, which is stored
            // separately, so the two must be read together.
            var propInfo37 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).FontSize = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "FontSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // For example, FontSize 12 stored with one SelectedFontUnit and FontSize 12 stored
            // with another are the same number in JSON. Only the unit key tells them apart.
            properties[37] = JsonMetadataServices.CreatePropertyInfo<double>(options, propInfo37);

            // SelectedFontUnit is an enum stored by the options' enum handling. Its numeric values
            // must stay stable for FontSize to keep meaning the same size.
            var propInfo38 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>
            {
                // FontUnit is stored by the options' enum handling, by default as its number.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).SelectedFontUnit = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "SelectedFontUnit",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // The unit key is written after FontSize. On read, the two setters run in the order
            // their keys appear in the input.
            properties[38] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, propInfo38);

            // TextColor uses the same resolved Color handling as TickMarkColor. Both keys
            // therefore share one stored format.
            var propInfo39 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
            {
                // TextColor is declared on FontPropertiesBase, so this entry serves any object
                // derived from that type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase)obj).TextColor = value!,
                IgnoreCondition = (JsonIgnoreCondition?)null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = (JsonNumberHandling?)null,
                PropertyName = "TextColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Windows.Media.Color),  global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // TextColor fills slot 39, the last index of the 40-slot array set at the top.
            properties[39] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, propInfo39);

            // The array is returned as is, so any slot still null here would make type info
            // creation fail for ValueAxisProperties.
            return properties;
        }
    }
}
