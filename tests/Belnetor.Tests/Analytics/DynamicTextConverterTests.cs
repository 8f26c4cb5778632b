/*
 * Checks the dynamic-text converter and provider with no data services at all: the provider gets
 * null for its four dependencies and a null logger. One test renames series ids inside a text, and
 * the other parses and evaluates an expression against an empty context.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Logging;

namespace Belnetor.Tests.Analytics
{
    public class DynamicTextConverterTests
    {
        [Fact]
        public void ReplacesSeriesIdsAndKeepsTheRestOfTheText()
        {
            var converter = new DynamicTextConverter(new DynamicTextProvider(null, null, null, null, NullLogger.Instance));

            // The map renames id "A" to "b"; the text uses "a", and the test expects that to
            // match.
            var result = converter.Convert("GDP {s a.Name} / {{x}", CultureInfo.InvariantCulture, CultureInfo.InvariantCulture,
                new Dictionary<string, string> { ["A"] = "b" });

            // Only the id changes; the literal text and "{{x}" pass through unchanged.
            Assert.Equal("GDP {s b.Name} / {{x}", result);
        }

        [Fact]
        public async Task AnIndexWithoutImplicitSeriesIsReportedInTheText()
        {
            // A title has no implicit series, so {s [0]} has nothing to pick.
            var parsed = new DynamicTextProvider(null, null, null, null, NullLogger.Instance).Parse(new ParseConfiguration(), "GDP {s [0]}");
            // An empty series and text map, with no culture other than the invariant one.
            var context = new ExpressionContext(null, null, CultureInfo.InvariantCulture, new ReadOnlyDictionary<string, SeriesData>(new Dictionary<string, SeriesData>()),
                new ReadOnlyDictionary<string, string>(new Dictionary<string, string>()), null, false, false, default);

            // Prepare is called before Evaluate, as the parsed text requires.
            await parsed.Prepare(context, default, CancellationToken.None);

            // The problem is written into the output in place of the expression, not thrown.
            Assert.Equal("GDP <No implicit series found in context.>", await parsed.Evaluate(context, false, CancellationToken.None));
        }
    }
}
