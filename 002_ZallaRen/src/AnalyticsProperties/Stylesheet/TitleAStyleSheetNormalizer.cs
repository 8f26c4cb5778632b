/*
 * TitleModeHelper answers read-only questions about the title and text modes in an
 * AnalysisProperties tree, and TitleRelatedConstants holds the names, backslash-separated filter
 * paths, scale names and target arrays it shares with AnalysisStyleSheetNormalizer. The private
 * IsMainTitleMode and IsAxisTitleMode read TitleMode from one nested property, with Automatic as
 * the fallback. The public checks combine those reads with tests on the style-sheet target and,
 * for IsAutomaticTitleModeProperty, on the filter path. IsUsingUpgradedMainTitleTextModeLogic
 * reads TextMode from Template\MainTitle instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Collections;

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
    public static class TitleModeHelper
    {
        /// <summary>
        /// Maps each scale's TitleMode and TitleModeSource paths back to the scale, e.g.
        /// "MainScale\TitleMode" to "MainScale", which gives eight keys for the four scales.
        /// ToDictionary throws on a duplicate key, so the scale names must stay distinct.
        /// </summary>
        private static readonly Dictionary<string, string> AxisTitleModeFilterPathToScaleName =
            TitleRelatedConstants.AxisScaleNames
                                 .SelectMany(scale => new[]
                                 {
                                     (scale + @"\" + TitleRelatedConstants.TitleModePropertyName, scale),
                                     (scale + @"\" + TitleRelatedConstants.TitleModeSourcePropertyName, scale),
                                 })
                                 .ToDictionary(entry => entry.Item1, entry => entry.Item2);

        /// <summary>
        /// Either path counts as a main-title mode filter.
        /// </summary>
        private static readonly string[] MainTitleTitleModeFilterPaths =
            {
                TitleRelatedConstants.MainTitleTitleModeFilterPath,
                TitleRelatedConstants.MainTitleTitleModeSourceFilterPath,
            };

        /// <summary>
        /// True when filter is a title-mode path and the current mode is Automatic. The main title is
        /// checked only for SeriesChart and ScatterChart, and axis paths only for AxisTitleTargets.
        /// Filters are matched case-sensitively.
        /// </summary>
        public static bool IsAutomaticTitleModeProperty(
            StyleSheetTarget target,
            string filter,
            AnalysisProperties properties,
            IConverter converter)
        {
            // A main-title filter on any other target falls through to the axis check, finds no
            // key there and yields false.
            if (target == StyleSheetTarget.SeriesChart || target == StyleSheetTarget.ScatterChart)
            {
                if (MainTitleTitleModeFilterPaths.Contains(filter)
                    && IsMainTitleMode(properties, converter, ChartTitleMode.Automatic))
                {
                    return true;
                }
            }

            // A TitleModeSource path also leads to a check of the scale's TitleMode value, not of
            // the source property.
            if (TitleRelatedConstants.AxisTitleTargets.Contains(target)
                && AxisTitleModeFilterPathToScaleName.TryGetValue(filter, out var scaleName)
                && IsAxisTitleMode(properties, scaleName, converter, ChartTitleMode.Automatic))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for style sheets whose Template\MainTitle TextMode is None (hidden). A missing value
        /// reads as Default, so it gives false.
        /// </summary>
        public static bool IsUsingUpgradedMainTitleTextModeLogic(
            AnalysisProperties analysisProperties,
            IConverter converter,
            bool isStyleSheet)
        {
            // The isStyleSheet test comes first, so for non-style-sheets the tree is not read at
            // all. The path is Template\MainTitle, not the top-level MainTitle that the title-mode
            // checks use.
            if (isStyleSheet
                && analysisProperties.GetOrCreateNestedProperty("Template")
                                    .GetOrCreateNestedProperty("MainTitle")
                                    .GetProperty(
                                        TitleRelatedConstants.TextModePropertyName, 
                                        TextMode.Default, 
                                        converter) 
                         == TextMode.None
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks MainTitle first, then each scale in AxisScaleNames, stopping at the first Hidden.
        /// A missing mode reads as Automatic, never Hidden.
        /// </summary>
        public static bool IsAnyTitleModeHidden(
            AnalysisProperties analysisProperties,
            IConverter converter)
        {
            // The return value says only whether some title is hidden, not which one.
            if (IsMainTitleMode(analysisProperties, converter, ChartTitleMode.Hidden))
            {
                return true;
            }

            foreach (var scaleName in TitleRelatedConstants.AxisScaleNames)
            {
                if (IsAxisTitleMode(analysisProperties, scaleName, converter, ChartTitleMode.Hidden))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A missing TitleMode reads as Automatic, so asking for Automatic also matches an absent
        /// value.
        /// </summary>
        private static bool IsMainTitleMode(
            AnalysisProperties properties,
            IConverter converter,
            ChartTitleMode chartTitleMode)
        {
            // Checks the top-level MainTitle, unlike the Template\MainTitle read above.
            return properties.GetOrCreateNestedProperty("MainTitle")
                             .GetProperty(
                                 TitleRelatedConstants.TitleModePropertyName,
                                 ChartTitleMode.Automatic,
                                 converter) == chartTitleMode;
        }

        private static bool IsAxisTitleMode(
            AnalysisProperties properties,
            string scaleName,
            IConverter converter,
            ChartTitleMode chartTitleMode)
        {
            // Same read as IsMainTitleMode, on the nested property named after the scale.
            return properties.GetOrCreateNestedProperty(scaleName)
                             .GetProperty(
                                 TitleRelatedConstants.TitleModePropertyName,
                                 ChartTitleMode.Automatic,
                                 converter) == chartTitleMode;
        }
    }

    public static class TitleRelatedConstants
    {
        public const string TitleModePropertyName = "TitleMode";
        public const string TitleModeSourcePropertyName = "TitleModeSource";
        public const string TextModePropertyName = "TextMode";
        /// <summary>
        /// Filter paths join segments with a backslash, e.g. "MainTitle\TitleMode".
        /// </summary>
        public static readonly string MainTitleTitleModeFilterPath =
            "MainTitle" + @"\" + TitleModePropertyName;
        public static readonly string MainTitleTitleModeSourceFilterPath =
            "MainTitle" + @"\" + TitleModeSourcePropertyName;
        /// <summary>
        /// These names serve both as nested property names and as the first segment of the axis
        /// filter paths.
        /// </summary>
        public static readonly string[] AxisScaleNames =
            {
                "MainScale",
                "AlternateScale",
                "HorizontalScale",
                "HorizontalValueScale",
            };
        /// <summary>
        /// Main titles of these targets hold a ChartTitleMode under TitleMode.
        /// </summary>
        public static readonly StyleSheetTarget[] ChartTitleModeMainTitleTargets =
            {
                // Bar chart uses TextMode
                StyleSheetTarget.SeriesChart,
                StyleSheetTarget.ScatterChart,
            };
        /// <summary>
        /// Main titles of these targets hold a TextMode instead, so they are normalized with
        /// TextMode values.
        /// </summary>
        public static readonly StyleSheetTarget[] TextModeMainTitleTargets =
            {
                StyleSheetTarget.BarChart,
                StyleSheetTarget.PieChart,
            };
        public static readonly StyleSheetTarget[] AxisTitleTargets =
            {
                StyleSheetTarget.SeriesChart,
                StyleSheetTarget.ScatterChart,
                // Bar chart doesn't use TitleMode
            };
    }
}
