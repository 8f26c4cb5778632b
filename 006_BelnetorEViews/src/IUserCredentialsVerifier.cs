/*
 * Declares one boolean credential check that may prompt the user when credentials are missing.
 */
namespace Belnetor.EViews
{
    public interface IUserCredentialsVerifier
    {
        bool VerifyCredentialsAndPromptIfMissing();
    }
}
