/*
 * Loads server URL settings asynchronously and exposes the homepage, help base, support, policy
 * and trial agreement URLs as strings.
 */
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Settings
{

    public interface IServerUrlConfiguration
    {
        Task Load();

        string HomepageUrl { get; }

        string HelpBaseUrl { get; }

        string SupportUrl { get; }

        string PolicyUrl { get; }

        string TrialAgreementUrl { get; }
    }
}
