using System;
using System.Linq;
using System.Text.Json;
using Xunit;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common.Collections;

namespace Belnetor.Tests.AnalyticsProperties
{
    /// <summary>
    /// The JSON form of calculation results (part 005). The chart properties and the context's
    /// type switch hold WPF types (colours, fonts), which can't be loaded here.
    /// </summary>
    public class CalculationResultJsonTests
    {
        [Fact]
        public void TreeComesBackFromItsJsonForm()
        {
            var options = new JsonSerializerOptions();
            options.Converters.Add(new ImmutableMultiTreeJsonConverterFactory());
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid();
            IMultiTree<Guid> tree = new ImmutableMultiTree<Guid>(a, [new ImmutableMultiTree<Guid>(b, [new ImmutableMultiTree<Guid>(c, null!)], null!)], null!);

            var read = JsonSerializer.Deserialize<IMultiTree<Guid>>(JsonSerializer.Serialize(tree, options), options)!;

            Assert.Equal(a, read.Value);
            Assert.Equal(c, read.Children.Single().Children.Single().Value);
        }
    }
}
