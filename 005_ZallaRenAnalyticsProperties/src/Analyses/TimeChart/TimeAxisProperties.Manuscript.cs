/*
 * Resolves document variables into a time axis's manuscript property store, then loads that store
 * into the record's typed properties. The static constructor registers ApplyVariablesGenerated
 * once for the type. That method first handles the base AxisProperties keys and the three nested
 * stores. Then, for each property whose XSource entry names a document variable, it writes the
 * converted variable value under the matching target key. LoadRecordFromStoreGenerated later reads
 * those same keys and falls back to an IPropertyDefault value or a fixed default. It also builds
 * or refreshes the nested records and copies the source names last. Variables therefore have to be
 * applied before loading for their values to reach the properties.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Serialization;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public partial class TimeAxisProperties
    {
        /// <summary>
        /// A static constructor runs once, before the first instance is created or any static
        /// member is used, so the applier is registered before any TimeAxisProperties can be
        /// loaded.
        /// </summary>
        static TimeAxisProperties()
        {
            // Registers the method below under the TimeAxisProperties type argument; the method
            // takes the store, the variable map and the converter to use.
            ManuscriptUtilities.RegisterApplyVariables<TimeAxisProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Because the method is static, it can only change the store through StoreProperty and
        /// never touches a record's properties; those are set only when the rewritten store is
        /// loaded. The variable map is keyed by the full source string, prefix included.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Keys owned by the base class are resolved first using the AxisProperties type. This
            // type's own keys are handled afterwards in separate blocks that do not depend on the
            // base result.
            ManuscriptUtilities.ApplyVariables(typeof(AxisProperties), __store, __variables, __converter);
            ManuscriptPropertiesBase axisTitleStore;
            // When the store has no AxisTitle entry, nothing is done for the title and no empty
            // nested store is created.
            if (__store.TryGetNestedProperty("AxisTitle", out axisTitleStore))
            {
                // The nested store is resolved as an AxisTitleProperties against the same variable
                // map, so source keys inside the title follow the same rules as the ones below.
                axisTitleStore.ApplyVariables(typeof(AxisTitleProperties), __variables, __converter);
                // The nested tree is stored back under the same key, so the parent store holds the
                // tree as it stands after resolution. The explicit cast throws
                // InvalidCastException if ManuscriptPropertyStore is a non-null object of another
                // type.
                __store.StoreProperty("AxisTitle", (ImmutableSearchTree<string, object>)axisTitleStore.ManuscriptPropertyStore);
            }
            ManuscriptPropertiesBase gridLinesStore;
            // The key GridLines pairs with MajorGridLinesProperties, so the type used for
            // resolution is not named after the key.
            if (__store.TryGetNestedProperty("GridLines", out gridLinesStore))
            {
                // The nested grid line store is resolved with MajorGridLinesProperties as its
                // type.
                gridLinesStore.ApplyVariables(typeof(MajorGridLinesProperties), __variables, __converter);
                // The resolved grid line tree is written back so the parent store refers to it.
                __store.StoreProperty("GridLines", (ImmutableSearchTree<string, object>)gridLinesStore.ManuscriptPropertyStore);
            }
            ManuscriptPropertiesBase minorGridLinesStore;
            // The MinorGridLines store is handled like the two nested stores above, using
            // MinorGridLinesProperties.
            if (__store.TryGetNestedProperty("MinorGridLines", out minorGridLinesStore))
            {
                // The minor grid line store is resolved with MinorGridLinesProperties against the
                // same variable map.
                minorGridLinesStore.ApplyVariables(typeof(MinorGridLinesProperties), __variables, __converter);
                // Without this write-back, the parent would still hold the minor grid line tree
                // from before resolution.
                __store.StoreProperty("MinorGridLines", (ImmutableSearchTree<string, object>)minorGridLinesStore.ManuscriptPropertyStore);
            }
            {
                // Each block from here on handles one scalar property with the same steps: read
                // its source string, look up the variable, convert the value and store it. The
                // source is read with a null converter.
                var sourcePropertyName = __store.GetProperty<string>("CustomTitleSource", (IConverter)null);
                // Only a source that begins with the exact, case-sensitive prefix Variable\ counts
                // as a variable reference. A null, empty or other source leaves both the source
                // key and the target key untouched. The whole string is the lookup key: a
                // CustomTitleSource of Variable\Region is looked up as Variable\Region.
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // A reference to a variable that is not in the map is dropped by nulling
                        // the source key. CustomTitle keeps whatever value the store already held,
                        // so the title falls back to its stored text instead of being cleared.
                        __store.StoreProperty("CustomTitleSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.String), null);
                        // A null variable value writes nothing. The previous CustomTitle stays
                        // and, unlike the missing-variable case, the source reference is kept.
                        if (__value != null)
                        {
                            // Only a value that is not already a string goes through the caller's
                            // converter. An exception from the converter is not caught here, so
                            // keys written by earlier blocks stay changed.
                            if (!(__value is System.String))
                                __value = __converter.ChangeType(typeof(System.String), __value);
                            // The value goes under the target key while CustomTitleSource is kept.
                            // Applying a different variable map later can therefore overwrite
                            // CustomTitle again.
                            __store.StoreProperty("CustomTitle", __value);
                        }
                    }
                }
            }
            {
                // The title mode follows the same steps as the custom title, with ChartTitleMode
                // as the target type.
                var sourcePropertyName = __store.GetProperty<string>("TitleModeSource", (IConverter)null);
                // A source without the Variable\ prefix leaves both keys unchanged.
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // Only TitleModeSource is nulled; the stored TitleMode keeps its value.
                        __store.StoreProperty("TitleModeSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(ChartTitleMode), null);
                        // A null variable value keeps both the link and the previous TitleMode.
                        if (__value != null)
                        {
                            // A value that is not already a ChartTitleMode, such as a string or an
                            // integer, depends on the IConverter passed in to become one.
                            if (!(__value is ChartTitleMode))
                                __value = __converter.ChangeType(typeof(ChartTitleMode), __value);
                            // The resolved mode is stored under TitleMode, where the loader picks
                            // it up in preference to any default.
                            __store.StoreProperty("TitleMode", __value);
                        }
                    }
                }
            }
            {
                // The start of the display range is resolved on its own. One end of the range can
                // follow a variable while the other keeps its stored point.
                var sourcePropertyName = __store.GetProperty<string>("DisplayRangeStartSource", (IConverter)null);
                // The same prefix test is applied to DisplayRangeStartSource.
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // With an unknown variable, only the start's source link is removed and
                        // DisplayRangeStart keeps its stored point.
                        __store.StoreProperty("DisplayRangeStartSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(ZallaRen.Common.Entities.PointInTime), null);
                        // A null value leaves DisplayRangeStart as it was.
                        if (__value != null)
                        {
                            // A PointInTime is stored as it is; any other value is converted
                            // first.
                            if (!(__value is ZallaRen.Common.Entities.PointInTime))
                                __value = __converter.ChangeType(typeof(ZallaRen.Common.Entities.PointInTime), __value);
                            // Nothing here compares the two ends of the range, so a start later
                            // than the end is stored as given.
                            __store.StoreProperty("DisplayRangeStart", __value);
                        }
                    }
                }
            }
            {
                // The end of the display range uses its own source key and the same steps as the
                // start.
                var sourcePropertyName = __store.GetProperty<string>("DisplayRangeEndSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // A missing variable clears only DisplayRangeEndSource.
                        __store.StoreProperty("DisplayRangeEndSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(ZallaRen.Common.Entities.PointInTime), null);
                        // A null value stores nothing for the range end.
                        if (__value != null)
                        {
                            // A value that is not a PointInTime is converted before it is stored.
                            if (!(__value is ZallaRen.Common.Entities.PointInTime))
                                __value = __converter.ChangeType(typeof(ZallaRen.Common.Entities.PointInTime), __value);
                            // The resolved end is written under DisplayRangeEnd.
                            __store.StoreProperty("DisplayRangeEnd", __value);
                        }
                    }
                }
            }
            {
                // The two shortest flags are resolved separately, each from its own source.
                var sourcePropertyName = __store.GetProperty<string>("StartAtShortestSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the StartAtShortest link.
                        __store.StoreProperty("StartAtShortestSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Boolean), null);
                        // A null value keeps the existing flag.
                        if (__value != null)
                        {
                            // If ValueFromField returns something other than a Boolean, such as a
                            // string, ChangeType(typeof(Boolean), ...) turns it into a flag before
                            // it is stored.
                            if (!(__value is System.Boolean))
                                __value = __converter.ChangeType(typeof(System.Boolean), __value);
                            // The resolved flag is stored under StartAtShortest.
                            __store.StoreProperty("StartAtShortest", __value);
                        }
                    }
                }
            }
            {
                // Same steps for EndAtShortest.
                var sourcePropertyName = __store.GetProperty<string>("EndAtShortestSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the EndAtShortest link.
                        __store.StoreProperty("EndAtShortestSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Boolean), null);
                        if (__value != null)
                        {
                            // Non-Boolean values are converted, as for the start flag.
                            if (!(__value is System.Boolean))
                                __value = __converter.ChangeType(typeof(System.Boolean), __value);
                            // The resolved flag is stored under EndAtShortest.
                            __store.StoreProperty("EndAtShortest", __value);
                        }
                    }
                }
            }
            {
                // The tick mark colour can come from a variable, with System.Windows.Media.Color
                // as the target type.
                var sourcePropertyName = __store.GetProperty<string>("TickMarkColorSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the colour link; the stored colour
                        // stays.
                        __store.StoreProperty("TickMarkColorSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                        // A null value leaves the stored colour in place.
                        if (__value != null)
                        {
                            // Color is a struct, so a boxed Color passes this test directly. A
                            // colour supplied in another form, such as a name string, depends on
                            // the converter.
                            if (!(__value is System.Windows.Media.Color))
                                __value = __converter.ChangeType(typeof(System.Windows.Media.Color), __value);
                            // The resolved colour is stored under TickMarkColor.
                            __store.StoreProperty("TickMarkColor", __value);
                        }
                    }
                }
            }
            {
                // The automatic labels flag follows the Boolean steps used above.
                var sourcePropertyName = __store.GetProperty<string>("AutomaticLabelsSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the AutomaticLabels link.
                        __store.StoreProperty("AutomaticLabelsSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Boolean), null);
                        if (__value != null)
                        {
                            // A value that is not a Boolean is converted first.
                            if (!(__value is System.Boolean))
                                __value = __converter.ChangeType(typeof(System.Boolean), __value);
                            // The resolved flag is stored under AutomaticLabels.
                            __store.StoreProperty("AutomaticLabels", __value);
                        }
                    }
                }
            }
            {
                // The minimum detail level is resolved as a TimeAxisMinimumDetail enum value.
                var sourcePropertyName = __store.GetProperty<string>("MinimumDetailSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the MinimumDetail link.
                        __store.StoreProperty("MinimumDetailSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(ZallaRen.Common.Enums.TimeAxisMinimumDetail), null);
                        if (__value != null)
                        {
                            // A value that is not already the enum, such as a name or number, is
                            // converted by the converter.
                            if (!(__value is ZallaRen.Common.Enums.TimeAxisMinimumDetail))
                                __value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.TimeAxisMinimumDetail), __value);
                            // The resolved level is stored under MinimumDetail.
                            __store.StoreProperty("MinimumDetail", __value);
                        }
                    }
                }
            }
            {
                // The manual step length is resolved as an Int32.
                var sourcePropertyName = __store.GetProperty<string>("ManualStepLengthSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the ManualStepLength link.
                        __store.StoreProperty("ManualStepLengthSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Int32), null);
                        if (__value != null)
                        {
                            // A boxed long or double is not an Int32 and goes through the
                            // converter. There is no range check, so a converted 0 or a negative
                            // length is stored as it is.
                            if (!(__value is System.Int32))
                                __value = __converter.ChangeType(typeof(System.Int32), __value);
                            // The resolved length is stored under ManualStepLength.
                            __store.StoreProperty("ManualStepLength", __value);
                        }
                    }
                }
            }
            {
                // The manual step unit is resolved as a TimeAxisManualStepUnit enum value.
                var sourcePropertyName = __store.GetProperty<string>("ManualStepUnitSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the ManualStepUnit link.
                        __store.StoreProperty("ManualStepUnitSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(ZallaRen.Common.Enums.TimeAxisManualStepUnit), null);
                        if (__value != null)
                        {
                            // A value that is not already the enum is converted first.
                            if (!(__value is ZallaRen.Common.Enums.TimeAxisManualStepUnit))
                                __value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.TimeAxisManualStepUnit), __value);
                            // The resolved unit is stored under ManualStepUnit.
                            __store.StoreProperty("ManualStepUnit", __value);
                        }
                    }
                }
            }
            {
                // The century flag follows the Boolean steps.
                var sourcePropertyName = __store.GetProperty<string>("IncludeCenturySource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the IncludeCentury link.
                        __store.StoreProperty("IncludeCenturySource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Boolean), null);
                        if (__value != null)
                        {
                            if (!(__value is System.Boolean))
                                __value = __converter.ChangeType(typeof(System.Boolean), __value);
                            // The resolved flag is stored under IncludeCentury.
                            __store.StoreProperty("IncludeCentury", __value);
                        }
                    }
                }
            }
            {
                // The last-year alignment flag follows the Boolean steps.
                var sourcePropertyName = __store.GetProperty<string>("AlignToLastYearSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the AlignToLastYear link.
                        __store.StoreProperty("AlignToLastYearSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Boolean), null);
                        if (__value != null)
                        {
                            if (!(__value is System.Boolean))
                                __value = __converter.ChangeType(typeof(System.Boolean), __value);
                            // The resolved flag is stored under AlignToLastYear.
                            __store.StoreProperty("AlignToLastYear", __value);
                        }
                    }
                }
            }
            {
                // The major tick format string is resolved like the custom title.
                var sourcePropertyName = __store.GetProperty<string>("MajorFormatSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the MajorFormat link.
                        __store.StoreProperty("MajorFormatSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.String), null);
                        if (__value != null)
                        {
                            // A value that is not a string is turned into text by the converter.
                            if (!(__value is System.String))
                                __value = __converter.ChangeType(typeof(System.String), __value);
                            // The resolved format is stored under MajorFormat.
                            __store.StoreProperty("MajorFormat", __value);
                        }
                    }
                }
            }
            {
                // The minor tick format follows the same string steps.
                var sourcePropertyName = __store.GetProperty<string>("MinorFormatSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the MinorFormat link.
                        __store.StoreProperty("MinorFormatSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.String), null);
                        if (__value != null)
                        {
                            if (!(__value is System.String))
                                __value = __converter.ChangeType(typeof(System.String), __value);
                            // The resolved format is stored under MinorFormat.
                            __store.StoreProperty("MinorFormat", __value);
                        }
                    }
                }
            }
            {
                // This is the only block that maps the variable value before converting it, to
                // match the ManuscriptVariable ValueConverter named on AbbreviationLevel.
                var sourcePropertyName = __store.GetProperty<string>("AbbreviationLevelSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the abbreviation link.
                        __store.StoreProperty("AbbreviationLevelSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(ZallaRen.Common.Enums.TimeAxisAbbreviationLevel), null);
                        if (__value != null)
                        {
                            // The variable value is unboxed as bool and mapped by
                            // ConvertAbbrevationLevel, so true becomes All and false becomes
                            // Short. A boxed value of any other type makes this cast throw
                            // InvalidCastException.
                            __value = ConvertAbbrevationLevel((System.Boolean)__value);
                        }
                        // After the mapping the value is already a TimeAxisAbbreviationLevel, so
                        // the conversion branch below is skipped for it.
                        if (__value != null)
                        {
                            if (!(__value is ZallaRen.Common.Enums.TimeAxisAbbreviationLevel))
                                __value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.TimeAxisAbbreviationLevel), __value);
                            // For example, a variable value of false is stored here as Short.
                            __store.StoreProperty("AbbreviationLevel", __value);
                        }
                    }
                }
            }
            {
                // The range end margin is resolved as a Double.
                var sourcePropertyName = __store.GetProperty<string>("DisplayRangeEndMarginSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the margin link.
                        __store.StoreProperty("DisplayRangeEndMarginSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Double), null);
                        if (__value != null)
                        {
                            // An integer variable such as 5, boxed as Int32, is not a Double, so
                            // it goes through the converter before being stored.
                            if (!(__value is System.Double))
                                __value = __converter.ChangeType(typeof(System.Double), __value);
                            // The resolved margin is stored under DisplayRangeEndMargin.
                            __store.StoreProperty("DisplayRangeEndMargin", __value);
                        }
                    }
                }
            }
            {
                // The value labels flag is the last scalar handled, using the Boolean steps.
                var sourcePropertyName = __store.GetProperty<string>("ShowValueLabelsSource", (IConverter)null);
                if (!string.IsNullOrEmpty(sourcePropertyName) && sourcePropertyName.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // Variable source
                    if (!__variables.TryGetValue(sourcePropertyName, out var __variable))
                    {
                        // An unknown variable name drops only the ShowValueLabels link.
                        __store.StoreProperty("ShowValueLabelsSource", null); // This removes the variable reference.
                    }
                    else
                    {
                        // Get the value
                        var __value = __variable.ValueFromField(typeof(System.Boolean), null);
                        if (__value != null)
                        {
                            if (!(__value is System.Boolean))
                                __value = __converter.ChangeType(typeof(System.Boolean), __value);
                            // The resolved flag is stored under ShowValueLabels.
                            __store.StoreProperty("ShowValueLabels", __value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills this record from __store. For each scalar, a non-null stored value wins. If there
        /// is none and this instance implements IPropertyDefault with a default for that name, the
        /// default is used. Otherwise a fixed fallback is used that matches the attribute Default.
        /// DocumentFrequency, ExpressionContext and Title are never read here.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base properties load first, so the shared axis state is set before this type's
            // own properties.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // Any null from the store falls through to the defaults; a stored null does not
                // clear the title.
                var __sourceValue = __store.GetPropertyObject("CustomTitle");
                if (__sourceValue != null)
                {
                    // A string is taken as it is; any other stored type is turned into text by the
                    // converter.
                    if (__sourceValue is System.String)
                        CustomTitle = (System.String)__sourceValue;
                    else
                        CustomTitle = __converter.ChangeType<System.String>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("CustomTitle"))
                {
                    // A null default sets CustomTitle to null, unlike the fixed fallback below,
                    // which gives an empty string.
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("CustomTitle");
                    if (__defaultValueObject is System.String __defaultValueString)
                        CustomTitle = __defaultValueString;
                    else if (__defaultValueObject != null)
                        CustomTitle = __converter.ChangeType<System.String>(__defaultValueObject);
                    else
                        CustomTitle = null;
                }
                else
                {
                    // With no stored value and no defaults provider, the title ends up empty
                    // rather than null.
                    CustomTitle = "";
                }
            }
            {
                // Value-type properties like this one have no null branch for the default.
                var __sourceValue = __store.GetPropertyObject("TitleMode");
                if (__sourceValue != null)
                {
                    if (__sourceValue is ChartTitleMode)
                        TitleMode = (ChartTitleMode)__sourceValue;
                    else
                        TitleMode = __converter.ChangeType<ChartTitleMode>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("TitleMode"))
                {
                    // A null default therefore leaves TitleMode at its current value, whereas the
                    // string properties are set to null.
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("TitleMode");
                    if (__defaultValueObject is ChartTitleMode __defaultValueTyped)
                        TitleMode = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        TitleMode = __converter.ChangeType<ChartTitleMode>(__defaultValueObject);
                }
                else
                {
                    // The fallback Automatic matches the attribute Default; the backing field
                    // itself starts at the enum's zero value.
                    TitleMode = (ChartTitleMode)ChartTitleMode.Automatic;
                }
            }
            {
                // The display range start is loaded with the same precedence.
                var __sourceValue = __store.GetPropertyObject("DisplayRangeStart");
                if (__sourceValue != null)
                {
                    // A stored PointInTime is assigned directly; any other stored value is
                    // converted.
                    if (__sourceValue is ZallaRen.Common.Entities.PointInTime __sourceValueTyped)
                        DisplayRangeStart = __sourceValueTyped;
                    else
                        DisplayRangeStart = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("DisplayRangeStart"))
                {
                    // Assigning null below compiles, so PointInTime is a reference type. A null
                    // default leaves DisplayRangeStart null rather than empty.
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("DisplayRangeStart");
                    if (__defaultValueObject is ZallaRen.Common.Entities.PointInTime __defaultValueTyped)
                        DisplayRangeStart = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        DisplayRangeStart = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__defaultValueObject);
                    else
                        DisplayRangeStart = null;
                }
                else
                {
                    // The fallback is the empty string run through the converter, not the
                    // PointInTime.Empty used by the field initializer. Its result depends on the
                    // converter.
                    DisplayRangeStart = (ZallaRen.Common.Entities.PointInTime)(ZallaRen.Common.Entities.PointInTime)__converter.ChangeType<ZallaRen.Common.Entities.PointInTime>((object)"");
                }
            }
            {
                // The range end is loaded the same way, independently of the start.
                var __sourceValue = __store.GetPropertyObject("DisplayRangeEnd");
                if (__sourceValue != null)
                {
                    if (__sourceValue is ZallaRen.Common.Entities.PointInTime __sourceValueTyped)
                        DisplayRangeEnd = __sourceValueTyped;
                    else
                        DisplayRangeEnd = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("DisplayRangeEnd"))
                {
                    // A null default sets DisplayRangeEnd to null.
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("DisplayRangeEnd");
                    if (__defaultValueObject is ZallaRen.Common.Entities.PointInTime __defaultValueTyped)
                        DisplayRangeEnd = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        DisplayRangeEnd = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(__defaultValueObject);
                    else
                        DisplayRangeEnd = null;
                }
                else
                {
                    // This end uses the same converter-based fallback as the start.
                    DisplayRangeEnd = (ZallaRen.Common.Entities.PointInTime)(ZallaRen.Common.Entities.PointInTime)__converter.ChangeType<ZallaRen.Common.Entities.PointInTime>((object)"");
                }
            }
            {
                // The Boolean flags below share one pattern.
                var __sourceValue = __store.GetPropertyObject("StartAtShortest");
                if (__sourceValue != null)
                {
                    // A flag stored as text or as a number goes through ChangeType<bool>. A
                    // failure surfaces as whatever the converter throws.
                    if (__sourceValue is System.Boolean)
                        StartAtShortest = (System.Boolean)__sourceValue;
                    else
                        StartAtShortest = __converter.ChangeType<System.Boolean>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("StartAtShortest"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("StartAtShortest");
                    if (__defaultValueObject is System.Boolean __defaultValueTyped)
                        StartAtShortest = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        StartAtShortest = __converter.ChangeType<System.Boolean>(__defaultValueObject);
                }
                else
                {
                    // The fallback is false, matching the field initializer.
                    StartAtShortest = (System.Boolean)false;
                }
            }
            {
                // EndAtShortest is loaded with the same pattern as StartAtShortest.
                var __sourceValue = __store.GetPropertyObject("EndAtShortest");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Boolean)
                        EndAtShortest = (System.Boolean)__sourceValue;
                    else
                        EndAtShortest = __converter.ChangeType<System.Boolean>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("EndAtShortest"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("EndAtShortest");
                    if (__defaultValueObject is System.Boolean __defaultValueTyped)
                        EndAtShortest = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        EndAtShortest = __converter.ChangeType<System.Boolean>(__defaultValueObject);
                }
                else
                {
                    // The fallback is false.
                    EndAtShortest = (System.Boolean)false;
                }
            }
            {
                // The tick mark colour is loaded with the same precedence.
                var __sourceValue = __store.GetPropertyObject("TickMarkColor");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Windows.Media.Color __sourceValueTyped)
                        TickMarkColor = __sourceValueTyped;
                    else
                        TickMarkColor = __converter.ChangeType<System.Windows.Media.Color>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("TickMarkColor"))
                {
                    // A default that is not a Color but is not null is converted.
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("TickMarkColor");
                    if (__defaultValueObject is System.Windows.Media.Color __defaultValueTyped)
                        TickMarkColor = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        TickMarkColor = __converter.ChangeType<System.Windows.Media.Color>(__defaultValueObject);
                }
                else
                {
                    // The fallback is the colour name Black passed through the converter, while
                    // the field initializer uses Colors.Black directly.
                    TickMarkColor = (System.Windows.Media.Color)(System.Windows.Media.Color)__converter.ChangeType<System.Windows.Media.Color>((object)"Black");
                }
            }
            {
                // The automatic labels flag is loaded next.
                var __sourceValue = __store.GetPropertyObject("AutomaticLabels");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Boolean)
                        AutomaticLabels = (System.Boolean)__sourceValue;
                    else
                        AutomaticLabels = __converter.ChangeType<System.Boolean>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("AutomaticLabels"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("AutomaticLabels");
                    if (__defaultValueObject is System.Boolean __defaultValueTyped)
                        AutomaticLabels = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        AutomaticLabels = __converter.ChangeType<System.Boolean>(__defaultValueObject);
                }
                else
                {
                    // The fallback is true, matching the attribute and the initializer.
                    AutomaticLabels = (System.Boolean)true;
                }
            }
            {
                // The minimum detail level is loaded as an enum value.
                var __sourceValue = __store.GetPropertyObject("MinimumDetail");
                if (__sourceValue != null)
                {
                    if (__sourceValue is ZallaRen.Common.Enums.TimeAxisMinimumDetail)
                        MinimumDetail = (ZallaRen.Common.Enums.TimeAxisMinimumDetail)__sourceValue;
                    else
                        MinimumDetail = __converter.ChangeType<ZallaRen.Common.Enums.TimeAxisMinimumDetail>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("MinimumDetail"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("MinimumDetail");
                    if (__defaultValueObject is ZallaRen.Common.Enums.TimeAxisMinimumDetail __defaultValueTyped)
                        MinimumDetail = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        MinimumDetail = __converter.ChangeType<ZallaRen.Common.Enums.TimeAxisMinimumDetail>(__defaultValueObject);
                }
                else
                {
                    // The fallback is Day, which matches the attribute Default.
                    MinimumDetail = (ZallaRen.Common.Enums.TimeAxisMinimumDetail)ZallaRen.Common.Enums.TimeAxisMinimumDetail.Day;
                }
            }
            {
                // The manual step length is loaded as an Int32.
                var __sourceValue = __store.GetPropertyObject("ManualStepLength");
                if (__sourceValue != null)
                {
                    // A boxed long is not an Int32 and is converted.
                    if (__sourceValue is System.Int32)
                        ManualStepLength = (System.Int32)__sourceValue;
                    else
                        ManualStepLength = __converter.ChangeType<System.Int32>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("ManualStepLength"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("ManualStepLength");
                    if (__defaultValueObject is System.Int32 __defaultValueTyped)
                        ManualStepLength = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        ManualStepLength = __converter.ChangeType<System.Int32>(__defaultValueObject);
                }
                else
                {
                    // The fallback is 1, alongside the Year fallback for ManualStepUnit below.
                    ManualStepLength = (System.Int32)1;
                }
            }
            {
                // The manual step unit is loaded as an enum value.
                var __sourceValue = __store.GetPropertyObject("ManualStepUnit");
                if (__sourceValue != null)
                {
                    if (__sourceValue is ZallaRen.Common.Enums.TimeAxisManualStepUnit)
                        ManualStepUnit = (ZallaRen.Common.Enums.TimeAxisManualStepUnit)__sourceValue;
                    else
                        ManualStepUnit = __converter.ChangeType<ZallaRen.Common.Enums.TimeAxisManualStepUnit>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("ManualStepUnit"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("ManualStepUnit");
                    if (__defaultValueObject is ZallaRen.Common.Enums.TimeAxisManualStepUnit __defaultValueTyped)
                        ManualStepUnit = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        ManualStepUnit = __converter.ChangeType<ZallaRen.Common.Enums.TimeAxisManualStepUnit>(__defaultValueObject);
                }
                else
                {
                    // The fallback is Year, matching the field initializer.
                    ManualStepUnit = (ZallaRen.Common.Enums.TimeAxisManualStepUnit)ZallaRen.Common.Enums.TimeAxisManualStepUnit.Year;
                }
            }
            {
                // The century flag is loaded next.
                var __sourceValue = __store.GetPropertyObject("IncludeCentury");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Boolean)
                        IncludeCentury = (System.Boolean)__sourceValue;
                    else
                        IncludeCentury = __converter.ChangeType<System.Boolean>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("IncludeCentury"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("IncludeCentury");
                    if (__defaultValueObject is System.Boolean __defaultValueTyped)
                        IncludeCentury = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        IncludeCentury = __converter.ChangeType<System.Boolean>(__defaultValueObject);
                }
                else
                {
                    // The fallback is true.
                    IncludeCentury = (System.Boolean)true;
                }
            }
            {
                // The last-year alignment flag is loaded next.
                var __sourceValue = __store.GetPropertyObject("AlignToLastYear");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Boolean)
                        AlignToLastYear = (System.Boolean)__sourceValue;
                    else
                        AlignToLastYear = __converter.ChangeType<System.Boolean>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("AlignToLastYear"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("AlignToLastYear");
                    if (__defaultValueObject is System.Boolean __defaultValueTyped)
                        AlignToLastYear = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        AlignToLastYear = __converter.ChangeType<System.Boolean>(__defaultValueObject);
                }
                else
                {
                    // The fallback is false.
                    AlignToLastYear = (System.Boolean)false;
                }
            }
            {
                // The major format uses the string pattern, so a null default gives null.
                var __sourceValue = __store.GetPropertyObject("MajorFormat");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        MajorFormat = (System.String)__sourceValue;
                    else
                        MajorFormat = __converter.ChangeType<System.String>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("MajorFormat"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("MajorFormat");
                    if (__defaultValueObject is System.String __defaultValueString)
                        MajorFormat = __defaultValueString;
                    else if (__defaultValueObject != null)
                        MajorFormat = __converter.ChangeType<System.String>(__defaultValueObject);
                    else
                        MajorFormat = null;
                }
                else
                {
                    // The fallback is an empty string.
                    MajorFormat = "";
                }
            }
            {
                // The minor format follows the same string pattern.
                var __sourceValue = __store.GetPropertyObject("MinorFormat");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        MinorFormat = (System.String)__sourceValue;
                    else
                        MinorFormat = __converter.ChangeType<System.String>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("MinorFormat"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("MinorFormat");
                    if (__defaultValueObject is System.String __defaultValueString)
                        MinorFormat = __defaultValueString;
                    else if (__defaultValueObject != null)
                        MinorFormat = __converter.ChangeType<System.String>(__defaultValueObject);
                    else
                        MinorFormat = null;
                }
                else
                {
                    // The fallback is an empty string.
                    MinorFormat = "";
                }
            }
            {
                // The abbreviation level is loaded as an enum value.
                var __sourceValue = __store.GetPropertyObject("AbbreviationLevel");
                if (__sourceValue != null)
                {
                    // A stored bool here is not mapped by ConvertAbbrevationLevel; that mapping
                    // happens only during variable application, so a bool in the store goes
                    // through the converter instead.
                    if (__sourceValue is ZallaRen.Common.Enums.TimeAxisAbbreviationLevel)
                        AbbreviationLevel = (ZallaRen.Common.Enums.TimeAxisAbbreviationLevel)__sourceValue;
                    else
                        AbbreviationLevel = __converter.ChangeType<ZallaRen.Common.Enums.TimeAxisAbbreviationLevel>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("AbbreviationLevel"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("AbbreviationLevel");
                    if (__defaultValueObject is ZallaRen.Common.Enums.TimeAxisAbbreviationLevel __defaultValueTyped)
                        AbbreviationLevel = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        AbbreviationLevel = __converter.ChangeType<ZallaRen.Common.Enums.TimeAxisAbbreviationLevel>(__defaultValueObject);
                }
                else
                {
                    // The fallback is All, while the backing field starts at the enum's zero
                    // value.
                    AbbreviationLevel = (ZallaRen.Common.Enums.TimeAxisAbbreviationLevel)ZallaRen.Common.Enums.TimeAxisAbbreviationLevel.All;
                }
            }
            {
                // The range end margin is loaded as a Double.
                var __sourceValue = __store.GetPropertyObject("DisplayRangeEndMargin");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Double)
                        DisplayRangeEndMargin = (System.Double)__sourceValue;
                    else
                        DisplayRangeEndMargin = __converter.ChangeType<System.Double>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("DisplayRangeEndMargin"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("DisplayRangeEndMargin");
                    if (__defaultValueObject is System.Double __defaultValueTyped)
                        DisplayRangeEndMargin = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        DisplayRangeEndMargin = __converter.ChangeType<System.Double>(__defaultValueObject);
                }
                else
                {
                    // The fallback is 0.
                    DisplayRangeEndMargin = (System.Double)0;
                }
            }
            {
                // The value labels flag is the last scalar loaded.
                var __sourceValue = __store.GetPropertyObject("ShowValueLabels");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.Boolean)
                        ShowValueLabels = (System.Boolean)__sourceValue;
                    else
                        ShowValueLabels = __converter.ChangeType<System.Boolean>(__sourceValue);
                }
                else if (this is IPropertyDefault __propertyDefaultsInstance && __propertyDefaultsInstance.HasDefaultValue("ShowValueLabels"))
                {
                    var __defaultValueObject = __propertyDefaultsInstance.GetDefaultValue("ShowValueLabels");
                    if (__defaultValueObject is System.Boolean __defaultValueTyped)
                        ShowValueLabels = __defaultValueTyped;
                    else if (__defaultValueObject != null)
                        ShowValueLabels = __converter.ChangeType<System.Boolean>(__defaultValueObject);
                }
                else
                {
                    // The fallback is true.
                    ShowValueLabels = (System.Boolean)true;
                }
            }
            {
                // The as-cast yields null both for a missing key and for a value of another type.
                // Either way the empty tree is used, so the nested record is loaded from its own
                // defaults.
                var __propertyStore = __store.GetPropertyObject("AxisTitle") as ImmutableSearchTree<string, object>;
                // An existing AxisTitle is reloaded in place, and the property is not reassigned.
                if (AxisTitle is AxisTitleProperties __propertyInstance)
                {
                    // The AnalysisChannelProperties wrapper names the tree AxisTitle only to drive
                    // LoadRecord; it is not kept.
                    new AnalysisChannelProperties("AxisTitle", __propertyStore ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__propertyInstance, __converter, __factory);
                }
                else
                {
                    // When no instance exists, the wrapper is built first because the factory
                    // receives it as the creation argument.
                    var __newNestedProperties = new AnalysisChannelProperties("AxisTitle", __propertyStore ?? ImmutableSearchTree<string, object>.Empty);
                    // The cast throws if the factory returns an object of another type; null
                    // passes the cast.
                    var __newInstance = (AxisTitleProperties)__factory.Create(typeof(AxisTitleProperties), "AxisTitle", __newNestedProperties);
                    // If the factory returns null, AxisTitle stays null and nothing is loaded.
                    if (__newInstance != null)
                    {
                        // The new instance is loaded before it is assigned, so the property
                        // changes once, to a filled object.
                        __newNestedProperties.LoadRecord(__newInstance, __converter, __factory);
                        AxisTitle = __newInstance;
                    }
                }
            }
            {
                // GridLines goes through the same reload-or-create steps, with
                // MajorGridLinesProperties as its type.
                var __propertyStore = __store.GetPropertyObject("GridLines") as ImmutableSearchTree<string, object>;
                if (GridLines is MajorGridLinesProperties __propertyInstance)
                {
                    // An existing grid line record is refilled in place.
                    new AnalysisChannelProperties("GridLines", __propertyStore ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__propertyInstance, __converter, __factory);
                }
                else
                {
                    var __newNestedProperties = new AnalysisChannelProperties("GridLines", __propertyStore ?? ImmutableSearchTree<string, object>.Empty);
                    // The factory is asked for a MajorGridLinesProperties under the name
                    // GridLines.
                    var __newInstance = (MajorGridLinesProperties)__factory.Create(typeof(MajorGridLinesProperties), "GridLines", __newNestedProperties);
                    if (__newInstance != null)
                    {
                        __newNestedProperties.LoadRecord(__newInstance, __converter, __factory);
                        // The grid line record is assigned only after it has been loaded.
                        GridLines = __newInstance;
                    }
                }
            }
            {
                // MinorGridLines follows the same steps as the two nested records above.
                var __propertyStore = __store.GetPropertyObject("MinorGridLines") as ImmutableSearchTree<string, object>;
                if (MinorGridLines is MinorGridLinesProperties __propertyInstance)
                {
                    new AnalysisChannelProperties("MinorGridLines", __propertyStore ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__propertyInstance, __converter, __factory);
                }
                else
                {
                    var __newNestedProperties = new AnalysisChannelProperties("MinorGridLines", __propertyStore ?? ImmutableSearchTree<string, object>.Empty);
                    // A null from the factory leaves MinorGridLines unset.
                    var __newInstance = (MinorGridLinesProperties)__factory.Create(typeof(MinorGridLinesProperties), "MinorGridLines", __newNestedProperties);
                    if (__newInstance != null)
                    {
                        __newNestedProperties.LoadRecord(__newInstance, __converter, __factory);
                        // The minor grid line record is assigned only after it has been loaded.
                        MinorGridLines = __newInstance;
                    }
                }
            }
            {
                // The source names load after every value and nested record. They have no default
                // step: an absent or null entry sets the source to null, which removes any
                // variable link the record had.
                var __sourceValue = __store.GetPropertyObject("CustomTitleSource");
                if (__sourceValue != null)
                {
                    // A source that is not stored as a string is turned into text by the
                    // converter.
                    if (__sourceValue is System.String)
                        CustomTitleSource = (System.String)__sourceValue;
                    else
                        CustomTitleSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    CustomTitleSource = null;
                }
            }
            {
                // The title mode source follows the same rule.
                var __sourceValue = __store.GetPropertyObject("TitleModeSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        TitleModeSource = (System.String)__sourceValue;
                    else
                        TitleModeSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    TitleModeSource = null;
                }
            }
            {
                // The start and end sources load separately.
                var __sourceValue = __store.GetPropertyObject("DisplayRangeStartSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        DisplayRangeStartSource = (System.String)__sourceValue;
                    else
                        DisplayRangeStartSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    DisplayRangeStartSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("DisplayRangeEndSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        DisplayRangeEndSource = (System.String)__sourceValue;
                    else
                        DisplayRangeEndSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    DisplayRangeEndSource = null;
                }
            }
            {
                // The shortest-flag sources follow the same rule.
                var __sourceValue = __store.GetPropertyObject("StartAtShortestSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        StartAtShortestSource = (System.String)__sourceValue;
                    else
                        StartAtShortestSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    StartAtShortestSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("EndAtShortestSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        EndAtShortestSource = (System.String)__sourceValue;
                    else
                        EndAtShortestSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    EndAtShortestSource = null;
                }
            }
            {
                // The tick colour source follows the same rule.
                var __sourceValue = __store.GetPropertyObject("TickMarkColorSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        TickMarkColorSource = (System.String)__sourceValue;
                    else
                        TickMarkColorSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    TickMarkColorSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("AutomaticLabelsSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        AutomaticLabelsSource = (System.String)__sourceValue;
                    else
                        AutomaticLabelsSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    AutomaticLabelsSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("MinimumDetailSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        MinimumDetailSource = (System.String)__sourceValue;
                    else
                        MinimumDetailSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    MinimumDetailSource = null;
                }
            }
            {
                // The step length and step unit sources load separately, even though their targets
                // are used as a pair.
                var __sourceValue = __store.GetPropertyObject("ManualStepLengthSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        ManualStepLengthSource = (System.String)__sourceValue;
                    else
                        ManualStepLengthSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    ManualStepLengthSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("ManualStepUnitSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        ManualStepUnitSource = (System.String)__sourceValue;
                    else
                        ManualStepUnitSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    ManualStepUnitSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("IncludeCenturySource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        IncludeCenturySource = (System.String)__sourceValue;
                    else
                        IncludeCenturySource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    IncludeCenturySource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("AlignToLastYearSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        AlignToLastYearSource = (System.String)__sourceValue;
                    else
                        AlignToLastYearSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    AlignToLastYearSource = null;
                }
            }
            {
                // The format sources follow the same rule.
                var __sourceValue = __store.GetPropertyObject("MajorFormatSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        MajorFormatSource = (System.String)__sourceValue;
                    else
                        MajorFormatSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    MajorFormatSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("MinorFormatSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        MinorFormatSource = (System.String)__sourceValue;
                    else
                        MinorFormatSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    MinorFormatSource = null;
                }
            }
            {
                // This source is a plain string like the rest; the bool-to-level mapping applies
                // only during variable application.
                var __sourceValue = __store.GetPropertyObject("AbbreviationLevelSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        AbbreviationLevelSource = (System.String)__sourceValue;
                    else
                        AbbreviationLevelSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    AbbreviationLevelSource = null;
                }
            }
            {
                var __sourceValue = __store.GetPropertyObject("DisplayRangeEndMarginSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        DisplayRangeEndMarginSource = (System.String)__sourceValue;
                    else
                        DisplayRangeEndMarginSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    DisplayRangeEndMarginSource = null;
                }
            }
            {
                // This is the last assignment before DoneSettingPropertiesFromSet is signalled on
                // instances that implement IManuscriptPropertiesState.
                var __sourceValue = __store.GetPropertyObject("ShowValueLabelsSource");
                if (__sourceValue != null)
                {
                    if (__sourceValue is System.String)
                        ShowValueLabelsSource = (System.String)__sourceValue;
                    else
                        ShowValueLabelsSource = __converter.ChangeType<System.String>(__sourceValue);
                }
                else
                {
                    ShowValueLabelsSource = null;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
