/*
 * Tests two parts of the statistics panel's handling of list channels.
 * ListObservableCollectionWrapper shows the rows of an observable collection of
 * StatisticsMethodViewProperties and hides a list's member channels while the list row is
 * collapsed. AnalysisViewHelper.ShouldSetCustom decides which property edits make a member channel
 * custom.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Belnetor.MainApp.Documents;
using Xunit;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Tests.MainApp
{
    /// <summary>
    /// The statistics panel's rows for a list: a list row stands for its channels until it is
    /// expanded, and a channel of the list edited on its own stops following the list.
    /// </summary>
    public class StatisticsListChannelTests
    {
        /// <summary>
        /// Builds one row. A member channel names its list through listId; the list row itself has
        /// IsList set and the same ListId.
        /// </summary>
        private static StatisticsMethodViewProperties Channel(string id, string listId = null, bool isList = false)
            => new StatisticsMethodViewProperties { AnalysisChannelId = id, ListId = listId, IsList = isList };

        [Fact]
        public void AListRowShowsItsChannelsOnlyWhenExpanded()
        {
            var list = Channel("L", "list1", isList: true);
            var methods = new ObservableCollection<StatisticsMethodViewProperties> { Channel("a"), list, Channel("b", "list1"), Channel("c", "list1") };
            // The wrapper reads the collection live, so expanding the list and adding a member
            // both change its rows without rebuilding it.
            var rows = new ListObservableCollectionWrapper<StatisticsMethodViewProperties>(methods, () => null);

            Assert.Equal(new[] { "a", "L" }, rows.Select(r => r.AnalysisChannelId));

            list.IsExpanded = true;
            Assert.Equal(new[] { "a", "L", "b", "c" }, rows.Select(r => r.AnalysisChannelId));

            // A member added after expansion appears at once, after the existing members.
            methods.Add(Channel("d", "list1"));
            Assert.Equal(new[] { "a", "L", "b", "c", "d" }, rows.Select(r => r.AnalysisChannelId));
        }

        [Fact]
        public void EditingAMethodSettingMakesTheChannelCustomButNotItsListBookkeeping()
        {
            var channel = Channel("b", "list1");

            // Percentile is a method setting and makes the channel custom; IsExpanded, Tag and
            // Description are bookkeeping and do not.
            Assert.True(AnalysisViewHelper.ShouldSetCustom(channel, nameof(StatisticsMethodViewProperties.Percentile)));
            Assert.False(AnalysisViewHelper.ShouldSetCustom(channel, nameof(StatisticsMethodViewProperties.IsExpanded)));
            Assert.False(AnalysisViewHelper.ShouldSetCustom(channel, nameof(StatisticsMethodViewProperties.Tag)));
            Assert.False(AnalysisViewHelper.ShouldSetCustom(channel, nameof(StatisticsMethodViewProperties.Description)));
        }
    }
}
