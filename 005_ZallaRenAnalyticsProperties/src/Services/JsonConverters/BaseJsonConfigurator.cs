/*
 * Prepares System.Text.Json options for the analytics property types, and both entry points add
 * the same list of custom converters. Configure then replaces the type resolver with
 * PolymorphicTypeResolver and allows NaN and Infinity as named number literals. CreateOptions
 * instead copies the options of the source-generated ReadOnlyCalculationResultContext and chains
 * the polymorphic modifier onto that context.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public static class BaseJsonConfigurator
    {
        public static void Configure(JsonSerializerOptions options)
        {
            // Converters are added first, and System.Text.Json uses the first converter in the
            // list whose CanConvert accepts a type, so reordering changes which one wins if two
            // overlap.
            ConfigureSourceGenerated(options);
            options.TypeInfoResolver = new PolymorphicTypeResolver();
            options.NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals;
        }

        public static void ConfigureSourceGenerated(JsonSerializerOptions options)
        {
            options.Converters.Add(new MetadataJsonConverter());
            options.Converters.Add(new TitleValueJsonConverter());
            options.Converters.Add(new SeriesJsonConverter());
            options.Converters.Add(new SeriesCalendarJsonConverter());
            options.Converters.Add(new PointInTimeJsonConverter());
            options.Converters.Add(new FontFamilyJsonConverter());
            options.Converters.Add(new ValueLabelsJsonConverter());
            options.Converters.Add(new ColorJsonConverter());
            options.Converters.Add(new ThicknessJsonConverter());
            options.Converters.Add(new FontWeightJsonConverter());
            options.Converters.Add(new SizeJsonConverter());
            options.Converters.Add(new ImmutableMultiTreeJsonConverterFactory());
            options.Converters.Add(new ListKeyValueJsonConverter());
        }

        public static JsonSerializerOptions CreateOptions()
        {
            // The copy constructor yields a mutable copy, so the shared context options are left
            // untouched when converters are added below.
            var options = new JsonSerializerOptions(ReadOnlyCalculationResultContext.Default.Options)
            {
                TypeInfoResolver = JsonTypeInfoResolver.WithAddedModifier(
                    ReadOnlyCalculationResultContext.Default,
                    PolymorphicTypeResolver.AddPolymorphicTypeInfo)
            };

            ConfigureSourceGenerated(options);

            return options;
        }
    }
}
