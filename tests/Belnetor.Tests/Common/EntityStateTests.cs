using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace Belnetor.Tests.Common
{
    /// <summary>
    /// Which entities the discontinued-series dialog offers as replacements and the watch list
    /// marks as discontinued: only an EntityState other than active (0) counts.
    /// </summary>
    public class EntityStateTests
    {
        [Theory]
        [InlineData(null, true)]
        [InlineData(0, true)]
        [InlineData(1, false)]
        [InlineData(4, false)]
        public void AnEntityIsActiveUnlessItsStateSaysOtherwise(int? state, bool active)
        {
            var attributes = new MetaAttributeCollection();
            if (state is { } value)
                attributes.Add("EntityState", value);

            Assert.Equal(active, attributes.IsEntityActive());
        }
    }
}
