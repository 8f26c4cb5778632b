/*
 * Describes to System.Text.Json how to read and write a FormatRuleProperties object as JSON, using
 * explicit delegates instead of reflection-based member access. FormatRulePropertiesPropInit
 * builds one JsonPropertyInfo for each serialized member: twenty declared on FormatRuleProperties,
 * plus Index and AnalysisChannelId reached through base types. It returns them in a single array,
 * and the array's order is the order in which members are written. Each descriptor pairs a CLR
 * property name with static getter and setter lambdas. Every CreatePropertyInfo call receives the
 * same options, so naming policy, converters, ignore rules and number handling all come from the
 * caller's options.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds and returns the member descriptors for FormatRuleProperties. Each entry is
        /// created from a JsonPropertyInfoValues record bound to the given options, then given any
        /// nullability flags it needs. The method keeps no state between calls, so every call
        /// allocates a fresh set of descriptors tied to that particular options instance. Passing
        /// different options yields descriptors with different naming and converter resolution. The
        /// delegates themselves are static lambdas and capture nothing.
        /// </summary>
        private static JsonPropertyInfo[] FormatRulePropertiesPropInit(JsonSerializerOptions options)
        {
            // The array length must match the number of descriptors assigned below, slots 0
            // through 21. Adding a member without enlarging this array throws
            // IndexOutOfRangeException at the new assignment. Enlarging it without filling the new
            // slot leaves a null entry in the returned array.
            var properties = new JsonPropertyInfo[22];
            // Targets is a collection-typed member. Its Setter is null, so deserialization has no
            // way to assign a new ObservableCollection to the property. Serialization reads the
            // existing collection through the getter and writes each TargetProperties element
            // using whatever converter the options resolve for that element type.
            var info0 = new JsonPropertyInfoValues<ObservableCollection<TargetProperties>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties>>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Targets,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Targets",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Targets", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.ObjectModel.ObservableCollection<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.TargetProperties>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo combines this record with the options. Because JsonPropertyName
            // is null, the JSON key comes from PropertyName after the options' naming policy is
            // applied. For example, with a camel-case policy "Targets" is written and matched as
            // "targets".
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Marks the getter's result as non-nullable. When the options ask the serializer to
            // respect nullable annotations, a null Targets collection makes serialization throw
            // instead of writing null. No IsSetNullable flag is set here, because this member has
            // no setter to check.
            properties[0].IsGetNullable = false;
            
            // RuleType has both a getter and a setter, so it round-trips. The converter is left
            // null, which means the options decide how the value is written, for example through
            // any converter registered for the RuleType type.
            var info1 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType>
            {
                // These flags describe the member as a public, non-virtual property. The
                // serializer uses them when deciding whether the member is visible to it,
                // alongside HasJsonInclude, which is false throughout this method.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).RuleType,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).RuleType = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RuleType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("RuleType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RuleType), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Unlike the collection and GradientColor members, no nullability flags are set after
            // this call. The RuleType value is read and written without a non-null check.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // RangeSource follows the same getter-and-setter pattern. Its value is assigned
            // directly into the object on read, so the last occurrence of the key in a JSON object
            // is the one that remains on the instance.
            var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource>
            {
                // IgnoreCondition is default here, so whether this member is skipped on write
                // depends only on the options' DefaultIgnoreCondition.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).RangeSource,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).RangeSource = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RangeSource",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("RangeSource", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeSource), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // This is stored at index 2, so RangeSource is written third, after Targets and
            // RuleType, unless the options or attributes change member ordering.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // MinimumType and MaximumType share the RangeValueType type but have separate
            // descriptors. Each is bound to its own property through its own getter and setter, so
            // their values never cross over.
            var info3 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>
            {
                // The AttributeProviderFactory below looks up MinimumType by name, binding flags,
                // return type and an empty index-parameter list. If the property were renamed or
                // retyped, GetProperty would return null and attribute lookups on this member
                // would find nothing.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).MinimumType,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).MinimumType = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MinimumType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("MinimumType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Index 3 places MinimumType right after RangeSource in written output.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            // This mirrors the MinimumType entry but reads and writes MaximumType. Copying one
            // entry to create another requires changing the getter, the setter, PropertyName and
            // the name passed to GetProperty together.
            var info4 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>
            {
                // Declared on FormatRuleProperties itself, so the casts in the getter and setter
                // lambdas target that type directly rather than a base type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).MaximumType,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).MaximumType = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "MaximumType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("MaximumType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RangeValueType), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // MaximumType is slot 4, so in default ordering it follows MinimumType in the JSON
            // object.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // Condition is a ValueCondition-typed member. Both directions go through the
            // options-resolved converter for ValueCondition, because Converter is null.
            var info5 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition>
            {
                // IsExtensionData is false, so this member is an ordinary named property and does
                // not collect unmatched JSON keys.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Condition,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Condition = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Condition",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Condition", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.ValueCondition), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Stored at slot 5, between the range-type members and the numeric bounds.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            // Minimum is a double. NumberHandling is default, so the options' number handling
            // applies to it. For example, if the options allow reading numbers from strings, "1.5"
            // in quotes is accepted and stored as 1.5; otherwise a quoted number fails to read.
            var info6 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<double>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Minimum,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Minimum = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Minimum",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Minimum", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // With DefaultIgnoreCondition set to WhenWritingDefault in the options, a Minimum of
            // 0.0 would be left out of the output, because IgnoreCondition here defers to the
            // options.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            // Maximum mirrors Minimum. The two bounds are stored independently, and nothing in
            // these descriptors checks that Minimum is not greater than Maximum on read.
            var info7 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<double>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Maximum,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Maximum = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Maximum",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Maximum", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(double), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Maximum follows Minimum in slot 7, so the pair appears together in written JSON.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            // ApplyToBackground is a bool written as a JSON true or false literal by the default
            // bool handling. A quoted "true" is not accepted as a bool unless a custom converter
            // is supplied through the options.
            var info8 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<bool>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).ApplyToBackground,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).ApplyToBackground = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ApplyToBackground",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("ApplyToBackground", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Under an options DefaultIgnoreCondition of WhenWritingDefault, a false
            // ApplyToBackground would be omitted from the output.
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            // Background1 is a GradientColor. Its value is written as whatever shape the options'
            // converter for GradientColor produces, typically a nested JSON object.
            var info9 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                // The declaring type is FormatRuleProperties, which matches the cast used by the
                // getter and setter for this member.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Background1,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Background1 = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Background1",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Background1", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // After creation, the descriptor is marked non-nullable in both directions, matching a
            // non-nullable GradientColor property.
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            // When nullable annotations are respected, serializing a FormatRuleProperties whose
            // Background1 is null throws rather than writing null.
            properties[9].IsGetNullable = false;
            // Likewise, reading a JSON null for Background1 throws under that setting instead of
            // assigning null into the object.
            properties[9].IsSetNullable = false;

            // Background2 is the second background colour, paired with Background1. It gets its
            // own descriptor with the same GradientColor typing.
            var info10 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                // As with Background1, this member is public, non-virtual and has no JsonInclude
                // marker, so ordinary visibility rules apply.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Background2,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Background2 = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Background2",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Background2", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Creates the Background2 descriptor. The next two lines apply the same non-null rule
            // as for Background1.
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);
            // Serializing a null Background2 fails when the options respect nullable annotations.
            properties[10].IsGetNullable = false;
            // Reading JSON null into Background2 fails under the same setting.
            properties[10].IsSetNullable = false;

            // ApplyToForeground is the foreground counterpart of ApplyToBackground, a plain bool
            // with a getter and a setter.
            var info11 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<bool>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).ApplyToForeground,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).ApplyToForeground = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ApplyToForeground",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("ApplyToForeground", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 11 places ApplyToForeground after both background colours, so the foreground
            // group follows the background group in output.
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            // Foreground1 is a GradientColor handled the same way as Background1.
            var info12 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                // Each GetProperty lookup in this method passes BindingFlags.Public | NonPublic |
                // Instance together with the exact return type. A static property or one with a
                // different type would not be matched.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Foreground1,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Foreground1 = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Foreground1",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Foreground1", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Builds the Foreground1 descriptor, followed by the non-null flags shared by all four
            // GradientColor members.
            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);
            // A null Foreground1 blocks serialization when nullable annotations are enforced.
            properties[12].IsGetNullable = false;
            // A JSON null for Foreground1 is rejected on read under that same option.
            properties[12].IsSetNullable = false;

            // Foreground2 completes the foreground pair and follows the same pattern as
            // Background2.
            var info13 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
            {
                // Converter is null, so Foreground2 uses the converter the options resolve for
                // GradientColor, the same one used by the other three colour members.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Foreground2,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).Foreground2 = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Foreground2",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("Foreground2", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Creates the Foreground2 descriptor. These four GradientColor members are the only
            // ones in this method given IsSetNullable = false.
            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);
            // Serializing a null Foreground2 throws when the options respect nullable annotations.
            properties[13].IsGetNullable = false;
            // Deserializing JSON null into Foreground2 throws under that setting.
            properties[13].IsSetNullable = false;

            // IsBold is a bool that goes through the default bool converter unless the options
            // replace it.
            var info14 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<bool>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).IsBold,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).IsBold = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsBold",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("IsBold", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 14, directly before IsItalic.
            properties[14] = JsonMetadataServices.CreatePropertyInfo(options, info14);

            // IsItalic is an independent bool. Setting it on read has no effect on IsBold or any
            // other member through these descriptors.
            var info15 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<bool>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).IsItalic,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).IsItalic = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsItalic",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("IsItalic", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 15, after IsBold.
            properties[15] = JsonMetadataServices.CreatePropertyInfo(options, info15);

            // AlwaysApplyRule is another bool member with a getter and a setter, so it round-trips
            // like the other flags.
            var info16 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<bool>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).AlwaysApplyRule,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).AlwaysApplyRule = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AlwaysApplyRule",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("AlwaysApplyRule", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 16 places AlwaysApplyRule before the rank-related members.
            properties[16] = JsonMetadataServices.CreatePropertyInfo(options, info16);

            // RankType is read and written through the options-resolved converter for the RankType
            // type, with no nullability flags applied afterward.
            var info17 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType>
            {
                // Same visibility flags as the other own members, so only the options can exclude
                // it.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).RankType,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).RankType = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RankType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("RankType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.RankType), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 17 comes right before IsRankPercent, which is stored next.
            properties[17] = JsonMetadataServices.CreatePropertyInfo(options, info17);

            // IsRankPercent is a bool stored alongside RankType. The descriptors treat the two as
            // unrelated values.
            var info18 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<bool>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).IsRankPercent,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).IsRankPercent = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsRankPercent",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("IsRankPercent", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 18.
            properties[18] = JsonMetadataServices.CreatePropertyInfo(options, info18);

            // AverageType is the last member declared on FormatRuleProperties itself. Its
            // descriptor follows the same pattern as RankType.
            var info19 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType>
            {
                // Its getter and setter cast to FormatRuleProperties, like every entry at indices
                // 0 through 19.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties),
                Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType>),
                Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).AverageType,
                Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties)obj).AverageType = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AverageType",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.FormatRuleProperties).GetProperty("AverageType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules.AverageType), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Slot 19 is the last descriptor for a member declared directly on
            // FormatRuleProperties. The remaining two come from base types.
            properties[19] = JsonMetadataServices.CreatePropertyInfo(options, info19);
			
            // Index is an int declared on OrderedChannelPropertiesBase. The getter and setter cast
            // the object to that base type, so the member is reached through inheritance rather
            // than through FormatRuleProperties.
            var info20 = new JsonPropertyInfoValues<global::System.Int32>
        {
            // DeclaringType names OrderedChannelPropertiesBase, not FormatRuleProperties, and the
            // attribute lookup below searches that base type for the property.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
			DeclaringType = typeof(ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase),
            Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::System.Int32>),
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase)obj).Index,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase)obj).Index = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Index",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase).GetProperty("Index", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Int32), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
            // Index is written after all the FormatRuleProperties members. With the options'
            // number handling at its defaults, it must appear as a JSON number, not a quoted
            // string.
            properties[20] = JsonMetadataServices.CreatePropertyInfo(options, info20);

            // AnalysisChannelId is a string declared on ChannelPropertiesBase and is also reached
            // by casting to that base type.
            var info21 = new JsonPropertyInfoValues<global::System.String>
        {
            // Unlike the GradientColor members, this descriptor gets no nullability flags
            // afterward, so a null AnalysisChannelId can be written as JSON null and a JSON null
            // can be read into it.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
			DeclaringType = typeof(ZallaRen.AnalyticsProperties.ChannelPropertiesBase),
            Converter = default(global::System.Text.Json.Serialization.JsonConverter<global::System.String>),
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.ChannelPropertiesBase)obj).AnalysisChannelId,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.ChannelPropertiesBase)obj).AnalysisChannelId = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AnalysisChannelId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.ChannelPropertiesBase).GetProperty("AnalysisChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.String), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Fills the last slot, index 21. AnalysisChannelId is therefore the final key in
            // written JSON under default ordering.
            properties[21] = JsonMetadataServices.CreatePropertyInfo(options, info21);


            // Every slot from 0 to 21 has been assigned by this point, so the returned array
            // contains no null entries.
            return properties;
        }
    }
}
