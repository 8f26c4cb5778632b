/*
 * Supplies the property list that System.Text.Json uses to read and write TimeChartGraphProperties
 * through the partial ReadOnlyCalculationResultContext. The static method builds one
 * JsonPropertyInfoValues<T> per member, each with static getter and setter lambdas that cast the
 * boxed instance. It hands each of these to JsonMetadataServices.CreatePropertyInfo together with
 * the caller's options and stores the result in a fixed array slot. A few slots are then marked as
 * having a non-nullable getter or setter, which can only be done once the JsonPropertyInfo exists.
 * The method keeps no state: every call builds a fresh array from the options it is given, which
 * matches the PropertyMetadataInitializer delegate shape used elsewhere in this context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // The options here apply to every type in this context: property names match in any case on
    // read, numbers are written as JSON strings (for example an int 5 is written as "5"), and an
    // object-typed property that already holds an instance is replaced by a new one on read, not
    // filled in place.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        // Builds the JSON metadata for TimeChartGraphProperties: one JsonPropertyInfo per
        // serialized property, 59 in all, including the AnalysisChannelId inherited from
        // ChannelPropertiesBase. The slot order sets the order in which properties are written.
        private static JsonPropertyInfo[] TimeChartGraphPropertiesPropInit(JsonSerializerOptions options)
        {
            // The array length must match the number of slots filled below; adding a property
            // without growing it throws IndexOutOfRangeException, and growing it without filling
            // the new slot leaves a null entry.
            var properties = new JsonPropertyInfo[59];

            // LegendText has a getter but no setter, so it is written out but any value in the
            // JSON is not assigned on read.
            var info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).LegendText,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LegendText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("LegendText", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // CreatePropertyInfo combines the static values above with the options passed in, so
            // per-options settings such as the naming policy apply to this property as well.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks the getter as non-nullable so that, under nullable-annotation checking,
            // writing a null LegendText is treated as an error.
            properties[0].IsGetNullable = false;

            // GlobalSeriesIndex has neither a getter nor a setter, so it is never written or read.
            // WhenWritingNull is stated but has no effect while there is no getter.
            var info1 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "GlobalSeriesIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("GlobalSeriesIndex", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int?), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // The slot is kept even though the property takes no part in reading or writing, so
            // the later indexes do not shift.
            properties[1] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info1);

            // IsAutomatic, HasInputError and HasChartError below are plain read/write flags; a
            // flag missing from the JSON keeps the value the object had when it was created.
            var info2 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).IsAutomatic,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).IsAutomatic = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsAutomatic",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("IsAutomatic", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 2 stores IsAutomatic. The getter and setter are static lambdas, so they capture
            // nothing and one delegate pair serves every instance. Each lambda casts the incoming
            // object, so handing it any other type throws InvalidCastException.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);

            // Because JsonPropertyName is null, the JSON key for HasInputError comes from
            // PropertyName after any naming policy in the options. Under a camel-case policy, for
            // example, HasInputError is written as hasInputError.
            var info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).HasInputError,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).HasInputError = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "HasInputError",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("HasInputError", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 3 comes right after IsAutomatic, so on write HasInputError is the second of the
            // three flags. On read the key order in the JSON does not matter, because properties
            // are matched by name and not by position.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            // HasChartError is independent of HasInputError. Nothing in this metadata keeps the
            // two flags consistent, so any combination of true and false round-trips unchanged.
            var info4 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).HasChartError,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).HasChartError = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "HasChartError",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("HasChartError", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Because of WriteAsString, none of these bool values is affected; only numeric
            // properties such as DataRangeStart are written as strings.
            properties[4] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            // Description's AttributeProviderFactory looks the property up by name, with public
            // and non-public instance binding and a string return type. If that name or type stops
            // matching the class, GetProperty returns null and no attributes are found for the
            // property. The factory is a delegate, so the lookup runs only when it is called, not
            // while this array is built.
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).Description,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).Description = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Description",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("Description", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Description is declared non-nullable for both get and set, so with
            // nullable-annotation checking on, a JSON null for Description is rejected on read and
            // a null value is rejected on write.
            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            // These flags belong to the created JsonPropertyInfo, not to JsonPropertyInfoValues,
            // so they can only be set after CreatePropertyInfo returns. They must also be set
            // before the type metadata is first used, because the library makes it read-only at
            // that point.
            properties[5].IsGetNullable = false;
            // IsSetNullable is the read-side counterpart. It decides whether a JSON null may be
            // passed to the Description setter when the options enforce nullable annotations.
            properties[5].IsSetNullable = false;

            // DescriptionSuffix gets the same kind of getter, setter and name lookup as
            // Description. The only difference is that its slot is stored with no nullability
            // adjustment afterwards.
            var info6 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DescriptionSuffix,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DescriptionSuffix = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DescriptionSuffix",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DescriptionSuffix", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // DescriptionSuffix has no such marking, so null is accepted in both directions.
            properties[6] = JsonMetadataServices.CreatePropertyInfo<string>(options, info6);

            // ExpressionContext is typed as object, has no accessors and returns no attribute
            // provider, so no reflection lookup of the property is made and the value is neither
            // written nor read.
            var info7 = new JsonPropertyInfoValues<object?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ExpressionContext",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => null,
            };
            // The object-typed slot still holds index 7 so the numbering of the later slots stays
            // fixed.
            properties[7] = JsonMetadataServices.CreatePropertyInfo<object?>(options, info7);

            // HasForecast is a plain flag, and nothing in this method makes the Forecast styling
            // entries below depend on it. Those entries are written and read whatever HasForecast
            // holds.
            var info8 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).HasForecast,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).HasForecast = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "HasForecast",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("HasForecast", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // DataRangeStart, DataRangeEnd, ActualDisplayRangeStart and ActualDisplayRangeEnd
            // below are int and, under WriteAsString, are written as quoted numbers (for example
            // 12 becomes "12"). Nothing here checks that a start is not after its end.
            properties[8] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

            // DataRangeStart is an int. A JSON number that does not fit in Int32, such as
            // 3000000000, cannot be read into it, and deserialization fails with a JsonException.
            var info9 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DataRangeStart,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DataRangeStart = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DataRangeStart",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DataRangeStart", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Reading accepts either a quoted or a plain number here only if the active options
            // allow reading from strings; WriteAsString on its own governs writing.
            properties[9] = JsonMetadataServices.CreatePropertyInfo<int>(options, info9);

            // DataRangeEnd is stored independently of DataRangeStart. Since slot 10 follows slot
            // 9, a written object lists the start key before the end key.
            var info10 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DataRangeEnd,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DataRangeEnd = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DataRangeEnd",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DataRangeEnd", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 10 holds DataRangeEnd. The four int range properties occupy slots 9 to 12 in a
            // row.
            properties[10] = JsonMetadataServices.CreatePropertyInfo<int>(options, info10);

            // ActualDisplayRangeStart belongs to a second int range, separate from the DataRange
            // pair. Each slot has its own setter, so reading one pair never changes the other.
            var info11 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ActualDisplayRangeStart,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ActualDisplayRangeStart = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ActualDisplayRangeStart",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ActualDisplayRangeStart", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 11 holds ActualDisplayRangeStart. Every index must be used once: if two entries
            // shared a slot, the first would be overwritten and that property would never be
            // serialized.
            properties[11] = JsonMetadataServices.CreatePropertyInfo<int>(options, info11);

            // ActualDisplayRangeEnd completes the second int pair. Like every member of this type
            // except the final one, its getter and setter cast to TimeChartGraphProperties.
            var info12 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ActualDisplayRangeEnd,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ActualDisplayRangeEnd = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ActualDisplayRangeEnd",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ActualDisplayRangeEnd", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 12 ends the int ranges; the next slot switches to a SeriesCalendar value.
            properties[12] = JsonMetadataServices.CreatePropertyInfo<int>(options, info12);

            // DisplayRangeCalendar is a reference type with no converter given here, so its shape
            // comes from whatever metadata or converter the options resolve for SeriesCalendar.
            var info13 = new JsonPropertyInfoValues<Common.Entities.SeriesCalendar>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DisplayRangeCalendar,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DisplayRangeCalendar = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DisplayRangeCalendar",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DisplayRangeCalendar", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(Common.Entities.SeriesCalendar), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // No IsGetNullable or IsSetNullable adjustment follows this slot. Enforced nullable
            // annotations therefore do not reject a null DisplayRangeCalendar, as they do for the
            // PointInTime bounds further down.
            properties[13] = JsonMetadataServices.CreatePropertyInfo<Common.Entities.SeriesCalendar>(options, info13);

            // The GraphStyleSource property has the same name as its type. The reflection lookup
            // passes typeof(GraphStyleSource) as the expected return type, so the property name
            // and its type must both still match for the attribute provider to be found.
            var info14 = new JsonPropertyInfoValues<GraphStyleSource>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).GraphStyleSource,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).GraphStyleSource = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "GraphStyleSource",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("GraphStyleSource", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(GraphStyleSource), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 14 holds GraphStyleSource. Because Converter is null, its JSON form is whatever
            // the options resolve for that type.
            properties[14] = JsonMetadataServices.CreatePropertyInfo<GraphStyleSource>(options, info14);

            // BubbleSize and RelativeValue are doubles and are written as quoted numbers.
            // WriteAsString does not by itself permit NaN or Infinity, so writing such a value
            // throws unless the options also allow named floating-point literals.
            var info15 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).BubbleSize,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).BubbleSize = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BubbleSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("BubbleSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 15 holds BubbleSize. As a double it reads fractional JSON numbers such as 2.5
            // unchanged, and an integer such as 3 is read as 3.0.
            properties[15] = JsonMetadataServices.CreatePropertyInfo<double>(options, info15);

            // RelativeValue is a double with no range applied here, so negative values and values
            // above 1 are read and written as given. IgnoreCondition is left at its default of
            // null, so the options' DefaultIgnoreCondition decides whether the value is skipped.
            var info16 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).RelativeValue,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).RelativeValue = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RelativeValue",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("RelativeValue", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 16 holds RelativeValue, the last numeric entry before the PointInTime bounds.
            properties[16] = JsonMetadataServices.CreatePropertyInfo<double>(options, info16);

            // DisplayRangeStart and DisplayRangeEnd use PointInTime, distinct from the int-based
            // DataRange and ActualDisplayRange pairs above.
            var info17 = new JsonPropertyInfoValues<Common.Entities.PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DisplayRangeStart,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DisplayRangeStart = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DisplayRangeStart",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DisplayRangeStart", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(Common.Entities.PointInTime), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Both PointInTime bounds are declared non-nullable for get and set; under
            // nullable-annotation checking, a JSON null for either is rejected.
            properties[17] = JsonMetadataServices.CreatePropertyInfo<Common.Entities.PointInTime>(options, info17);
            // Both nullability flags are set on DisplayRangeStart straight after it is created and
            // before DisplayRangeEnd is built. Keeping each adjustment beside its own slot index
            // makes it harder to mark the wrong entry.
            properties[17].IsGetNullable = false;
            // With IsSetNullable false and nullable enforcement on in the options, a JSON null for
            // DisplayRangeStart fails the read instead of reaching the setter.
            properties[17].IsSetNullable = false;

            // DisplayRangeEnd uses the same PointInTime type and the same cast pattern as
            // DisplayRangeStart. Nothing here compares the two, so an end earlier than the start
            // round-trips unchanged.
            var info18 = new JsonPropertyInfoValues<Common.Entities.PointInTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DisplayRangeEnd,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DisplayRangeEnd = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DisplayRangeEnd",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DisplayRangeEnd", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(Common.Entities.PointInTime), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 18 holds DisplayRangeEnd. The flag lines below refer to index 18 explicitly, so
            // moving this entry without updating them would change the wrong property.
            properties[18] = JsonMetadataServices.CreatePropertyInfo<Common.Entities.PointInTime>(options, info18);
            // Writing a null DisplayRangeEnd is rejected when the options enforce nullable
            // annotations.
            properties[18].IsGetNullable = false;
            // Reading a JSON null into DisplayRangeEnd is rejected under the same enforcement.
            properties[18].IsSetNullable = false;

            // ShowDirection is typed as LineEndStyle, not bool; without a converter an enum is
            // read and written as its number.
            var info19 = new JsonPropertyInfoValues<LineEndStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ShowDirection,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ShowDirection = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ShowDirection",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ShowDirection", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(LineEndStyle), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 19 holds ShowDirection. When the enum is handled as a number, any integer is
            // accepted on read, even one that matches no named LineEndStyle member, because
            // numeric enum values are not checked against the defined names.
            properties[19] = JsonMetadataServices.CreatePropertyInfo<LineEndStyle>(options, info19);

            // Color has no getter or setter, so it is never written or read; the colour actually
            // kept in JSON goes through UpColor, DownColor, BorderColor and the marker and
            // forecast colours. WhenWritingNull has no effect on a struct type.
            var info20 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Color",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("Color", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // The slot keeps index 20 for Color even though the property carries no data.
            properties[20] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info20);

            // GradientColor is declared non-nullable in both directions, so a null from JSON is
            // rejected under nullable-annotation checking.
            var info21 = new JsonPropertyInfoValues<GradientColor>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).GradientColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).GradientColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "GradientColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("GradientColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(GradientColor), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 21 holds GradientColor. It is the first styling member here to be marked
            // non-nullable; the System.Windows.Media.Color members around it are structs, so they
            // need no such marking.
            properties[21] = JsonMetadataServices.CreatePropertyInfo<GradientColor>(options, info21);
            // On write, a null GradientColor is rejected when nullable annotations are enforced.
            properties[21].IsGetNullable = false;
            // On read, a JSON null for GradientColor is rejected under the same enforcement.
            properties[21].IsSetNullable = false;

            // System.Windows.Media.Color is a WPF struct; no converter is given here, so how it
            // appears in JSON depends on what the options resolve for that type.
            var info22 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).UpColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).UpColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UpColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("UpColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 22 holds UpColor. As a System.Windows.Media.Color struct it always has a value
            // to write, so no nullability flag is set for it.
            properties[22] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info22);

            // DownColor is handled exactly like UpColor. The two are separate slots, so one can
            // appear in the JSON while the other keeps its current value.
            var info23 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).DownColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).DownColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DownColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("DownColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 23 holds DownColor. A setter runs only for keys that are present in the JSON,
            // so a missing DownColor key leaves the value the object had after construction.
            properties[23] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info23);

            // BorderColor completes the three colours of the main group, just before the two
            // widths.
            var info24 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).BorderColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).BorderColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BorderColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("BorderColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 24 holds BorderColor. Its lookup uses the same binding flags as every other
            // slot, so the reflection call finds the property whether it is public or non-public.
            properties[24] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info24);

            // LineWidth and BorderWidth are doubles written as quoted numbers, for example 1.5
            // becomes "1.5".
            var info25 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).LineWidth,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).LineWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LineWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("LineWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 25 holds LineWidth. No minimum is enforced, so a zero or negative width is
            // written and read back unchanged.
            properties[25] = JsonMetadataServices.CreatePropertyInfo<double>(options, info25);

            // BorderWidth is independent of LineWidth and is likewise not checked.
            var info26 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).BorderWidth,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).BorderWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BorderWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("BorderWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 26 holds BorderWidth, the last width entry before the LineDashStyle and
            // MarkerStyle enums.
            properties[26] = JsonMetadataServices.CreatePropertyInfo<double>(options, info26);

            // LineDashStyle and MarkerStyle are enums and are stored as numbers unless a converter
            // is registered for them in the options.
            var info27 = new JsonPropertyInfoValues<LineDashStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).LineDashStyle,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).LineDashStyle = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LineDashStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("LineDashStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(LineDashStyle), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 27 holds LineDashStyle. Its Converter is null, so whether it is written as a
            // number or as a name depends only on what the options register for LineDashStyle.
            properties[27] = JsonMetadataServices.CreatePropertyInfo<LineDashStyle>(options, info27);

            // MarkerStyle begins the marker members, which run in the order style, colour, size.
            // ForecastMarkerStyle, ForecastMarkerColor and ForecastMarkerSize repeat that order
            // later.
            var info28 = new JsonPropertyInfoValues<MarkerStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).MarkerStyle,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).MarkerStyle = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MarkerStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("MarkerStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(MarkerStyle), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 28 holds MarkerStyle. Its NumberHandling is left at null, so it takes whatever
            // number handling the options set.
            properties[28] = JsonMetadataServices.CreatePropertyInfo<MarkerStyle>(options, info28);

            // MarkerColor is a Color struct like UpColor, DownColor and BorderColor, and it gets
            // no nullability adjustment.
            var info29 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).MarkerColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).MarkerColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MarkerColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("MarkerColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 29 holds MarkerColor. IsExtensionData is false here and in every other slot, so
            // no property collects unknown JSON keys; what happens to them is left to the options.
            properties[29] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info29);

            var info30 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).MarkerSize,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).MarkerSize = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MarkerSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("MarkerSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 30 holds MarkerSize and closes the main styling group. Slots 31 to 41 hold the
            // Forecast group that follows it.
            properties[30] = JsonMetadataServices.CreatePropertyInfo<double>(options, info30);

            // The Forecast properties from here to ForecastMarkerSize mirror the main styling
            // group above one for one: colour, gradient, up/down, border, widths, dash, marker. A
            // property added to one group usually needs a matching entry in the other.
            var info31 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Color in slot 20 has no accessors, but ForecastColor has both a getter and a setter,
            // so it is actually written and read. This is the one place where the Forecast group
            // differs from the main group.
            properties[31] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info31);

            // ForecastGradientColor follows the same rule as GradientColor: it is non-nullable
            // both ways.
            var info32 = new JsonPropertyInfoValues<GradientColor>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastGradientColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastGradientColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastGradientColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastGradientColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(GradientColor), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 32 holds ForecastGradientColor, and the two flag lines below refer to this same
            // index.
            properties[32] = JsonMetadataServices.CreatePropertyInfo<GradientColor>(options, info32);
            // Writing a null ForecastGradientColor is rejected under enforced nullable
            // annotations, the same as GradientColor in slot 21.
            properties[32].IsGetNullable = false;
            // Reading a JSON null into ForecastGradientColor is rejected under the same
            // enforcement.
            properties[32].IsSetNullable = false;

            // ForecastUpColor mirrors UpColor. Its getter and setter reach a different property,
            // so the main colour and the forecast colour can hold different values.
            var info33 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastUpColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastUpColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastUpColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastUpColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 33 holds ForecastUpColor. The slots from here to 35 keep the same up, down and
            // border order as slots 22 to 24.
            properties[33] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info33);

            // ForecastDownColor mirrors DownColor, with its own getter and setter.
            var info34 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastDownColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastDownColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastDownColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastDownColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 34 holds ForecastDownColor. Like every slot except the last, its DeclaringType
            // is TimeChartGraphProperties.
            properties[34] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info34);

            // ForecastBorderColor mirrors BorderColor and completes the forecast colours.
            var info35 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastBorderColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastBorderColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastBorderColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastBorderColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 35 holds ForecastBorderColor, just before the two forecast widths.
            properties[35] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info35);

            // ForecastLineWidth mirrors LineWidth. No range is applied, so zero or negative values
            // round-trip unchanged.
            var info36 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastLineWidth,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastLineWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastLineWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastLineWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 36 holds ForecastLineWidth. Its IgnoreCondition is null, so the options'
            // DefaultIgnoreCondition decides whether a default value of 0 is skipped on write.
            properties[36] = JsonMetadataServices.CreatePropertyInfo<double>(options, info36);

            // ForecastBorderWidth mirrors BorderWidth and has no range check.
            var info37 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastBorderWidth,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastBorderWidth = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastBorderWidth",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastBorderWidth", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 37 holds ForecastBorderWidth.
            properties[37] = JsonMetadataServices.CreatePropertyInfo<double>(options, info37);

            // ForecastLineDashStyle uses the same LineDashStyle enum as slot 27, so both use the
            // single converter the options resolve for that enum.
            var info38 = new JsonPropertyInfoValues<LineDashStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastLineDashStyle,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastLineDashStyle = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastLineDashStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastLineDashStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(LineDashStyle), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 38 holds ForecastLineDashStyle.
            properties[38] = JsonMetadataServices.CreatePropertyInfo<LineDashStyle>(options, info38);

            // ForecastMarkerStyle mirrors MarkerStyle and uses the same MarkerStyle enum.
            var info39 = new JsonPropertyInfoValues<MarkerStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastMarkerStyle,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastMarkerStyle = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastMarkerStyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastMarkerStyle", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(MarkerStyle), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 39 holds ForecastMarkerStyle, the first of the three forecast marker members.
            properties[39] = JsonMetadataServices.CreatePropertyInfo<MarkerStyle>(options, info39);

            // ForecastMarkerColor mirrors MarkerColor. As a Color struct it always has a value to
            // write.
            var info40 = new JsonPropertyInfoValues<System.Windows.Media.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastMarkerColor,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastMarkerColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastMarkerColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastMarkerColor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(System.Windows.Media.Color), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 40 holds ForecastMarkerColor.
            properties[40] = JsonMetadataServices.CreatePropertyInfo<System.Windows.Media.Color>(options, info40);

            // ForecastMarkerSize mirrors MarkerSize and is the last member of the Forecast group.
            var info41 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ForecastMarkerSize,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ForecastMarkerSize = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ForecastMarkerSize",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ForecastMarkerSize", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 41 closes the Forecast group. A member added to either styling group needs a
            // new slot here, and every later index and the array length must move with it.
            properties[41] = JsonMetadataServices.CreatePropertyInfo<double>(options, info41);

            // GraphIndex is a separate property from GlobalSeriesIndex; only GraphIndex is
            // actually written and read.
            var info42 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).GraphIndex,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).GraphIndex = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "GraphIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("GraphIndex", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 42 holds GraphIndex. As an int it has no separate "missing" value, so a missing
            // key leaves whatever value the object was created with, often 0.
            properties[42] = JsonMetadataServices.CreatePropertyInfo<int>(options, info42);

            // UseAlternateScale is a plain read/write flag. Its setter runs only when the key is
            // present in the JSON.
            var info43 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).UseAlternateScale,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).UseAlternateScale = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseAlternateScale",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("UseAlternateScale", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 43 holds UseAlternateScale.
            properties[43] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info43);

            // IncludeNegativeValues is another independent flag. Nothing in this metadata links it
            // to the numeric properties above, so it does not filter what is read into them.
            var info44 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).IncludeNegativeValues,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).IncludeNegativeValues = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IncludeNegativeValues",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("IncludeNegativeValues", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 44 holds IncludeNegativeValues, the last plain flag before the legend members.
            properties[44] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info44);

            // LegendTextMode uses ChartTitleMode as its type.
            var info45 = new JsonPropertyInfoValues<ChartTitleMode>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).LegendTextMode,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).LegendTextMode = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LegendTextMode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("LegendTextMode", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(ChartTitleMode), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 45 holds LegendTextMode. LegendText in slot 0 is output only, but
            // LegendTextMode and CustomLegendText in slot 47 can both be read back.
            properties[45] = JsonMetadataServices.CreatePropertyInfo<ChartTitleMode>(options, info45);

            // HideFromLegend has no accessors, so it is never written or read. WhenWritingNull
            // does not apply to a bool in any case.
            var info46 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "HideFromLegend",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("HideFromLegend", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 46 is kept for HideFromLegend even though it carries no data. Its Getter is
            // null, so no HideFromLegend key is ever written, and with no Setter a key of that
            // name in the input is not assigned to anything.
            properties[46] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info46);

            // CustomLegendText accepts null both ways, unlike Description.
            var info47 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).CustomLegendText,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).CustomLegendText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CustomLegendText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("CustomLegendText", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 47 holds CustomLegendText. No flags are set after it, so a null value is
            // written as JSON null and a JSON null is passed to the setter.
            properties[47] = JsonMetadataServices.CreatePropertyInfo<string>(options, info47);

            // LegendLabelProperties and ValueLabels both use ChartLabelProperties and are both
            // non-nullable both ways. Because object handling is Replace, reading supplies a new
            // instance for each of them, not an update of the existing one.
            var info48 = new JsonPropertyInfoValues<ChartLabelProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).LegendLabelProperties,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).LegendLabelProperties = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LegendLabelProperties",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("LegendLabelProperties", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(ChartLabelProperties), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 48 holds LegendLabelProperties, and the flag lines below refer to index 48.
            properties[48] = JsonMetadataServices.CreatePropertyInfo<ChartLabelProperties>(options, info48);
            // Writing a null LegendLabelProperties is rejected under enforced nullable
            // annotations.
            properties[48].IsGetNullable = false;
            // Reading a JSON null into LegendLabelProperties is rejected under the same
            // enforcement.
            properties[48].IsSetNullable = false;

            // ValueLabels has the same ChartLabelProperties type as LegendLabelProperties. The
            // options cache metadata per type, so both slots use one resolved description of
            // ChartLabelProperties.
            var info49 = new JsonPropertyInfoValues<ChartLabelProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ValueLabels,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ValueLabels = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ValueLabels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ValueLabels", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(ChartLabelProperties), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 49 holds ValueLabels, and the flag lines below refer to index 49.
            properties[49] = JsonMetadataServices.CreatePropertyInfo<ChartLabelProperties>(options, info49);
            // Writing a null ValueLabels is rejected under enforced nullable annotations.
            properties[49].IsGetNullable = false;
            // Reading a JSON null into ValueLabels is rejected under the same enforcement.
            properties[49].IsSetNullable = false;

            // Each UseCustom flag here is paired with the value that follows it:
            // UseCustomAnimateState with AnimateState, UseCustomAnimationDelay with
            // AnimationDelay, UseCustomAnimationDuration with AnimationDuration, and
            // UseCustomShowValuesOnHover with ShowValuesOnHover. Both members of each pair are
            // always stored, whatever the flag holds.
            var info50 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).UseCustomAnimateState,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).UseCustomAnimateState = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomAnimateState",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("UseCustomAnimateState", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 50 holds UseCustomAnimateState, and its partner AnimateState follows in slot
            // 51, so the flag is always written just before the value it goes with.
            properties[50] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info50);

            // AnimateState is an AnimateWhenState enum with no converter set here. When handled as
            // a number, any integer is accepted on read.
            var info51 = new JsonPropertyInfoValues<AnimateWhenState>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).AnimateState,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).AnimateState = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AnimateState",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("AnimateState", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(AnimateWhenState), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 51 holds AnimateState. Each UseCustom pair takes two slots, so the four pairs
            // fill slots 50 to 57.
            properties[51] = JsonMetadataServices.CreatePropertyInfo<AnimateWhenState>(options, info51);

            // UseCustomAnimationDelay is the flag for the delay pair. Its setter runs only when
            // its key is present, just like AnimationDelay's.
            var info52 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).UseCustomAnimationDelay,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).UseCustomAnimationDelay = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomAnimationDelay",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("UseCustomAnimationDelay", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 52 holds UseCustomAnimationDelay, immediately before AnimationDelay.
            properties[52] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info52);

            // AnimationDelay and AnimationDuration are doubles written as quoted numbers; this
            // code sets no unit or range for them.
            var info53 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).AnimationDelay,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).AnimationDelay = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AnimationDelay",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("AnimationDelay", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 53 holds AnimationDelay. As a double it keeps fractional values, so 0.25 is
            // read back as 0.25.
            properties[53] = JsonMetadataServices.CreatePropertyInfo<double>(options, info53);

            // UseCustomAnimationDuration is the flag for the duration pair and follows the same
            // order rule, flag first and value second.
            var info54 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).UseCustomAnimationDuration,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).UseCustomAnimationDuration = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomAnimationDuration",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("UseCustomAnimationDuration", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 54 holds UseCustomAnimationDuration.
            properties[54] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info54);

            // AnimationDuration has no range check, so zero and negative durations round-trip
            // unchanged.
            var info55 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).AnimationDuration,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).AnimationDuration = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AnimationDuration",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("AnimationDuration", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(double), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 55 holds AnimationDuration, which ends the animation members.
            properties[55] = JsonMetadataServices.CreatePropertyInfo<double>(options, info55);

            // UseCustomShowValuesOnHover is the flag for the last pair. It is stored like the
            // other UseCustom flags, whatever ShowValuesOnHover holds.
            var info56 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).UseCustomShowValuesOnHover,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).UseCustomShowValuesOnHover = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UseCustomShowValuesOnHover",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("UseCustomShowValuesOnHover", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 56 holds UseCustomShowValuesOnHover, immediately before ShowValuesOnHover.
            properties[56] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info56);

            // ShowValuesOnHover is the value for the last pair; like the other flags here, it is a
            // read/write bool.
            var info57 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(TimeChartGraphProperties),
                Converter = null,
                Getter = static obj => ((TimeChartGraphProperties)obj).ShowValuesOnHover,
                Setter = static (obj, value) => ((TimeChartGraphProperties)obj).ShowValuesOnHover = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ShowValuesOnHover",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(TimeChartGraphProperties).GetProperty("ShowValuesOnHover", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: System.Array.Empty<Type>(), modifiers: null),
            };
            // Slot 57 is the last member declared on TimeChartGraphProperties itself. Only the
            // inherited AnalysisChannelId slot follows, which fills index 58 of the 59.
            properties[57] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info57);

            // This last slot describes a member declared on ChannelPropertiesBase, so
            // DeclaringType and the getter and setter casts use the base type. It only works
            // because TimeChartGraphProperties derives from it.
            var info58 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ChannelPropertiesBase),
                Converter = null,
                Getter = static obj => ((ChannelPropertiesBase)obj).AnalysisChannelId,
                Setter = static (obj, value) => ((ChannelPropertiesBase)obj).AnalysisChannelId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AnalysisChannelId",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ChannelPropertiesBase).GetProperty("AnalysisChannelId", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: System.Array.Empty<Type>(), modifiers: null),
            };
            properties[58] = JsonMetadataServices.CreatePropertyInfo<string>(options, info58);

            // The metadata for each property is kept in the returned array; nulls would be left in
            // any slot that was not filled.
            return properties;
        }
    }
}
