/*
 * Checks FeedbackService, which sends a support message with a reply address through the connector
 * to the shared DataServerFixture. The test then reads the server's list of recorded requests back
 * through the same connector.
 */
using Belnetor.Tests.Communication;
using ZallaRen.ClientContract.Feedback;
using ZallaRen.Communication.Download;
using Xunit;

namespace Belnetor.Tests.Feedback;

/// <summary>
/// The feedback dialog's message to support, sent as the signed-in user to the data server.
/// </summary>
public sealed class FeedbackServiceTests : IClassFixture<DataServerFixture>
{
    private readonly DataServerFixture m_server;

    public FeedbackServiceTests(DataServerFixture server) => m_server = server;

    /// <summary>
    /// A record compares by value, so Assert.Contains can match the message and address without
    /// reference equality.
    /// </summary>
    private sealed record SupportRequest(string Message, string Email);

    [Fact]
    public async Task The_message_reaches_the_server_with_the_address_to_answer_to()
    {
        var connector = DataServerFixture.CreateConnector(m_server.Configuration());
        IFeedbackService service = new FeedbackService(connector);

        await service.SubmitSupportRequest("The chart shows no data.", "demo@example.com");

        // Reads the requests the server has recorded, over the same connector that sent them.
        var recorded = await connector.DownloadJsonAsync<List<SupportRequest>>("SupportRequests");
        Assert.Contains(new SupportRequest("The chart shows no data.", "demo@example.com"), recorded);
    }
}
