/*
 * Exposes the bar-chart GraphProperties members through accessor methods that take a plain object,
 * so code holding only an object reference can read and write each property and fetch its
 * reflection metadata. Every getter and setter casts its argument to GraphProperties and forwards
 * straight to the matching property, with no conversion or validation of the value. Most
 * properties come as a get/set pair plus an Attributes method that looks the property up by name,
 * exact type and empty index list. The WithSuffix texts, Glyphs and ActualGradientColor have only
 * a getter here. The class holds no fields, so its methods can be called in any order.
 */
#pragma warning disable CA1823
#pragma warning disable CA2009
#pragma warning disable SYSLIB1005
#pragma warning disable CS0219
#pragma warning disable CS0162
#pragma warning disable CA1062
#pragma warning disable CA1861
#pragma warning disable CA1866
#pragma warning disable CA1869
#pragma warning disable CA2252
#pragma warning disable IDE1006
#pragma warning disable IDE0060


using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using System;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private sealed partial class PropertyAccessors
        {
            /// <summary>
            /// The cast needs obj to be a GraphProperties or a type derived from it; any other
            /// object throws InvalidCastException. A null obj casts to null and then throws
            /// NullReferenceException on the property read. Every accessor below behaves the same
            /// way.
            /// </summary>
            internal string GetBarGraphLegendText(object obj)
            {
                return ((GraphProperties)obj).LegendText;
            }
            /// <summary>
            /// Passes value through unchanged, null included; any checking or change notification
            /// happens in the LegendText setter itself, not here.
            /// </summary>
            internal void SetBarGraphLegendText(object obj, string value)
            {
                ((GraphProperties)obj).LegendText = value;
            }
            /// <summary>
            /// Uses the GetProperty overload that matches name, binding flags, return type and
            /// parameter types together. Instance with both Public and NonPublic finds the property
            /// whatever its accessibility. typeof(string) must equal the declared type exactly, and
            /// the empty Type array limits the match to a non-indexed property. It returns null
            /// when nothing matches and throws AmbiguousMatchException if several do, and it
            /// repeats the lookup on each call because nothing is cached.
            /// </summary>
            internal System.Reflection.ICustomAttributeProvider GetBarGraphLegendTextAttributes()
            {
                return typeof(GraphProperties).GetProperty("LegendText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Reads ToolTipText with the same cast rules as GetBarGraphLegendText, so a wrong or
            /// null obj throws rather than returning a default.
            /// </summary>
            internal string GetBarGraphToolTipText(object obj)
            {
                return ((GraphProperties)obj).ToolTipText;
            }
            /// <summary>
            /// Stores the value as given; an empty or null string reaches ToolTipText unchanged.
            /// </summary>
            internal void SetBarGraphToolTipText(object obj, string value)
            {
                ((GraphProperties)obj).ToolTipText = value;
            }
            /// <summary>
            /// The property name is only a string here. If ToolTipText is renamed or its type
            /// changed without updating this string and typeof(string), the lookup returns null
            /// instead of failing at compile time.
            /// </summary>
            internal System.Reflection.ICustomAttributeProvider GetBarGraphToolTipTextAttributes()
            {
                return typeof(GraphProperties).GetProperty("ToolTipText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// FullDescription is read straight from the graph object, with no fallback to
            /// LegendText or any other text when it is null or empty.
            /// </summary>
            internal string GetBarGraphFullDescription(object obj)
            {
                return ((GraphProperties)obj).FullDescription;
            }
            /// <summary>
            /// Writes FullDescription directly; the FullDescriptionWithSuffix value read further
            /// down comes from GraphProperties, not from this method.
            /// </summary>
            internal void SetBarGraphFullDescription(object obj, string value)
            {
                ((GraphProperties)obj).FullDescription = value;
            }
            /// <summary>
            /// Matches FullDescription only if it is declared as string; a declaration of any other
            /// type makes this return null.
            /// </summary>
            internal System.Reflection.ICustomAttributeProvider GetBarGraphFullDescriptionAttributes()
            {
                return typeof(GraphProperties).GetProperty("FullDescription", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// LegendSuffix is the writable suffix member in this group; the three WithSuffix
            /// values below can only be read through this class.
            /// </summary>
            internal string GetBarGraphLegendSuffix(object obj)
            {
                return ((GraphProperties)obj).LegendSuffix;
            }
            /// <summary>
            /// Assigns the suffix as given; whatever the WithSuffix getters return after this is
            /// worked out inside GraphProperties.
            /// </summary>
            internal void SetBarGraphLegendSuffix(object obj, string value)
            {
                ((GraphProperties)obj).LegendSuffix = value;
            }
            /// <summary>
            /// Same lookup pattern as the other Attributes methods: the name, the exact type string
            /// and no index parameters must all match.
            /// </summary>
            internal System.Reflection.ICustomAttributeProvider GetBarGraphLegendSuffixAttributes()
            {
                return typeof(GraphProperties).GetProperty("LegendSuffix", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// No setter is offered for LegendTextWithSuffix. Through this class the value can be
            /// read but never assigned, and its content comes entirely from the GraphProperties
            /// getter.
            /// </summary>
            internal string GetBarGraphLegendTextWithSuffix(object obj)
            {
                return ((GraphProperties)obj).LegendTextWithSuffix;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphLegendTextWithSuffixAttributes()
            {
                // Finds the property even if it has no public setter, because the match uses the
                // name, type and binding flags and ignores which accessors exist.
                return typeof(GraphProperties).GetProperty("LegendTextWithSuffix", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Read-only like LegendTextWithSuffix; there is no
            /// SetBarGraphFullDescriptionWithSuffix in this class.
            /// </summary>
            internal string GetBarGraphFullDescriptionWithSuffix(object obj)
            {
                return ((GraphProperties)obj).FullDescriptionWithSuffix;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphFullDescriptionWithSuffixAttributes()
            {
                return typeof(GraphProperties).GetProperty("FullDescriptionWithSuffix", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Read-only text: only this getter and the Attributes lookup below exist for
            /// ToolTipTextWithSuffix.
            /// </summary>
            internal string GetBarGraphToolTipTextWithSuffix(object obj)
            {
                return ((GraphProperties)obj).ToolTipTextWithSuffix;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphToolTipTextWithSuffixAttributes()
            {
                return typeof(GraphProperties).GetProperty("ToolTipTextWithSuffix", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns InputChannelId as stored; this class never checks it against any channel
            /// list.
            /// </summary>
            internal string GetBarGraphInputChannelId(object obj)
            {
                return ((GraphProperties)obj).InputChannelId;
            }
            /// <summary>
            /// Any string, including null or an empty string, is written to InputChannelId without
            /// a check.
            /// </summary>
            internal void SetBarGraphInputChannelId(object obj, string value)
            {
                ((GraphProperties)obj).InputChannelId = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphInputChannelIdAttributes()
            {
                return typeof(GraphProperties).GetProperty("InputChannelId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Only a getter is offered for Glyphs, so the GlyphsProperties value cannot be
            /// replaced through this class.
            /// </summary>
            internal GlyphsProperties GetBarGraphGlyphs(object obj)
            {
                return ((GraphProperties)obj).Glyphs;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphGlyphsAttributes()
            {
                // The return type passed is typeof(GlyphsProperties), so the lookup matches only
                // if Glyphs is declared with exactly that type, not with a base type or an
                // interface.
                return typeof(GraphProperties).GetProperty("Glyphs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(GlyphsProperties), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// CustomLegendText is read as its own member; this method does not compare it with
            /// LegendText or fall back to it.
            /// </summary>
            internal string GetBarGraphCustomLegendText(object obj)
            {
                return ((GraphProperties)obj).CustomLegendText;
            }
            /// <summary>
            /// Writes CustomLegendText directly; LegendText is not touched by this method.
            /// </summary>
            internal void SetBarGraphCustomLegendText(object obj, string value)
            {
                ((GraphProperties)obj).CustomLegendText = value;
            }
            /// <summary>
            /// Looks up CustomLegendText under the same name-and-exact-type rule as the other
            /// string properties.
            /// </summary>
            internal System.Reflection.ICustomAttributeProvider GetBarGraphCustomLegendTextAttributes()
            {
                return typeof(GraphProperties).GetProperty("CustomLegendText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns null on purpose, giving no attribute provider at all. Code that uses these
            /// Attributes methods must therefore handle a null provider, which the
            /// GetProperty-based methods can also return when no property matches.
            /// </summary>
            internal System.Reflection.ICustomAttributeProvider GetBarGraphNoAttributes()
            {
                return null;
            }
            /// <summary>
            /// Returns GraphStyleSource unchanged; these methods apply no conversion or default.
            /// </summary>
            internal GraphStyleSource GetBarGraphGraphStyleSource(object obj)
            {
                return ((GraphProperties)obj).GraphStyleSource;
            }
            /// <summary>
            /// Assigns the given GraphStyleSource directly to the graph object.
            /// </summary>
            internal void SetBarGraphGraphStyleSource(object obj, GraphStyleSource value)
            {
                ((GraphProperties)obj).GraphStyleSource = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphGraphStyleSourceAttributes()
            {
                // The type argument typeof(GraphStyleSource) has to match the property's declared
                // type exactly for the lookup to succeed.
                return typeof(GraphProperties).GetProperty("GraphStyleSource", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(GraphStyleSource), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// UseCustomHeight and Height have separate accessors, and these methods do not link
            /// them. Any rule about which value applies lives in GraphProperties.
            /// </summary>
            internal bool GetBarGraphUseCustomHeight(object obj)
            {
                return ((GraphProperties)obj).UseCustomHeight;
            }
            /// <summary>
            /// Sets only the flag; Height keeps whatever value it already had.
            /// </summary>
            internal void SetBarGraphUseCustomHeight(object obj, bool value)
            {
                ((GraphProperties)obj).UseCustomHeight = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphUseCustomHeightAttributes()
            {
                return typeof(GraphProperties).GetProperty("UseCustomHeight", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns the stored double as is; no range or NaN check happens here.
            /// </summary>
            internal double GetBarGraphHeight(object obj)
            {
                return ((GraphProperties)obj).Height;
            }
            /// <summary>
            /// Any double, including negative, zero, NaN or infinity, is passed to the Height
            /// setter unchanged.
            /// </summary>
            internal void SetBarGraphHeight(object obj, double value)
            {
                ((GraphProperties)obj).Height = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphHeightAttributes()
            {
                return typeof(GraphProperties).GetProperty("Height", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(double), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Flag paired with BubbleSize below; reading it has no effect on BubbleSize.
            /// </summary>
            internal bool GetBarGraphUseCustomBubbleSize(object obj)
            {
                return ((GraphProperties)obj).UseCustomBubbleSize;
            }
            internal void SetBarGraphUseCustomBubbleSize(object obj, bool value)
            {
                ((GraphProperties)obj).UseCustomBubbleSize = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphUseCustomBubbleSizeAttributes()
            {
                return typeof(GraphProperties).GetProperty("UseCustomBubbleSize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns BubbleSize whether or not UseCustomBubbleSize is set, since this getter does
            /// not consult the flag.
            /// </summary>
            internal double GetBarGraphBubbleSize(object obj)
            {
                return ((GraphProperties)obj).BubbleSize;
            }
            /// <summary>
            /// Writes BubbleSize without a range check, the same as SetBarGraphHeight.
            /// </summary>
            internal void SetBarGraphBubbleSize(object obj, double value)
            {
                ((GraphProperties)obj).BubbleSize = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphBubbleSizeAttributes()
            {
                return typeof(GraphProperties).GetProperty("BubbleSize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(double), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Flag paired with Overhang; the two are read and written independently here.
            /// </summary>
            internal bool GetBarGraphUseCustomOverhang(object obj)
            {
                return ((GraphProperties)obj).UseCustomOverhang;
            }
            internal void SetBarGraphUseCustomOverhang(object obj, bool value)
            {
                ((GraphProperties)obj).UseCustomOverhang = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphUseCustomOverhangAttributes()
            {
                return typeof(GraphProperties).GetProperty("UseCustomOverhang", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns Overhang regardless of the UseCustomOverhang flag.
            /// </summary>
            internal double GetBarGraphOverhang(object obj)
            {
                return ((GraphProperties)obj).Overhang;
            }
            /// <summary>
            /// Passes any double to Overhang, zero and negative values included.
            /// </summary>
            internal void SetBarGraphOverhang(object obj, double value)
            {
                ((GraphProperties)obj).Overhang = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphOverhangAttributes()
            {
                return typeof(GraphProperties).GetProperty("Overhang", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(double), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Flag paired with RelativeValue, following the same flag-and-value layout as height,
            /// bubble size and overhang.
            /// </summary>
            internal bool GetBarGraphUseCustomRelativeValue(object obj)
            {
                return ((GraphProperties)obj).UseCustomRelativeValue;
            }
            internal void SetBarGraphUseCustomRelativeValue(object obj, bool value)
            {
                ((GraphProperties)obj).UseCustomRelativeValue = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphUseCustomRelativeValueAttributes()
            {
                return typeof(GraphProperties).GetProperty("UseCustomRelativeValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns RelativeValue without looking at UseCustomRelativeValue.
            /// </summary>
            internal double GetBarGraphRelativeValue(object obj)
            {
                return ((GraphProperties)obj).RelativeValue;
            }
            /// <summary>
            /// Writes RelativeValue as given; these methods do no scaling or clamping.
            /// </summary>
            internal void SetBarGraphRelativeValue(object obj, double value)
            {
                ((GraphProperties)obj).RelativeValue = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphRelativeValueAttributes()
            {
                return typeof(GraphProperties).GetProperty("RelativeValue", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(double), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Flag paired with IncludeNegativeValues; both are bool, so each lookup below passes
            /// typeof(bool).
            /// </summary>
            internal bool GetBarGraphUseCustomIncludeNegativeValues(object obj)
            {
                return ((GraphProperties)obj).UseCustomIncludeNegativeValues;
            }
            internal void SetBarGraphUseCustomIncludeNegativeValues(object obj, bool value)
            {
                ((GraphProperties)obj).UseCustomIncludeNegativeValues = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphUseCustomIncludeNegativeValuesAttributes()
            {
                return typeof(GraphProperties).GetProperty("UseCustomIncludeNegativeValues", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// Returns the IncludeNegativeValues setting directly, whatever
            /// UseCustomIncludeNegativeValues holds.
            /// </summary>
            internal bool GetBarGraphIncludeNegativeValues(object obj)
            {
                return ((GraphProperties)obj).IncludeNegativeValues;
            }
            internal void SetBarGraphIncludeNegativeValues(object obj, bool value)
            {
                ((GraphProperties)obj).IncludeNegativeValues = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphIncludeNegativeValuesAttributes()
            {
                return typeof(GraphProperties).GetProperty("IncludeNegativeValues", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// System.Windows.Media.Color is a struct, so this hands back a copy. Changing channels
            /// on the returned value leaves the graph's colour unchanged until it is written back
            /// through SetBarGraphActualColor.
            /// </summary>
            internal Color GetBarGraphActualColor(object obj)
            {
                return ((GraphProperties)obj).ActualColor;
            }
            /// <summary>
            /// Assigns the whole Color value in one step; this method never sets individual
            /// channels.
            /// </summary>
            internal void SetBarGraphActualColor(object obj, Color value)
            {
                ((GraphProperties)obj).ActualColor = value;
            }
            internal System.Reflection.ICustomAttributeProvider GetBarGraphActualColorAttributes()
            {
                // typeof(Color) resolves to System.Windows.Media.Color through the using
                // directive, and the property must be declared with that exact type to be found.
                return typeof(GraphProperties).GetProperty("ActualColor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, typeof(Color), System.Array.Empty<Type>(), null);
            }
            /// <summary>
            /// ActualGradientColor has only this getter; this class offers no setter and no
            /// Attributes method for it.
            /// </summary>
            internal GradientColor GetBarGraphActualGradientColor(object obj)
            {
                return ((GraphProperties)obj).ActualGradientColor;
            }
        }
    }
}
