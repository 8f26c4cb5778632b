/*
 * Checks that setting SeriesExpression.Name through ISeriesExpression to null, an empty string or
 * whitespace throws ArgumentNullException and leaves the earlier name in place.
 */
using System;
using Belnetor.ComApi;
using Xunit;

namespace Belnetor.Tests.ComApi
{
    public class SeriesExpressionTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("  ")]
        public void NameRejectsBlankAndKeepsTheLastGoodName(string name)
        {
            ISeriesExpression expression = new SeriesExpression();
            expression.Name = "usgdp";

            Assert.Throws<ArgumentNullException>(() => expression.Name = name);
            Assert.Equal("usgdp", expression.Name);
        }
    }
}
