#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable is assigned but its value is never used 
#pragma warning disable IL2026, IL3050 // Suppress aot and trimming warnings
#nullable disable annotations // Nullability info is not relevant to source generation

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings> Create_ReadOnlyInternalChannelSettings(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings((string)args[0], (string)args[1], (bool)args[2], args[3], (global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties)args[4], (string)args[5], (bool)args[6], (global::ZallaRen.Common.Entities.MetaAttributeCollection)args[7], (global::ZallaRen.Common.Entities.Series)args[8]),
                    PropertyMetadataInitializer = _ => ReadOnlyInternalChannelSettingsPropInit(options),
                    ConstructorParameterMetadataInitializer = ReadOnlyInternalChannelSettingsCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { typeof(string), typeof(string), typeof(bool), typeof(object), typeof(global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties), typeof(string), typeof(bool), typeof(global::ZallaRen.Common.Entities.MetaAttributeCollection), typeof(global::ZallaRen.Common.Entities.Series) }, null),
                    SerializeHandler = null
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0219
#pragma warning restore IL2026, IL3050
#nullable enable
