/*
 * Describes to System.Text.Json how an AxisValueLabelProperties object maps to JSON, as metadata
 * on a JsonSerializerContext. One method builds 25 property descriptors, each pairing a property
 * name with a typed getter, an optional setter and ignore or nullability rules. Every descriptor
 * is created against the options passed in, so the naming policy, number handling, default ignore
 * rule and the converter for each property type all come from those options. The order of the
 * returned array is the order in which properties are written, while reading matches JSON members
 * by name. Two entries are always ignored, one can be written but not set, and two carry
 * non-nullable annotations.
 */
using System;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
	{
		/// <summary>
		/// Builds a new array and new descriptors on every call and keeps nothing between calls, so
		/// the options passed here alone decide how all 25 entries behave.
		/// </summary>
		private static JsonPropertyInfo[] AxisValueLabelPropertiesPropInit(JsonSerializerOptions options)
		{
			// The length must match the slots filled below. Indices 0 to 24 are each assigned
			// exactly once. A new property needs both a larger length and its own index, or the
			// assignment throws or leaves a null slot in the array.
			JsonPropertyInfo[] properties = new JsonPropertyInfo[25];
			// Entries 0 and 1 belong directly to AxisValueLabelProperties, so their getters cast
			// to that type. Later entries cast to AxisValueLabelPropertiesBase or
			// StyleFontPropertiesBase instead.
			JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource> values0 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>
			{
				// These flags describe a public, non-virtual property rather than a field.
				// Converter null means the converter for the property type is resolved from the
				// options. IgnoreCondition null means the options' default ignore rule applies.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties)obj).StyleSource,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties)obj).StyleSource = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "StyleSource",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties).GetProperty("StyleSource", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), global::System.Array.Empty<global::System.Type>(), null),
			};
			// JsonPropertyName is null, so the JSON name is PropertyName run through the options'
			// naming policy. With a camel-case policy "StyleSource" is written as "styleSource";
			// with no policy it stays "StyleSource".
			properties[0] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(options, values0);
			// HorizontalOrientation has a getter but no setter, so it is written on serialization,
			// but a value for it in incoming JSON is never assigned.
			JsonPropertyInfoValues<global::System.Windows.Controls.Orientation> values1 = new JsonPropertyInfoValues<global::System.Windows.Controls.Orientation>
			{
				// Orientation is an enum, so it is written as its number unless the options carry
				// a string enum converter. With default options, Orientation.Vertical comes out as
				// 1.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties)obj).HorizontalOrientation,
				Setter = null,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "HorizontalOrientation",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties).GetProperty("HorizontalOrientation", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Controls.Orientation), global::System.Array.Empty<global::System.Type>(), null),
			};
			// Each AttributeProviderFactory is a static lambda that reflects the property only
			// when it is invoked. It matches by name, instance binding, exact return type and an
			// empty index list, and GetProperty returns null rather than a wrong property when
			// nothing matches.
			properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Controls.Orientation>(options, values1);
			// TextResult starts the sixteen entries at indices 2 to 17 declared on
			// AxisValueLabelPropertiesBase. No non-nullable annotation is set, so a null
			// TextResult is written as JSON null unless the options' ignore rule skips nulls.
			JsonPropertyInfoValues<string> values2 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).TextResult,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).TextResult = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "TextResult",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("TextResult", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
			};
			// Both accessors exist, so a value read from JSON is stored through the setter lambda
			// and TextResult round-trips.
			properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, values2);
			// ExpressionContext is registered only to be excluded. With IgnoreCondition Always and
			// no getter or setter, it is never written, and a JSON member with its name is never
			// assigned.
			JsonPropertyInfoValues<object> values3 = new JsonPropertyInfoValues<object>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = null,
				Setter = null,
				IgnoreCondition = JsonIgnoreCondition.Always,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "ExpressionContext",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => null,
			};
			// Its property type is given as object and its attribute factory returns null, so
			// neither a converter choice nor a reflection lookup matters for it. It still fills
			// slot 3.
			properties[3] = JsonMetadataServices.CreatePropertyInfo<object>(options, values3);
			// State is read and written like its neighbours.
			JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState> values4 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>
			{
				// The getter casts to AxisValueLabelPropertiesBase, so an instance that is not of
				// that type throws InvalidCastException here. All lambdas are static and capture
				// nothing from this call.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).State,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).State = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "State",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("State", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[4] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>(options, values4);
			// Background is a GradientColor; since Converter is null, its JSON shape depends
			// entirely on the converter the options resolve for that type.
			JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor> values5 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Background,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Background = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Background",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("Background", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[5] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, values5);
			// Marks Background as non-nullable when read. The serializer enforces this only when
			// the options enable RespectNullableAnnotations; in that case writing a null
			// Background throws.
			properties[5].IsGetNullable = false;
			// The same rule applies on read: a JSON null for Background throws when nullable
			// annotations are respected. Each direction has its own flag, so clearing one lets
			// null through on that path only.
			properties[5].IsSetNullable = false;
			// BackgroundColor is excluded like ExpressionContext, with no accessors, but its
			// attribute factory still looks up the reflected property, so attributes on it stay
			// inspectable while its value never appears in JSON.
			JsonPropertyInfoValues<global::System.Windows.Media.Color> values6 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = null,
				Setter = null,
				IgnoreCondition = JsonIgnoreCondition.Always,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "BackgroundColor",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("BackgroundColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
			};
			// Ignored entries still occupy slots, so removing this one would require renumbering
			// every later index down to 24.
			properties[6] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, values6);
			// Alignment is the WPF TextAlignment enum: Left 0, Right 1, Center 2 and Justify 3,
			// written as those numbers unless the options convert enums to strings.
			JsonPropertyInfoValues<global::System.Windows.TextAlignment> values7 = new JsonPropertyInfoValues<global::System.Windows.TextAlignment>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Alignment,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Alignment = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Alignment",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("Alignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.TextAlignment), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[7] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.TextAlignment>(options, values7);
			// BorderColor is a WPF Color and, unlike BackgroundColor, has both accessors, so it is
			// written and read. Its JSON form comes from whatever the options resolve for Color.
			JsonPropertyInfoValues<global::System.Windows.Media.Color> values8 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).BorderColor,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).BorderColor = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "BorderColor",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("BorderColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[8] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, values8);
			// BorderWidth takes the options' number handling because NumberHandling is null. Under
			// the default strict handling, NaN or infinity throws on write and a quoted "2" is
			// rejected on read. With AllowReadingFromString, "2" reads as 2.0.
			JsonPropertyInfoValues<double> values9 = new JsonPropertyInfoValues<double>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).BorderWidth,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).BorderWidth = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "BorderWidth",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("BorderWidth", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[9] = JsonMetadataServices.CreatePropertyInfo<double>(options, values9);
			// BorderRounding is a bool, so only JSON true or false is accepted; number handling
			// has no effect on it.
			JsonPropertyInfoValues<bool> values10 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).BorderRounding,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).BorderRounding = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "BorderRounding",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("BorderRounding", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[10] = JsonMetadataServices.CreatePropertyInfo<bool>(options, values10);
			// Margin is typed double, so its JSON is a single number and follows the same
			// number-handling rules as BorderWidth; a margin of 4 is written as 4.
			JsonPropertyInfoValues<double> values11 = new JsonPropertyInfoValues<double>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Margin,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Margin = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Margin",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("Margin", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[11] = JsonMetadataServices.CreatePropertyInfo<double>(options, values11);
			// Text is the second string entry and, unlike TextResult, receives non-nullable
			// annotations right after it is created.
			JsonPropertyInfoValues<string> values12 = new JsonPropertyInfoValues<string>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Text,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).Text = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "Text",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("Text", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[12] = JsonMetadataServices.CreatePropertyInfo<string>(options, values12);
			// With RespectNullableAnnotations on, a null Text throws on write. Without that
			// option, null passes through as it does for TextResult.
			properties[12].IsGetNullable = false;
			// On read, a JSON null for Text throws under the same option. This flag is independent
			// of the write flag above.
			properties[12].IsSetNullable = false;
			// TextMode uses the ChartTitleMode type. The descriptor needs only the getter and
			// setter, whatever values that type defines.
			JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode> values13 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>
			{
				// As with every entry here, a null Converter sends the choice of converter for
				// ChartTitleMode to the options.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).TextMode,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).TextMode = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "TextMode",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("TextMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[13] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(options, values13);
			// HorizontalAlignment is the WPF enum Left 0, Center 1, Right 2, Stretch 3. For
			// example, Stretch is written as 3 with default options.
			JsonPropertyInfoValues<global::System.Windows.HorizontalAlignment> values14 = new JsonPropertyInfoValues<global::System.Windows.HorizontalAlignment>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).HorizontalAlignment,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).HorizontalAlignment = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "HorizontalAlignment",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("HorizontalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.HorizontalAlignment), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[14] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.HorizontalAlignment>(options, values14);
			// AlignHorizontally is stored as its own bool member. Reading it does not change
			// HorizontalAlignment, and reading HorizontalAlignment does not change it.
			JsonPropertyInfoValues<bool> values15 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).AlignHorizontally,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).AlignHorizontally = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "AlignHorizontally",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("AlignHorizontally", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[15] = JsonMetadataServices.CreatePropertyInfo<bool>(options, values15);
			// VerticalAlignment is the WPF enum Top 0, Center 1, Bottom 2, Stretch 3; Bottom is
			// written as 2 unless enums become strings.
			JsonPropertyInfoValues<global::System.Windows.VerticalAlignment> values16 = new JsonPropertyInfoValues<global::System.Windows.VerticalAlignment>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).VerticalAlignment,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).VerticalAlignment = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "VerticalAlignment",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("VerticalAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.VerticalAlignment), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[16] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.VerticalAlignment>(options, values16);
			// AlignVertically mirrors AlignHorizontally for the vertical axis and is a separate
			// bool member in JSON.
			JsonPropertyInfoValues<bool> values17 = new JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).AlignVertically,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase)obj).AlignVertically = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "AlignVertically",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelPropertiesBase).GetProperty("AlignVertically", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[17] = JsonMetadataServices.CreatePropertyInfo<bool>(options, values17);
			// Entries 18 to 24 are declared on StyleFontPropertiesBase, and each getter casts to
			// that type, so the instance must be assignable to it.
			JsonPropertyInfoValues<global::System.Windows.FontStyle> values18 = new JsonPropertyInfoValues<global::System.Windows.FontStyle>
			{
				// FontStyle is a WPF struct rather than an enum, so its JSON form is set by the
				// converter the options supply for it, not by enum handling.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStyle,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStyle = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FontStyle",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontStyle), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[18] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStyle>(options, values18);
			// FontWeight is likewise a WPF struct whose representation depends on the options'
			// converter for that type.
			JsonPropertyInfoValues<global::System.Windows.FontWeight> values19 = new JsonPropertyInfoValues<global::System.Windows.FontWeight>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontWeight,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontWeight = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FontWeight",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontWeight", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontWeight), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[19] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontWeight>(options, values19);
			// FontStretch follows the same pattern as FontStyle and FontWeight: getter and setter
			// present, converter taken from the options.
			JsonPropertyInfoValues<global::System.Windows.FontStretch> values20 = new JsonPropertyInfoValues<global::System.Windows.FontStretch>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStretch,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontStretch = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FontStretch",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontStretch", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.FontStretch), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[20] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.FontStretch>(options, values20);
			// FontFamily is a reference type with no non-nullable annotation, so a null value is
			// written as JSON null unless the options skip nulls, and a JSON null is accepted on
			// read.
			JsonPropertyInfoValues<global::System.Windows.Media.FontFamily> values21 = new JsonPropertyInfoValues<global::System.Windows.Media.FontFamily>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontFamily,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontFamily = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FontFamily",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontFamily", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.FontFamily), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[21] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.FontFamily>(options, values21);
			// FontSize is stored as a plain number; 12.5 is written as 12.5. No unit is applied in
			// this contract, because SelectedFontUnit at index 23 is a separate entry.
			JsonPropertyInfoValues<double> values22 = new JsonPropertyInfoValues<double>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontSize,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).FontSize = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FontSize",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("FontSize", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[22] = JsonMetadataServices.CreatePropertyInfo<double>(options, values22);
			// SelectedFontUnit is read and written independently of FontSize, so a document may
			// carry either one without the other.
			JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit> values23 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).SelectedFontUnit,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).SelectedFontUnit = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "SelectedFontUnit",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("SelectedFontUnit", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.FontUnit), global::System.Array.Empty<global::System.Type>(), null),
			};
			properties[23] = JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.FontUnit>(options, values23);
			// TextColor fills index 24, the last slot of the 25-element array.
			JsonPropertyInfoValues<global::System.Windows.Media.Color> values24 = new JsonPropertyInfoValues<global::System.Windows.Media.Color>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase),
				Converter = null,
				Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).TextColor,
				Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase)obj).TextColor = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "TextColor",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.StyleFontPropertiesBase).GetProperty("TextColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), null),
			};
			// After this assignment every slot from 0 to 24 holds a descriptor, and none is null.
			properties[24] = JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, values24);
			// Properties are written in array order, from StyleSource first to TextColor last, and
			// the two ignored entries produce nothing. On read, members are matched by name, with
			// case sensitivity set by PropertyNameCaseInsensitive in the options, so the order of
			// incoming members does not matter.
			return properties;
		}
	}
}
