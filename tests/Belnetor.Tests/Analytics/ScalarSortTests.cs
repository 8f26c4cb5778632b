using System.Linq;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Analytics.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// The order of a scalar analysis' inputs: the sort specification of the server's shared file, as
/// the analytics programs' container reads it.
/// </summary>
public sealed class ScalarSortTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public ScalarSortTests(DataServerFixture server) => m_server = server;

    [Fact]
    public async Task The_inputs_are_ordered_by_the_listed_concepts_then_by_the_names_of_their_regions()
    {
        using var program = new DocumentCalculationTests.Program(m_server.Url);
        program.Run();
        var specification = await program.Container.Resolve<IScalarSortSpecificationSource>().GetSpecification();
        var names = new[] { "usunemp", "usgdp", "frcpi", "degdp" };
        var entities = await Task.WhenAll(program.Container.Resolve<IEntityCatalog>().LoadEntitiesAsync(names, CachePreference.DownloadIfExpired));
        var channels = names.Zip(entities, (name, entity) => new ScalarChannelProperties { AnalysisChannelId = name, MetaAttributes = entity.Result("Not loaded").MetaAttributes });

        // GDP before CPI before unemployment; Germany before the United States.
        Assert.Equal(["degdp", "usgdp", "frcpi", "usunemp"], channels.OrderBy(c => c, specification).Select(c => c.AnalysisChannelId));
    }
}
