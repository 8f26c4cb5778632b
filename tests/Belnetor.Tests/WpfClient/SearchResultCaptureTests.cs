using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Xunit;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The capture of one run of the search result processing: a snapshot of its input and the title
/// calls it made, from which the calls' inputs and results can be read back. (The processing itself
/// builds rows over the search view's state, whose grid length is a WPF type, so it can't run here.)
/// </summary>
public sealed class SearchResultCaptureTests
{
    [Fact]
    public void A_capture_keeps_the_search_input_and_the_title_calls_as_they_were()
    {
        var meta = new MetaAttributeCollection();
        meta.Add("Region", "United States");
        meta.Add("Weight", 1.5);
        meta.Add("StartDate", new DateTime(2020, 1, 31, 0, 0, 0, DateTimeKind.Utc));
        var gdp = new BasicEntity("usgdp", "TimeSeries", meta.MakeImmutable());
        var suggestion = new SearchSuggestion { Id = 4, Name = "Region", Count = 9, CountNotCovered = 1 };
        suggestion.Values.Add(new SearchSuggestionEntry { Name = "US", Weight = 8 });
        var result = new ResolveEntityListResult([gdp], [suggestion], truncated: true, searchTraceId: "&r=abc");

        var builder = new SearchResultCaptureBuilder(result, SearchResultSource.Query, new SearchResultProcessingOptions(null, true, 2, 5, false));
        builder.AddEntityDefinition(new EntityDefinition("TimeSeries", "1", "Time series", ["Region"]));
        builder.AddEntityDefinition(new EntityDefinition("timeseries", "2", "Other", []));
        var region = new TitleValue("Region", "United States");
        builder.AddAttributeCall("TimeSeries", [gdp], ["Weight", "Concept"], 2, null,
            new TitleAttributeConstructorResult([region], [[]], [null]));
        builder.AddAssembleCall(gdp, [region], new StringWithTranslation("United States", "美国"));
        var capture = builder.Build(null, new InvalidOperationException("Unknown entity type"));
        builder.AddAssembleCall(null, [], StringWithTranslation.Empty);

        var input = capture.Input;
        Assert.True(input.IsTruncated);
        Assert.Equal(SearchResultSource.Query, input.SearchResultSource);
        Assert.Equal(new SearchResultCaptureOptions(true, 2, 5, false), input.Options);
        var attributes = input.Entities.Single().CreateMetaAttributes();
        Assert.Equal(1.5, attributes.TryGetValues("Weight", out var weight) ? weight.Single() : null);
        Assert.Equal(DateTimeKind.Utc, ((DateTime)(attributes.TryGetValues("StartDate", out var start) ? start.Single() : null)).Kind);
        var replayed = input.Suggestions.Single().ToSearchSuggestion();
        Assert.Equal(("Region", 1, "US", 8), (replayed.Name, replayed.CountNotCovered, replayed.Values.Single().Name, replayed.Values.Single().Weight));

        // The first definition of a type wins; names are compared without case.
        Assert.Equal("Time series", capture.EntityDefinitions.Single().Description);
        var call = capture.AttributeCalls.Single();
        Assert.Equal(["Concept", "Weight"], call.ExcludedAttributes);
        Assert.Equal(["usgdp"], call.PrimaryNames);
        Assert.Equal([region], call.Result.ToResult().CommonAttributes);
        // Only the English text of a title is kept; calls after Build don't reach the capture.
        Assert.Equal("United States", capture.AssembleCalls.Single().Result.English);
        Assert.Null(capture.Output);
        Assert.Equal(new SearchResultCaptureException("System.InvalidOperationException", "Unknown entity type"), capture.Exception);
    }

    [Fact]
    public void A_value_of_a_type_the_capture_cant_write_back_is_refused()
    {
        Assert.Equal(12L, SearchResultCaptureValue.Create(12L).ToObject());
        Assert.Throws<NotSupportedException>(() => SearchResultCaptureValue.Create(new Uri("http://example.org")));
        Assert.Throws<NotSupportedException>(() => new SearchResultCaptureValue("Guid", "x").ToObject());
    }
}
