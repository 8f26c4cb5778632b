/*
 * Part of a JSON serializer context: it writes MagnitudeNameProperties objects straight to a
 * Utf8JsonWriter and supplies the System.Text.Json contract metadata for MainTitleProperties. The
 * MagnitudeNameProperties handler emits a fixed object shape with no options lookups. The
 * MainTitleProperties property resolves its type info through Options and caches it.
 * Create_MainTitleProperties builds that metadata, unless a runtime custom converter takes over,
 * and in both cases marks this context as the resolver that produced it.
 */
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses.Common;
// Generated JSON serialization metadata types.
#nullable disable
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes members in a fixed order: the UseCustomMagnitudeNames flag, then 16 plain names
        /// from septillionth up to septillion, then the same 16 with the Actual prefix, then the
        /// same 16 with the Source suffix. JSON key text comes from the PropName_ fields, so
        /// renaming a key means changing those fields rather than these calls.
        /// </summary>
        private void MagnitudeNamePropertiesSerializeHandler(Utf8JsonWriter writer, MagnitudeNameProperties value)
        {
            // A null object becomes the JSON null literal, and the early return keeps
            // WriteStartObject from running, so no empty or partial object is written.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteBoolean(PropName_UseCustomMagnitudeNames, value.UseCustomMagnitudeNames);
            // When a name property holds a null string, Utf8JsonWriter.WriteString writes a JSON
            // null for that key, so every key below is always present in the output.
            writer.WriteString(PropName_SeptillionthName, value.SeptillionthName);
            writer.WriteString(PropName_SextillionthName, value.SextillionthName);
            writer.WriteString(PropName_QuintillionthName, value.QuintillionthName);
            writer.WriteString(PropName_QuadrillionthName, value.QuadrillionthName);
            writer.WriteString(PropName_TrillionthName, value.TrillionthName);
            writer.WriteString(PropName_BillionthName, value.BillionthName);
            writer.WriteString(PropName_MillionthName, value.MillionthName);
            writer.WriteString(PropName_ThousandthName, value.ThousandthName);
            writer.WriteString(PropName_ThousandName, value.ThousandName);
            writer.WriteString(PropName_MillionName, value.MillionName);
            writer.WriteString(PropName_BillionName, value.BillionName);
            writer.WriteString(PropName_TrillionName, value.TrillionName);
            writer.WriteString(PropName_QuadrillionName, value.QuadrillionName);
            writer.WriteString(PropName_QuintillionName, value.QuintillionName);
            writer.WriteString(PropName_SextillionName, value.SextillionName);
            writer.WriteString(PropName_SeptillionName, value.SeptillionName);
            writer.WriteString(PropName_ActualSeptillionthName, value.ActualSeptillionthName);
            writer.WriteString(PropName_ActualSextillionthName, value.ActualSextillionthName);
            writer.WriteString(PropName_ActualQuintillionthName, value.ActualQuintillionthName);
            writer.WriteString(PropName_ActualQuadrillionthName, value.ActualQuadrillionthName);
            writer.WriteString(PropName_ActualTrillionthName, value.ActualTrillionthName);
            writer.WriteString(PropName_ActualBillionthName, value.ActualBillionthName);
            writer.WriteString(PropName_ActualMillionthName, value.ActualMillionthName);
            writer.WriteString(PropName_ActualThousandthName, value.ActualThousandthName);
            writer.WriteString(PropName_ActualThousandName, value.ActualThousandName);
            writer.WriteString(PropName_ActualMillionName, value.ActualMillionName);
            writer.WriteString(PropName_ActualBillionName, value.ActualBillionName);
            writer.WriteString(PropName_ActualTrillionName, value.ActualTrillionName);
            writer.WriteString(PropName_ActualQuadrillionName, value.ActualQuadrillionName);
            writer.WriteString(PropName_ActualQuintillionName, value.ActualQuintillionName);
            writer.WriteString(PropName_ActualSextillionName, value.ActualSextillionName);
            writer.WriteString(PropName_ActualSeptillionName, value.ActualSeptillionName);
            writer.WriteString(PropName_SeptillionthNameSource, value.SeptillionthNameSource);
            writer.WriteString(PropName_SextillionthNameSource, value.SextillionthNameSource);
            writer.WriteString(PropName_QuintillionthNameSource, value.QuintillionthNameSource);
            writer.WriteString(PropName_QuadrillionthNameSource, value.QuadrillionthNameSource);
            writer.WriteString(PropName_TrillionthNameSource, value.TrillionthNameSource);
            writer.WriteString(PropName_BillionthNameSource, value.BillionthNameSource);
            writer.WriteString(PropName_MillionthNameSource, value.MillionthNameSource);
            writer.WriteString(PropName_ThousandthNameSource, value.ThousandthNameSource);
            writer.WriteString(PropName_ThousandNameSource, value.ThousandNameSource);
            writer.WriteString(PropName_MillionNameSource, value.MillionNameSource);
            writer.WriteString(PropName_BillionNameSource, value.BillionNameSource);
            writer.WriteString(PropName_TrillionNameSource, value.TrillionNameSource);
            writer.WriteString(PropName_QuadrillionNameSource, value.QuadrillionNameSource);
            writer.WriteString(PropName_QuintillionNameSource, value.QuintillionNameSource);
            writer.WriteString(PropName_SextillionNameSource, value.SextillionNameSource);
            writer.WriteString(PropName_SeptillionNameSource, value.SeptillionNameSource);
            // Closes the object opened above; the writer needs every WriteStartObject to be
            // matched, or the JSON it produces is left incomplete.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public JsonTypeInfo<MainTitleProperties> MainTitleProperties
        {
            get
            {
                // The first read asks Options for the type info and stores it in
                // _MainTitleProperties, so later reads reuse that instance; the cast assumes
                // Options returns metadata typed for MainTitleProperties.
                return _MainTitleProperties ??= (JsonTypeInfo<MainTitleProperties>)Options.GetTypeInfo(typeof(MainTitleProperties));
            }
        }

        private JsonTypeInfo<MainTitleProperties> Create_MainTitleProperties(JsonSerializerOptions options)
        {
            // When the options hold a runtime custom converter for MainTitleProperties, the info
            // built for that converter is used as it is, and the object metadata below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<MainTitleProperties>(options, out JsonTypeInfo<MainTitleProperties> jsonTypeInfo))
            {
                // Instances are made only through the parameterless constructor, since no
                // parameterized creator is given. Property metadata is built lazily from
                // MainTitlePropertiesPropInit with the same options. The attribute provider looks
                // up a parameterless instance constructor of any visibility.
                JsonObjectInfoValues<MainTitleProperties> objectInfo = new JsonObjectInfoValues<MainTitleProperties>()
                {
                    ObjectCreator = () => new MainTitleProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => MainTitlePropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(MainTitleProperties).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, System.Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = MainTitlePropertiesSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<MainTitleProperties>(options, objectInfo);
                // Null means this type sets no number handling of its own, so the options-level
                // setting applies.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs for both the converter branch and the object-metadata branch, so every result
            // records this context as its originating resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
