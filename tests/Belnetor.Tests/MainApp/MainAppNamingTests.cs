/*
 * Checks three naming helpers: the macro file name check, the choice of a free name for a new
 * list, and RegionKey equality.
 */
using System.Collections.Generic;
using Belnetor.MainApp.Documents.Lists;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.MainApp.Modules.MacroActivity;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    public class MainAppNamingTests
    {
        /// <summary>
        /// The cases show that a valid name starts with a letter and has no spaces, and that an
        /// empty name is invalid.
        /// </summary>
        [Theory]
        [InlineData("Macro1", true)]
        [InlineData("1Macro", false)]
        [InlineData("my macro", false)]
        [InlineData("", false)]
        public void MacroFileNamesStartWithALetterAndHoldOnlyLettersAndDigits(string name, bool valid)
        {
            Assert.Equal(valid, MacroFileNameValidator.IsValidFileName(name));
        }

        [Fact]
        public void NewListNamesSkipTakenNamesIgnoringCase()
        {
            // Names are compared without case, so List1 and list2 take list1 and list2 and the
            // next default name is list3. With the base gdp, GDP and gdp_1 are taken, which leaves
            // gdp_2.
            Assert.Equal("list3", ListUtilities.FindUniqueName(new List<string> { "List1", "list2" }));
            Assert.Equal("gdp_2", ListUtilities.FindUniqueName(new List<string> { "GDP", "gdp_1" }, "gdp"));
        }

        [Fact]
        public void RegionKeysAreEqualWhenTheirRegionsMatchInOrder()
        {
            // The key compares its regions in order, so the same regions reversed make a different
            // key.
            var keys = new HashSet<RegionKey> { new(new List<string> { "Europe", "Sweden" }) };

            Assert.Contains(new RegionKey(new List<string> { "Europe", "Sweden" }), keys);
            Assert.DoesNotContain(new RegionKey(new List<string> { "Sweden", "Europe" }), keys);
        }
    }
}
