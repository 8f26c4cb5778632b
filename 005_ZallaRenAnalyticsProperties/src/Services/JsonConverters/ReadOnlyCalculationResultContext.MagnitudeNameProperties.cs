/*
 * Supplies System.Text.Json with hand-built property metadata for the magnitude name settings, as
 * one part of the ReadOnlyCalculationResultContext serializer context. A single method returns 49
 * JsonPropertyInfo objects. The first is a bool flag read and written on MagnitudeNameProperties.
 * The rest are three blocks of sixteen string properties on MagnitudeNameTemplateProperties, all
 * built by one local factory. Each entry pairs a property name with typed getter and setter
 * delegates, and reflection is used only, lazily, to find the matching property when its
 * attributes are needed.
 */
#nullable enable
#pragma warning disable CS0162 // Unreachable code

using System.Text.Json.Serialization.Metadata;
using System.Text.Json;
using System.Text.Json.Serialization;
using System;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Translations;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property list for the given options; every JsonPropertyInfo created here is
        /// bound to that options instance through JsonMetadataServices.CreatePropertyInfo, so the
        /// array belongs to those options only.
        /// </summary>
        private static JsonPropertyInfo[] MagnitudeNamePropertiesPropInit(JsonSerializerOptions options)
        {
            // Instance members of any accessibility, so the attribute lookups below find a
            // property whether it is public or not, but never a static one.
            const BindingFlags memberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            // Sized as 1 flag plus 3 blocks of 16 strings: index 0 is the flag, 1–16 the plain
            // names, 17–32 the Actual names and 33–48 the Source names. Adding a property means
            // growing this size and keeping the indices contiguous, since a slot left unfilled
            // stays null in the returned array.
            var properties = new JsonPropertyInfo[49];

            // Converter, IgnoreCondition and NumberHandling are null, so the defaults from the
            // options apply. JsonPropertyName is null, so "UseCustomMagnitudeNames" is the name
            // passed through any naming policy on the options.
            var useCustomMagnitudeNames = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties),
                Converter = null,
                Getter = obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties)obj).UseCustomMagnitudeNames,
                Setter = (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties)obj).UseCustomMagnitudeNames = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UseCustomMagnitudeNames",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.MagnitudeNameProperties).GetProperty("UseCustomMagnitudeNames", memberFlags, null, typeof(bool), Type.EmptyTypes, null),
            };
            // The flag takes slot 0, ahead of the string entries.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, useCustomMagnitudeNames);

            // Local factory shared by all 48 string entries. It captures options and memberFlags,
            // and it wraps the typed getter and setter into the object-based delegates that
            // JsonPropertyInfoValues expects. isVirtual is copied straight into IsVirtual, and
            // isNullable decides whether the nullability flags are cleared.
            JsonPropertyInfo CreateTemplateProperty(
                string propertyName,
                bool isVirtual,
                bool isNullable,
                Func<MagnitudeNameTemplateProperties, string?> getter,
                Action<MagnitudeNameTemplateProperties, string?> setter)
            {
                // The wrappers cast the incoming object to MagnitudeNameTemplateProperties, so an
                // instance of any other type makes the delegate throw InvalidCastException. The
                // attribute lookup asks for a parameterless property of exact type string under
                // the same name.
                var values = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = isVirtual,
                    DeclaringType = typeof(MagnitudeNameTemplateProperties),
                    Converter = null,
                    Getter = obj => getter((MagnitudeNameTemplateProperties)obj),
                    Setter = (obj, value) => setter((MagnitudeNameTemplateProperties)obj, value),
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = propertyName,
                    JsonPropertyName = null,
                    AttributeProviderFactory = () => typeof(MagnitudeNameTemplateProperties).GetProperty(propertyName, memberFlags, null, typeof(string), Type.EmptyTypes, null),
                };

                // The metadata is created first, and its nullability is adjusted afterwards.
                var property = JsonMetadataServices.CreatePropertyInfo(options, values);
                // Clearing IsGetNullable and IsSetNullable marks the property as non-nullable.
                // When RespectNullableAnnotations is enabled on the options, writing or reading a
                // null for such a property then throws JsonException. Without that option, the
                // flags have no effect.
                if (!isNullable)
                {
                    property.IsGetNullable = false;
                    property.IsSetNullable = false;
                }

                return property;
            }

            // The sixteen plain name properties, ordered from Septillionth down to Thousandth and
            // then Thousand up to Septillion. For example, "SeptillionthName" is passed with
            // isVirtual false and isNullable false, so it becomes a non-virtual, non-nullable
            // entry at index 1. The `v!` only silences the compiler's warning; at runtime a null
            // still reaches the property unless the nullability check rejects it first.
            properties[1] = CreateTemplateProperty("SeptillionthName", false, false, p => p.SeptillionthName, (p, v) => p.SeptillionthName = v!);
            properties[2] = CreateTemplateProperty("SextillionthName", false, false, p => p.SextillionthName, (p, v) => p.SextillionthName = v!);
            properties[3] = CreateTemplateProperty("QuintillionthName", false, false, p => p.QuintillionthName, (p, v) => p.QuintillionthName = v!);
            properties[4] = CreateTemplateProperty("QuadrillionthName", false, false, p => p.QuadrillionthName, (p, v) => p.QuadrillionthName = v!);
            properties[5] = CreateTemplateProperty("TrillionthName", false, false, p => p.TrillionthName, (p, v) => p.TrillionthName = v!);
            properties[6] = CreateTemplateProperty("BillionthName", false, false, p => p.BillionthName, (p, v) => p.BillionthName = v!);
            properties[7] = CreateTemplateProperty("MillionthName", false, false, p => p.MillionthName, (p, v) => p.MillionthName = v!);
            properties[8] = CreateTemplateProperty("ThousandthName", false, false, p => p.ThousandthName, (p, v) => p.ThousandthName = v!);
            properties[9] = CreateTemplateProperty("ThousandName", false, false, p => p.ThousandName, (p, v) => p.ThousandName = v!);
            properties[10] = CreateTemplateProperty("MillionName", false, false, p => p.MillionName, (p, v) => p.MillionName = v!);
            properties[11] = CreateTemplateProperty("BillionName", false, false, p => p.BillionName, (p, v) => p.BillionName = v!);
            properties[12] = CreateTemplateProperty("TrillionName", false, false, p => p.TrillionName, (p, v) => p.TrillionName = v!);
            properties[13] = CreateTemplateProperty("QuadrillionName", false, false, p => p.QuadrillionName, (p, v) => p.QuadrillionName = v!);
            properties[14] = CreateTemplateProperty("QuintillionName", false, false, p => p.QuintillionName, (p, v) => p.QuintillionName = v!);
            properties[15] = CreateTemplateProperty("SextillionName", false, false, p => p.SextillionName, (p, v) => p.SextillionName = v!);
            properties[16] = CreateTemplateProperty("SeptillionName", false, false, p => p.SeptillionName, (p, v) => p.SeptillionName = v!);

            // The same sixteen magnitudes with the Actual prefix, in the same order. These are
            // flagged virtual and kept non-nullable.
            properties[17] = CreateTemplateProperty("ActualSeptillionthName", true, false, p => p.ActualSeptillionthName, (p, v) => p.ActualSeptillionthName = v!);
            properties[18] = CreateTemplateProperty("ActualSextillionthName", true, false, p => p.ActualSextillionthName, (p, v) => p.ActualSextillionthName = v!);
            properties[19] = CreateTemplateProperty("ActualQuintillionthName", true, false, p => p.ActualQuintillionthName, (p, v) => p.ActualQuintillionthName = v!);
            properties[20] = CreateTemplateProperty("ActualQuadrillionthName", true, false, p => p.ActualQuadrillionthName, (p, v) => p.ActualQuadrillionthName = v!);
            properties[21] = CreateTemplateProperty("ActualTrillionthName", true, false, p => p.ActualTrillionthName, (p, v) => p.ActualTrillionthName = v!);
            properties[22] = CreateTemplateProperty("ActualBillionthName", true, false, p => p.ActualBillionthName, (p, v) => p.ActualBillionthName = v!);
            properties[23] = CreateTemplateProperty("ActualMillionthName", true, false, p => p.ActualMillionthName, (p, v) => p.ActualMillionthName = v!);
            properties[24] = CreateTemplateProperty("ActualThousandthName", true, false, p => p.ActualThousandthName, (p, v) => p.ActualThousandthName = v!);
            properties[25] = CreateTemplateProperty("ActualThousandName", true, false, p => p.ActualThousandName, (p, v) => p.ActualThousandName = v!);
            properties[26] = CreateTemplateProperty("ActualMillionName", true, false, p => p.ActualMillionName, (p, v) => p.ActualMillionName = v!);
            properties[27] = CreateTemplateProperty("ActualBillionName", true, false, p => p.ActualBillionName, (p, v) => p.ActualBillionName = v!);
            properties[28] = CreateTemplateProperty("ActualTrillionName", true, false, p => p.ActualTrillionName, (p, v) => p.ActualTrillionName = v!);
            properties[29] = CreateTemplateProperty("ActualQuadrillionName", true, false, p => p.ActualQuadrillionName, (p, v) => p.ActualQuadrillionName = v!);
            properties[30] = CreateTemplateProperty("ActualQuintillionName", true, false, p => p.ActualQuintillionName, (p, v) => p.ActualQuintillionName = v!);
            properties[31] = CreateTemplateProperty("ActualSextillionName", true, false, p => p.ActualSextillionName, (p, v) => p.ActualSextillionName = v!);
            properties[32] = CreateTemplateProperty("ActualSeptillionName", true, false, p => p.ActualSeptillionName, (p, v) => p.ActualSeptillionName = v!);

            // The Source variants are the only string entries created with isNullable true, so
            // their nullability flags are left as CreatePropertyInfo set them, and `v!` here hands
            // a null straight to the setter.
            properties[33] = CreateTemplateProperty("SeptillionthNameSource", false, true, p => p.SeptillionthNameSource, (p, v) => p.SeptillionthNameSource = v!);
            properties[34] = CreateTemplateProperty("SextillionthNameSource", false, true, p => p.SextillionthNameSource, (p, v) => p.SextillionthNameSource = v!);
            properties[35] = CreateTemplateProperty("QuintillionthNameSource", false, true, p => p.QuintillionthNameSource, (p, v) => p.QuintillionthNameSource = v!);
            properties[36] = CreateTemplateProperty("QuadrillionthNameSource", false, true, p => p.QuadrillionthNameSource, (p, v) => p.QuadrillionthNameSource = v!);
            properties[37] = CreateTemplateProperty("TrillionthNameSource", false, true, p => p.TrillionthNameSource, (p, v) => p.TrillionthNameSource = v!);
            properties[38] = CreateTemplateProperty("BillionthNameSource", false, true, p => p.BillionthNameSource, (p, v) => p.BillionthNameSource = v!);
            properties[39] = CreateTemplateProperty("MillionthNameSource", false, true, p => p.MillionthNameSource, (p, v) => p.MillionthNameSource = v!);
            properties[40] = CreateTemplateProperty("ThousandthNameSource", false, true, p => p.ThousandthNameSource, (p, v) => p.ThousandthNameSource = v!);
            properties[41] = CreateTemplateProperty("ThousandNameSource", false, true, p => p.ThousandNameSource, (p, v) => p.ThousandNameSource = v!);
            properties[42] = CreateTemplateProperty("MillionNameSource", false, true, p => p.MillionNameSource, (p, v) => p.MillionNameSource = v!);
            properties[43] = CreateTemplateProperty("BillionNameSource", false, true, p => p.BillionNameSource, (p, v) => p.BillionNameSource = v!);
            properties[44] = CreateTemplateProperty("TrillionNameSource", false, true, p => p.TrillionNameSource, (p, v) => p.TrillionNameSource = v!);
            properties[45] = CreateTemplateProperty("QuadrillionNameSource", false, true, p => p.QuadrillionNameSource, (p, v) => p.QuadrillionNameSource = v!);
            properties[46] = CreateTemplateProperty("QuintillionNameSource", false, true, p => p.QuintillionNameSource, (p, v) => p.QuintillionNameSource = v!);
            properties[47] = CreateTemplateProperty("SextillionNameSource", false, true, p => p.SextillionNameSource, (p, v) => p.SextillionNameSource = v!);
            properties[48] = CreateTemplateProperty("SeptillionNameSource", false, true, p => p.SeptillionNameSource, (p, v) => p.SeptillionNameSource = v!);

            // The array order is the order in which the serializer sees these properties, with the
            // flag first and the Source block last.
            return properties;
        }
    }
}
