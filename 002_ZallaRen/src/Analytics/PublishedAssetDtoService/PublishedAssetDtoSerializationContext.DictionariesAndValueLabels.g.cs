using ZallaRen.Common;
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class PublishedAssetDtoSerializationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendarFrequency> Create_SeriesCalendarFrequency(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.SeriesCalendarFrequency> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Entities.SeriesCalendarFrequency>(options));
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        /// <summary>
        /// Defines the JsonTypeInfo for global::ZallaRen.Common.Entities.ValueLabels
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ValueLabels> ValueLabels => this._ValueLabels ?? (this._ValueLabels = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ValueLabels>)this.Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.ValueLabels)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ValueLabels> Create_ValueLabels(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.ValueLabels> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.ValueLabels>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Entities.ValueLabels>(options, new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.Common.Entities.ValueLabels>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ValueLabelsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = ValueLabelsSerializeHandler
                });
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ValueLabelsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.MetaAttributeCollection[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ValueLabels),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ValueLabels)obj).Labels,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Labels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ValueLabels).GetProperty("Labels", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection[]), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.MetaAttributeCollection[]>(options, info0);
            properties[0].IsGetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Entities.ValueLabels),
                Converter = null,
                Getter = static obj => ((global::ZallaRen.Common.Entities.ValueLabels)obj).StartIndex,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartIndex",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Entities.ValueLabels).GetProperty("StartIndex", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            return properties;
        }

        private void ValueLabelsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.Common.Entities.ValueLabels? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Labels);
            global::ZallaRen.Common.Entities.MetaAttributeCollection[]? temp4_Labels = value.Labels;
            MetaAttributeCollectionArraySerializeHandler(writer, temp4_Labels);
            writer.WriteNumber(PropName_StartIndex, value.StartIndex);

            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Weekdays>? _Weekdays;
        /// <summary>
        /// Defines the JsonTypeInfo for global::ZallaRen.Common.Entities.Weekdays
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Weekdays> Weekdays => this._Weekdays ?? (this._Weekdays = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Weekdays>)this.Options.GetTypeInfo(typeof(global::ZallaRen.Common.Entities.Weekdays)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Weekdays> Create_Weekdays(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Entities.Weekdays> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Entities.Weekdays>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Entities.Weekdays>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.Common.Entities.Weekdays>(options));
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        /// <summary>
        /// Defines the JsonTypeInfo for global::ZallaRen.Common.Mri
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Mri> Mri => this._Mri ?? (this._Mri = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Mri>)this.Options.GetTypeInfo(typeof(global::ZallaRen.Common.Mri)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Mri> Create_Mri(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.Common.Mri> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Mri>(options, out objectInfo))
            {
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::ZallaRen.Common.Mri), new global::ZallaRen.Common.Utilities.MriJsonConverter(), options, true);
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.Common.Mri>(options, converter);
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        /// <summary>
        /// Defines the JsonTypeInfo for global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>> DictionaryStringIInternalChannelSettings => this._DictionaryStringIInternalChannelSettings ?? (this._DictionaryStringIInternalChannelSettings = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>> Create_DictionaryStringIInternalChannelSettings(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>, string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>(options, new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>(),
                    SerializeHandler = DictionaryStringIInternalChannelSettingsSerializeHandler
                });
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private void DictionaryStringIInternalChannelSettingsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            foreach (global::System.Collections.Generic.KeyValuePair<string, global::ZallaRen.AnalyticsProperties.Analyses.IInternalChannelSettings> entry in value)
            {
                writer.WritePropertyName(entry.Key);
                global::System.Text.Json.JsonSerializer.Serialize(writer, entry.Value, this.IInternalChannelSettings);
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the JsonTypeInfo for global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>> DictionaryStringReadOnlyChannelCalculationResult => this._DictionaryStringReadOnlyChannelCalculationResult ?? (this._DictionaryStringReadOnlyChannelCalculationResult = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>> Create_DictionaryStringReadOnlyChannelCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>, string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>(options, new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>(),
                    SerializeHandler = DictionaryStringReadOnlyChannelCalculationResultSerializeHandler
                });
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private void DictionaryStringReadOnlyChannelCalculationResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            foreach (global::System.Collections.Generic.KeyValuePair<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyChannelCalculationResult> entry in value)
            {
                writer.WritePropertyName(entry.Key);
                ReadOnlyChannelCalculationResultSerializeHandler(writer, entry.Value);
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the JsonTypeInfo for global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>> DictionaryStringReadOnlyListChannelCalculationResult => this._DictionaryStringReadOnlyListChannelCalculationResult ?? (this._DictionaryStringReadOnlyListChannelCalculationResult = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>> Create_DictionaryStringReadOnlyListChannelCalculationResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>, string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>(options, new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>(),
                    SerializeHandler = DictionaryStringReadOnlyListChannelCalculationResultSerializeHandler
                });
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private void DictionaryStringReadOnlyListChannelCalculationResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.Dictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            foreach (global::System.Collections.Generic.KeyValuePair<string, global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyListChannelCalculationResult> entry in value)
            {
                writer.WritePropertyName(entry.Key);
                ReadOnlyListChannelCalculationResultSerializeHandler(writer, entry.Value);
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the JsonTypeInfo for global::System.Collections.Generic.Dictionary<string, string>
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> DictionaryStringString => this._DictionaryStringString ?? (this._DictionaryStringString = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<string, string>)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> Create_DictionaryStringString(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<string, string>>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<string, string>, string, string>(options, new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, string>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, string>(),
                    SerializeHandler = DictionaryStringStringSerializeHandler
                });
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private void DictionaryStringStringSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.Dictionary<string, string>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            foreach (global::System.Collections.Generic.KeyValuePair<string, string> entry in value)
            {
                writer.WriteString(entry.Key, entry.Value);
            }

            writer.WriteEndObject();
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.HashSet<object?>>? _HashSetObject;
        /// <summary>
        /// Defines the JsonTypeInfo for global::System.Collections.Generic.HashSet<object?>
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.HashSet<object?>> HashSetObject => this._HashSetObject ?? (this._HashSetObject = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.HashSet<object?>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.HashSet<object?>)));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.HashSet<object?>> Create_HashSetObject(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.HashSet<object?>> objectInfo;
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.HashSet<object?>>(options, out objectInfo))
            {
                objectInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateISetInfo<global::System.Collections.Generic.HashSet<object?>, object?>(options, new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.HashSet<object?>>
                {
                    ObjectCreator = static () => new global::System.Collections.Generic.HashSet<object?>(),
                    SerializeHandler = null
                });
                objectInfo.NumberHandling = null;
            }

            objectInfo.OriginatingResolver = this;
            return objectInfo;
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>>? _IEnumerableAnalysisChannelProperties;
        /// <summary>
        /// Defines the JsonTypeInfo for global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>> IEnumerableAnalysisChannelProperties => this._IEnumerableAnalysisChannelProperties ?? (this._IEnumerableAnalysisChannelProperties = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>>)this.Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties>)));
    }
}
