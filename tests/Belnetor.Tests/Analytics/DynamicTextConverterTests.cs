using System.Collections.Generic;
using System.Globalization;
using Xunit;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common.Logging;

namespace Belnetor.Tests.Analytics
{
    public class DynamicTextConverterTests
    {
        [Fact]
        public void ReplacesSeriesIdsAndKeepsTheRestOfTheText()
        {
            var converter = new DynamicTextConverter(new DynamicTextProvider(null, null, null, null, NullLogger.Instance));

            var result = converter.Convert("GDP {s a.Name} / {{x}", CultureInfo.InvariantCulture, CultureInfo.InvariantCulture,
                new Dictionary<string, string> { ["A"] = "b" });

            Assert.Equal("GDP {s b.Name} / {{x}", result);
        }
    }
}
