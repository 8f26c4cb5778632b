/*
 * Asynchronously submits a support request message together with a contact email.
 */
namespace ZallaRen.ClientContract.Feedback;

using System.Threading.Tasks;

public interface IFeedbackService
{
    Task SubmitSupportRequest(string message, string email);
}
