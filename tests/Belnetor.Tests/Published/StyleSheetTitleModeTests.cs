/*
 * Normalizes the property trees that a style sheet extracts per chart target and checks the
 * title-mode helpers. With builds a property tree from (nested, name, value) triples, and Read
 * reads one value back through a fresh AnalysisProperties, so both tests work on trees without a
 * document. Normalize rewrites the dictionary it is given: a custom title mode becomes automatic,
 * a custom text mode becomes the default, and a hidden title mode stays hidden. The helper tests
 * show that a title-mode filter depends on the target and on whether the stored mode is automatic.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Logging;

namespace Belnetor.Tests.Published
{
    // A style sheet carries no custom titles: its extracted chart data has custom title and text
    // modes turned back to the automatic ones before it is applied.
    public class StyleSheetTitleModeTests
    {
        private static readonly IConverter Converter = new Converter(NullLogger.Instance);

        /// <summary>
        /// After each value the nested property's store is written back into the parent under the
        /// nested name, so the returned store holds it; a nested name met again is opened by
        /// GetOrCreateNestedProperty with its earlier values.
        /// </summary>
        private static ImmutableSearchTree<string, object> With(params (string Nested, string Name, object Value)[] values)
        {
            var properties = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);
            foreach (var (nested, name, value) in values)
            {
                var nestedProperty = properties.GetOrCreateNestedProperty(nested);
                nestedProperty.StoreProperty(name, value);
                properties.StoreProperty(nested, nestedProperty.ManuscriptPropertyStore);
            }

            return properties.ManuscriptPropertyStore;
        }

        /// <summary>
        /// The tests pass Custom as the default, so a value that went missing after Normalize fails
        /// the Automatic assertions instead of passing.
        /// </summary>
        private static T Read<T>(ImmutableSearchTree<string, object> tree, string nested, string name, T defaultValue)
            => new AnalysisProperties(Guid.Empty, tree).GetOrCreateNestedProperty(nested).GetProperty(name, defaultValue, Converter);

        [Fact]
        public void CustomTitleAndTextModesBecomeAutomatic()
        {
            var data = new Dictionary<StyleSheetTarget, (ImmutableSearchTree<string, object>, IEnumerable<string>)>
            {
                [StyleSheetTarget.SeriesChart] = (With(("MainTitle", "TitleMode", ChartTitleMode.Custom), ("MainScale", "TitleMode", ChartTitleMode.Custom), ("AlternateScale", "TitleMode", ChartTitleMode.Hidden)), Array.Empty<string>()),
                [StyleSheetTarget.BarChart] = (With(("MainTitle", "TextMode", TextMode.Custom)), Array.Empty<string>()),
            };

            // The results are read back from the same dictionary, so Normalize must leave its
            // changes in these entries.
            AnalysisStyleSheetNormalizer.Normalize(data, Converter);

            var series = data[StyleSheetTarget.SeriesChart].Item1;
            Assert.Equal(ChartTitleMode.Automatic, Read(series, "MainTitle", "TitleMode", ChartTitleMode.Custom));
            Assert.Equal(ChartTitleMode.Automatic, Read(series, "MainScale", "TitleMode", ChartTitleMode.Custom));
            Assert.Equal(ChartTitleMode.Hidden, Read(series, "AlternateScale", "TitleMode", ChartTitleMode.Custom));
            Assert.Equal(TextMode.Default, Read(data[StyleSheetTarget.BarChart].Item1, "MainTitle", "TextMode", TextMode.Custom));
        }

        [Fact]
        public void TitleModeFiltersApplyOnlyWhileTheModeIsAutomatic()
        {
            // An empty tree stores no mode, and the helper treats that as automatic, as the true
            // results below show.
            var automatic = new AnalysisProperties(Guid.Empty, ImmutableSearchTree<string, object>.Empty);
            var hidden = new AnalysisProperties(Guid.Empty, With(("MainScale", "TitleMode", ChartTitleMode.Hidden)));

            Assert.True(TitleModeHelper.IsAutomaticTitleModeProperty(StyleSheetTarget.SeriesChart, @"MainTitle\TitleMode", automatic, Converter));
            Assert.True(TitleModeHelper.IsAutomaticTitleModeProperty(StyleSheetTarget.ScatterChart, @"MainScale\TitleModeSource", automatic, Converter));
            // BarChart gives false for the same path and properties, so which paths count depends
            // on the target.
            Assert.False(TitleModeHelper.IsAutomaticTitleModeProperty(StyleSheetTarget.BarChart, @"MainTitle\TitleMode", automatic, Converter));
            // With MainScale stored as hidden, its title-mode path no longer counts as automatic.
            Assert.False(TitleModeHelper.IsAutomaticTitleModeProperty(StyleSheetTarget.SeriesChart, @"MainScale\TitleMode", hidden, Converter));
            Assert.True(TitleModeHelper.IsAnyTitleModeHidden(hidden, Converter));
            Assert.False(TitleModeHelper.IsAnyTitleModeHidden(automatic, Converter));
        }
    }
}
