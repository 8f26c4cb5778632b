/*
 * Normalize runs three passes over the extracted style-sheet map. Each pass hands a target list,
 * nested property names, a mode property and a custom/replacement pair to one generic routine.
 * That routine wraps each found target's tree in AnalysisProperties, reads the mode from each
 * nested property, writes the replacement where the mode equals the custom value, and puts a
 * changed tree back into the map with the second tuple item kept. The public fallback methods are
 * separate: each checks its argument, asks a private predicate whether the title is blank under
 * the automatic or default mode, and assigns the placeholder only then.
 */
using System;
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
    /// <summary>
    /// Rewrites Custom title modes to Automatic and Custom text modes to Default in extracted
    /// style-sheet data. It also supplies placeholder titles when an automatic mode has no usable
    /// title text.
    /// </summary>
    public static class AnalysisStyleSheetNormalizer
    {
        /// <summary>
        /// Placeholder assigned to an axis Title when its mode is Automatic and the title is null,
        /// empty or whitespace.
        /// </summary>
        public const string DefaultAutomaticAxisTitle = "Axis title";
        /// <summary>
        /// Main-title placeholder, shared by the TextMode.Default and ChartTitleMode.Automatic
        /// predicates.
        /// </summary>
        public const string DefaultAutomaticMainTitle = "Main title";

        /// <summary>
        /// The passes edit extractedData in place and each pass looks its targets up again.
        /// SeriesChart and ScatterChart are in both the axis and chart-title target lists, so the
        /// second pass starts from the tree the first pass may already have replaced, and both
        /// changes are kept.
        /// </summary>
        public static void Normalize(IDictionary<StyleSheetTarget, (ImmutableSearchTree<string, object>, IEnumerable<string>)> extractedData, IConverter converter)
        {
            NormalizeCustomAxisTitleModes(extractedData, converter);
            NormalizeCustomChartTitleModeMainTitles(extractedData, converter);
            NormalizeCustomTextModeMainTitles(extractedData, converter);
        }

        /// <summary>
        /// Rewrites TitleMode from Custom to Automatic under each scale in AxisScaleNames, for the
        /// axis-title targets only.
        /// </summary>
        private static void NormalizeCustomAxisTitleModes(IDictionary<StyleSheetTarget, (ImmutableSearchTree<string, object>, IEnumerable<string>)> extractedData, IConverter converter)
        {
            NormalizeCustomModeProperties(
                extractedData,
                converter,
                TitleRelatedConstants.AxisTitleTargets,
                TitleRelatedConstants.AxisScaleNames,
                TitleRelatedConstants.TitleModePropertyName,
                ChartTitleMode.Custom,
                ChartTitleMode.Automatic);
        }

        /// <summary>
        /// Same TitleMode rewrite, but only on the MainTitle nested property of the chart-title
        /// targets.
        /// </summary>
        private static void NormalizeCustomChartTitleModeMainTitles(IDictionary<StyleSheetTarget, (ImmutableSearchTree<string, object>, IEnumerable<string>)> extractedData, IConverter converter)
        {
            NormalizeCustomModeProperties(
                extractedData,
                converter,
                TitleRelatedConstants.ChartTitleModeMainTitleTargets,
                new[] { "MainTitle" },
                TitleRelatedConstants.TitleModePropertyName,
                ChartTitleMode.Custom,
                ChartTitleMode.Automatic);
        }

        /// <summary>
        /// Uses TextMode instead of TitleMode: Custom becomes Default on MainTitle for BarChart and
        /// PieChart.
        /// </summary>
        private static void NormalizeCustomTextModeMainTitles(IDictionary<StyleSheetTarget, (ImmutableSearchTree<string, object>, IEnumerable<string>)> extractedData, IConverter converter)
        {
            NormalizeCustomModeProperties(
                extractedData,
                converter,
                TitleRelatedConstants.TextModeMainTitleTargets,
                new[] { "MainTitle" },
                TitleRelatedConstants.TextModePropertyName,
                TextMode.Custom,
                TextMode.Default);
        }

        /// <summary>
        /// The struct, Enum constraint lets one body serve both ChartTitleMode and TextMode.
        /// </summary>
        private static void NormalizeCustomModeProperties<TEnum>(
            IDictionary<StyleSheetTarget, (ImmutableSearchTree<string, object>, IEnumerable<string>)> extractedData,
            IConverter converter,
            IEnumerable<StyleSheetTarget> targets,
            IEnumerable<string> nestedPropertyNames,
            string propertyName,
            TEnum customValue,
            TEnum defaultValue)
            where TEnum : struct, Enum
        {
            foreach (var target in targets)
            {
                // Targets missing from the map are skipped, so this routine never adds an entry.
                if (!extractedData.TryGetValue(target, out var values))
                {
                    continue;
                }

                // Item1 is the target's property tree; the wrapper is built with an empty Guid so
                // the AnalysisProperties read and store helpers can be used on it.
                var analysisProperties = new AnalysisProperties(Guid.Empty, values.Item1);

                foreach (var nestedPropertyName in nestedPropertyNames)
                {
                    var nestedProperty = analysisProperties.GetOrCreateNestedProperty(nestedPropertyName);
                    // An absent mode reads as defaultValue, the replacement value.
                    var actualValue =
                        nestedProperty.GetProperty(propertyName, defaultValue, converter);

                    // Any mode other than customValue is left as it is.
                    if (!actualValue.Equals(customValue))
                    {
                        continue;
                    }

                    // The trees are immutable search trees, so the change is stored on the nested
                    // wrapper and then its resulting store is written onto the parent. Skipping
                    // the second step would leave the parent tree unchanged.
                    nestedProperty.StoreProperty(propertyName, defaultValue);
                    analysisProperties.StoreProperty(nestedPropertyName, nestedProperty.ManuscriptPropertyStore);
                }

                // The reference check tells whether any store call produced a new tree; unchanged
                // targets keep their original instance in the map.
                if (!ReferenceEquals(analysisProperties.ManuscriptPropertyStore, values.Item1))
                {
                    // Only the tree is replaced; Item2 is carried over untouched.
                    extractedData[target] = (analysisProperties.ManuscriptPropertyStore, values.Item2);
                }
            }
        }

        /// <summary>
        /// Throws for a null axis. Example: TitleMode Automatic with Title "  " becomes "Axis
        /// title", while Title "Sales" or mode Custom leaves Title unchanged.
        /// </summary>
        public static void ApplyDefaultAutomaticAxisTitleFallback(ValueAxisProperties axis)
        {
            ArgumentNullExceptionEx.ThrowIfNull(axis, nameof(axis));

            if (TryApplyDefaultAutomaticAxisTitleFallback(axis.Title, axis.TitleMode, out var fallbackTitle))
            {
                axis.Title = fallbackTitle;
            }
        }

        /// <summary>
        /// Same rule for time axes, which expose the same Title and TitleMode pair.
        /// </summary>
        public static void ApplyDefaultAutomaticAxisTitleFallback(TimeAxisProperties axis)
        {
            ArgumentNullExceptionEx.ThrowIfNull(axis, nameof(axis));

            if (TryApplyDefaultAutomaticAxisTitleFallback(axis.Title, axis.TitleMode, out var fallbackTitle))
            {
                axis.Title = fallbackTitle;
            }
        }

        /// <summary>
        /// The common main title uses TextMode and TextOutput, so it goes through the TextMode
        /// predicate.
        /// </summary>
        public static void ApplyDefaultAutomaticMainTitleFallback(Analyses.Common.MainTitleProperties main)
        {
            ArgumentNullExceptionEx.ThrowIfNull(main, nameof(main));

            if (TryApplyDefaultAutomaticMainTitleFallback(main.TextOutput, main.TextMode, out var fallbackTitle))
            {
                main.TextOutput = fallbackTitle;
            }
        }

        /// <summary>
        /// The time-chart main title uses ChartTitleMode and TitleResult, so it goes through the
        /// ChartTitleMode predicate.
        /// </summary>
        public static void ApplyDefaultAutomaticMainTitleFallback(Analyses.TimeChart.MainTitleProperties main)
        {
            ArgumentNullExceptionEx.ThrowIfNull(main, nameof(main));

            if (TryApplyDefaultAutomaticMainTitleFallback(main.TitleResult, main.TitleMode, out var fallbackTitle))
            {
                main.TitleResult = fallbackTitle;
            }
        }

        /// <summary>
        /// With TextMode.Default the title is replaced only when it is blank, as in the
        /// ChartTitleMode overloads.
        /// </summary>
        private static bool TryApplyDefaultAutomaticMainTitleFallback(string title, TextMode titleMode, out string fallbackTitle)
        {
            if (titleMode == TextMode.Default && string.IsNullOrWhiteSpace(title))
            {
                fallbackTitle = DefaultAutomaticMainTitle;
                return true;
            }

            // On no match the out value echoes the input title; the callers assign only when the
            // method returns true.
            fallbackTitle = title;
            return false;
        }

        private static bool TryApplyDefaultAutomaticMainTitleFallback(string title, ChartTitleMode titleMode, out string fallbackTitle)
        {
            if (titleMode == ChartTitleMode.Automatic && string.IsNullOrWhiteSpace(title))
            {
                fallbackTitle = DefaultAutomaticMainTitle;
                return true;
            }

            fallbackTitle = title;
            return false;
        }

        /// <summary>
        /// Same test as the ChartTitleMode main-title predicate, but it yields the axis
        /// placeholder.
        /// </summary>
        private static bool TryApplyDefaultAutomaticAxisTitleFallback(string title, ChartTitleMode titleMode, out string fallbackTitle)
        {
            if (titleMode == ChartTitleMode.Automatic && string.IsNullOrWhiteSpace(title))
            {
                fallbackTitle = DefaultAutomaticAxisTitle;
                return true;
            }

            fallbackTitle = title;
            return false;
        }
    }
}
