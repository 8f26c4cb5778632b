/*
 * Describes JSON metadata and fast write paths for font family maps, lists of them, language-keyed
 * string dictionaries and Point values. Each public type-info property fetches its metadata once
 * from Options and caches it. Each Create_ method builds the metadata unless a custom converter
 * registered at runtime takes over. In both cases the result is stamped with this context as its
 * resolver. Writing a collection walks its items through the single-map handler, which hands the
 * Language value to the XmlLanguage handler. The property-initializer arrays supply the getters
 * and setters that metadata-driven reading and writing use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source-generated JSON context for the analysis read-only models.
    /// </summary>
    // ─── Calculation results ──────────────────────────────────────────────
    // ─── Chart presentation settings ─────────────────────────────────────
    // ─── Scalar variable types ────────────────────────────────────────────
    // ─── Custom JSON converters ───────────────────────────────────────────
    // ─── Time chart graph template polymorphic hierarchy ──────────────────
    // ─── Pie chart slice template polymorphic hierarchy ───────────────────
    // ─── Bar chart graph template polymorphic hierarchy ──────────────────
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the four property descriptors for FontFamilyMap in the order Unicode, Target,
        /// Scale, Language. The array index matches the order in which they are created. The
        /// reflection lookup in each AttributeProviderFactory runs only when the factory is
        /// invoked, not while the array is built.
        /// </summary>
        private static JsonPropertyInfo[] FontFamilyMapPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[4];

            JsonPropertyInfoValues<string?> info0 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FontFamilyMap),
                Converter = null,
                Getter = static obj => ((FontFamilyMap)obj).Unicode,
                Setter = static (obj, value) => ((FontFamilyMap)obj).Unicode = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Unicode",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FontFamilyMap).GetProperty("Unicode", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            // CreatePropertyInfo ties the descriptor to these options, so the same values give a
            // separate property instance per options object.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            JsonPropertyInfoValues<string?> info1 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FontFamilyMap),
                Converter = null,
                Getter = static obj => ((FontFamilyMap)obj).Target,
                Setter = static (obj, value) => ((FontFamilyMap)obj).Target = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Target",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FontFamilyMap).GetProperty("Target", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            JsonPropertyInfoValues<double> info2 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FontFamilyMap),
                Converter = null,
                Getter = static obj => ((FontFamilyMap)obj).Scale,
                Setter = static (obj, value) => ((FontFamilyMap)obj).Scale = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Scale",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FontFamilyMap).GetProperty("Scale", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null)
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            // Language is typed XmlLanguage with no converter set, so its JSON shape comes from
            // whatever the options resolve for XmlLanguage.
            JsonPropertyInfoValues<XmlLanguage> info3 = new JsonPropertyInfoValues<XmlLanguage>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(FontFamilyMap),
                Converter = null,
                Getter = static obj => ((FontFamilyMap)obj).Language,
                Setter = static (obj, value) => ((FontFamilyMap)obj).Language = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Language",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(FontFamilyMap).GetProperty("Language", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(XmlLanguage), Array.Empty<Type>(), null)
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            return properties;
        }

        /// <summary>
        /// Writes the map as an object with properties in a fixed order: Unicode, Target, Scale,
        /// Language. A null map becomes a JSON null rather than an empty object.
        /// </summary>
        private void FontFamilyMapSerializeHandler(Utf8JsonWriter writer, FontFamilyMap value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The property names come from the PropName_ members rather than from the descriptors
            // above, so renaming a property needs both places kept in step.
            writer.WriteString(PropName_Unicode, value.Unicode);
            writer.WriteString(PropName_Target, value.Target);
            writer.WriteNumber(PropName_Scale, value.Scale);
            // The name has to be written here because XmlLanguageSerializeHandler is called as a
            // value writer. It writes only the value, and leaving out this call would produce
            // invalid JSON.
            writer.WritePropertyName(PropName_Language);
            XmlLanguageSerializeHandler(writer, value.Language);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily resolves the collection metadata through Options and keeps it in the backing
        /// field. Later reads skip the lookup unless the field is still null.
        /// </summary>
        public JsonTypeInfo<FontFamilyMapCollection> FontFamilyMapCollection
            => _FontFamilyMapCollection ??= (JsonTypeInfo<FontFamilyMapCollection>)Options
                .GetTypeInfo(typeof(FontFamilyMapCollection));

        private JsonTypeInfo<FontFamilyMapCollection> Create_FontFamilyMapCollection(JsonSerializerOptions options)
        {
            // A runtime custom converter for the collection wins. In that case none of the values
            // below are applied, but OriginatingResolver is still set.
            if (!TryGetTypeInfoForRuntimeCustomConverter<FontFamilyMapCollection>(options, out JsonTypeInfo<FontFamilyMapCollection> typeInfo))
            {
                // SerializeHandler gives a direct write path. ObjectCreator is left null, so no
                // creation delegate is supplied for this list type.
                JsonCollectionInfoValues<FontFamilyMapCollection> objectInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = FontFamilyMapCollectionSerializeHandler
                };

                // Treated as an IList of FontFamilyMap, so its JSON form is an array of map
                // objects.
                typeInfo = JsonMetadataServices.CreateIListInfo<FontFamilyMapCollection, FontFamilyMap>(
                    options, objectInfo);

                typeInfo.NumberHandling = null;
            }

            // Set on both branches so the metadata records this context as its source, whichever
            // path built it.
            typeInfo.OriginatingResolver = this;
            return typeInfo;
        }

        /// <summary>
        /// Writes a JSON array by index from 0 to Count - 1, delegating each element to the
        /// single-map handler. A null element therefore appears as null inside the array. For
        /// example, a collection of two maps yields [ {…}, {…} ].
        /// </summary>
        private void FontFamilyMapCollectionSerializeHandler(Utf8JsonWriter writer, FontFamilyMapCollection value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                FontFamilyMapSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        public JsonTypeInfo<LanguageSpecificStringDictionary> LanguageSpecificStringDictionary
            => _LanguageSpecificStringDictionary ??= (JsonTypeInfo<LanguageSpecificStringDictionary>)Options
                .GetTypeInfo(typeof(LanguageSpecificStringDictionary));

        /// <summary>
        /// Builds dictionary metadata keyed by XmlLanguage with string values. SerializeHandler is
        /// null, so there is no direct write path here and writing goes through the metadata-based
        /// dictionary handling.
        /// </summary>
        private JsonTypeInfo<LanguageSpecificStringDictionary> Create_LanguageSpecificStringDictionary(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<LanguageSpecificStringDictionary>(options, out JsonTypeInfo<LanguageSpecificStringDictionary> typeInfo))
            {
                JsonCollectionInfoValues<LanguageSpecificStringDictionary> info = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = null
                };

                // The XmlLanguage key type must be usable as a JSON property name under these
                // options for the dictionary to be written as an object.
                typeInfo = JsonMetadataServices.CreateIDictionaryInfo<LanguageSpecificStringDictionary, XmlLanguage, string>(
                    options, info);

                typeInfo.NumberHandling = null;
            }

            typeInfo.OriginatingResolver = this;
            return typeInfo;
        }

        /// <summary>
        /// Caches Point metadata the same way as the other type-info properties. Point is a struct,
        /// so the cached metadata describes a value type.
        /// </summary>
        public JsonTypeInfo<Point> Point => _Point ??= (JsonTypeInfo<Point>)Options.GetTypeInfo(typeof(Point));

        private JsonTypeInfo<Point> Create_Point(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Point>(options, out JsonTypeInfo<Point> typeInfo))
            {
                // ObjectCreator returns default, so reading starts from a point at (0, 0). Any
                // coordinate missing from the JSON stays 0.
                JsonObjectInfoValues<Point> objectInfo = new()
                {
                    ObjectCreator = static () => default,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => PointPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(Point).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                    SerializeHandler = PointSerializeHandler
                };

                // The parameterless-constructor path is used because
                // ObjectWithParameterizedConstructorCreator is null.
                typeInfo = JsonMetadataServices.CreateObjectInfo<Point>(options, objectInfo);
                typeInfo.NumberHandling = null;
            }

            typeInfo.OriginatingResolver = this;
            return typeInfo;
        }

        /// <summary>
        /// Builds the X and Y descriptors for Point, in that order, as doubles with default number
        /// handling.
        /// </summary>
        private static JsonPropertyInfo[] PointPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[2];

            JsonPropertyInfoValues<double> info0 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Point),
                Converter = null,
                Getter = static obj => ((Point)obj).X,
                Setter = static (obj, value) => Unsafe.Unbox<Point>(obj).X = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "X",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Point).GetProperty("X", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null)
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo<double>(options, info0);

            JsonPropertyInfoValues<double> info1 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(Point),
                Converter = null,
                Getter = static obj => ((Point)obj).Y,
                Setter = static (obj, value) => Unsafe.Unbox<Point>(obj).Y = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Y",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(Point).GetProperty("Y", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(double), Array.Empty<Type>(), null)
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<double>(options, info1);

            return properties;
        }
    }
}
