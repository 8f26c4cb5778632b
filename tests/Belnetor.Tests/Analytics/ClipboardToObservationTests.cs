using System.Collections.Generic;
using System.Globalization;
using Xunit;
using ZallaRen.WpfClient.Modules.SeriesEditor;

namespace Belnetor.Tests.Analytics
{
    /// <summary>
    /// The document series dialog's clipboard transformer: cells read as numbers in the given
    /// culture, other cells as missing values, empty rows dropped.
    /// </summary>
    public class ClipboardToObservationTests
    {
        private sealed class Clipboard : IClipboardDataProvider
        {
            public IList<IList<string>> GetClipboardData() => new List<IList<string>>
            {
                new List<string> { "1.234,5", "n/a" },
                new List<string> { "", " " },
                new List<string> { "-2,25", "7" },
            };
        }

        [Fact]
        public void CellsAreReadInTheCultureAndTextIsMissing()
        {
            var rows = new ClipboardToObservationTransformer(new Clipboard()).TransformClipboardData(CultureInfo.GetCultureInfo("de-DE")).Rows;

            Assert.Equal(2, rows.Count);
            Assert.Equal(1234.5, rows[0][0].Value);
            Assert.True(double.IsNaN(rows[0][1].Value));
            Assert.Equal(-2.25, rows[1][0].Value);
            Assert.Equal(7, rows[1][1].Value);
        }
    }
}
