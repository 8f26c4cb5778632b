using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient;

namespace Belnetor.Tests.Analytics
{
    /// <summary>
    /// The editor of the series that a document keeps itself (DocumentSeriesController): the series
    /// are edited by their names without the document prefix and saved with it again, and a new
    /// series gets a name that the document does not use yet.
    /// </summary>
    public class DocumentSeriesDialogTests
    {
        private sealed class View : IDialogView<DocumentSeriesDialogViewModel>
        {
            public event CancelEventHandler? Closing { add { } remove { } }
            public event EventHandler? Closed { add { } remove { } }
            public bool? DialogResult { get; set; }
            public DocumentSeriesDialogViewModel Model { get; set; } = null!;
            public void Close(bool result) => DialogResult = result;
        }

        [Fact]
        public async Task DocumentSeriesAreEditedWithoutTheirPrefixAndANewOneGetsAFreeName()
        {
            var dialog = new DocumentSeriesDialogViewModel(new View(), null!, null!, null!, null!, null!, null!, null!);
            dialog.InitalizeExistingNames(new HashSet<string> { "Series1" });

            var gdp = new Series("gdp", "ih:mb:doc:gdp", new ObservationValueCollection(new[] { 1.0, 2.0 }, 0), new SeriesCalendar(0, 2), MetaAttributeCollection.Empty);
            await dialog.Initialize(new[] { gdp }, false);
            var edited = dialog.Groups.Single().Series.Single();
            Assert.Equal("gdp", edited.PrimaryName);

            edited.PrimaryName = "gdp2";
            var saved = edited.ToActualSeries(p => "ih:mb:doc:" + p, null, Array.Empty<Tuple<string, object>>(), true);
            Assert.Equal("ih:mb:doc:gdp2", saved.PrimaryName);
            Assert.Equal(2, saved.Observations.Count);

            await dialog.Initialize(null, createNew: true);
            Assert.Equal("Series2", dialog.Groups.Single().Series.Single().PrimaryName);
        }
    }
}
