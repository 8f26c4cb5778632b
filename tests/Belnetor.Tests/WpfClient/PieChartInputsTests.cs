using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Tests.WpfClient
{
    /// <summary>
    /// The inputs that the pie chart's layout dialog offers for a new pie, as the pie chart view
    /// model prepares them from each calculation result: each series once, the members of a list
    /// as their list.
    /// </summary>
    public class PieChartInputsTests
    {
        private static ReadOnlyChannelCalculationResult Series(string id, string listId = null) =>
            new ReadOnlyChannelCalculationResult(id, id, id, null, null, null, true, listId);

        [Fact]
        public void ListMembersAreOfferedAsTheirListOnce()
        {
            var list = new ReadOnlyListChannelCalculationResult("L", "Countries", new[] { "b", "c" }, null, true);
            var lists = new Dictionary<string, ReadOnlyListChannelCalculationResult> { ["L"] = list };
            var ordinal = new ReadOnlyCalculationResultGroup(new[] { Series("a"), Series("b", "L"), Series("c", "L"), Series("d", "gone") }.ToDictionary(s => s.Id));
            var empty = new ReadOnlyCalculationResultGroup(new Dictionary<string, ReadOnlyChannelCalculationResult>());
            var result = new ReadOnlyCalculationResult(true, Guid.NewGuid(), null, empty, ordinal, new ReadOnlyListCalculationResult(lists), null, false, false, false, null);

            var inputs = AnalysisViewHelper.PrepareInputs(result, result.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id));

            // A member of a list the result doesn't hold stays a series of its own.
            Assert.Equal(new object[] { ordinal.Items["a"], list, ordinal.Items["d"] }, inputs);
        }
    }
}
