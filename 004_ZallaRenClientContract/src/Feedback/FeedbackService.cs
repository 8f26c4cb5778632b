namespace ZallaRen.ClientContract.Feedback;

using System.Text.Json;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

/// <summary>
/// Sends a message to support to the data server ("SupportRequest"), as the signed-in user; an
/// error status from the server throws.
/// </summary>
public sealed class FeedbackService : IFeedbackService
{
    private sealed record SupportRequest(string Message, string Email);

    private readonly IWebConnector m_webConnector;

    public FeedbackService(IWebConnector webConnector)
    {
        m_webConnector = webConnector;
    }

    public Task SubmitSupportRequest(string message, string email)
    {
        return m_webConnector.CallWithoutResponse("SupportRequest", JsonRequestData.Post(new SupportRequest(message, email), JsonSerializerOptions.Web));
    }
}
